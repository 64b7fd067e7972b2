namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// Interaction logic for LabelImageSlider.xaml
    /// </summary>
    public partial class LabelImageSlider
    {
        /// <summary>
        /// Loads the XAML markup for the label, image and slider.
        /// </summary>
        public LabelImageSlider()
        {
            this.InitializeComponent();
        }
    }
}
