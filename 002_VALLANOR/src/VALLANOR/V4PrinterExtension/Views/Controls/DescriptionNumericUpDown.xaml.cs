/*
 * Code-behind that only loads the XAML-defined layout via InitializeComponent; this part of the
 * class holds no further logic.
 */
using VALLANOR.V4PrinterExtension.Utility;
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// DescriptionNumericUpDown.xaml の相互作用ロジック
    /// </summary>
    public partial class DescriptionNumericUpDown : UserControl
    {
        public DescriptionNumericUpDown()
        {
            InitializeComponent();
        }
    }
}
