/*
 * Wraps a schema printer setting as an integer wrapper view model, and marks it visible and
 * enabled when it is created.
 */
using Ver = VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class QualityAdjustmentPrinterSetting : SettingViewModel
    {
        public IntWrapperViewModel Setting { get; set; }
        public string ImagePath { get; set; }

        public QualityAdjustmentPrinterSetting(Ver.PrinterSetting setting)
        {
            // The as cast passes null to the wrapper when the setting is not a CustomValueSetting.
            Setting = new IntWrapperViewModel(setting as Ver.CustomValueSetting);
            IsVisible = true;
            IsEnabled = true;
        }
    }
}
