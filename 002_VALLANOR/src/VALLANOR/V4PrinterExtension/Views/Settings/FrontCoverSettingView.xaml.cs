/*
 * BaseSettingView subclass with no added logic; its constructor only loads the layout declared in
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    public partial class FrontCoverSettingView : BaseSettingView
    {
        public FrontCoverSettingView()
        {
            this.InitializeComponent();
        }
    }
}
