namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The language of the preferences (LanguageSettingsWindowViewModel, LANGUAGE_SETTINGS_WINDOW).
    /// </summary>
    public partial class LanguageSettingsWindow : ViewModelCancellableWindow
    {
        public LanguageSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
