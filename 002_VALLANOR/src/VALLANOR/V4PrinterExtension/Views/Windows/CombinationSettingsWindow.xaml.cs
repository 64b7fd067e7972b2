namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The pages per sheet, their order and border (CombinationSettingsWindowViewModel, COMBINATION_SETTINGS_WINDOW).
    /// </summary>
    public partial class CombinationSettingsWindow : ViewModelCancellableWindow
    {
        public CombinationSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
