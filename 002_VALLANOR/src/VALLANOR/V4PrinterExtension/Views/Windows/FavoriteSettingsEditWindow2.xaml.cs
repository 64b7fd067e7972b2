namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// Edits the favorites: name, comment, sharing, recall options, order and deleting
    /// (FavoriteSettingsEditWindowViewModel, FAVORITE_SETTINGS_EDIT_WINDOW).
    /// </summary>
    public partial class FavoriteSettingsEditWindow2 : ViewModelCancellableWindow
    {
        public FavoriteSettingsEditWindow2()
        {
            InitializeComponent();
        }
    }
}
