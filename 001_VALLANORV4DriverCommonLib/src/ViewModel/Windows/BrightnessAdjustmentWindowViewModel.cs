/*
 * Edits the brightness setting on a clone of the driver's current print settings and copies the
 * clone back on Save. Whenever constraint processing on the clone completes, the brightness
 * wrapper is rebuilt from the clone.
 */
using System;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class BrightnessAdjustmentWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "BRIGHTNESS_ADJUSTMENT_WINDOW";

        /// <summary>
        /// Clone that the dialog edits; Save copies it onto the live settings.
        /// </summary>
        PrintSettingsCollection setting;
        /// <summary>
        /// Reference to the live settings rather than a copy.
        /// </summary>
        PrintSettingsCollection currentPrintSettings;

        public QualityAdjustmentPrinterSetting BrightnessSimple { get; set; }

        public BrightnessAdjustmentWindowViewModel()
            : base(WINDOW_ID)
        {
            this.Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobQualityAdjustmentDisplayName_Title1");
            this.setting = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            this.currentPrintSettings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            // Rebuilding on each constraint pass keeps BrightnessSimple pointing at the clone's
            // latest brightness entry.
            this.setting.OnConstraintsCompleted += new EventHandler<ConstraintsCompletedEventArgs>(this.Setting_OnConstraintsCompleted);
            this.InitializeFields();
        }

        private void InitializeFields()
        {
            string imagePath = "png/dialog/07_Quality_brightness_01.png";

            //Brightness Printersetting for No Adjustment
            this.BrightnessSimple = new QualityAdjustmentPrinterSetting(this.setting.SettingsList["ns0000:JobBrightness"]);
            this.BrightnessSimple.ImagePath = imagePath;

            this.ShowFields();
        }

        private void ShowFields()
        {
        }

        private void Setting_OnConstraintsCompleted(object sender, EventArgs e)
        {
            this.InitializeFields();
        }

        private void BrightnessAdjustmentMode_SettingChanged(string settingName)
        {
            if (settingName == "ns0000:JobQualityAdjustMode")
            {
                this.ShowFields();
            }
        }

        #region public functions

        public override void Save()  //Ok
        {
            //copy settings to current printsettings of driver
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(setting);

            this.Close();
        }

        public override void Cancel()  //Cancel
        {
            this.Close();
        }

        /// <summary>
        /// Detaches the constraint handler from the clone so it no longer rebuilds fields after the
        /// window closes.
        /// </summary>
        public override void Cleanup()
        {
            this.setting.OnConstraintsCompleted -= new EventHandler<ConstraintsCompletedEventArgs>(this.Setting_OnConstraintsCompleted);
        }

        #endregion
    }
}
