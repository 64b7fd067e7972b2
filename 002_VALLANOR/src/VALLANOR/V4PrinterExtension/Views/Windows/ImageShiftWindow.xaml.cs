/*
 * Code-behind for the image shift view; the constructor does nothing beyond loading its markup
 * with InitializeComponent.
 */
using System.Windows;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// ImageShiftWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ImageShiftWindow
    {
        public ImageShiftWindow()
        {
            InitializeComponent();
        }
    }
}
