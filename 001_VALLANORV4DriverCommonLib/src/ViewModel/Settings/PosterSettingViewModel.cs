/*
 * Backs the poster control. On Invoke it reads "psk:PagePoster" and "ns0000:PagePostMargin" from
 * the current print settings and sets localized labels. It also prepares option icons when the
 * poster setting is a Feature. PagePosterMarginIsEnabled says whether the margin sub-setting may
 * be edited. That requires the margin setting to be available and the poster value to differ from
 * "ns0000:_1". A PrinterSettingChanged handler recomputes the flag each time the poster setting
 * changes.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class PosterSettingViewModel : SettingViewModel
    {       
        public PrinterSetting PosterSetting
        {
            get;
            set;
        }
        public PrinterSetting PagePosterMargin
        {
            get;
            set;
        }

        public string PosterDetailsButtonDisplayName { get; set; }
        public bool _PagePosterMarginIsEnabled;
        /// <summary>
        /// Assigning the current value does nothing, so bindings receive PropertyChanged only on a
        /// real transition.
        /// </summary>
        public bool PagePosterMarginIsEnabled {
            get
            {
                return _PagePosterMarginIsEnabled;
            }
            set
            {
                if (_PagePosterMarginIsEnabled != value)
                {
                    _PagePosterMarginIsEnabled = value;
                    OnPropertyChanged("PagePosterMarginIsEnabled");

                }
            }
        }
        

        public PosterSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        /// <summary>
        /// Records whether the last recompute found the margin flag out of date. Only
        /// ShowHidePosterSettings reads or writes it.
        /// </summary>
        bool SetSubFeatureEnabled = false;
        private void ShowHidePosterSettings()
        {
            bool enablePosterDetailsBtn = false;
            if (PagePosterMargin.IsAvailable && this.PosterSetting.GetCurrentValue().ToString() != "ns0000:_1")
            {
                enablePosterDetailsBtn = true;
            }
            // Example: the margin setting is available and the poster value changes from
            // "ns0000:_1" to another option. enablePosterDetailsBtn becomes true and differs from
            // the stored false, so the flag is set to true and PropertyChanged fires.
            SetSubFeatureEnabled = PagePosterMarginIsEnabled != enablePosterDetailsBtn;
            if (SetSubFeatureEnabled) {
                PagePosterMarginIsEnabled = enablePosterDetailsBtn && PagePosterMargin.IsAvailable;
            }
            
        }

        private void InitViewModel()
        {
            PrintSettingsManager.GetInstance().CurrentPrintSettings.PrinterSettingChanged += CurrentPrintSettings_PrinterSettingChanged;

            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("PagePoster");
            IsEnabled = true;
            // ControlId is also the lookup key for PosterSetting on the next line. The change
            // handler matches the same string.
            ControlId = "psk:PagePoster";

            PosterSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList[this.ControlId];
            PagePosterMargin = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:PagePostMargin"];
            // The initial value uses the same rule as ShowHidePosterSettings. It is assigned
            // through the property, so moving from the default false raises PropertyChanged.
            PagePosterMarginIsEnabled = PagePosterMargin.IsAvailable && this.PosterSetting.GetCurrentValue().ToString() != "ns0000:_1";
            ButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("PagePoster_Button");

            if (this.PosterSetting is Feature)
            {
                FeatureOptionIconPathLoader.MakeFeatureIconConditions((this.PosterSetting as Feature));
                (this.PosterSetting as Feature).UpdateImagePaths();
            }
        }

        public string ButtonDisplayName { get; set; }


        private void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            if (settingName == "psk:PagePoster")
            {
                ShowHidePosterSettings();
            }
        }
    }
}
