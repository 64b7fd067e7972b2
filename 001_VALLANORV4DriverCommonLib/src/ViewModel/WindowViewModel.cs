using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;

namespace VALLANOR.V4DriverCommonLib.ViewModel
{
    /// <summary>
    /// Base of the dialog view models. WindowViewModelStackController shows the view that the
    /// window id names and keeps the view model on its stack until Close.
    /// </summary>
    public class WindowViewModel : ViewModelBase
    {
        private string _title;
        private bool _isCancelEnabled = true;
        // System.Windows.Window values, held as object so that the class loads without WPF.
        private object _parentWindow;
        private object _windowView;

        public WindowViewModel(string windowId)
        {
            WindowId = windowId;
            CanClose = true;
        }

        /// <summary>
        /// Raised once, after the view model has left the stack and its view is closed.
        /// </summary>
        public event WindowClosedHandler OnClosed;

        /// <summary>
        /// The id the window factory maps to the view.
        /// </summary>
        public string WindowId { get; private set; }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Unknown until Save or Cancel sets it.
        /// </summary>
        public WindowResult Result { get; set; }

        public bool IsCancelEnabled
        {
            get { return _isCancelEnabled; }
            set
            {
                _isCancelEnabled = value;
                OnPropertyChanged("IsCancelEnabled");
            }
        }

        /// <summary>
        /// While false, the view refuses to be closed by the user.
        /// </summary>
        public bool CanClose { get; set; }

        public bool IsClosed { get; private set; }

        /// <summary>
        /// The view that shows this view model; set when it is pushed.
        /// </summary>
        public IWindow Window { get; internal set; }

        /// <summary>
        /// The window the view is shown over.
        /// </summary>
        public System.Windows.Window ParentWindow
        {
            get { return _parentWindow as System.Windows.Window; }
            set { _parentWindow = value; }
        }

        /// <summary>
        /// The WPF window of this view model, for the views that are made by hand.
        /// </summary>
        public System.Windows.Window WindowView
        {
            get { return _windowView as System.Windows.Window; }
            set { _windowView = value; }
        }

        /// <summary>
        /// The OK, Cancel and Default buttons of the views.
        /// </summary>
        public ICommand SaveCommand { get { return new DelegateCommand(parameter => Save()); } }

        public ICommand CancelCommand { get { return new DelegateCommand(parameter => Cancel()); } }

        public ICommand DefaultCommand { get { return new DelegateCommand(parameter => Default()); } }

        /// <summary>
        /// OK: keeps the result and closes.
        /// </summary>
        public virtual void Save()
        {
            Result = WindowResult.OK;
            Close();
        }

        /// <summary>
        /// Cancel: drops the changes and closes.
        /// </summary>
        public virtual void Cancel()
        {
            Result = WindowResult.Cancel;
            Close();
        }

        /// <summary>
        /// Restores the defaults of the dialog's settings.
        /// </summary>
        public virtual void Default()
        {
        }

        /// <summary>
        /// Reloads what the dialog shows.
        /// </summary>
        public virtual void Refresh()
        {
        }

        /// <summary>
        /// Runs before the view model is removed from the stack.
        /// </summary>
        public virtual void Cleanup()
        {
        }

        /// <summary>
        /// Closes the view and takes the view model off the stack; a second call does nothing.
        /// </summary>
        public void Close()
        {
            if (IsClosed)
            {
                return;
            }
            IsClosed = true;
            WindowViewModelStackController.Current.Close(this);
        }

        internal void RaiseClosed()
        {
            WindowClosedHandler handler = OnClosed;
            if (handler != null)
            {
                handler(this);
            }
        }
    }
}
