/*
 * Binds the print quality pattern setting, stored under "ns0000:JobPrintQualityPattern", and its
 * localized label when Invoke runs.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class PatternSettingViewModel : SettingViewModel
    {
        public PrinterSetting PatternSetting
        {
            get;
            set;
        }

        public PatternSettingViewModel()
        { }

        public override void Invoke()
        {
            InitViewModel();

            base.Invoke();
        }

        private void InitViewModel()
        {
            // The label key is the same setting name with its prefix removed by
            // PrintHelper.RemovePrefix.
            PatternSetting = PrintSettingsManager.GetInstance()
                .CurrentPrintSettings.SettingsList["ns0000:JobPrintQualityPattern"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                .GetString(PrintHelper.RemovePrefix("ns0000:JobPrintQualityPattern"));
        }
    }
}
