namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The text on the tab of one page: orientation, position and font (PerPagePageItemWindowViewModel, PER_PAGE_PAGE_ITEM_WINDOW).
    /// </summary>
    public partial class PerPagePageItemWindow : ViewModelCancellableWindow
    {
        public PerPagePageItemWindow()
        {
            InitializeComponent();
        }
    }
}
