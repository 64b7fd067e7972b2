/*
 * BaseSettingView subclass; the constructor only loads its markup-defined controls.
 */
namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    public partial class SkipBlankPageSettingView : BaseSettingView
    {
        public SkipBlankPageSettingView()
        {
            this.InitializeComponent();
        }
    }
}
