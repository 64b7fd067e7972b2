/*
 * Code-behind limited to InitializeComponent, which builds the control from its XAML; this part
 * adds nothing else.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// ImageShiftRadioNumericUpDown.xaml の相互作用ロジック
    /// </summary>
    public partial class ImageShiftRadioNumericUpDown : UserControl
    {
        public ImageShiftRadioNumericUpDown()
        {
            InitializeComponent();
        }
    }
}
