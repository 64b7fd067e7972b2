/*
 * Code-behind only loads the markup layout of this BaseSettingView subclass.
 */
namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    public partial class TonerSaveSettingView : BaseSettingView
    {
        public TonerSaveSettingView()
        {
            this.InitializeComponent();
        }
    }
}
