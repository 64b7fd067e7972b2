/*
 * Code-behind for the overlay editor; constructing it only loads its markup via
 * InitializeComponent, with no further setup.
 */
using System.Windows;
using System.Windows.Interop;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// EditOverlayWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class EditOverlayWindow
    {
        public EditOverlayWindow()
        {
            InitializeComponent();
        }
    }
}
