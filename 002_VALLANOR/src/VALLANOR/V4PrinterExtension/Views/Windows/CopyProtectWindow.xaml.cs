namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The anti-copy pattern settings (CopyProtectWindowViewModel, EDIT_COPYPROTECT_WINDOW).
    /// </summary>
    public partial class CopyProtectWindow : ViewModelCancellableWindow
    {
        public CopyProtectWindow()
        {
            InitializeComponent();
        }
    }
}
