using System.Windows;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// Interaction logic for LabelImageCheckBox.xaml
    /// </summary>
    public partial class LabelImageCheckBox
    {
        /// <summary>
        /// Loads the XAML markup for the label, image and checkbox.
        /// </summary>
        public LabelImageCheckBox()
        {
            this.InitializeComponent();
        }
    }
}
