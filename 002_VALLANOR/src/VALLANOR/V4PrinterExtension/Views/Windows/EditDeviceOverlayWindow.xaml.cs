/*
 * Code-behind for the device overlay editor, with no logic of its own; the constructor calls
 * InitializeComponent to build the elements declared in markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using VALLANOR.V4PrinterExtension.Properties;
using VALLANOR.V4PrinterExtension.Views.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// EditDeviceOverlayWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class EditDeviceOverlayWindow
    {
        public EditDeviceOverlayWindow()
        {
            InitializeComponent();
        }
    }
}
