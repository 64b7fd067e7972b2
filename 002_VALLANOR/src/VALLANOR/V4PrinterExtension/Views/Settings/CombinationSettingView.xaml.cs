namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    /// <summary>
    /// Combination print settings UI
    /// </summary>
    public partial class CombinationSettingView : BaseSettingView
    {
        public CombinationSettingView()
        {
            // Loads the XAML layout, so any setup using named elements must follow it.
            this.InitializeComponent();
        }
    }
}
