namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    /// <summary>
    /// Interaction logic for PageNumberSettingsView.xaml
    /// </summary>
    public partial class PageNumberSettingsView
    {
        /// <summary>
        /// The base class comes from the other partial part, generated from the XAML root.
        /// </summary>
        public PageNumberSettingsView()
        {
            this.InitializeComponent();
        }
    }
}
