/*
 * Settings view built on BaseSettingView whose code-behind does nothing beyond loading its markup
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    public partial class BindingMarginSettingView : BaseSettingView
    {
        public BindingMarginSettingView()
        {
            this.InitializeComponent();
        }
    }
}
