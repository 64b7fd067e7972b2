/*
 * Exposes the convert-to-grayscale setting with a threshold field wrapped in IntWrapperViewModel.
 * When the setting is available, the threshold wraps its own setting and is enabled only while
 * conversion is enabled and not Off. A change to the conversion setting reapplies that rule.
 * Otherwise a hidden placeholder is used, so ThresholdSetting is never left unset. Default resets
 * the threshold to its printer default before the base reset.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.Util;

    public class ConvertToGrayscaleSettingViewModel : SettingViewModel
    {
        public ConvertToGrayscaleSettingViewModel()
        {
        }

        public override void Invoke()
        {
            this.InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            var printSettingsDictionary = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            this.ConvertToGrayScaleSetting = printSettingsDictionary["ns0000:JobConvertToGrayScale"];
            if (ConvertToGrayScaleSetting.IsAvailable)
            {
                // Direct cast, so a threshold setting that is not a CustomValueSetting throws
                // InvalidCastException here.
                this.ThresholdSetting = new IntWrapperViewModel((CustomValueSetting)printSettingsDictionary["ns0000:JobConvertToGrayScaleThreshold"]);
                this.ThresholdSetting.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_CONVERT_TO_GRAYSCALE_THRESHOLD");
                this.ConvertToGrayScaleSetting.SettingChanged += ConvertToGrayScale_SettingChanged;
                // Called once directly so the threshold starts in the right enabled state.
                this.ConvertToGrayScale_SettingChanged(null);
            }
            else
            {
                // Placeholder wrapper keeps ThresholdSetting non-null for Default and bindings
                // while staying hidden.
                this.ThresholdSetting = new IntWrapperViewModel(new CustomValueSetting(string.Empty));
                this.ThresholdSetting.IsVisible = false;
            }
            
            this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(
PrintHelper.RemovePrefix("ns0000:JobConvertToGrayScale"));
        }

        /// <summary>
        /// Threshold is enabled only when the conversion feature is enabled and its selected option
        /// is not its Off option; a non-Feature setting changes nothing.
        /// </summary>
        public void ConvertToGrayScale_SettingChanged(string settingName)
        {
            Feature convertToGrayScaleSetting = this.ConvertToGrayScaleSetting as Feature;
            if (convertToGrayScaleSetting != null)
            {
                if (convertToGrayScaleSetting.IsEnabled == false || convertToGrayScaleSetting.CurrentlySelectedOption == convertToGrayScaleSetting["ns0000:Off"])
                {
                    this.ThresholdSetting.IsEnabled = false;
                }
                else
                {
                    this.ThresholdSetting.IsEnabled = true;
                }
            }
        }

        public override void Default()
        {
            // The threshold is reset from the printer default before the base reset runs.
            string defaultValue = PrintHelper.GetInstance().GetDefault("ns0000:JobConvertToGrayScaleThreshold");
            this.ThresholdSetting.Value = defaultValue;
            base.Default();
        }
        public PrinterSetting ConvertToGrayScaleSetting { get; set; }
        private IntWrapperViewModel _thresHoldSetting;
        /// <summary>
        /// The setter raises a change notification so a replaced wrapper is picked up by bindings.
        /// </summary>
        public IntWrapperViewModel ThresholdSetting
        {
            get
            {
                return this._thresHoldSetting;
            }
            set
            {
                this._thresHoldSetting = value;
                this.OnPropertyChanged("ThresholdSetting");
            }
        }
    }
}
