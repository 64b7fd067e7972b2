using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4DriverCommonLib.ViewModel
{
    /// <summary>
    /// The page preview and the settings summary ("PaperViewUIType1", "SettingsSummaryListUIType1").
    /// The view draws PrintSettings through OptionToPreviewBitmapConverter and
    /// SettingsToStringConverter. A dialog that edits a copy of the settings previews that copy;
    /// otherwise the current print settings are shown.
    /// </summary>
    public class PreviewPaneViewModel : SettingViewModel
    {
        private PrintSettingsCollection _printSettings;
        private PrintSettingsCollection _watchedSettings;

        /// <summary>
        /// Previews the current print settings, read when first asked for, so the factory can
        /// create it before the settings are loaded.
        /// </summary>
        public PreviewPaneViewModel()
        {
            // The template selector picks the preview by this type; the factory sets its own.
            DisplayType = "PaperViewUIType1";
        }

        public PreviewPaneViewModel(PrintSettingsCollection printSettings)
            : this()
        {
            _printSettings = printSettings;
        }

        /// <summary>
        /// The settings drawn. PropertyChanged is raised for it whenever a change of a setting has
        /// gone through the constraints, so the preview is drawn again.
        /// </summary>
        public PrintSettingsCollection PrintSettings
        {
            get
            {
                PrintSettingsCollection settings = _printSettings ?? PrintSettingsManager.GetInstance().CurrentPrintSettings;
                if (settings != _watchedSettings)
                {
                    if (_watchedSettings != null)
                    {
                        _watchedSettings.OnConstraintsCompleted -= PrintSettings_OnConstraintsCompleted;
                    }
                    if (settings != null)
                    {
                        settings.OnConstraintsCompleted += PrintSettings_OnConstraintsCompleted;
                    }
                    _watchedSettings = settings;
                }
                return settings;
            }
        }

        /// <summary>
        /// The page orientation of the previewed settings.
        /// </summary>
        public PrinterSetting OrientationSetting
        {
            get
            {
                PrintSettingsCollection settings = PrintSettings;
                return settings == null ? null : settings.SettingsList["psk:PageOrientation"];
            }
        }

        private void PrintSettings_OnConstraintsCompleted(object sender, ConstraintsCompletedEventArgs e)
        {
            OnPropertyChanged("PrintSettings");
            OnPropertyChanged("OrientationSetting");
        }
    }
}
