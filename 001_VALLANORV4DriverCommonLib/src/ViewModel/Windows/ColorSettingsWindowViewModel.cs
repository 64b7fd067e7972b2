/*
 * Builds a colour settings dialog over a clone of the current print settings: colour matching is
 * bound directly, while brightness, contrast and chroma are wrapped in adjustment models with
 * images, and saturation is shown and enabled only for a colour printer. Save checks every enabled
 * adjustment against its range before writing anything, then stores the values in the clone,
 * copies it back and closes with an OK result. Default reloads the four settings' defaults in the
 * clone and rebuilds the adjustment models.
 */
using System;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// Custom colour settings, opened when the colour matching (or exposure) setting is Custom:
    /// the colour matching and its brightness, contrast and saturation, edited on a copy of the
    /// current print settings; only Save copies them back.
    /// </summary>
    public class ColorSettingsWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "EDIT_COLORSETTINGS_WINDOW";

        private PrintSettingsCollection copy;

        /// <summary>
        /// The settings Default resets in the copy: colour matching and the three adjustments.
        /// </summary>
        private string[] settings = new string[] {
            "ns0000:JobColorMatching",
            "ns0000:JobBrightness",
            "ns0000:JobContrast",
            "ns0000:JobChroma"
        };

        public string ColorSettingsTitle { get; set; }

        public PrinterSetting ColorMatching { get; set; }

        private QualityAdjustmentPrinterSetting _brightness;
        public QualityAdjustmentPrinterSetting Brightness
        {
            get { return _brightness; }
            // The setter raises PropertyChanged because Default replaces the whole wrapper, and
            // the view must bind to the new object.
            set
            {
                _brightness = value;
                OnPropertyChanged("Brightness");
            }
        }

        private QualityAdjustmentPrinterSetting _contrast;
        public QualityAdjustmentPrinterSetting Contrast
        {
            get { return _contrast; }
            set
            {
                _contrast = value;
                OnPropertyChanged("Contrast");
            }
        }

        private QualityAdjustmentPrinterSetting _saturation;
        public QualityAdjustmentPrinterSetting Saturation
        {
            get { return _saturation; }
            set
            {
                _saturation = value;
                OnPropertyChanged("Saturation");
            }
        }

        public ColorSettingsWindowViewModel()
            : base(WINDOW_ID)
        {
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            // The same title as the setting that opens the dialog.
            ColorSettingsTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobExposure_" + PrintHelper.GetInstance().CurrentSeries);
            Title = ColorSettingsTitle;
            ColorMatching = copy.SettingsList["ns0000:JobColorMatching"];
            makeAdjustments();
        }

        private void makeAdjustments()
        {
            // Each wrapper is made from the copy's setting, so calling this again after
            // LoadDefaults shows the default values.
            Brightness = new QualityAdjustmentPrinterSetting(copy.SettingsList["ns0000:JobBrightness"]);
            Brightness.ImagePath = "png/dialog/07_Quality_brightness_01.png";
            Contrast = new QualityAdjustmentPrinterSetting(copy.SettingsList["ns0000:JobContrast"]);
            Contrast.ImagePath = "png/dialog/07_Quality_contrast_01.png";
            Saturation = new QualityAdjustmentPrinterSetting(copy.SettingsList["ns0000:JobChroma"]);
            Saturation.ImagePath = "png/dialog/07_Quality_chroma_01.png";
            // Saturation means nothing on a mono printer.
            bool isColor = PrintHelper.GetInstance().CurrentPrinterType == Model.PrinterType.Color;
            // Disabled also means Save neither checks nor writes saturation.
            Saturation.IsEnabled = isColor;
            Saturation.IsVisible = isColor;
        }

        /// <summary>
        /// A value outside its range shows the range and keeps the dialog open.
        /// </summary>
        private bool isValid(IntWrapperViewModel value)
        {
            if (value.IsValueValid)
            {
                return true;
            }
            ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(
                value.DisplayName + ": {0} - {1}", value.MinValue, value.MaxValue);
            return false;
        }

        /// <summary>
        /// Writes the enabled values into the copy, then copies it back.
        /// </summary>
        public override void Save()
        {
            QualityAdjustmentPrinterSetting[] adjustments = new[] { Brightness, Contrast, Saturation };
            // Every check runs before any write. If brightness is valid but contrast is out of
            // range, the message appears, Save returns, and neither value reaches the copy.
            foreach (QualityAdjustmentPrinterSetting adjustment in adjustments)
            {
                if (adjustment.IsEnabled && !isValid(adjustment.Setting))
                {
                    return;
                }
            }
            foreach (QualityAdjustmentPrinterSetting adjustment in adjustments)
            {
                if (adjustment.IsEnabled)
                {
                    // The edited value is kept as text in the wrapper; it is parsed and written to
                    // the copy's property only here.
                    adjustment.Setting.Property.SetCurrentValue(int.Parse(adjustment.Setting.Value));
                }
            }
            // Save copies all the copy's settings back, including colour matching, which the view
            // changes directly.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            // Sets the result to OK, then closes, which removes the view model from the dialog
            // stack and closes its view.
            base.Save();
        }

        public override void Default()
        {
            copy.LoadDefaults(settings);
            // Without rebuilding, the adjustments would keep showing the values the user typed.
            makeAdjustments();
        }
    }
}
