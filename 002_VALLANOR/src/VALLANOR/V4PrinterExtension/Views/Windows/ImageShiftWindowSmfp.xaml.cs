/*
 * Code-behind for the Smfp variant of the image shift view; its constructor only runs
 * InitializeComponent.
 */
using System.Windows;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// ImageShiftWindowSmfp.xaml の相互作用ロジック
    /// </summary>
    public partial class ImageShiftWindowSmfp
    {
        public ImageShiftWindowSmfp()
        {
            InitializeComponent();
        }
    }
}
