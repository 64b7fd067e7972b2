/*
 * Code-behind for PagePreviewPage, a content control that only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    public partial class PagePreviewPage : ContentControl
    {
        public PagePreviewPage()
        {
            InitializeComponent();
        }
    }
}
