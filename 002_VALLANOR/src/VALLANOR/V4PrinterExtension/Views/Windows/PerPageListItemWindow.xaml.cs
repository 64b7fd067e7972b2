namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The tab paper of one per-page list: paper size, number of tabs and the tab positions (PerPageListItemWindowViewModel, PER_PAGE_LIST_ITEM_WINDOW).
    /// </summary>
    public partial class PerPageListItemWindow : ViewModelCancellableWindow
    {
        public PerPageListItemWindow()
        {
            InitializeComponent();
        }
    }
}
