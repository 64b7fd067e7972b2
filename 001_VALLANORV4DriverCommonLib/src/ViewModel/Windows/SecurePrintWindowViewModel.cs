using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// Dialog for the secure print ID and password. Edits go to a copy of the current print
    /// settings and are written back only when Save passes the checks.
    /// </summary>
    public class SecurePrintWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "SECURE_PRINT_WINDOW";
        private PrintSettingsCollection copy;
        private string _PreviousOutputMethod;
        private string _PreviousSecurePrintID;
        private string _PreviousSecurePrintPassword;
        public PrinterSetting SecurePrintID { get; set; }
        public PrinterSetting SecurePrintPassword { get; set; }
        public string SecurePrintIDMaxLengthString { get; set; }
        public string SecurePrintPasswordMaxLengthString { get; set; }
        public string Hint { get; set; }
        public PrinterSetting HoldSettingTemp { get; set; }

        /// <summary>
        /// The output method view model passes itself, so Cancel can put back the output method
        /// chosen before secure print; the settings row passes nothing.
        /// </summary>
        public SecurePrintWindowViewModel(SettingViewModel settingViewModel = null)
            : base(WINDOW_ID)
        {
            OutputMethodSettingViewModel outputMethodVM = settingViewModel as OutputMethodSettingViewModel;
            if (outputMethodVM != null)
            {
                _PreviousOutputMethod = outputMethodVM.PreviousSelection;
            }
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

            var printerSettings = copy.SettingsList;
            this.SecurePrintID = printerSettings["ns0000:JobKMJobID"];
            this.SecurePrintPassword = printerSettings["ns0000:JobHoldKey"];
            this._PreviousSecurePrintID = Convert.ToString(this.SecurePrintID.GetCurrentValue());
            this._PreviousSecurePrintPassword = Convert.ToString(this.SecurePrintPassword.GetCurrentValue());

            this.HoldSettingTemp = printerSettings["ns0000:JobHold"];

            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_SecurePrintTitle1");
            this.SecurePrintIDMaxLengthString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_SecurePrintIDRange1");
            this.SecurePrintPasswordMaxLengthString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_SecurePrintPasswordRange1");
            this.Hint = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("SECUREPRINT_SAVEINUSERBOX_HINT");

            // As in the user box dialog: with stored values that fail the checks and secure print
            // set by the administrator, the user must enter valid values instead of backing out.
            if (!isValidSecurePrintID(_PreviousSecurePrintID) || !isValidSecurePrintPassword(_PreviousSecurePrintPassword))
            {
                IsCancelEnabled = !(AdminCustomize.GetAdminCustomizeMode("ns0000:JobHold") != AdminCustomizeMode.NONE
                    && AdminCustomize.GetAdminCustomizeDefaultOrLockValue("ns0000:JobHold") == "ns0000:On");
            }
            else
            {
                IsCancelEnabled = true;
            }
        }

        public override void Default()
        {
            this.SecurePrintID.SetCurrentValue(string.Empty);
            this.SecurePrintPassword.SetCurrentValue(string.Empty);
            AdminCustomize.DoAdmistratorCustomizeForPrintSetting(this.SecurePrintID);
            AdminCustomize.DoAdmistratorCustomizeForPrintSetting(this.SecurePrintPassword);
        }

        /// <summary>
        /// Both checks come before any write; a failed check shows its message and keeps the
        /// window open with the copy unchanged.
        /// </summary>
        public override void Save()
        {
            if (isValidSecurePrintID(Convert.ToString(this.SecurePrintID.GetCurrentValue())) == false)
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("SECUREPRINT_ALERT"));
                return;
            }
            if (isValidSecurePrintPassword(Convert.ToString(this.SecurePrintPassword.GetCurrentValue())) == false)
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("SECUREPRINT_PASSWORD_ALERT"));
                return;
            }
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            Close();
        }

        /// <summary>
        /// The ID is required whenever the device has it (the output method opens this dialog for
        /// an empty ID), and may not be longer than the setting allows.
        /// </summary>
        private bool isValidSecurePrintID(string id)
        {
            if (!this.SecurePrintID.IsAvailable)
                return true;
            if (string.IsNullOrEmpty(id))
                return false;
            return !isTooLong(this.SecurePrintID, id);
        }

        /// <summary>
        /// The password is required only on devices without an ID, which is when the output
        /// method opens this dialog for an empty password.
        /// </summary>
        private bool isValidSecurePrintPassword(string password)
        {
            if (!this.SecurePrintPassword.IsAvailable)
                return true;
            if (string.IsNullOrEmpty(password))
                return this.SecurePrintID.IsAvailable;
            return !isTooLong(this.SecurePrintPassword, password);
        }

        private bool isTooLong(PrinterSetting setting, string value)
        {
            CustomValueSetting customValueSetting = setting as CustomValueSetting;
            return customValueSetting != null && StringUtils.GetFullHalfWidthCount(value) > customValueSetting.MaxLength;
        }

        /// <summary>
        /// With valid earlier values, Cancel just closes. With invalid ones, it puts back the
        /// output method that was active before, so secure print is not left without an ID.
        /// </summary>
        public override void Cancel()
        {
            if (isValidSecurePrintID(_PreviousSecurePrintID) && isValidSecurePrintPassword(_PreviousSecurePrintPassword))
            {
                this.Result = WindowResult.Cancel;
                Close();
            }
            else
            {
                if (_PreviousOutputMethod != null)
                {
                    if (_PreviousOutputMethod == PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobHold"].GetCurrentValue().ToString())
                    {
                        _PreviousOutputMethod = "ns0000:Off";
                    }
                    PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobHold"].SetCurrentValue(_PreviousOutputMethod);
                }
                Close();
            }
        }
    }
}
