namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The user box file name and box number (SaveInUserBoxWindowViewModel2, SAVE_IN_USER_BOX_WINDOW_TYPE2).
    /// </summary>
    public partial class SaveInUserBoxWindowType2 : ViewModelCancellableWindow
    {
        public SaveInUserBoxWindowType2()
        {
            InitializeComponent();
        }
    }
}
