namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// The binding margins (BindingMarginWindowViewModel, BINDING_MARGIN_WINDOW).
    /// </summary>
    public partial class BindingMarginWindow : ViewModelCancellableWindow
    {
        public BindingMarginWindow()
        {
            InitializeComponent();
        }
    }
}
