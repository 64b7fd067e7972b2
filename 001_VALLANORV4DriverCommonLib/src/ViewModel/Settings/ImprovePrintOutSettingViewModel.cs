/*
 * Loads the improve-print-out setting from the current print settings into this view model on
 * Invoke. DisplayName is the localized string found under the same key with its prefix removed.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class ImprovePrintOutSettingViewModel : SettingViewModel
    {
        public PrinterSetting ImprovePrintOutSetting { get; set; }

        public ImprovePrintOutSettingViewModel()
        {
        }
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            ImprovePrintOutSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobImprovePrintOut"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobImprovePrintOut"));
        }
    }
}
