namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The per-page settings: the tab lists and the pages with their print type, paper and staple (PerPageWindowViewModel, PER_PAGE_WINDOW).
    /// </summary>
    public partial class PerPageWindow : ViewModelCancellableWindow
    {
        public PerPageWindow()
        {
            InitializeComponent();
        }
    }
}
