/*
 * Code-behind that just runs InitializeComponent to build the XAML-defined layout, with no further
 * logic here.
 */
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelMultiLineTextBox.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelMultiLineTextBox : UserControl
    {
        public LabelMultiLineTextBox()
        {
            InitializeComponent();
        }
    }
}
