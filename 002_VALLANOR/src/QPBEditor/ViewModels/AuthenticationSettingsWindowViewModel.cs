/*
 * Lets a dialog edit four authentication flags held by a PropertyListViewModel without touching
 * them until the user saves. The constructor clones each flag from the main list and gives each
 * clone a localized display name. The window binds to the clones, Default clears them, and Save
 * writes each one back through CopyFromProperty before closing. Closing without Save therefore
 * leaves the main list as it was.
 */
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using System.Text;
using QPBEditor.Utility;

namespace QPBEditor.ViewModels
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class AuthenticationSettingsWindowViewModel : WindowViewModel
    {
        #region additional constants

        public const string WINDOW_ID = "QPB_AUTH_SETTINGS_WINDOW";

        #endregion

        #region variables

        /// <summary>
        /// Source and destination of the four flags, kept so Save can write the edited clones back.
        /// </summary>
        private PropertyListViewModel _main;
        #endregion

        #region properties

        public BooleanProperty VerifyBeforePrintingFlag { get; set; }
        public BooleanProperty PopupAuthenticationDialogFlag { get; set; }
        public BooleanProperty DoNotAllowChangesToUsernameFlag { get; set; }
        public BooleanProperty DoNotAllowChangesToPasswordFlag { get; set; }
        #endregion

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public AuthenticationSettingsWindowViewModel(PropertyListViewModel main)
            : base(WINDOW_ID)
        {
            _main = main;
            // Because of the cloning, checkbox changes in this window affect only the copies. Each
            // name must resolve on main to a property whose clone is a BooleanProperty.
            VerifyBeforePrintingFlag = main.GetProperty("VerifyBeforePrinting_Flag").Clone() as BooleanProperty;
            VerifyBeforePrintingFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_VERIFY_AUTHENTICATION_SETTINGS_BEFORE_PRINTING");
            PopupAuthenticationDialogFlag = main.GetProperty("PopupAuthenticationDialog_Flag").Clone() as BooleanProperty;
            PopupAuthenticationDialogFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_POPUP_AUTHENTICATION_DIALOG_WHEN_PRINTING");
            DoNotAllowChangesToUsernameFlag = main.GetProperty("DoNotAllowChangesToUsername_Flag").Clone() as BooleanProperty;
            DoNotAllowChangesToUsernameFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DO_NOT_ALLOW_USERNAME_CHANGE");
            DoNotAllowChangesToPasswordFlag = main.GetProperty("DoNotAllowChangesToPassword_Flag").Clone() as BooleanProperty;
            DoNotAllowChangesToPasswordFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DO_NOT_ALLOW_PASSWORD_CHANGE");

        }


        #endregion

        #region public methods

        public override void Save()
        {
            // Each clone is handed back to main in turn, so main holds all four edited values
            // before the window closes.
            _main.CopyFromProperty(VerifyBeforePrintingFlag);
            _main.CopyFromProperty(PopupAuthenticationDialogFlag);
            _main.CopyFromProperty(DoNotAllowChangesToUsernameFlag);
            _main.CopyFromProperty(DoNotAllowChangesToPasswordFlag);
            Close();
        }

        public override void Default()
        {
            // Resets only the clones to unchecked; main is unchanged until Save copies them back.
            VerifyBeforePrintingFlag.Checked = false;
            PopupAuthenticationDialogFlag.Checked = false;
            DoNotAllowChangesToUsernameFlag.Checked = false;
            DoNotAllowChangesToPasswordFlag.Checked = false;
        }

        /// <summary>
        /// These header and tip strings are looked up again on every get rather than stored, so
        /// they follow the current localized lookup.
        /// </summary>
        public string AuthenticationSettingsWindowTitle
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_AUTHENTICATION_SETTINGS"); }
        }
        public string AuthenticationAccountTrackBoxHeader
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_AUTHENTICATION_ACCOUNT_TRACK"); }
        }
        public string UserAuthenticationBoxHeader
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_USER_AUTHENTICATION"); }
        }
        public string AuthenticationSettingsTip
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_AUTHENTICATION_SETTINGS"); }
        }
        #endregion
    }
}
