using System.Collections.Generic;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// User authentication and account tracking in one dialog: the user type, name, password and
    /// authentication server, the department name and key, and the login fields an enhanced
    /// server asks for. The device's answers (server names, login fields) come from the setting
    /// that opens the dialog. Edits go to a copy of the print settings; only Save copies them back,
    /// and writes the login fields' values to the user bag, where the login reads them.
    /// </summary>
    public class UserAuthenticationAccountTrackWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "USER_AUTHENTICATION_ACCOUNT_TRACK_WINDOW";

        private PrintSettingsCollection copy;

        /// <summary>
        /// The device modes whose login fields are read from the printer.
        /// </summary>
        private static readonly string[] EnhancedServerModes = new string[] {
            "ON_Enhanced_Server", "ON_MFP_Enhanced_Server", "DeviceAndExtServer", "MiddleServer" };

        /// <summary>
        /// True when the dialog cannot be shown: the login fields of the enhanced server could not
        /// be read from the printer.
        /// </summary>
        public bool IsLoadingError { get; private set; }

        public bool IsUserAuthVisible { get; set; }
        public bool IsAccountTrackVisible { get; set; }

        public PrinterSetting UserAuthUserType { get; set; }
        public PrinterSetting UserAuthUserName { get; set; }
        public PrinterSetting UserAuthUserKey { get; set; }
        public PrinterSetting AuthServer { get; set; }
        public PrinterSetting AccountTrackDeptName { get; set; }
        public PrinterSetting AccountTrackDeptKey { get; set; }

        /// <summary>
        /// The enhanced server's login fields; null when the device mode has none.
        /// </summary>
        public EnhancedServerControlList ControlList { get; set; }

        public UserAuthenticationAccountTrackWindowViewModel()
            : this(null)
        {
        }

        public UserAuthenticationAccountTrackWindowViewModel(SettingViewModel settingVM)
            : base(WINDOW_ID)
        {
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_USER_AUTH_ACCT_TRACK_ELLIP");

            PrintHelper ph = PrintHelper.GetInstance();
            IsUserAuthVisible = ph.GetDeviceSettingValue("Config_UserAuthentication") != "Disable";
            IsAccountTrackVisible = ph.GetDeviceSettingValue("Config_AccountTrack") != "Disable";

            UserAuthUserType = copy.SettingsList["ns0000:JobBoxType"];
            UserAuthUserName = copy.SettingsList["ns0000:JobKMUsername"];
            UserAuthUserKey = copy.SettingsList["ns0000:JobKMUserkey2"];
            AuthServer = copy.SettingsList["ns0000:JobCertSrvNum"];
            AccountTrackDeptName = copy.SettingsList["ns0000:JobSectName"];
            AccountTrackDeptKey = copy.SettingsList["ns0000:JobSectKey2"];

            UserAuthenticationAccountTrackSettingViewModel setting = settingVM as UserAuthenticationAccountTrackSettingViewModel;
            if (setting != null)
            {
                ControlList = setting.ControlList;
                nameServers(setting.ServerDictionary);
                // The setting read the login fields for these modes; without them the dialog has
                // nothing to log in with.
                if (ControlList == null && System.Array.IndexOf(EnhancedServerModes, setting.DeviceOptionUserAuth) >= 0)
                {
                    IsLoadingError = true;
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInformationMessage(
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_PRINTERS_CANNOT_CONNECT"),
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INFORMATION"));
                }
            }

            UserAuthUserType.SettingChanged += UserAuthUserType_SettingChanged;
            updateProperties();
        }

        /// <summary>
        /// Shows the server names the printer reported ("ns0000:Server03" -> "*name") on the
        /// server options.
        /// </summary>
        private void nameServers(Dictionary<string, string> serverDictionary)
        {
            Feature server = AuthServer as Feature;
            if (server == null || serverDictionary == null)
            {
                return;
            }
            foreach (KeyValuePair<string, string> item in serverDictionary)
            {
                Option option = server[item.Key];
                if (option != null)
                {
                    option.DisplayName = item.Value;
                }
            }
        }

        /// <summary>
        /// Name and password are edited only for a private user, not for the public user.
        /// </summary>
        private void updateProperties()
        {
            bool enabled = "ns0000:Private".Equals(UserAuthUserType.GetCurrentValue());
            UserAuthUserName.IsEnabled = enabled;
            UserAuthUserKey.IsEnabled = enabled;
        }

        private void UserAuthUserType_SettingChanged(string settingName)
        {
            updateProperties();
        }

        /// <summary>
        /// A private user needs a name; without one the dialog stays open.
        /// </summary>
        public override void Save()
        {
            if (IsUserAuthVisible && UserAuthUserName.IsEnabled &&
                string.IsNullOrWhiteSpace(System.Convert.ToString(UserAuthUserName.GetCurrentValue())))
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("USERNAME_ALERT"),
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
                return;
            }
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            if (ControlList != null)
            {
                // The login reads these values back by control id (PrintHelper.SetEnhancedServerSettingControlValuesFromPropertyBag).
                Dictionary<string, string> values = new Dictionary<string, string>();
                foreach (EnhancedServerControl control in ControlList)
                {
                    EnhancedServerStaticSelectionControl selection = control as EnhancedServerStaticSelectionControl;
                    System.Reflection.PropertyInfo valueProperty = control.GetType().GetProperty("Value", typeof(string));
                    if (control.Id != null && selection != null && selection.Value != null)
                        values[control.Id] = selection.Value.Id;
                    else if (control.Id != null && valueProperty != null)
                        values[control.Id] = (string)valueProperty.GetValue(control);
                }
                PrintHelper.GetInstance().SetUserPropertyBagString(Util.KW.ENHANCED_AUTHENTICATION.SETTING_KEY,
                    Newtonsoft.Json.JsonConvert.SerializeObject(values));
            }
            base.Save();
        }

        public override void Default()
        {
            UserAuthUserType.SetCurrentValue("ns0000:Public");
            UserAuthUserName.SetCurrentValue(string.Empty);
            UserAuthUserKey.SetCurrentValue(string.Empty);
            AccountTrackDeptName.SetCurrentValue(string.Empty);
            AccountTrackDeptKey.SetCurrentValue(string.Empty);
        }

        public override void Cleanup()
        {
            UserAuthUserType.SettingChanged -= UserAuthUserType_SettingChanged;
        }
    }
}
