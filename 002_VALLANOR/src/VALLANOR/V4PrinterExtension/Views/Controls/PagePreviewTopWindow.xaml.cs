/*
 * Content control whose code-behind only calls InitializeComponent to build its XAML-defined
 * content; nothing else happens here.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// PagePreviewTopWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class PagePreviewTopWindow : ContentControl
    {
        public PagePreviewTopWindow()
        {
            InitializeComponent();
        }
    }
}
