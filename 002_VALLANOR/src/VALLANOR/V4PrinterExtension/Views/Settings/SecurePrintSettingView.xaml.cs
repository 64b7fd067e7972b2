/*
 * Settings view derived from BaseSettingView; construction only builds its markup-defined
 * controls.
 */
using System.Windows;

namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    public partial class SecurePrintSettingView : BaseSettingView
    {
        public SecurePrintSettingView()
        {
            this.InitializeComponent();
        }
    }
}
