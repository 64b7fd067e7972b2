/*
 * Exposes the setting for combining all documents on one sheet, with a details command that opens
 * the layout window. On Invoke it reads the combination, orientation, presentation-direction,
 * border, poster and binding settings. It also subscribes to setting changes. The view model is
 * visible whenever the combination value is not "ns0000:_1", and is rechecked after a combination,
 * poster or orientation change. Becoming visible refreshes the presentation-direction selection.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.Util;
    using VALLANOR.V4DriverCommonLib.View;

    public class CombinationSettingViewModel : SettingViewModel
    {
        public CombinationSettingViewModel()
        {
        }

        public override void Invoke()
        {
            this.InitViewModel();
            base.Invoke();
        }

        public const string COMBINATION_SETTINGS_WINDOW_NAME = "COMBINATION_SETTINGS_WINDOW";
        public PrinterSetting CombinationSetting { get; set; }
        public PrinterSetting OrientationSetting { get; set; }
        public PrinterSetting CombinationPresentationDirection { get; set; }
        public PrinterSetting CombinationJobNupBorder { get; set; }
        public string CombinationDetailsButtonDisplayName { get; set; }
        public PrinterSetting PosterSetting { get; set; }

        public PrinterSetting BindingEdgeSetting { get; set; }


        /// <summary>
        /// Acts only when visibility actually changes. Example: value "ns0000:_1" hides it; any
        /// other value shows it and refreshes the presentation-direction selection.
        /// </summary>
        private void ShowHideCombinationSettings()
        {
            bool isVisible = false;
            if (this.CombinationSetting.GetCurrentValue().ToString() != "ns0000:_1")
            {
                isVisible = true;
            }
            if (IsVisible != isVisible)
            {
                this.IsVisible = isVisible;
                if ((this.CombinationPresentationDirection is Feature) && IsVisible)
                {
                    (this.CombinationPresentationDirection as Feature).RefreshProperty("CurrentlySelectedOption");
                }
            }
        }

        private System.Windows.Input.ICommand _openCombinationSettings;

        /// <summary>
        /// The details button: opens the combination settings window.
        /// </summary>
        public System.Windows.Input.ICommand OpenCombinationSettings
        {
            get
            {
                if (_openCombinationSettings == null)
                {
                    _openCombinationSettings = new DelegateCommand((o) => { return true; }, (o) => { OpenCombinationSettingsExecute(); });
                }
                return _openCombinationSettings;
            }
        }

        private void OpenCombinationSettingsExecute()
        {
            // Pushes whatever the factory returns for the "Layout" key, passing this view model as
            // the owner.
            WindowViewModelStackController.Current.Push(WindowViewModelFactory.GetWindowViewModel(this, "Layout",null), true);
        }

        private void InitViewModel()
        {
            PrintSettingsManager.GetInstance().CurrentPrintSettings.PrinterSettingChanged += CurrentPrintSettings_PrinterSettingChanged;
            this.CombinationDetailsButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCombinationDetailsDisplayName_Button1");
            this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobNUpAllDocumentsContiguously");
            this.IsEnabled = true;
            this.IsVisible = true;
            this.ControlId = "psk:JobNUpAllDocumentsContiguously";
            var printSettingsDictionary = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            this.CombinationSetting = printSettingsDictionary["psk:JobNUpAllDocumentsContiguously"];
            this.OrientationSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PageOrientation"];
            this.CombinationPresentationDirection = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PresentationDirection"];
            this.CombinationJobNupBorder = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobNupBorder"];
            // Same rule as ShowHideCombinationSettings, applied here without the refresh.
            if (this.CombinationSetting.GetCurrentValue().ToString() != "ns0000:_1")
            {
                this.IsVisible = true;
            }
            else
            {
                this.IsVisible = false;
            }
            
            this.PosterSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PagePoster"];
            this.BindingEdgeSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:DocumentBinding"];
            // Icons are built only when the combination setting is a Feature.
            if (this.CombinationSetting is Feature)
            {
                Feature combinationSettingFeature = this.CombinationSetting as Feature;
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(combinationSettingFeature);
                combinationSettingFeature.UpdateImagePaths();

            }
        }

        private void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            // Poster and orientation changes trigger the same recheck, though the rule itself
            // reads only the combination value.
            if (settingName == "psk:JobNUpAllDocumentsContiguously" || settingName == "psk:PagePoster" || settingName == "psk:PageOrientation")
            {
                ShowHideCombinationSettings();
            }
        }
    }
}
