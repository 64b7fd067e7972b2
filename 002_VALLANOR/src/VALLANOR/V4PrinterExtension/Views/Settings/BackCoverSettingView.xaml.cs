/*
 * Code-behind for a settings view derived from BaseSettingView; construction only loads its markup
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    public partial class BackCoverSettingView : BaseSettingView
    {
        public BackCoverSettingView()
        {
            this.InitializeComponent();
        }
    }
}
