/*
 * BaseSettingView subclass with no logic beyond loading its markup.
 */
namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    public partial class StapleSettingView : BaseSettingView
    {
        public StapleSettingView()
        {
            this.InitializeComponent();
        }
    }
}
