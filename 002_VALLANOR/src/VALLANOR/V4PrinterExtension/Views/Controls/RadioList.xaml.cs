/*
 * Code-behind limited to InitializeComponent, which builds the XAML-defined layout; no other logic
 * lives here.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// RadioList.xaml の相互作用ロジック
    /// </summary>
    public partial class RadioList : UserControl
    {
        public RadioList()
        {
            InitializeComponent();
        }
    }
}
