/*
 * Provides a button that opens the user settings window. Invoke sets the localized display name,
 * enables and shows the button, and assigns a fixed control id before the base Invoke runs. The
 * command is created once, and each run pushes a new UserSettingsWindowViewModel onto the window
 * stack.
 */
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System.Text;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    /// <summary>
    /// ViewModel for User Setting
    /// </summary>
    public class UserSettingViewModel : SettingViewModel
    {
        private DelegateCommand _openUserSettings;

        public UserSettingViewModel()
            : base()
        { }

        public override void Invoke()
        {
            this.InitViewModel();
            base.Invoke();
        }

        public ICommand OpenUserSettings
        {
            get
            {
                // Lazy creation means every read of the property returns the same command
                // instance.
                if (_openUserSettings == null)
                {
                    _openUserSettings = new DelegateCommand((o) => OpenUserSettingsExecute());
                }

                return _openUserSettings;
            }
        }

        private void OpenUserSettingsExecute()
        {
            // Open new window
            WindowViewModelStackController.Current.Push(new UserSettingsWindowViewModel(), true);
        }

        /// <summary>
        /// Initializes the ViewModel
        /// </summary>
        private void InitViewModel()
        {
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_Button1");
            IsEnabled = true;
            IsVisible = true;
            ControlId = "ns0000:JobUserSetDisplayName";
        }
    }
}
