using System;
using System.Collections.Generic;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;

namespace VALLANOR.V4DriverCommonLib.ViewModel
{
    /// <summary>
    /// The stack of open dialogs: the last one pushed is on top. Each view model gets its view,
    /// is shown in it, and leaves the stack when it closes.
    /// </summary>
    public class WindowViewModelStackController
    {
        private static readonly WindowViewModelStackController _current = new WindowViewModelStackController();
        private readonly List<WindowViewModel> _stack = new List<WindowViewModel>();

        public static WindowViewModelStackController Current
        {
            get { return _current; }
        }

        /// <summary>
        /// The view model pushed last and not yet closed; null when no dialog is open.
        /// </summary>
        public WindowViewModel Top
        {
            get { return _stack.Count == 0 ? null : _stack[_stack.Count - 1]; }
        }

        /// <summary>
        /// Shows the view model in the view the registered window factory makes for its window id.
        /// </summary>
        public void Push(WindowViewModel vm, bool modal)
        {
            IWindow window = ServiceLocator.Default.GetService<IWindowFactory>().CreateWindow(vm.WindowId);
            Push(vm, window, modal);
        }

        /// <summary>
        /// Shows the view model in the given view. Modal returns once the view has closed.
        /// </summary>
        public void Push(WindowViewModel vm, IWindow window, bool modal = true)
        {
            vm.Window = window;
            window.DataContext = vm;
            _stack.Add(vm);
            if (modal)
            {
                window.ShowDialog();
            }
            else
            {
                window.Show();
            }
        }

        /// <summary>
        /// Called by WindowViewModel.Close: cleans up, leaves the stack, closes the view, then
        /// tells the listeners.
        /// </summary>
        internal void Close(WindowViewModel vm)
        {
            vm.Cleanup();
            _stack.Remove(vm);
            if (vm.Window != null)
            {
                try
                {
                    vm.Window.Close();
                }
                catch (InvalidOperationException)
                {
                    // The view is closing already: the user closed it and its Closed handler
                    // cancelled the view model.
                }
            }
            vm.RaiseClosed();
        }
    }
}
