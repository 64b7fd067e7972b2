namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The poster size and its margin (PosterWindowViewModel, POSTER_SETTINGS_WINDOW).
    /// </summary>
    public partial class PosterWindow : ViewModelCancellableWindow
    {
        public PosterWindow()
        {
            InitializeComponent();
        }
    }
}
