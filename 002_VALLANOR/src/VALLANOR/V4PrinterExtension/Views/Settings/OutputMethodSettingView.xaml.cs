/*
 * BaseSettingView subclass whose constructor just loads its markup-declared layout.
 */
namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    public partial class OutputMethodSettingView : BaseSettingView
    {
        public OutputMethodSettingView()
        {
            this.InitializeComponent();
        }
    }
}
