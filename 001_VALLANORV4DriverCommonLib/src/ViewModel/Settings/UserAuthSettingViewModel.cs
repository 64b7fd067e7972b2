/*
 * Drives the print-settings entry for user authentication. Invoke first sets the entry's label,
 * enabled state, visibility and control id from a localized string and a device setting, then runs
 * the base Invoke. The OpenSettingWindow command is created on first access and reused afterwards.
 * It opens the user authentication and account tracking window when the job has no user-auth
 * feature, or when the device setting and the selected option call for it.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class UserAuthSettingViewModel : SettingViewModel
    {
        private DelegateCommand _openUserAuthWindow;

        public UserAuthSettingViewModel() { }

        public override void Invoke()
        {
            this.InitViewModel();
            base.Invoke();
        }

        /// <summary>
        /// Returns a DelegateCommand to perform the open setting window command
        /// </summary>
        public ICommand OpenSettingWindow
        {
            get
            {
                if (this._openUserAuthWindow == null)
                {
                    this._openUserAuthWindow = new DelegateCommand((object o) => openUserAuthWindow());
                }

                return this._openUserAuthWindow;
            }
        }

        private void InitViewModel()
        {
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_USER_AUTH_ELLIP");

            // Any device value other than exactly "Disable", including null, leaves the entry
            // enabled.
            IsEnabled = PrintHelper.GetInstance().GetDeviceSettingValue("Config_UserAuthentication") != "Disable";

            IsVisible = true;
            
            ControlId = "ns0000:JobUserAuthDisplayName";
        }

        private void openUserAuthWindow()
        {
            // The as-cast gives null when the stored setting is not a Feature, and that case
            // always opens the window.
            Feature userAuthFeature = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobUserAuth"] as Feature;
            
            if (userAuthFeature == null)
            {
                WindowViewModelStackController.Current.Push(new UserAuthenticationAccountTrackWindowViewModel(), true);
            }
            else
            {
                string userAuthSetting = PrintHelper.GetInstance().GetDeviceSettingValue("Config_UserAuthentication");
                string authOption = userAuthFeature.CurrentlySelectedOption.OptionName;

                // Opens the window for ON_Enhanced_Server with any option, or for
                // ON_MFP_Enhanced_Server unless the Device option is selected; every other device
                // setting opens nothing.
                if (userAuthSetting == "ON_Enhanced_Server" || 
                    (userAuthSetting == "ON_MFP_Enhanced_Server" && authOption != "ns0000:Device"))        
                {
                    WindowViewModelStackController.Current.Push(new UserAuthenticationAccountTrackWindowViewModel(), true);
                }
            }
        }
    }
}
