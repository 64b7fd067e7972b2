using System.Windows;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// Interaction logic for LabelNumericUpDown.xaml
    /// </summary>
    public partial class LabelNumericUpDown
    {
        /// <summary>
        /// Loads the XAML markup for the label and numeric spinner.
        /// </summary>
        public LabelNumericUpDown()
        {
            this.InitializeComponent();
        }
    }
}
