/*
 * Gives the view the "ns0000:JobPrintWithBlack" setting from the current print settings, along
 * with a localized display name. Both values are filled in when Invoke runs.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class PrintWithBlackSettingViewModel : SettingViewModel
    {
        public PrinterSetting PrintWithBlackSetting
        {
            get;
            set;
        }

        public PrintWithBlackSettingViewModel()
        {
        }

        /// <summary>
        /// InitViewModel runs first so that PrintWithBlackSetting and DisplayName are already set
        /// when base.Invoke is called.
        /// </summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            PrintWithBlackSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobPrintWithBlack"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobPrintWithBlack"));
        }
    }
}
