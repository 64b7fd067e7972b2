/*
 * Adapts a ViewModelCancellableWindowQPB to the IWindow interface, choosing an owner and startup
 * position before each show. Some shows and closes are queued on the application dispatcher
 * instead of running at once; since showDialogDelegate calls ShowDialog, every queued show opens
 * the window modally.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using VALLANOR.V4DriverCommonLib.ViewModel;
using QPBEditor.Views;
using QPBEditor.Views.Windows;

namespace QPBEditor.Utility
{
    class WPFWindowWrapper : VALLANOR.V4DriverCommonLib.View.IWindow
    {
        private delegate void DialogDelegate();

        private ViewModelCancellableWindowQPB _window;

        public WPFWindowWrapper(ViewModelCancellableWindowQPB window)
        {
            _window = window;
        }

        /// <summary>
        /// Setting Topmost on and then off lifts the window above others once without pinning it;
        /// the handler removes itself, so only the first activation after ShowDialog does this.
        /// </summary>
        private void _window_Activated(object sender, EventArgs e)
        {
            if (_window != null)
            {
                // bring the dialog to the front once
                _window.Topmost = true;
                _window.Topmost = false;
            }
            _window.Activated -= _window_Activated;
        }

        public void ShowDialog()
        {
            if (Application.Current.MainWindow.IsLoaded)
            {
                // Owner is the one active window, or null when none is active.
                _window.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                _window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            _window.Activated += _window_Activated;
            _window.ShowDialog();
        }

        private void showDialogDelegate()
        {
            _window.ShowDialog();
        }

        private void closeDialogDelegate()
        {
            _window.Close();
        }

        public void Show()
        {
            var windowViewModel = DataContext as WindowViewModel;
            // The view model's ParentWindow is preferred as owner; if assigning it throws, the
            // code falls through to the main-window rules below.
            if (windowViewModel != null && windowViewModel.ParentWindow != null)
            {
                try
                {
                    _window.Owner = windowViewModel.ParentWindow;
                    _window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DialogDelegate(showDialogDelegate));
                    return;
                }
                catch
                {
                }
            }

            if (Application.Current.MainWindow.IsLoaded)
            {
                _window.Owner = Application.Current.MainWindow;
                _window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                // Before the main window has loaded, a LoadingWindow is queued to open modally,
                // while other windows open centered on screen.
                if (_window is LoadingWindow)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DialogDelegate(showDialogDelegate));
                    return;
                }
                _window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            _window.Show();
        }

        public void Close()
        {
            // Queued at the same Normal priority as a queued show, so a close requested right
            // after Show runs after that show instead of before the window opens.
            if (_window is LoadingWindow)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DialogDelegate(closeDialogDelegate));
                return;
            }
            _window.Close();
        }

        public void ReActivate()
        {
        }

        public object DataContext
        {
            get
            {
                return _window.DataContext;
            }
            set
            {
                _window.DataContext = value;
            }
        }

        public object Handle
        {
            get
            {
                return _window;
            }
        }
    }
}
