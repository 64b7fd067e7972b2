/*
 * Code-behind for the authentication server settings view; construction does nothing beyond
 * loading its markup via InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// UserAuthenticationServerSettingWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class UserAuthenticationServerSettingWindow
    {
        public UserAuthenticationServerSettingWindow()
        {
            InitializeComponent();
        }
    }
}
