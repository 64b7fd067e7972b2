/*
 * Code-behind for the set-paper view; construction does nothing but call InitializeComponent.
 */
using System.Windows;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// SetPaperWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SetPaperWindow
    {
        public SetPaperWindow()
        {
            InitializeComponent();
        }
    }
}
