/*
 * Backs a dialog that edits secure print password and job name settings on a copy of the current
 * print settings; changes reach the live settings only when Save succeeds. The constructor takes
 * the password, encrypted key, hide flag and job name settings from the copy, but reads the hold
 * mode from the live settings. It also wires handlers that mirror the password into the encrypted
 * key, switch between masked and plain text boxes, and enable the custom job name box after each
 * constraint pass. Save validates according to the hold mode before copying back. Cancel can
 * restore the live hold mode to the output method in effect before secure print was chosen.
 */
using System;
using System.Text;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
	public class UserSettingsSMFPWindowViewModel : WindowViewModel
	{
		#region Data member

		//Identifier
		public const string WINDOW_ID = "USER_SETTINGS_SMFP_WINDOW";
		/// <summary>
		/// Working collection that receives every edit. Save copies it into CurrentPrintSettings on
		/// success, and Cancel discards it.
		/// </summary>
		private PrintSettingsCollection copy;
	
       #endregion

        #region Properties

		//SecurePrintPassword
		public PrinterSetting SecurePrintPassword { get; set; }
		/// <summary>
		/// Kept equal to SecurePrintPassword by SecurePrintPassword_SettingChanged.
		/// </summary>
		public PrinterSetting SecureEncryptedPassword { get; set; }
		//SecurePrintPasswordHide
		public PrinterSetting SecurePrintPasswordHide { get; set; }
		//Norma Setting Data
		public PrinterSetting HoldSettingTemp { get; set; }
		public string SecurePrintPasswordMaxLengthString { get; set; }

		/// <summary>
		/// Login name of the current Windows account, taken from Environment.UserName.
		/// </summary>
		public string UserSettingsUserName { get; set; }

		public string UserNameTitle { get; set; }

		public string DefaultUserText { get; set; }

		public string DefaultUserDescription { get; set; }

		public bool UserSettingUserNameVisibility { get; set; }

        //Normal TextBox visibility
		private bool _normalTextBoxVisibility;
		/// <summary>
		/// SecurePrintPasswordHide_SettingChanged keeps exactly one of this and
		/// PasswordTextBoxVisibility true. The password box is the default.
		/// </summary>
		public bool NormalTextBoxVisibility
		{
			get
			{
				return _normalTextBoxVisibility;
			}
			set
			{
				_normalTextBoxVisibility = value;
				OnPropertyChanged("NormalTextBoxVisibility");
			}
		
		}

        //Passwod TextBox visibility
		private bool _passwordTextBoxVisibility = true;
		public bool PasswordTextBoxVisibility
		{
			get
			{
				return _passwordTextBoxVisibility;
			}
			set
			{
				_passwordTextBoxVisibility = value;
				OnPropertyChanged("PasswordTextBoxVisibility");
			
			}
	  
		}

		public string JobNameTitle			{ get; set; }

		public PrinterSetting JobNameOptions	{ get; set; }

		public PrinterSetting JobNameCustom	{ get; set; }

		 //Previous used output method
		 string _PreviousOutputMethod;
        #endregion

        #region Constructors

		public UserSettingsSMFPWindowViewModel(SettingViewModel settingViewModel = null)
			: base(WINDOW_ID)
        {
			// PreviousSelection is captured only when an OutputMethodSettingViewModel is passed;
			// otherwise Cancel has no output method to restore.
			if (settingViewModel != null)
			{
                OutputMethodSettingViewModel outputMethodVM = settingViewModel as OutputMethodSettingViewModel;

                if (outputMethodVM != null)
                {
                    //retrieve current used output method before SecurePrint is used
                    _PreviousOutputMethod = outputMethodVM.PreviousSelection;
                }
			}
			
			copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

			SecurePrintPassword = copy.SettingsList["ns0000:JobHOLDPASS"];
			SecureEncryptedPassword = copy.SettingsList["ns0000:JobHoldKey"];
			SecurePrintPasswordHide = copy.SettingsList["ns0000:JobHidePassword"];

			//Get normal setting data
			PrinterSettingDictionary csetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
			// The hold mode comes from the live settings, not the copy, so Save and Cancel judge
			// the mode currently in effect.
			HoldSettingTemp = csetting["ns0000:JobHold"];	

			SecurePrintPassword.SettingChanged += new PrinterSetting.PrintSettingChangedHandler(SecurePrintPassword_SettingChanged);
			SecurePrintPasswordHide.SettingChanged +=new PrinterSetting.PrintSettingChangedHandler(SecurePrintPasswordHide_SettingChanged);
			// Called once directly so the text box visibility matches the hide flag before any
			// change event fires.
			SecurePrintPasswordHide_SettingChanged("ns0000:JobHidePassword");
			
			PrintHelper printHelper = PrintHelper.GetInstance();

			Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_Title1");
            SecurePrintPasswordMaxLengthString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_SecurePrintPasswordRange2");

            UserSettingsUserName = Environment.UserName;

            UserNameTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobDummyName_RecipUserNameTitle1");

            UserSettingUserNameVisibility = true;

            JobNameTitle = copy.SettingsList["ns0000:JobJobNameMode"].DisplayName;
            JobNameOptions = copy.SettingsList["ns0000:JobJobNameMode"];
            JobNameCustom = copy.SettingsList["ns0000:JobJobNameTextRef"];

		    // The custom job name box is enabled now for the initial state and again after each
		    // constraint pass on the copy.
		    copy.OnConstraintsCompleted += new EventHandler<ConstraintsCompletedEventArgs>(copy_OnConstraintsCompleted);
            updateCustomTextBox();
        }

        #endregion

		#region Implementation
		//Set printer setting to defaults
		public override void Default()
		{
			// Resets only this dialog's settings in the copy; the live settings change only if
			// Save follows.
			SecurePrintPassword.SetCurrentValue("");
			SecurePrintPasswordHide.SetCurrentValue("ns0000:On");
            JobNameOptions.SetCurrentValue("ns0000:Auto");
			JobNameCustom.SetCurrentValue("");
            JobNameCustom.IsEnabled = false;
        }

		//Save data
		public override void Save()
		{	
			// Secure modes require a non-empty password in the copy. For example, hold mode
			// ON_SECURE with an empty JobHOLDPASS shows the alert and leaves the dialog open.
			// Every other mode only requires a custom job name when Custom is selected.
			string securityPrint_CurrentValue = HoldSettingTemp.GetCurrentValue().ToString();
            switch (securityPrint_CurrentValue)
            {
                case "ns0000:ON_SECURE":
                case "ns0000:ON_SECURE_ENCRYPT":
                    if (validateInputValueForSecurityPrint(securityPrint_CurrentValue))
                    {
                        PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
                        Close();
                    }
                    else
                    {
                        ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("SECUREPRINT_PASSWORD_ALERT"));
                    }
                    break;
                case "ns0000:Store":
                case "ns0000:ON_STORE":
                default:
                    if (checkCustomJobName())
                    {
                        PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
                        Close();
                    }
                    break;
            }   
		}

		//Cancel
		public override void Cancel()
		{
            // The hold mode is restored only when it is a secure mode and the live password is
            // empty. The window then closes with a Cancel result in every case.
            string securityPrint_CurrentValue = HoldSettingTemp.GetCurrentValue().ToString();
            switch (securityPrint_CurrentValue)
            {
                case "ns0000:ON_SECURE":
                case "ns0000:ON_SECURE_ENCRYPT":
                    //if user doesn't set correctly password for secure print (empty password)
                    if (!validateCurrentValueForSecurityPrint(securityPrint_CurrentValue))
                    {
                        setNormalPrint(_PreviousOutputMethod);
                    }
                    break;
                case "ns0000:Store":
                case "ns0000:StorePrint":
                default:
                    break;
            }
			
			Result = WindowResult.Cancel;
			Close();
		}

		/// <summary>
		/// If reading the option throws, jobNameCustom stays false and validation passes. Only
		/// Custom with empty custom text fails, and that case also shows a warning.
		/// </summary>
		private bool checkCustomJobName()
		{
			bool jobNameCustom = false;
            bool retValue = true;

            //this is windows 10 bug fixed - can't choice "Custom" in jobName combo due to Model's current value throws an exception.
            try
            {
                jobNameCustom = JobNameOptions.GetCurrentValue().Equals("ns0000:Custom");
            }
            catch { }

            if (jobNameCustom )
            {
                if (JobNameCustom.GetCurrentValue().ToString() == "")
                {
                    retValue = false;

                    ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JOBNAME_ALERT"), ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
                }
            }
            return retValue;
		}

		/// <summary>
		/// If reading the option throws, the custom box is disabled.
		/// </summary>
		private void updateCustomTextBox()
		{
            bool jobNameCustom = false;

            //this is windows 10 bug fixed - can't choice "Custom" in jobName combo due to Model's current value throws an exception.
            try
            {
                jobNameCustom = JobNameOptions.GetCurrentValue().Equals("ns0000:Custom");
            }
            catch { }

            JobNameCustom.IsEnabled = jobNameCustom;
		}

		private void copy_OnConstraintsCompleted(object sender, EventArgs e)
		{
			updateCustomTextBox();
		}
      
		/// <summary>
		/// Only the Off option shows the password as plain text; any other option masks it. The
		/// cast requires the setting to be a Feature.
		/// </summary>
		private void SecurePrintPasswordHide_SettingChanged(String settingName)
		{
			//Show normal text box, and set visible normal text box
			if (((Feature)SecurePrintPasswordHide).CurrentlySelectedOption.OptionName == "ns0000:Off")
			{
				PasswordTextBoxVisibility = false;
				NormalTextBoxVisibility = true;
			}
			else
			{
				PasswordTextBoxVisibility = true;
				NormalTextBoxVisibility = false;
			}
		}
		
		/// <summary>
		/// Mirrors every password change into the encrypted key setting in the copy.
		/// </summary>
		private void SecurePrintPassword_SettingChanged(String settingName)
		{
			SecureEncryptedPassword.SetCurrentValue(SecurePrintPassword.GetCurrentValue());
		}

		/// <summary>
		/// Writes to the live settings, not the copy; a null or empty method leaves the hold mode
		/// unchanged.
		/// </summary>
		private void setNormalPrint(string outputMethod)
		{
            if (!string.IsNullOrEmpty(outputMethod))
            {
                PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobHold"].SetCurrentValue(outputMethod);
            }
		}

		/// <summary>
		/// The rule is the same for both secure modes, since currentSelection is not consulted.
		/// Only the password in the copy is checked.
		/// </summary>
		private bool validateInputValueForSecurityPrint(string currentSelection)
		{
			//if securityPrint != normalPrint, set correctly, each different printers is differnt.
			if (copy.SettingsList["ns0000:JobHOLDPASS"].GetCurrentValue().ToString() == "")
			{
				return false;
			}		

			return true;
		}
 
		//if user doesn't add password, don't change current spinner
		private bool validateCurrentValueForSecurityPrint(string currentSelection)
		{
		    // Same empty-password rule as validateInputValueForSecurityPrint, but applied to the
		    // live settings.
		    if (PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobHOLDPASS"].GetCurrentValue().ToString() == "")
			{
				return false;
		    }
		
			return true;
		}

		#endregion
	}
}
