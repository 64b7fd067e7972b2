/*
 * Binds the output paper size setting for display. On Invoke it looks up the "ns0000:PageOutPSize"
 * setting and a localized label before the base class runs.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class OutputPaperSizeSettingViewModel : SettingViewModel
    {
        public PrinterSetting OutputPaperSizeSetting
        {
            get;
            set;
        }

        public OutputPaperSizeSettingViewModel()
        { }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            // The label key is the setting name with its prefix removed by
            // PrintHelper.RemovePrefix.
            OutputPaperSizeSetting = PrintSettingsManager.GetInstance()
                .CurrentPrintSettings.SettingsList["ns0000:PageOutPSize"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                .GetString(PrintHelper.RemovePrefix("ns0000:PageOutPSize"));
        }
    }
}
