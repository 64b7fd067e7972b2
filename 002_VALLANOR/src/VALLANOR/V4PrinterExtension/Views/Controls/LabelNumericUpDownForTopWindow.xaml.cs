/*
 * Code-behind for a labelled numeric up-down control; it only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelNumericUpDownForTopWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelNumericUpDownForTopWindow : UserControl
    {
        public LabelNumericUpDownForTopWindow()
        {
            InitializeComponent();
        }
    }
}
