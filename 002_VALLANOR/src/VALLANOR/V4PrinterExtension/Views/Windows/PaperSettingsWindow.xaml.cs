/*
 * Code-behind for the paper settings view; its only work is loading the markup through
 * InitializeComponent in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// PaperSettingsPerTrayWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class PaperSettingsWindow
    {
        public PaperSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
