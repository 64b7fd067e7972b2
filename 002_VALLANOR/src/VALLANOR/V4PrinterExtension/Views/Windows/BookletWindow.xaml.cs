namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The booklet binding type and border (BookletWindowViewModel, BOOKLET_SETTINGS_WINDOW).
    /// </summary>
    public partial class BookletWindow : ViewModelCancellableWindow
    {
        public BookletWindow()
        {
            InitializeComponent();
        }
    }
}
