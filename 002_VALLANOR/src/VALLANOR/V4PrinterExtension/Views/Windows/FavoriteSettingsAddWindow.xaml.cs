namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// Saves the current settings as a new favorite (FavoriteSettingsAddWindowViewModel, FAVORITE_SETTINGS_ADD_WINDOW).
    /// </summary>
    public partial class FavoriteSettingsAddWindow : ViewModelCancellableWindow
    {
        public FavoriteSettingsAddWindow()
        {
            InitializeComponent();
        }
    }
}
