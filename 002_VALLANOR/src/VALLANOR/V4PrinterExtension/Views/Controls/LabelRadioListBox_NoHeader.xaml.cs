/*
 * Code-behind whose single job is calling InitializeComponent to build the XAML layout; this part
 * adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelRadioListBox_NoHeader.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelRadioListBox_NoHeader : UserControl
    {
        public LabelRadioListBox_NoHeader()
        {
            InitializeComponent();
        }
    }
}
