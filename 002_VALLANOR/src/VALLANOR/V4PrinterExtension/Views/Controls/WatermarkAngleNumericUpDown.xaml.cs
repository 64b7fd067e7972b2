/*
 * User control whose code-behind only calls InitializeComponent to build its XAML-defined layout;
 * this part of the class adds no logic.
 */
using VALLANOR.V4PrinterExtension.Utility;
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// WatermarkAngleNumericUpDown.xaml の相互作用ロジック
    /// </summary>
    public partial class WatermarkAngleNumericUpDown : UserControl
    {
        public WatermarkAngleNumericUpDown()
        {
            InitializeComponent();
        }
    }
}
