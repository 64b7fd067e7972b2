/*
 * Backs a button that opens the save-in-user-box window. Invoke makes the control visible and
 * labels it with the localized "JobHOLD_STORE" string followed by "...". The cached command
 * creates a fresh SaveInUserBoxWindowViewModel on each execution and pushes it onto the window
 * stack.
 */
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class SaveInUserBoxSettingViewModel : SettingViewModel
    {
        DelegateCommand _openSaveInUserBoxWindow;

        public SaveInUserBoxSettingViewModel()
        {
        }

        public override void Invoke()
        {           
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            IsVisible = true;
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobHOLD_STORE") + "...";
        }

        public ICommand OpenSettingWindow
        {
            get
            {
                // The command is created on first read and reused afterwards. It has no
                // can-execute predicate, so the button is always executable.
                if (_openSaveInUserBoxWindow == null)
                    _openSaveInUserBoxWindow = new DelegateCommand(
                        (object o) => { openSaveInUserBoxWindow(); }
                    );
                return _openSaveInUserBoxWindow;
            }
        }

        private void openSaveInUserBoxWindow()
        {
            // A new window view model is built on every execution, so each opened window starts
            // from its own instance rather than a shared one.
            WindowViewModel vm = new SaveInUserBoxWindowViewModel();
            WindowViewModelStackController.Current.Push(vm, true);
        }
    }
}
