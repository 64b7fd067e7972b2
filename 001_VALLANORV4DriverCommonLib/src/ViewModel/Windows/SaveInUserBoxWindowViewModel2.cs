using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using System;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// The user box dialog of window type 2: the same box file name and box number as
    /// SaveInUserBoxWindowViewModel, for output methods that also store with "ns0000:ON_STORE",
    /// which the output method view model counts as a store mode.
    /// </summary>
    public class SaveInUserBoxWindowViewModel2 : WindowViewModel
    {
        public const string WINDOW_ID = "SAVE_IN_USER_BOX_WINDOW_TYPE2";
        private PrintSettingsCollection copy;
        private PrinterSetting _boxNumberSetting;
        private string _PreviousOutputMethod;
        private string _PreviousBoxFileName;
        private string _PreviousBoxNumber;
        public PrinterSetting BoxFilename { get; set; }
        public BaseTextInput BoxNumber { get; set; }
        public string BoxFilenameMaxLengthString { get; set; }
        public string BoxNumberMaxLengthString { get; set; }
        public string Hint { get; set; }
        public PrinterSetting HoldSettingTemp { get; set; }

        /// <summary>
        /// The output method view model passes itself, so Cancel can put back the output method
        /// chosen before; the settings row passes nothing.
        /// </summary>
        public SaveInUserBoxWindowViewModel2(SettingViewModel settingViewModel = null)
            : base(WINDOW_ID)
        {
            OutputMethodSettingViewModel outputMethodVM = settingViewModel as OutputMethodSettingViewModel;
            if (outputMethodVM != null)
            {
                _PreviousOutputMethod = outputMethodVM.PreviousSelection;
            }
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

            var printerSettings = copy.SettingsList;
            this.BoxFilename = printerSettings["ns0000:JobBoxFName"];
            this.BoxFilename.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobBoxFName");
            // The stored file name is hex-encoded text; it is edited and checked decoded.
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
            this.BoxNumber.MaxLength = 9;
            this.BoxNumber.Value = Convert.ToString(this._boxNumberSetting.GetCurrentValue());
            this.BoxNumber.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobBoxNum");
            this.BoxNumber.IsEnabled = _boxNumberSetting.IsEnabled;
            this.BoxNumber.IsLabelTooltipVisible = _boxNumberSetting.IsLabelTooltipVisible;
            this._PreviousBoxNumber = this.BoxNumber.Value;

            this.HoldSettingTemp = printerSettings["ns0000:JobHold"];

            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_BoxSaveTitle1");
            this.BoxFilenameMaxLengthString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_BoxSaveFileRange1");
            this.BoxNumberMaxLengthString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_BoxSaveBoxNumRange1");
            this.Hint = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("SECUREPRINT_SAVEINUSERBOX_HINT");

            // With stored values out of range and a store mode set by the administrator, Cancel is
            // disabled, as in type 1.
            if (!isValidBoxFileName(_PreviousBoxFileName) || !isValidBoxNumber(_PreviousBoxNumber, true))
            {
                IsCancelEnabled = !(AdminCustomize.GetAdminCustomizeMode("ns0000:JobHold") != AdminCustomizeMode.NONE
                    && isStoreMode(AdminCustomize.GetAdminCustomizeDefaultOrLockValue("ns0000:JobHold")));
            }
            else
            {
                IsCancelEnabled = true;
            }
        }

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
        /// Both checks come before any write; the name is encoded again only after its length
        /// check.
        /// </summary>
        public override void Save()
        {
            if (isValidBoxNumber(this.BoxNumber.Value, false) == false)
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("SAVEINUSERBOX_ALERT"), 1, 999999999);
                return;
            }

            if (isValidBoxFileName(Convert.ToString(this.BoxFilename.GetCurrentValue())) == false)
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInformationMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("SAVEINUSERBOX_FILENAME_ALERT"), ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
                return;
            }
            this.BoxFilename.SetCurrentValue(StringEncodingUtils.ConvertStringToHexString(this.BoxFilename.GetCurrentValue().ToString()));
            this._boxNumberSetting.SetCurrentValue(BoxNumber.Value);
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            Close();
        }

        private static bool isStoreMode(string holdValue)
        {
            return holdValue == "ns0000:Store" || holdValue == "ns0000:StorePrint" || holdValue == "ns0000:ON_STORE";
        }

        /// <summary>
        /// The box number must be 1..999999999. An empty one is allowed only outside the store
        /// modes, and never for the previous value, so a job without a box takes the restore path
        /// on Cancel.
        /// </summary>
        private bool isValidBoxNumber(string boxNumber, bool isPreviousValue)
        {
            if (!isPreviousValue && !isStoreMode(Convert.ToString(this.HoldSettingTemp.GetCurrentValue())) && boxNumber == "")
                return true;

            int value;
            if (int.TryParse(boxNumber, out value))
                if (value >= 1 && value <= 999999999)
                    return true;
            return false;
        }

        /// <summary>
        /// Width-aware count against the setting's own MaxLength.
        /// </summary>
        private bool isValidBoxFileName(String sFileName)
        {
            CustomValueSetting boxFileNameSetting = this.BoxFilename as CustomValueSetting;
            if (boxFileNameSetting != null && StringUtils.GetFullHalfWidthCount(sFileName) > boxFileNameSetting.MaxLength)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// With valid earlier values, Cancel just closes. With invalid ones, it puts back the
        /// output method that was active before this dialog, or Off when that is the current one.
        /// </summary>
        public override void Cancel()
        {
            if (isValidBoxFileName(_PreviousBoxFileName) && isValidBoxNumber(_PreviousBoxNumber, true))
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
