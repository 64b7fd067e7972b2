using System;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.Util
{
    // <summary>
    // Delegate command implementation.
    // </summary>
    public class DelegateCommand: ICommand
    {
        /// <summary>
        /// Null when the action-only constructor is used, and CanExecute then always returns true.
        /// </summary>
        private Predicate<object> _predicate;
        private Action<object> _action;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="_predicate">Action returning bool.</param>
        /// <param name="_action">The action.</param>
        public DelegateCommand(Predicate<object> _predicate, Action<object> _action)
        {
            this._predicate = _predicate;
            this._action = _action;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="_action">The action.</param>
        public DelegateCommand(Action<object> _action)
        {
            this._action = _action;
        }

        /// <summary>
        /// Determines if the command should execute.
        /// </summary>
        /// <param name="parameter">Object to check condition.</param>
        /// <returns>True if execute.</returns>
        public bool CanExecute(object parameter)
        {
            if (_predicate == null)
            {
                return true;
            }
            return _predicate(parameter);
        }

        /// <summary>
        /// Indicated that behavior has changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// The action.
        /// </summary>
        /// <param name="parameter">Object</param>
        public void Execute(object parameter)
        {
            _action(parameter);
        }

        /// <summary>
        /// Calls the event.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // Nothing else raises this event, so bound controls re-read CanExecute only after this
            // is called.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }

    }
}
