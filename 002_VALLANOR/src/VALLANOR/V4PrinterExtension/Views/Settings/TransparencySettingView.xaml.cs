/*
 * BaseSettingView-derived view whose constructor just builds its markup-declared controls.
 */
namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    public partial class TransparencySettingView : BaseSettingView
    {
        public TransparencySettingView()
        {
            this.InitializeComponent();
        }
    }
}
