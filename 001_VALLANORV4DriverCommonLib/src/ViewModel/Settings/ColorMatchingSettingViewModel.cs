/*
 * Exposes a colour-matching selector and a details command that opens a custom-colour or ICM
 * settings window, depending on the selected value. On Invoke it prefers "ns0000:JobExposure" and
 * falls back to "ns0000:JobCOLORMATCHINGTYPE" when exposure is unavailable. Its titles come from a
 * key built from the current series. A change to the colour-matching-type setting makes the
 * command re-query CanExecute. That query also sets the view model's IsVisible.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.Util;
    using System;
    using System.Windows.Input;
    using VALLANOR.V4DriverCommonLib.ViewModel.Windows;

    public class ColorMatchingSettingViewModel : SettingViewModel
    {
        public const string EDIT_COLORSETTINGS_WINDOW = "EDIT_COLORSETTINGS_WINDOW";
        private DelegateCommand _openSettings;

        public ColorMatchingSettingViewModel()
        {
        }

        public override void Invoke()
        {
            this.InitViewModel();
            base.Invoke();
        }

        /// <summary>
        /// Also sets IsVisible as a side effect, so each CanExecute query shows or hides this view
        /// model along with the button. The Off test ignores case because both sides are
        /// upper-cased.
        /// </summary>
        private bool canOpenSettings()
        {
            Feature feature = this.ColorSettings as Feature;
            bool shouldEnableButton = this.IsAvailable && ((feature != null) && (feature.GetCurrentValue().ToString().ToUpper() != "ns0000:Off".ToUpper()));
            this.IsVisible = shouldEnableButton;
            return shouldEnableButton;
        }
        /// <summary>
        /// True when the selected feature offers a Custom or an ICM option, whatever is currently
        /// chosen; false when ColorSettings is not a Feature.
        /// </summary>
        public bool IsDetailsButtonVisible
        {
            get
            {
                Feature colorSettingsFeature = this.ColorSettings as Feature;

                if (colorSettingsFeature == null)
                {
                    return false;
                }

                return colorSettingsFeature.HasOption("ns0000:Custom") || colorSettingsFeature.HasOption("ns0000:ICM");

            }
        }
        public ICommand OpenSettings
        {
            get
            {
                return this._openSettings ?? (this._openSettings = new DelegateCommand(
                    o => this.canOpenSettings(),
                    o => OpenSettingsExecute()));
            }
        }

        /// <summary>
        /// Custom is checked first and returns after its push, so a value containing both strings
        /// opens only the colour window. Values matching neither open nothing.
        /// </summary>
        private void OpenSettingsExecute()
        {
            if (this.ColorSettings is Feature)
            {
                object currentSelectedValue = (this.ColorSettings as Feature).GetCurrentValue();
                if (currentSelectedValue.ToString().Contains("ns0000:Custom"))
                {
                    WindowViewModelStackController.Current.Push(new ColorSettingsWindowViewModel(), true);
                    return;
                }
                if (currentSelectedValue.ToString().Contains("ns0000:ICM"))
                {
                    WindowViewModelStackController.Current.Push(new IcmSettingsWindowViewModel(), true);
                }
            }
        }

        private void InitViewModel()
        {
            // Subscribed before the settings are read; the handler reacts only to the
            // colour-matching-type name.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.PrinterSettingChanged += CurrentPrintSettings_PrinterSettingChanged;
            this.IsEnabled = true;
            this.IsVisible = true;
            this.ControlId = "ns0000:JobCOLORMATCHINGTYPE";
            var printSettingsDictionary = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            ButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCOLORMATCHING_BUTTON1");
            // Exposure is used when available; otherwise the colour-matching-type setting is used
            // instead.
            this.ColorSettings = printSettingsDictionary["ns0000:JobExposure"];
            if (!this.ColorSettings.IsAvailable)
            {
                this.ColorSettings = printSettingsDictionary["ns0000:JobCOLORMATCHINGTYPE"];
            }
            // The key is "JobExposure_" followed by the current series, so the title differs per
            // series; DisplayName below uses the same key.
            ColorSettingsTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobExposure_"+ PrintHelper.GetInstance().CurrentSeries);
            ColorSettingsFeature = this.ColorSettings as Feature;
            this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobExposure_" + PrintHelper.GetInstance().CurrentSeries);
        }

        private void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            // Only this setting name triggers a re-query, so changes to "ns0000:JobExposure" do
            // not raise it.
            if (settingName == "ns0000:JobCOLORMATCHINGTYPE")
            {
                if (this.OpenSettings is DelegateCommand)
                {
                    (this.OpenSettings as DelegateCommand).RaiseCanExecuteChanged();
                }
            }
        }
        public string ButtonDisplayName { get; set; }
        public string ColorSettingsTitle { get; set; }
        public Feature ColorSettingsFeature { get; set; }

        public PrinterSetting ColorSettings { get; set; }
    }
}
