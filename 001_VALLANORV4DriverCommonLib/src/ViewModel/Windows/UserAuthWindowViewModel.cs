/*
 * Lets the user pick a user-authentication type, username and key for a print job, working on a
 * clone of the current print settings. The constructor binds the three properties to settings in
 * that clone and subscribes to type changes. Name and key are then enabled only for the Private
 * type, and only when the queue flags allow edits. Save checks the clone and writes it back to the
 * live settings, Cancel closes without writing, and Cleanup removes the handler. The
 * server-settings window is opened on the same clone.
 */
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class UserAuthWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "USER_AUTH_WINDOW";

        /// <summary>
        /// Working clone of the current print settings; all edits in this window land here and
        /// reach the live settings only in Save.
        /// </summary>
        private PrintSettingsCollection copy;

        public string UserAuthWindowTitle { get; set; }
        public string ServerSettingsButtonName { get; set; }
        public DelegateCommand ShowAuthServerCommand { get; set; }
        public PrinterSetting UserAuthUserType { get; set; }
        public PrinterSetting UserAuthUserName { get; set; }
        public PrinterSetting UserAuthUserKey { get; set; }
        public bool ServerSettingsButtonIsEnabled { get; set; }

        public PrinterSetting UserAuthUserNameDefault { get; set; }

        private bool AllowUsernameChange { get; set; }
        private bool AllowPasswordChange { get; set; }
        #region Inherited methods

        public UserAuthWindowViewModel() : base(WINDOW_ID)
        {
            this.copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            var printHelper = PrintHelper.GetInstance();
            UserAuthWindowTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserAuthDisplayName_Title1");
            ServerSettingsButtonName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserAuthServerSetDisplayName_Button1");
            // Computed once, from the device configuration and the live settings, so it is not
            // refreshed if anything changes while the window is open.
            this.ServerSettingsButtonIsEnabled = enableServerSettingsButton();

            //initialized bool flags using PDL variables, flags are opposites
            AllowUsernameChange = (printHelper.GetQueuePropertyBagInt("DoNotAllowChangesToUsername_Flag") == 0) ? true : false;
            // A queue flag of 0 allows changes to the field; any other value locks it.
            AllowPasswordChange = (printHelper.GetQueuePropertyBagInt("DoNotAllowChangesToPassword_Flag") == 0) ? true : false;

            //set empty username to computer signed-on name
            if (copy.SettingsList["ns0000:JobKMUsername"].GetCurrentValue() as string == string.Empty)
            {
                // Only an empty string is replaced; if the stored value is not a string, the as
                // cast yields null, which is not equal to empty, so the value is left as is.
                copy.SettingsList["ns0000:JobKMUsername"].SetCurrentValue(System.Environment.UserName);
            }

            UserAuthUserName = copy.SettingsList["ns0000:JobKMUsername"];
            UserAuthUserKey = copy.SettingsList["ns0000:JobKMUserkey2"];
            UserAuthUserType = copy.SettingsList["ns0000:JobBoxType"];
            UserAuthUserType.LabelIsVisible = false;
            ShowAuthServerCommand = new DelegateCommand(showAuthServer);

            // Paired with the unsubscription in Cleanup.
            UserAuthUserType.SettingChanged += UserAuthUserType_SettingChanged;

            // Run once here so the initial enabled state matches the loaded type before any change
            // event arrives.
            updateProperties();
        }

        private void updateProperties()
        {
            bool enabled = false;
            try
            {
                // Any failure reading or comparing the type, such as a null value, is swallowed
                // with enabled left false, so both fields end up disabled.
                enabled = UserAuthUserType.GetCurrentValue().Equals("ns0000:Private");
            }
            catch { }

            // Example: type Private with DoNotAllowChangesToUsername_Flag set to 1 leaves the name
            // disabled, while the key can still be enabled by its own flag.
            UserAuthUserName.IsEnabled = enabled && AllowUsernameChange;
            UserAuthUserKey.IsEnabled = enabled && AllowPasswordChange;
        }

        //handler for setting change
        void UserAuthUserType_SettingChanged(string settingName)
        {
            updateProperties();
        }

        private void showAuthServer(object o)
        {
            // Passes the working clone, not the live settings, so the server window sees edits
            // made here before they are saved.
            WindowViewModelStackController.Current.Push(new ServerSettingsWindowViewModel(copy), true);
        }

        private bool enableServerSettingsButton()
        {
            var userAuthTypePDLValue = PrintHelper.GetInstance().GetDeviceSettingValue("Config_UserAuthentication");
            switch (userAuthTypePDLValue)
            {
                // ON_External_Server always enables the button, ON_MFP_External_Server depends on
                // the job auth option, and any other value disables it.
                case "ON_External_Server":
                    return true;
                case "ON_MFP_External_Server":
                    var currentJobUserAuthOption = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobUserAuth"];
                    // An unavailable JobUserAuth feature, or any selected option other than
                    // Device, enables the button.
                    if (currentJobUserAuthOption.IsAvailable == false)
                        return true;
                    if ((currentJobUserAuthOption as Feature).CurrentlySelectedOption.OptionName != "ns0000:Device")
                        return true;
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Refuses to save when the type is Private with a blank or whitespace username, leaving
        /// the window open; otherwise copies the clone into the live settings and closes.
        /// </summary>
        public override void Save()
        {
            // cancel close if the optin is Private and the username is blank.
            if (UserAuthUserType.GetCurrentValue().ToString() == "ns0000:Private" &&
                string.IsNullOrWhiteSpace(UserAuthUserName.GetCurrentValue().ToString()))
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("USERNAME_ALERT"),
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR")
                    );
                return;
            }
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            this.Close();
        }

        public override void Default()
        {
            // Resets only the working clone; nothing reaches the live settings until Save.
            UserAuthUserName.SetCurrentValue(string.Empty);
            UserAuthUserKey.SetCurrentValue(string.Empty);
            UserAuthUserType.SetCurrentValue("ns0000:Public");
        }

        public override void Cancel()
        {
            // Closes without copying, so every edit in the working clone is discarded.
            this.Close();
        }

        public override void Cleanup()
        {
            UserAuthUserType.SettingChanged -= UserAuthUserType_SettingChanged;
        }
        #endregion

    }
}
