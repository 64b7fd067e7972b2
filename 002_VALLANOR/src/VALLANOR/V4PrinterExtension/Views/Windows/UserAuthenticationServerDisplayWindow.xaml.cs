/*
 * Code-behind for the authentication server display view, whose constructor only calls
 * InitializeComponent.
 */
using System.Windows;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// UserAuthWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class UserAuthWindow
    {
        public UserAuthWindow()
        {
            InitializeComponent();
        }
    }
}
