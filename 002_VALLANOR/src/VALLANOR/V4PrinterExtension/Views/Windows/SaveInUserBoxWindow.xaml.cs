namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The user box file name and box number (SaveInUserBoxWindowViewModel, SAVE_IN_USER_BOX_WINDOW).
    /// </summary>
    public partial class SaveInUserBoxWindow : ViewModelCancellableWindow
    {
        public SaveInUserBoxWindow()
        {
            InitializeComponent();
        }
    }
}
