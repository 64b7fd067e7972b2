/*
 * Code-behind for the custom paper size view; its constructor only builds the markup through
 * InitializeComponent.
 */
using System.Windows;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// CustomPaperSizeWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomPaperSizeWindow
    {
        public CustomPaperSizeWindow()
        {
            InitializeComponent();
        }
    }
}
