/*
 * Code-behind for the date, time and page number editor; construction only loads the paired markup
 * with InitializeComponent.
 */
using System.Windows;
using System.Windows.Interop;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// EditDateTimePageNumberWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class EditDateTimePageNumberWindow
    {
        public EditDateTimePageNumberWindow()
        {
            InitializeComponent();
        }
    }
}
