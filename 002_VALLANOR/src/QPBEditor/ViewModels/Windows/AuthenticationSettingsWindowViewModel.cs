/*
 * Edits four authentication-related boolean flags taken from a PropertyListViewModel in a separate
 * dialog. The constructor clones each flag found by its key and gives the clone a localized
 * display name, so edits in the dialog touch only the clones. Save copies all four clones back
 * into the main list and closes the window, while Default only unchecks the clones. The remaining
 * properties return localized texts for the title, group headers and tip.
 */
using System.Reflection;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using QPBEditor.Utility;
using QPBEditor.ViewModels.Settings;

namespace QPBEditor.ViewModels.Windows
{
    /// <summary>
    /// The dialog class just supports simple features' setting dialog
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class AuthenticationSettingsWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "QPB_AUTH_SETTINGS_WINDOW";

        /// <summary>
        /// The source property list is kept so that Save can write the clones back into it.
        /// </summary>
        private PropertyListViewModel _main;

        /// <summary>
        /// Verify Before Printing
        /// </summary>
        public BooleanProperty VerifyBeforePrintingFlag
        {
            get;
            set;
        }

        /// <summary>
        /// Popup Authentication Dialog When Printing
        /// </summary>
        public BooleanProperty PopupAuthenticationDialogFlag
        {
            get;
            set;
        }

        /// <summary>
        /// Do Not Allow Changes To Username
        /// </summary>
        public BooleanProperty DoNotAllowChangesToUsernameFlag
        {
            get;
            set;
        }

        /// <summary>
        /// Do Not Allow Changes To Password
        /// </summary>
        public BooleanProperty DoNotAllowChangesToPasswordFlag
        {
            get;
            set;
        }
        /// <summary>
        /// Each flag is fetched by key from the main list, cloned and relabelled, in the same
        /// pattern four times.
        /// </summary>
        public AuthenticationSettingsWindowViewModel(PropertyListViewModel main) : base(WINDOW_ID)
        {
            _main = main;

            var p = main.GetProperty("VerifyBeforePrinting_Flag");
            if (p != null)
            {
                // A clone is used so that toggling the checkbox leaves the main list unchanged
                // until Save.
                this.VerifyBeforePrintingFlag = p.Clone() as BooleanProperty;
            }
            // The display name from the main list is replaced with this dialog's localized label.
            this.VerifyBeforePrintingFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_VERIFY_AUTHENTICATION_SETTINGS_BEFORE_PRINTING");

            p = main.GetProperty("PopupAuthenticationDialog_Flag");
            if (p != null)
            {
                this.PopupAuthenticationDialogFlag = p.Clone() as BooleanProperty;
            }
            this.PopupAuthenticationDialogFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_POPUP_AUTHENTICATION_DIALOG_WHEN_PRINTING");

            p = main.GetProperty("DoNotAllowChangesToUsername_Flag");
            if (p != null)
            {
                this.DoNotAllowChangesToUsernameFlag = p.Clone() as BooleanProperty;
            }
            this.DoNotAllowChangesToUsernameFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DO_NOT_ALLOW_USERNAME_CHANGE");

            p = main.GetProperty("DoNotAllowChangesToPassword_Flag");
            if (p != null)
            {
                this.DoNotAllowChangesToPasswordFlag = p.Clone() as BooleanProperty;
            }
            this.DoNotAllowChangesToPasswordFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DO_NOT_ALLOW_PASSWORD_CHANGE");
        }

        /// <summary>
        /// Save values
        /// </summary>
        public override void Save()
        {
            // CopyFromProperty writes each clone's state back into the main list before the window
            // closes.
            _main.CopyFromProperty(this.VerifyBeforePrintingFlag);
            _main.CopyFromProperty(this.PopupAuthenticationDialogFlag);
            _main.CopyFromProperty(this.DoNotAllowChangesToUsernameFlag);
            _main.CopyFromProperty(this.DoNotAllowChangesToPasswordFlag);
            
            this.Close();
        }

        /// <summary>
        /// restore to default
        /// </summary>
        public override void Default()
        {
            // Unchecks only the clones; the main list keeps its values unless Save follows.
            this.VerifyBeforePrintingFlag.Checked = false;
            this.PopupAuthenticationDialogFlag.Checked = false;
            this.DoNotAllowChangesToUsernameFlag.Checked = false;
            this.DoNotAllowChangesToPasswordFlag.Checked = false;
        }

        public string AuthenticationSettingsWindowTitle
        {
            // The localized string is looked up again on every get.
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
    }
}
