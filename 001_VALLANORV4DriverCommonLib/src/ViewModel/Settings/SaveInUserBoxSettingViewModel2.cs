/*
 * Backs a button that opens the second save-in-user-box window. Invoke makes the control visible
 * and labels it with the localized "JobHOLD_STORE" string followed by "...". The cached command
 * pushes a new SaveInUserBoxWindowViewModel2 onto the window stack each time it runs.
 */
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class SaveInUserBoxSettingViewModel2 : SettingViewModel
    {
        DelegateCommand _openSaveInUserBoxWindow;

        public SaveInUserBoxSettingViewModel2()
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
                // The command is created on first read and reused afterwards. With no can-execute
                // predicate it is always executable.
                if (_openSaveInUserBoxWindow == null)
                    _openSaveInUserBoxWindow = new DelegateCommand(
                        (object o) => { openSaveInUserBoxWindow(); }
                    );
                return _openSaveInUserBoxWindow;
            }
        }

        private void openSaveInUserBoxWindow()
        {
            // Each execution builds its own SaveInUserBoxWindowViewModel2, so no window state is
            // shared between openings.
            WindowViewModel vm = new SaveInUserBoxWindowViewModel2();
            WindowViewModelStackController.Current.Push(vm, true);
        }
    }
}
