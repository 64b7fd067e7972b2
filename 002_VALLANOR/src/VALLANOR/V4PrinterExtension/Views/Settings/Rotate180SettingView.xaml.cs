/*
 * Settings view on BaseSettingView; its only code loads the layout declared in markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    public partial class Rotate180SettingView : BaseSettingView
    {
        public Rotate180SettingView()
        {
            this.InitializeComponent();
        }
    }
}
