/*
 * Binds the auto trapping printer setting for display. Invoke reads JobAutoTrapMode from the
 * shared current print settings and sets the localized name from the same key. Both steps happen
 * before the base Invoke runs.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class AutoTrappingSettingViewModel : SettingViewModel
    {
        public PrinterSetting AutoTrappingSetting { get; set; }

        public AutoTrappingSettingViewModel() : base()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }


        private void InitViewModel()
        {

            AutoTrappingSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobAutoTrapMode"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobAutoTrapMode"));
        }
    }
}
