namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The secure print ID and password (SecurePrintWindowViewModel, SECURE_PRINT_WINDOW).
    /// </summary>
    public partial class SecurePrintWindow : ViewModelCancellableWindow
    {
        public SecurePrintWindow()
        {
            InitializeComponent();
        }
    }
}
