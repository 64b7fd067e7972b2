/*
 * Only loads the XAML-defined layout through InitializeComponent; this code-behind adds no other
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelDateTime.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelDateTime : UserControl
    {
        public LabelDateTime()
        {
            InitializeComponent();
        }
    }
}
