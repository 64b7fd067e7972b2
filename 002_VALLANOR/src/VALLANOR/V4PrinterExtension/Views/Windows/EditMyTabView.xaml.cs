using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4PrinterExtension.ViewModels;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// EditMyTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class EditMyTabView
    {
        /// <summary>
        /// InitializeComponent must run before any element declared in the XAML is used.
        /// </summary>
        public EditMyTabView()
        {
            InitializeComponent();
        }
    }
}
