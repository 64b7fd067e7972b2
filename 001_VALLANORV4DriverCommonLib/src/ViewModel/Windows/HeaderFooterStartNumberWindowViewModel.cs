/*
 * Edits the starting number and its numbering type for header/footer stamping, working on a
 * private copy of the caller's settings collection and showing a live preview of how the number
 * will print. The constructor connects both the type setting and the number wrapper to one
 * handler, so any change recomputes PreviewStartNumber through SetPreviewStartNumber. Save checks
 * the number, makes the footer settings equal to the header settings, and then copies the result
 * back into the caller's collection and closes. Until Save succeeds, edits live only in the copy.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class HeaderFooterStartNumberWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "EDIT_HEADERFOOTER_STARTNUMBER_WINDOW";

        /// <summary>
        /// Working copy that every binding in this window edits; it reaches
        /// settingsFromPreviousWindow only in Save.
        /// </summary>
        private PrintSettingsCollection copy;
        private PrintSettingsCollection settingsFromPreviousWindow;

        public PrinterSetting HeaderFooterStartNumberTypeSetting { get; set; }

        public IntWrapperViewModel _HeaderFooterStartNumberSetting { get; set; }

        public IntWrapperViewModel HeaderFooterStartNumberSetting
        {
            get
            {
                return _HeaderFooterStartNumberSetting;
            }
            set
            {
                _HeaderFooterStartNumberSetting = value;
                OnPropertyChanged("HeaderFooterStartNumberSetting");
            }
        }

        /// <summary>
        /// Settings reset by Default. The footer counterparts are not listed because Save derives
        /// them from these two.
        /// </summary>
        private string[] settings = new string[] {
            "ns0000:JobHeaderPageNumber",
            "ns0000:JobHeaderStartNumberType"
        };

        public string PreviewTitle{get;set;}

        public HeaderFooterStartNumberWindowViewModel(PrintSettingsCollection settingsFromPreviousWindow) :
            base(HeaderFooterStartNumberWindowViewModel.WINDOW_ID)
        {
            this.settingsFromPreviousWindow = settingsFromPreviousWindow;

            // Because the window edits a copy, the caller's collection stays unchanged until Save
            // copies the result back.
            copy = new PrintSettingsCollection(settingsFromPreviousWindow);

            HeaderFooterStartNumberTypeSetting = copy.SettingsList["ns0000:JobHeaderStartNumberType"];
            HeaderFooterStartNumberSetting = new IntWrapperViewModel(copy.SettingsList["ns0000:JobHeaderPageNumber"] as CustomValueSetting);

            HeaderFooterStartNumberTypeSetting.ShowLabel = false;

            PreviewTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PREVIEW");

            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCopyProtectDistributionNumber");

            // Both sources share one handler, so changing either the type or the number refreshes
            // the preview.
            HeaderFooterStartNumberTypeSetting.PropertyChanged += HeaderFooterStartNumberSetting_PropertyChanged;
            HeaderFooterStartNumberSetting.PropertyChanged += HeaderFooterStartNumberSetting_PropertyChanged;
            // Seeds the preview once at construction; the setting-name argument is ignored.
            PrintSettingsChangedHandler("");
        }

        private void HeaderFooterStartNumberSetting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SetPreviewStartNumber();
        }

        /// <summary>
        /// Clamps the entered value to a number that can be shown: null, unparsable or non-positive
        /// input previews as "1". For the "ns0000:Fixed" type the text is left-padded with zeros to
        /// eight characters, so 42 becomes "00000042". For other types it is round-tripped through
        /// Int32, so leading zeros drop and "007" becomes "7". Text of eight or more characters is
        /// not padded.
        /// </summary>
        private void SetPreviewStartNumber()
        {
            string startNumberType = (HeaderFooterStartNumberTypeSetting as Feature).CurrentlySelectedOption.OptionName;
            string startNum = "";

            if (HeaderFooterStartNumberSetting.Value != null)
            {
                try
                {
                    // Convert.ToInt32 throws on non-numeric text or values outside the Int32
                    // range; the catch turns those cases into the "1" fallback.
                    if (Convert.ToInt32(HeaderFooterStartNumberSetting.Value) <= 0)
                    {
                        startNum = "1";
                    }
                    else
                    {
                        startNum = HeaderFooterStartNumberSetting.Value.ToString();
                    }
                }
                catch
                {
                    startNum = "1";
                }
            }
            else
            {
                startNum = "1";
            }

            PreviewStartNumber = startNum;
            if (startNumberType == "ns0000:Fixed")
            {
                while (PreviewStartNumber.Length < 8)
                {
                    PreviewStartNumber = "0" + PreviewStartNumber;
                }
                
            }
            else
            {
                PreviewStartNumber = Convert.ToInt32(startNum).ToString();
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

        public void PrintSettingsChangedHandler(string settingName)
        {
            SetPreviewStartNumber();
        }

        /// <summary>
        /// Builds the warning from the out-of-range text plus the start-number-type label. Literal
        /// "\n" sequences in the localized text become real line breaks.
        /// </summary>
        private void ShowNumberEmptyError()
        {
            String msg = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OUTOFRANGE_ALERT").Replace("\\n", "\n");
            msg = msg + "\n" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCopyProtectDistributionNumberStartNumberType");
            ServiceLocator.Default.GetService<IMessageHandler>().
                ShowWarningMessage(msg, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
        }

        /// <summary>
        /// Rejects null, empty, non-numeric and non-positive numbers with a warning and returns
        /// with the window still open, so nothing is copied back.
        /// </summary>
        public override void Save()
        {

            if (HeaderFooterStartNumberSetting.Value == null ||
                string.IsNullOrEmpty(HeaderFooterStartNumberSetting.Value.ToString()))
            {
                ShowNumberEmptyError();
                return;
            }

            try
            {
                if (Convert.ToInt32(HeaderFooterStartNumberSetting.Value) <= 0)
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

            // The footer page number and type are not edited directly; they are set to the header
            // values before the copy is handed back.
            copy.SettingsList["ns0000:JobFooterPageNumber"].SetCurrentValue(copy.SettingsList["ns0000:JobHeaderPageNumber"].GetCurrentValue());
            copy.SettingsList["ns0000:JobFooterStartNumberType"].SetCurrentValue(copy.SettingsList["ns0000:JobHeaderStartNumberType"].GetCurrentValue());
            // Only at this step do the edits reach the caller's collection.
            settingsFromPreviousWindow.CopySettingsFromCollection(copy);
            Close();
        }

        public override void Default()
        {
            // Restores the defaults in the copy, then pushes the reloaded number into the wrapper
            // so the bound field shows it.
            copy.LoadDefaults(settings, false);
            HeaderFooterStartNumberSetting.Value = copy.SettingsList["ns0000:JobHeaderPageNumber"].GetCurrentValue().ToString();
        }
    }
}
