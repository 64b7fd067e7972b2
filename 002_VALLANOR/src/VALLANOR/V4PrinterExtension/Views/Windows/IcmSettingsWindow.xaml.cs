/*
 * Code-behind for the ICM settings view; construction only calls InitializeComponent to load the
 * elements declared in markup.
 */
using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// IcmSettingsWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class IcmSettingsWindow
    {
        public IcmSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
