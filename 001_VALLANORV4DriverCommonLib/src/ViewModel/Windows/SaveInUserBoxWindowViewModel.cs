/*
 * Edits the user-box file name and box number on a copy of the current print settings, writing
 * them back only when Save passes validation. Both constructors take the copy, decode the stored
 * file name from hex for editing, and mirror the box number into a separate nine-character text
 * input. Save checks the number range and the file name width, re-encodes the name to hex, stores
 * the number and copies the whole collection into the current settings. Cancel closes plainly when
 * the values held at opening were valid; otherwise it resets the job hold setting on the live
 * settings before closing.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using System;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;


namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class SaveInUserBoxWindowViewModel : WindowViewModel
    {
        
        public const string WINDOW_ID = "SAVE_IN_USER_BOX_WINDOW";
        /// <summary>
        /// All edits go to this copy, so the current print settings stay untouched until Save
        /// copies it back.
        /// </summary>
        private PrintSettingsCollection copy;
        private PrinterSetting _boxNumberSetting;
        /// <summary>
        /// Snapshots taken at opening; Cancel and the first constructor use them to judge whether
        /// the earlier state was valid.
        /// </summary>
        private string _PreviousOutputMethod;
        private string _PreviousBoxFileName;
        private string _PreviousBoxNumber;
        public PrinterSetting BoxFilename { get; set; }
        public BaseTextInput BoxNumber { get; set; }
        public string BoxFilenameMaxLengthString { get; set; }
        public string BoxNumberMaxLengthString { get; set; }
        public string Hint { get; set; }
        public PrinterSetting HoldSettingTemp { get; set; }
        public SaveInUserBoxWindowViewModel( SettingViewModel settingViewModel)
            : base(WINDOW_ID)
        {
            // The argument must be an OutputMethodSettingViewModel, since a failed as cast yields
            // null and reading PreviousSelection would then throw.
            _PreviousOutputMethod = (settingViewModel as OutputMethodSettingViewModel).PreviousSelection;
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

            var printerSettings = copy.SettingsList;
            this.BoxFilename = printerSettings["ns0000:JobBoxFName"];
            this.BoxFilename.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobBoxFName");
            // A missing or empty value becomes "", so later ToString calls in Save and Default
            // have a string to work on; any other value is stored hex and is decoded.
            if (this.BoxFilename.GetCurrentValue() == null || String.IsNullOrEmpty(this.BoxFilename.GetCurrentValue().ToString()))
            {
                this.BoxFilename.SetCurrentValue("");
            }
            else
            {
                this.BoxFilename.SetCurrentValue(StringEncodingUtils.ConvertHexStringToString(this.BoxFilename.GetCurrentValue().ToString()));
            }
            this._boxNumberSetting = printerSettings["ns0000:JobBoxNum"];
            this._PreviousBoxFileName = Convert.ToString(this.BoxFilename.GetCurrentValue());
            this.BoxNumber = new BaseTextInput();
            // Nine characters cover the upper bound 999999999 checked in isValidBoxNumber.
            this.BoxNumber.MaxLength = 9;

            this.BoxNumber.Value = Convert.ToString(this._boxNumberSetting.GetCurrentValue());
            this.BoxNumber.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobBoxNum");
            this.BoxNumber.IsEnabled = _boxNumberSetting.IsEnabled; 
            this.BoxNumber.IsLabelTooltipVisible = _boxNumberSetting.IsLabelTooltipVisible;

            this.HoldSettingTemp = printerSettings["ns0000:JobHold"];
            // Taken after BoxNumber.Value is filled, so it holds the opening box number as text.
            this._PreviousBoxNumber = this.BoxNumber.Value;

            PrintHelper printHelper = PrintHelper.GetInstance();            

            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_BoxSaveTitle1");
            this.BoxFilenameMaxLengthString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_BoxSaveFileRange1");
            this.BoxNumberMaxLengthString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_BoxSaveBoxNumRange1");
            this.Hint = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("SECUREPRINT_SAVEINUSERBOX_HINT");

            // Cancel is disabled only when an opening value is invalid and the administrator's
            // JobHold default or lock is Store or StorePrint; for example an empty opening box
            // number with a Store lock leaves the dialog with no way out but Save.
            if (!isValidBoxFileName(_PreviousBoxFileName) || !isPreviousBoxNumberValid())
            {
                if (AdminCustomize.GetAdminCustomizeMode("ns0000:JobHold") != AdminCustomizeMode.NONE)
                {
                    if (AdminCustomize.GetAdminCustomizeDefaultOrLockValue("ns0000:JobHold") == "ns0000:Store" || AdminCustomize.GetAdminCustomizeDefaultOrLockValue("ns0000:JobHold") == "ns0000:StorePrint")
                    {
                        IsCancelEnabled = false;
                    }
                    else
                    {
                        IsCancelEnabled = true;
                    }
                }
                else
                {
                    IsCancelEnabled = true;
                }
            }
            else
            {
                IsCancelEnabled = true;
            }
        }
        /// <summary>
        /// Without a previous output method, Cancel's restore branch skips the JobHold reset, and
        /// IsCancelEnabled and the label tooltip are left as the base class sets them.
        /// </summary>
        public SaveInUserBoxWindowViewModel()
            : base(WINDOW_ID)
        {
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

            var printerSettings = copy.SettingsList;
            this.BoxFilename = printerSettings["ns0000:JobBoxFName"];
            this.BoxFilename.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobBoxFName");
            // Decoded for editing as in the other constructor; Save encodes it again.
            this.BoxFilename.SetCurrentValue(StringEncodingUtils.ConvertHexStringToString(Convert.ToString(this.BoxFilename.GetCurrentValue())));
            this._boxNumberSetting = printerSettings["ns0000:JobBoxNum"];
            this._PreviousBoxFileName = Convert.ToString(this.BoxFilename.GetCurrentValue());
            this.BoxNumber = new BaseTextInput();
            this.BoxNumber.MaxLength = 9;

            this.BoxNumber.Value = Convert.ToString(this._boxNumberSetting.GetCurrentValue());
            this.BoxNumber.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobBoxNum");
            this.BoxNumber.IsEnabled = _boxNumberSetting.IsEnabled;
            
            this.HoldSettingTemp = printerSettings["ns0000:JobHold"];
            this._PreviousBoxNumber = this.BoxNumber.Value;

            PrintHelper printHelper = PrintHelper.GetInstance();

            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_BoxSaveTitle1");
            this.BoxFilenameMaxLengthString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_BoxSaveFileRange1");
            this.BoxNumberMaxLengthString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_BoxSaveBoxNumRange1");
            this.Hint = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("SECUREPRINT_SAVEINUSERBOX_HINT");
            
        }

        /// <summary>
        /// Both settings are cleared before the administrator customization runs, then the file
        /// name it leaves is decoded from hex and the separate BoxNumber input is refreshed, since
        /// it does not follow the setting by itself.
        /// </summary>
        public override void Default()
        {
            this.BoxFilename.SetCurrentValue(string.Empty);
            this._boxNumberSetting.SetCurrentValue(string.Empty);
            AdminCustomize.DoAdmistratorCustomizeForPrintSetting(this.BoxFilename);
            AdminCustomize.DoAdmistratorCustomizeForPrintSetting(this._boxNumberSetting);

            this.BoxFilename.SetCurrentValue(StringEncodingUtils.ConvertHexStringToString(this.BoxFilename.GetCurrentValue().ToString()));
            this.BoxNumber.Value = this._boxNumberSetting.GetCurrentValue().ToString();
        }


        /// <summary>
        /// On either validation failure the method returns without closing and before any encoding,
        /// so the copy keeps the decoded name and the user can correct the input.
        /// </summary>
        public override void Save()
        {
            if (isValidBoxNumber() == false)
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("SAVEINUSERBOX_ALERT"), 1, 999999999);
                return;
            }

            if (isValidBoxFileName(this.BoxFilename.GetCurrentValue().ToString()) == false)
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInformationMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("SAVEINUSERBOX_FILENAME_ALERT"), ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
                return;
            }
            this.BoxFilename.SetCurrentValue(StringEncodingUtils.ConvertStringToHexString(this.BoxFilename.GetCurrentValue().ToString()));            
            this._boxNumberSetting.SetCurrentValue(BoxNumber.Value);
            // The whole copied collection is applied, not just the two box settings.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            Close();
        }
        /// <summary>
        /// HoldSettingTemp comes from the copy, so the check uses the JobHold value captured at
        /// opening. Examples: "" with hold Off passes; "" with Store fails; "0" fails; "1000000000"
        /// parses as an int but exceeds the range and fails.
        /// </summary>
        private bool isValidBoxNumber()
        {
            //if the job access is neither STORE nor STORE AND PRINT then allow Empty BoxNumberTextBox
            if ((this.HoldSettingTemp as Feature).CurrentlySelectedOption != (this.HoldSettingTemp as Feature)["ns0000:Store"]
                 && (this.HoldSettingTemp as Feature).CurrentlySelectedOption != (this.HoldSettingTemp as Feature)["ns0000:StorePrint"]
                 && this.BoxNumber.Value == "")
                return true;

            int value;
            if (int.TryParse((this.BoxNumber.Value), out value))
                if (value >= 1 && value <= 999999999)
                    return true;
            return false;
        }

        /// <summary>
        /// The width count of the name is compared with the setting's MaxLength; the setting must
        /// be a CustomValueSetting, or the null cast result throws here.
        /// </summary>
        private bool isValidBoxFileName(String sFileName)
        {
            CustomValueSetting boxFileNameSetting = this.BoxFilename as CustomValueSetting;
            if (StringUtils.GetFullHalfWidthCount(sFileName) > boxFileNameSetting.MaxLength)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same range rule as isValidBoxNumber but with no empty exception, so an empty opening box
        /// number counts as invalid even when the hold is Off.
        /// </summary>
        private Boolean isPreviousBoxNumberValid()
        {
            int value;
            if (int.TryParse((this._PreviousBoxNumber), out value))
                if (value >= 1 && value <= 999999999)
                    return true;
            return false;
        }

        /// <summary>
        /// The reset below works on the live settings, not the copy, so it takes effect even though
        /// Save was never called.
        /// </summary>
        public override void Cancel()
        {
            if (isValidBoxFileName(_PreviousBoxFileName) == true && this.isPreviousBoxNumberValid() == true)
            {
                this.Result = WindowResult.Cancel;
                Close();
            }
            else
            {
                if (_PreviousOutputMethod != null)
                {
                    // When the previous selection equals the current JobHold value, for example
                    // both "ns0000:Store", restoring it would change nothing, so "ns0000:Off" is
                    // written instead.
                    if (_PreviousOutputMethod == PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobHold"].GetCurrentValue().ToString())
                    {
                        _PreviousOutputMethod = "ns0000:Off";
                    }
                    PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobHold"].SetCurrentValue(_PreviousOutputMethod);
                }
                // Result is not set on this path, unlike the plain cancel above.
                Close();
            }

        }
    }
}
