/*
 * Edits a copy-security distribution setting, its start-number type and its start number in a
 * dialog, then writes them back to the settings it was given. The constructor builds working
 * Feature and IntWrapperViewModel objects from those settings and subscribes to the type and
 * number changes. It then calls PrintSettingsChangedHandler, which sets whether the number can be
 * edited and computes the preview string. Save checks that the number is a positive integer before
 * copying the working values to the passed settings and closing. Default resets the working values
 * only.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using System;
    using VALLANOR.V4DriverCommonLib.Util;
    using System.ComponentModel;

    public class CopySecurityStartNumberWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// Passed to the base constructor as this window's identifier.
        /// </summary>
        public const string WINDOW_ID = "EDIT_COPYSECURITY_STARTNUMBER_WINDOW";

        public PrinterSetting CopySecurityDistributionNumberSetting { get; set; }
        public PrinterSetting CopySecurityStartNumberTypeSetting { get; set; }
        public IntWrapperViewModel _CopySecurityStartNumberSetting { get; set; }
        public IntWrapperViewModel CopySecurityStartNumberSetting
        {
            get
            {
                return _CopySecurityStartNumberSetting;
            }
            set
            {
                _CopySecurityStartNumberSetting = value;
                OnPropertyChanged("CopySecurityStartNumberSetting");
            }
        }
        public string PreviewTitle { get; set; }

        public PrinterSetting CopySecurityDistributionNumberSettingFromMain { get; set; }
        public PrinterSetting CopySecurityStartNumberTypeSettingFromMain { get; set; }
        public PrinterSetting CopySecurityStartNumberSettingFromMain { get; set; }

        public CopySecurityStartNumberWindowViewModel(PrinterSetting CopySecurityDistributionNumberSettingFromMain, PrinterSetting CopySecurityStartNumberTypeSettingFromMain, PrinterSetting CopySecurityStartNumberSettingFromMain)
            : base(WINDOW_ID)
        {
            this.CopySecurityDistributionNumberSettingFromMain = CopySecurityDistributionNumberSettingFromMain;
            this.CopySecurityStartNumberTypeSettingFromMain = CopySecurityStartNumberTypeSettingFromMain;
            this.CopySecurityStartNumberSettingFromMain = CopySecurityStartNumberSettingFromMain;

            // The dialog edits these separate working objects, and the settings passed in are
            // changed only in Save. The as-casts assume the passed settings are Feature and
            // CustomValueSetting instances.
            CopySecurityDistributionNumberSetting = new Feature(CopySecurityDistributionNumberSettingFromMain as Feature);
            CopySecurityStartNumberTypeSetting = new Feature(CopySecurityStartNumberTypeSettingFromMain as Feature);
            CopySecurityStartNumberSetting = new IntWrapperViewModel(CopySecurityStartNumberSettingFromMain as CustomValueSetting);

            CopySecurityStartNumberTypeSetting.ShowLabel = false;

            PreviewTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PREVIEW");

            Title = CopySecurityDistributionNumberSetting.DisplayName;

            // Type and number changes both go to the same handler, so the preview follows either
            // edit.
            CopySecurityStartNumberTypeSetting.PropertyChanged += CopySecurityStartNumberSetting_PropertyChanged;
            CopySecurityStartNumberSetting.PropertyChanged += CopySecurityStartNumberSetting_PropertyChanged;

            // Computes the initial enabled state and preview before the window is shown.
            PrintSettingsChangedHandler("");
        }

        private void CopySecurityStartNumberSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetPreviewStartNumber();
        }

        /// <summary>
        /// Falls back to "1" when the number is null, cannot convert to Int32 (text, or too large),
        /// or is zero or negative. Examples: -3 gives "1", and "abc" gives "1".
        /// </summary>
        private void SetPreviewStartNumber()
        {
            String startNumberType = (CopySecurityStartNumberTypeSetting as Feature).CurrentlySelectedOption.OptionName;
            String startNumber = "";
            if (CopySecurityStartNumberSetting.Value != null)
            {
                try
                {
                    if(Convert.ToInt32(CopySecurityStartNumberSetting.Value) <= 0)
                    {
                        startNumber = "1";
                    }
                    else
                    {
                        startNumber = CopySecurityStartNumberSetting.Value.ToString();
                    }
                }
                catch
                {
                    startNumber = "1";
                }
            }
            else
            {
                startNumber = "1";
            }

            PreviewStartNumber = startNumber;

            // For the Fixed option the preview is left-padded with zeros to eight characters. For
            // example, 42 becomes "00000042". A number already eight or more characters long is
            // left unchanged.
            if (startNumberType == "ns0000:Fixed")
            {
                while (PreviewStartNumber.Length < 8)
                {
                    PreviewStartNumber = "0" + PreviewStartNumber;
                }
            }
            else
            {
                // Round-tripping through Int32 removes leading zeros. For example, "007" becomes
                // "7". This conversion cannot throw, because startNumber was already checked or
                // set to "1".
                PreviewStartNumber = Convert.ToInt32(startNumber).ToString();
            }
        }

        public string _PreviewStartNumber { get; set; }
        public string PreviewStartNumber
        {
            get
            {
                return _PreviewStartNumber;
            }
            set
            {
                _PreviewStartNumber = value;
                OnPropertyChanged("PreviewStartNumber");
            }
        }

        /// <summary>
        /// Any distribution option whose name contains "Off" disables the start-number input. The
        /// preview is refreshed in both cases.
        /// </summary>
        public void PrintSettingsChangedHandler(string settingName)
        {
            if ((CopySecurityDistributionNumberSetting as Feature).CurrentlySelectedOption.OptionName.ToString().Contains("Off"))
            {
                CopySecurityStartNumberSetting.IsEnabled = false;
            }
            else
            {
                CopySecurityStartNumberSetting.IsEnabled = true;
            }
            SetPreviewStartNumber();
        }

        private void ShowNumberEmptyError()
        {
            // Turns literal backslash-n sequences in the localized text into real line breaks
            // before the field name is appended.
            var str = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OUTOFRANGE_ALERT").Replace("\\n", "\n");
            str = str + "\n" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCopyProtectDistributionNumberStartNumberType");
            ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(str, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
        }
        /// <summary>
        /// Uses the same positivity rule as the preview, but here it rejects the input instead of
        /// substituting 1. An invalid value shows a warning and returns, so the passed settings
        /// stay unchanged and the window stays open.
        /// </summary>
        public override void Save()
        {

            if (CopySecurityStartNumberSetting.Value == null || string.IsNullOrEmpty(CopySecurityStartNumberSetting.Value.ToString()))
            {
                ShowNumberEmptyError();
                return;
            }
            try
            {
                if (Convert.ToInt32(CopySecurityStartNumberSetting.Value) <= 0)
                {
                    ShowNumberEmptyError();
                    return;
                }
            }
            catch
            {
                ShowNumberEmptyError();
                return;
            }

            // These copies run only after validation has passed. The distribution and type are
            // copied as whole settings, while the number is written as a current value.
            this.CopySecurityDistributionNumberSettingFromMain.CopySetting(CopySecurityDistributionNumberSetting);
            CopySecurityStartNumberTypeSettingFromMain.CopySetting(CopySecurityStartNumberTypeSetting);
            CopySecurityStartNumberSettingFromMain.SetCurrentValue(CopySecurityStartNumberSetting.Value);
            Close();
        }

        /// <summary>
        /// Changes only the working objects. The passed settings are not touched until Save.
        /// </summary>
        public override void Default()
        {
            CopySecurityStartNumberSetting.Value = Convert.ToString(1);
            CopySecurityStartNumberTypeSetting.SetCurrentValue("ns0000:Number");
        }

    }
}
