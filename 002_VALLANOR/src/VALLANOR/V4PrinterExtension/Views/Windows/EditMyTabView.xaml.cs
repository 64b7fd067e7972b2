/*
 * Code-behind for the MyTab editing view; its constructor just runs InitializeComponent to load
 * the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// EditMyTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class EditMyTabView
    {
        public EditMyTabView()
        {
            InitializeComponent();
        }
    }
}
