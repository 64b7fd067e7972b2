/*
 * Loads the control's XAML-defined layout via InitializeComponent; no other logic lives in this
 * code-behind.
 */
using System.Windows.Controls;
using System.Windows;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelStaticText.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelStaticText : UserControl
    {
        public LabelStaticText()
        {
            InitializeComponent();
        }
    }
}
