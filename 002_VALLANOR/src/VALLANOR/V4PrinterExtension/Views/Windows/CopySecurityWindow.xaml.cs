namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The copy security settings and the names of the printer's patterns (CopySecurityWindowViewModel, EDIT_COPYSECURITY_WINDOW).
    /// </summary>
    public partial class CopySecurityWindow : ViewModelCancellableWindow
    {
        public CopySecurityWindow()
        {
            InitializeComponent();
        }
    }
}
