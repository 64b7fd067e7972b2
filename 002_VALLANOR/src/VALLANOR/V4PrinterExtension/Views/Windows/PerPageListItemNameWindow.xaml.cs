namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The name of one per-page list (PerPageListItemNameWindowViewModel, PER_PAGE_LIST_ITEM_NAME_WINDOW).
    /// </summary>
    public partial class PerPageListItemNameWindow : ViewModelCancellableWindow
    {
        public PerPageListItemNameWindow()
        {
            InitializeComponent();
        }
    }
}
