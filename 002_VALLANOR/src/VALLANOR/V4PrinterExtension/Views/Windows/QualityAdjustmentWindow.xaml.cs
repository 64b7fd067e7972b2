/*
 * Code-behind for the quality adjustment view; the constructor only loads the declared markup
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// QualityAdjustmentWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class QualityAdjustmentWindow
    {
        public QualityAdjustmentWindow()
        {
            InitializeComponent();
        }
    }
}
