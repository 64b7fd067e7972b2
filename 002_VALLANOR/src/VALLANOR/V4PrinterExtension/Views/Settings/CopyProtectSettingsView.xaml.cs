namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    /// <summary>
    /// Interaction logic for CopyProtectSettingsView.xaml
    /// </summary>
    public partial class CopyProtectSettingsView
    {
        /// <summary>
        /// The base class comes from the other partial part, generated from the XAML root.
        /// </summary>
        public CopyProtectSettingsView()
        {
            // Loads the XAML layout; named elements stay null until this call returns.
            this.InitializeComponent();
        }
    }
}
