/*
 * Code-behind whose only work is building the control's XAML-defined content through
 * InitializeComponent; this part adds no logic of its own.
 */
using VALLANOR.V4PrinterExtension.Utility;
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// BindingMarginNumericUpDown.xaml の相互作用ロジック
    /// </summary>
    public partial class BindingMarginNumericUpDown : UserControl
    {
        public BindingMarginNumericUpDown()
        {
            InitializeComponent();
        }
    }
}
