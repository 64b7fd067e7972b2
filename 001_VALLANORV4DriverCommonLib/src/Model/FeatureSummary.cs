/*
 * Builds one row of a print-settings summary from a control id, a display name, a display-ready
 * value string and an indent level. The PrinterSetting constructor picks how to render the value
 * from the setting's kind and name. For units and scaling mode it reads other settings from the
 * shared PrintSettingsManager instance, and for automatic page scaling it calls computeAutoZoom.
 * DisplayName raises PropertyChanged, and IndentedDisplayName builds padded text from DisplayName
 * and IndentValue.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System.ComponentModel;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using System;

namespace VALLANOR.V4DriverCommonLib.Model
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class FeatureSummary : INotifyPropertyChanged
    {
        private string _displayName;
        private string _indentedDisplayName;
        /// <summary>
        /// Stores the given strings unchanged; nothing is looked up or converted on this path.
        /// </summary>
        public FeatureSummary(string controlId, string displayName, string settingValue, int indent)
        {
            ControlId = controlId;
            DisplayName = displayName;
            Value = settingValue;
            IndentValue = indent;
        }

        /// <summary>
        /// Value stays null when the setting is neither a Feature nor a CustomValueSetting, or when
        /// a non-paper-size Feature has no selected option. The unit and scaling branches read
        /// PrintSettingsManager.GetInstance().CurrentPrintSettings, so those settings must be
        /// loaded before this runs.
        /// </summary>
        public FeatureSummary(PrinterSetting setting, int indent)
        {
            ControlId = setting.Name;
            DisplayName = setting.DisplayName;
            if (setting is Feature)
            {
                if (setting.Name == "psk:PageMediaSize" || setting.Name == "ns0000:PageOutPSize")
                {
                    // special case
                    Option selectedOption = (setting as Feature).CurrentlySelectedOption;
                    // For UsePaperSize or NearestPaperSize the option's own display name is shown;
                    // any other size shows PaperSizeUtil's detailed string. Unlike the general
                    // branch below, this branch does not check selectedOption for null.
                    if (setting.GetCurrentValue().ToString() == "ns0000:UsePaperSize" ||
                        setting.GetCurrentValue().ToString() == "ns0000:NearestPaperSize")
                    {
                        Value = ((Feature)setting).CurrentlySelectedOption.DisplayName;
                    }
                    else
                    {
                        Value = PaperSizeUtil.GetPaperDetailedString(selectedOption, true);
                    }
                }
                else
                {
                    if (((Feature)setting).CurrentlySelectedOption != null)
                        Value = ((Feature)setting).CurrentlySelectedOption.DisplayName;
                }
            }
            else if (setting is CustomValueSetting)
            {
                // Starts as the empty string, so a null custom value shows as "" in the fallback
                // branches and parses as 0 below.
                string temp = "";
                if (((CustomValueSetting)setting).Value != null)
                {
                    temp = ((CustomValueSetting)setting).Value.ToString();
                }

                if (setting.Name == "ns0000:JobBSFront" || setting.Name == "ns0000:JobBSBack")
                {
                    // Stored values are thousandths of an inch, and TryParse leaves val at 0 for
                    // non-numeric text. Example: "1500" gives 1.5 inches, or 38.1 mm rounded to 38
                    // when the unit is not the Inch option. Math.Round on a decimal rounds halves
                    // to even, so 2.5 becomes 2.
                    int val = 0;
                    Int32.TryParse(temp, out val);
                    double numInInches = val / 1000.0;

                    PrinterSetting unitType = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobBSUnit"];
                    if (unitType.GetCurrentValue().ToString() == "ns0000:Inch")
                    {
                        Value = numInInches.ToString();
                    }
                    else
                    {
                        decimal numInMillimeters = Math.Round((decimal)numInInches * 25.4m, 0);
                        Value = numInMillimeters.ToString();
                    }
                }
                else if (setting.Name == "ns0000:JobImageShiftLengthFrontHorizontal" ||
                         setting.Name == "ns0000:JobImageShiftLengthFrontVertical" ||
                         setting.Name == "ns0000:JobImageShiftLengthBackHorizontal" ||
                         setting.Name == "ns0000:JobImageShiftLengthBackVertical")
                {
                    // Takes the same thousandths-of-an-inch input as the binding shift, but
                    // millimetres keep one decimal place. Example: "1234" gives 1.234 inches, and
                    // 31.3436 mm rounds to 31.3.
                    int val = 0;
                    Int32.TryParse(temp, out val);
                    double numInInches = val / 1000.0;

                    // The unit comes from a different setting than the binding shift's unit and is
                    // compared against its own option string.
                    PrinterSetting unitType = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobImageShiftUnit"];
                    if (unitType.GetCurrentValue().ToString() == "ns0000:inch")
                    {
                        Value = numInInches.ToString();
                    }
                    else
                    {
                        double numInMillimeters = Math.Round(numInInches * 25.4, 1);
                        Value = numInMillimeters.ToString();
                    }
                }
                else if (setting.Name == "ns0000:PageScalingVal")
                {
                    // Only when PageScaling's current value is the Auto option is the number
                    // computed from the paper sizes; otherwise the stored custom value is shown as
                    // entered.
                    if (PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:PageScaling"].GetCurrentValue().ToString() == "ns0000:Auto")
                    { 
                        Value = computeAutoZoom().ToString();
                    }
                    else
                    {
                        Value = temp;
                    }
                }
                else
                {
                    Value = temp;
                }
            }
            // Set after the value is chosen; IndentedDisplayName reads it.
            IndentValue = indent;
        }

        /// <summary>
        /// ControlId, Value and IndentValue are plain auto-properties and raise no PropertyChanged,
        /// so bindings see only the values present when they read them.
        /// </summary>
        public string ControlId { get; set; }
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                // Raises the event only on an actual change, so assigning the same name again
                // raises nothing.
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }
        public string Value { get; set; }
        public int IndentValue { get; set; }
        public string IndentedDisplayName // Copy of DisplayName but with proper indents
        {
            // Maps IndentValue 0 to 3 to zero, two, four or six leading spaces and stores the
            // result in _indentedDisplayName. For any other IndentValue the getter returns
            // whatever that field last held, or null if nothing was ever computed or set.
            get
            {
                if (IndentValue == 0)
                {
                    _indentedDisplayName = DisplayName;
                }
                if (IndentValue == 1)
                {
                    _indentedDisplayName = "  " + DisplayName;
                }
                if (IndentValue == 2)
                {
                    _indentedDisplayName = "    " + DisplayName;
                }
                if (IndentValue == 3)
                {
                    _indentedDisplayName = "      " + DisplayName;
                }
                return _indentedDisplayName;
            }
            // A value assigned here is replaced on the next get whenever IndentValue is between 0
            // and 3.
            set
            {
                if (_indentedDisplayName != value)
                {
                    _indentedDisplayName = value;
                    OnPropertyChanged("IndentedDisplayName");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name only when at least one handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Returns the smaller of the output-to-input width and height ratios times 100, rounded to
        /// an integer, so the scaled page fits in both dimensions. Example: ratios 0.70 and 0.75
        /// give 70. It returns 100 when either size feature is missing, when the output size is
        /// UsePaperSize or NearestPaperSize, or when any step throws, such as a missing map key, a
        /// null selected option or a zero input dimension.
        /// </summary>
        private int computeAutoZoom()
        {
            try
            {
                PrinterSetting printInSize = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PageMediaSize"];
                Feature printOutSize = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:PageOutPSize"] as Feature;
                Feature printInSizeFeature = printInSize as Feature;

                if (printOutSize == null || printInSizeFeature == null || printOutSize.CurrentlySelectedOption.OptionName == "ns0000:UsePaperSize" || printOutSize.CurrentlySelectedOption.OptionName == "ns0000:NearestPaperSize")
                {
                    return 100;
                }
                else
                {
                    // The output option name is first mapped through PS_OutToInSize to an input
                    // paper-size name, because the width and height lookups are keyed by input
                    // size names.
                    decimal printedWidth = (decimal)ZoomSettingViewModel.getPaperSizeWidth(PrintSettingsCollection.PS_OutToInSize[printOutSize.CurrentlySelectedOption.OptionName]);
                    decimal printedHeight = (decimal)ZoomSettingViewModel.getPaperSizeHeight(PrintSettingsCollection.PS_OutToInSize[printOutSize.CurrentlySelectedOption.OptionName]);

                    decimal originalWidth = (decimal)ZoomSettingViewModel.getPaperSizeWidth(printInSizeFeature.CurrentlySelectedOption.OptionName);
                    decimal originalHeight = (decimal)ZoomSettingViewModel.getPaperSizeHeight(printInSizeFeature.CurrentlySelectedOption.OptionName);

                    // Each dimension passes through micronsToInches and then inchesToPixels; only
                    // the ratios are used, and each ratio divides two values converted the same
                    // way.
                    decimal printedWidthInInches = ZoomSettingViewModel.inchesToPixels(ZoomSettingViewModel.micronsToInches(printedWidth));
                    decimal originalWidthInInches = ZoomSettingViewModel.inchesToPixels(ZoomSettingViewModel.micronsToInches(originalWidth));

                    decimal printedHeightInInches = ZoomSettingViewModel.inchesToPixels(ZoomSettingViewModel.micronsToInches(printedHeight));
                    decimal originalHeightInInches = ZoomSettingViewModel.inchesToPixels(ZoomSettingViewModel.micronsToInches(originalHeight));

                    decimal widthRatio = printedWidthInInches / originalWidthInInches;
                    decimal heightRatio = printedHeightInInches / originalHeightInInches;
                    
                    // Math.Round on a decimal with no mode rounds halves to even, so a ratio of
                    // 0.705 gives 70.5, which becomes 70.
                    return (int)Math.Round(((widthRatio > heightRatio ? heightRatio : widthRatio) * 100), 0);
                }
            }
            catch 
            {
                return 100;
            }
        }

    }
}
