/*
 * Plain UserControl whose constructor just builds its visual tree from the associated markup.
 */
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    public partial class CarbonCopySettingView : UserControl
    {
        public CarbonCopySettingView()
        {
            this.InitializeComponent();
        }
    }
}
