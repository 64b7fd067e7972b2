namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The recall options of the favorite selected in the edit window (FavoriteSettingsEditOptionsViewModel,
    /// FAVORITE_SETTINGS_EDIT_OPTION_WINDOW).
    /// </summary>
    public partial class FavoriteSettingsEditOptionsWindow : ViewModelCancellableWindow
    {
        public FavoriteSettingsEditOptionsWindow()
        {
            InitializeComponent();
        }
    }
}
