/*
 * Code-behind for a labelled radio list box control; apart from loading its XAML content it holds
 * no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelRadioListBox_NoMinWidth.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelRadioListBox_NoMinWidth : UserControl
    {
        public LabelRadioListBox_NoMinWidth()
        {
            InitializeComponent();
        }
    }
}
