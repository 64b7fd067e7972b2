/*
 * Computes and holds the page scaling percentage shown by the zoom control. Invoke reads the
 * original size, output size, output width and height, booklet layout and scaling settings from
 * the current print settings and wraps the scaling value in an IntWrapperViewModel. It also
 * subscribes ScalingSettingChanged to those six settings, so any change rebuilds that wrapper.
 * When scaling is Auto, computeAutoZoom derives the percentage from the original and output paper
 * sizes and the value is locked; otherwise the value is editable and is reset to its default when
 * out of range. Only one instance may exist, and GetInstance exposes it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class ZoomSettingViewModel : SettingViewModel
    {
        /// <summary>
        /// Holds the first object constructed; every later constructor call throws.
        /// </summary>
        private static ZoomSettingViewModel _instance;

        public Feature OriginalSizeSetting { get; set; }
        public PrinterSetting OutputSizeSetting { get; set; }
        private PrinterSetting BookletSetting;
        public PrinterSetting ScalingSetting { get; set; }
        private IntWrapperViewModel _scalingScaleSetting;
        /// <summary>
        /// Each assignment raises PropertyChanged, so replacing the wrapper in
        /// ScalingSettingChanged refreshes whatever is bound to it.
        /// </summary>
        public IntWrapperViewModel ScalingScaleSetting
        {
            get { return _scalingScaleSetting; }
            set {
                _scalingScaleSetting = value;
                OnPropertyChanged("ScalingScaleSetting");
            }
        }
        private PrintSettingsCollection currentPrintSettings;

        public string ZoomControlHeader
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("PageScaling");
            }
        }

        public string ZoomControlHeader2
        {
            get { return ScalingSetting.DisplayName; }
        }

        public string CheckBoxContents
        {
            // Uses the scaling feature's first option as the checkbox label, so ScalingSetting
            // must be a Feature with at least one option.
            get { return ((Feature)ScalingSetting).OptionList[0].DisplayName; }
        }

        /// <summary>
        /// Set just before InitViewModel's first ScalingSettingChanged call and cleared by the next
        /// non-Auto pass.
        /// </summary>
        private bool IsInitialize {set; get;}
        public bool IsCalledFromFavorites { get; set; }

        public ZoomSettingViewModel()
        {
            if (_instance == null)
            {
                _instance = this;
            }
            else
            {
                throw new Exception(
                    "Only 1 instance of ZoomSettingViewModel Is allowed in current implementation.");
            }
        }
        
        /// <summary>
        /// InitViewModel runs before base.Invoke, so the wrapper, DisplayName and event
        /// subscriptions exist when the base initialization runs.
        /// </summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            PrinterSettingDictionary settings = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            OriginalSizeSetting = settings["psk:PageMediaSize"] as Feature;           
            OutputSizeSetting = settings["ns0000:PageOutPSize"];

            BookletSetting = settings["ns0000:JobLayout"];

            PrinterSetting scalingWidth = settings["ns0000:PageOutPSizeW"];
            PrinterSetting scalingHeight = settings["ns0000:PageOutPSizeH"];
            ScalingSetting = settings["ns0000:PageScaling"];

            ScalingScaleSetting = new IntWrapperViewModel((CustomValueSetting)settings["ns0000:PageScalingVal"]);

            currentPrintSettings = PrintSettingsManager.GetInstance().CurrentPrintSettings;

            // The width and height settings are subscribed but not kept as fields; every handler
            // call passes through the same name filter in ScalingSettingChanged.
            OriginalSizeSetting.SettingChanged += ScalingSettingChanged;
            OutputSizeSetting.SettingChanged += ScalingSettingChanged;
            scalingWidth.SettingChanged += ScalingSettingChanged;
            scalingHeight.SettingChanged += ScalingSettingChanged;
            ScalingSetting.SettingChanged += ScalingSettingChanged;
            BookletSetting.SettingChanged += ScalingSettingChanged;

            ScalingScaleSetting.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:Auto"));
            IsInitialize = true;
            // Runs the handler once so the wrapper's enabled state and, under Auto, the computed
            // percentage match the settings before any change event arrives.
            ScalingSettingChanged("ns0000:PageScaling");
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("PageScaling");
        }
        public void ScalingSettingChanged(string settingName)
        {
            // Only the six subscribed setting names go further; any other name leaves the wrapper
            // untouched.
            if (!settingName.Equals("ns0000:PageScaling") && !settingName.Equals("ns0000:PageOutPSizeW") && !settingName.Equals("ns0000:PageOutPSizeH") && !settingName.Equals("psk:PageMediaSize") && !settingName.Equals("ns0000:PageOutPSize") && !settingName.Equals("ns0000:JobLayout"))
                return;

            // Under Auto the value box is disabled and filled by computeAutoZoom; the fresh
            // wrapper is made first, so the computed value lands on the object just published.
            if (((Feature)ScalingSetting).CurrentlySelectedOption.OptionName == "ns0000:Auto")
            {
                var ctrList = new List<string>();
                ctrList.Add("ns0000:PageScaling");
                ctrList.Add("ns0000:PageScalingVal");
                CustomValueSetting scalingSetting = (CustomValueSetting)PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:PageScalingVal"];
                ScalingScaleSetting = new IntWrapperViewModel(scalingSetting);
                ScalingScaleSetting.IsEnabled = false;

                computeAutoZoom();
             }
            else
            {
                ScalingScaleSetting = new IntWrapperViewModel((CustomValueSetting)PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:PageScalingVal"]);
                ScalingScaleSetting.IsEnabled = true;
                // Only one flag is cleared per pass: IsInitialize takes priority, and
                // IsCalledFromFavorites is cleared on a later pass.
                if (IsInitialize)
                {
                    IsInitialize = false;
                }else if (IsCalledFromFavorites)
                {
                    IsCalledFromFavorites = false;
                }

                CustomValueSetting setting = (CustomValueSetting)PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:PageScalingVal"];
                // Convert.ToInt32 throws if the stored value is not numeric, and this handler has
                // no catch.
                int value23 = Convert.ToInt32(setting.GetCurrentValue());
                // A value below MinValue or above MaxValue is replaced with the setting's default
                // from PrintHelper; values inside the range are kept.
                if (( value23 < setting.MinValue)|| value23 > setting.MaxValue)
                {
                    ScalingScaleSetting.Value = PrintHelper.GetInstance().GetDefault("ns0000:PageScalingVal");
                }                
            }

        }

        /// <summary>
        /// Writes the Auto percentage into ScalingScaleSetting.Value. Any exception sets 100
        /// instead, such as a failed int.Parse of a size, a missing PS_OutToInSize key or a
        /// division by zero.
        /// </summary>
        private void computeAutoZoom()
        {
            try
            {
                if (((Feature)ScalingSetting).CurrentlySelectedOption.OptionName != "ns0000:Auto")
                    return;

                Feature OutSize = OutputSizeSetting as Feature;
                Feature OrgSize = OriginalSizeSetting as Feature;

                Feature bSet = BookletSetting as Feature;                

                // When the output follows the original size and booklet is off or JobLayout is not
                // a Feature, the result is 100 with no size lookups.
                if ( OutSize.CurrentlySelectedOption.OptionName == "ns0000:UsePaperSize" || OutSize.CurrentlySelectedOption.OptionName == "ns0000:NearestPaperSize")
                {
                    if (bSet == null || (bSet != null && bSet.CurrentlySelectedOption.OptionName == "ns0000:Off"))
                    {                        
                        ScalingScaleSetting.Value = "100";
                        return;
                    }

                }

                decimal outputWidthInMicrons, outputHeightInMicrons;
                decimal OrgWidthInMicrons, OrgHeightInMicrons;                
               
                OrgWidthInMicrons = getPaperSizeWidth(OrgSize.CurrentlySelectedOption.OptionName);
                OrgHeightInMicrons = getPaperSizeHeight(OrgSize.CurrentlySelectedOption.OptionName);

                //KSTUBE-72 - Previewr > Printing a text file with Epson > an unexpected preview comes out
                if ( OutSize.CurrentlySelectedOption.OptionName == "ns0000:UsePaperSize" || OutSize.CurrentlySelectedOption.OptionName == "ns0000:NearestPaperSize")
                {
                    // Booklet is on here, so the output starts from the original size before the
                    // booklet swap below.
                    outputWidthInMicrons = OrgWidthInMicrons;
                    outputHeightInMicrons = OrgHeightInMicrons;
                }
                else
                {
                    // PS_OutToInSize translates the output size option into a psk:PageMediaSize
                    // option name, so the same size lookups apply.
                    outputWidthInMicrons = getPaperSizeWidth(PrintSettingsCollection.PS_OutToInSize[OutSize.CurrentlySelectedOption.OptionName]);
                    outputHeightInMicrons = getPaperSizeHeight(PrintSettingsCollection.PS_OutToInSize[OutSize.CurrentlySelectedOption.OptionName]);
                }

                // Booklet turns the sheet sideways and splits it in two: the new width is half the
                // old height, and the new height is the old width. A 210000 × 297000 micron sheet
                // becomes 148500 × 210000.
                if(bSet != null && bSet.CurrentlySelectedOption.OptionName != "ns0000:Off")
                {
                    var outputWidthInMicrons2 = outputHeightInMicrons;
                    outputHeightInMicrons = outputWidthInMicrons;
                    outputWidthInMicrons = outputWidthInMicrons2 / 2;
                }

                //Altered page size due to imposition setting

                var outputWidthInInches = micronsToInches(outputWidthInMicrons);
                var inputWidthInInches = micronsToInches(OrgWidthInMicrons);
                var outputHeightInInches = micronsToInches(outputHeightInMicrons);
                var inputHeightInInches = micronsToInches(OrgHeightInMicrons);


                // Both sides lose 32 after the 96-per-inch conversion, so the ratios below are not
                // the plain ratio of paper sizes.
                var outputWidth = inchesToPixels(outputWidthInInches);
                var inputWidth = inchesToPixels(inputWidthInInches);
                var outputHeight = inchesToPixels(outputHeightInInches);
                var inputHeight = inchesToPixels(inputHeightInInches);

                var zoomWidth = outputWidth / inputWidth;
                var zoomHeight = outputHeight / inputHeight;

                // The smaller ratio keeps the whole page on the sheet. Tracing a 210000 × 297000
                // original with booklet on: widths 529.26 over 761.70 give 0.6948, heights 761.70
                // over 1090.52 give 0.6985, so zoom is 69.48.
                var zoom = (zoomWidth > zoomHeight ? zoomHeight : zoomWidth) * 100;
                // Math.Round on a decimal rounds halves to even, so 68.5 becomes 68 and 69.5
                // becomes 70; 69.48 becomes 69.
                int roundedZoom = (int)Math.Round(zoom, 0);
                ScalingScaleSetting.Value = roundedZoom.ToString();
            }
            catch
            {
                ScalingScaleSetting.Value = "100";
            }
        }
        /// <summary>
        /// Returns the height for a psk:PageMediaSize option name in the units callers treat as
        /// microns. ns0000:UserPaper reads ns0000:PageOutPSizeH, the custom input size reads its
        /// LENGTH setting, and any other name reads the option's psk:MediaSizeHeight. int.Parse
        /// throws on non-integer text.
        /// </summary>
        public static int getPaperSizeHeight(string paperSizeOptionName)
        {
            int inputHeightInMicrons;            
            if (paperSizeOptionName.Equals("ns0000:UserPaper"))
            {
                inputHeightInMicrons = int.Parse(new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings).SettingsList["ns0000:PageOutPSizeH"].GetCurrentValue().ToString());
            }
            else if (paperSizeOptionName.Equals(KW.CUSTOM_SIZE_IN.NAME))
            {
                inputHeightInMicrons = int.Parse(new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings).SettingsList[KW.CUSTOM_SIZE_IN.LENGTH].GetCurrentValue().ToString());
            }
            else
            {
                inputHeightInMicrons =
                    int.Parse(
                        PrintHelper.GetInstance()
                            .GetScoredPropertyInFeature("psk:PageMediaSize", paperSizeOptionName,
                                "psk:MediaSizeHeight"));
            }
            return inputHeightInMicrons;
        }


        /// <summary>
        /// Mirrors getPaperSizeHeight for width, reading ns0000:PageOutPSizeW, the custom size's
        /// WIDTH setting, or psk:MediaSizeWidth.
        /// </summary>
        public static int getPaperSizeWidth(string paperSizeOptionName)
        {
            int inputWidthInMicrons;

            if (paperSizeOptionName.Equals("ns0000:UserPaper"))
            {
                inputWidthInMicrons = int.Parse(new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings).SettingsList["ns0000:PageOutPSizeW"].GetCurrentValue().ToString());
            }
            else if (paperSizeOptionName.Equals(KW.CUSTOM_SIZE_IN.NAME))
            {
                inputWidthInMicrons = int.Parse(new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings).SettingsList[KW.CUSTOM_SIZE_IN.WIDTH].GetCurrentValue().ToString());
            }
            else
            {
                inputWidthInMicrons =
                    int.Parse(
                        PrintHelper.GetInstance()
                            .GetScoredPropertyInFeature("psk:PageMediaSize", paperSizeOptionName,
                                "psk:MediaSizeWidth"));
            }
            return inputWidthInMicrons;
        }

        /// <summary>
        /// Dividing by 1000 gives millimetres and by 25.4 gives inches; 25400 microns gives 1.
        /// </summary>
        public static decimal micronsToInches(decimal microns)
        {
            return microns / 1000 / 25.4m;
        }
        /// <summary>
        /// Uses 96 units per inch minus a fixed 32, e.g. 1 inch gives 64 and 8.2677 inches gives
        /// about 761.70.
        /// </summary>
        public static decimal inchesToPixels(decimal inches)
        {
            return inches * 96 - 32;
        }

        /// <summary>
        /// Returns null until the first object has been constructed.
        /// </summary>
        public static ZoomSettingViewModel GetInstance()
        {
            return _instance;
        }
    }
}
