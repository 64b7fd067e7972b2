/*
 * Its code-behind does nothing beyond InitializeComponent, which builds the control from its XAML;
 * this part holds no other logic.
 */
using VALLANOR.V4PrinterExtension.Utility;
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// WatermarkFontSizeNumericUpDown.xaml の相互作用ロジック
    /// </summary>
    public partial class WatermarkFontSizeNumericUpDown : UserControl
    {
        public WatermarkFontSizeNumericUpDown()
        {
            InitializeComponent();
        }
    }
}
