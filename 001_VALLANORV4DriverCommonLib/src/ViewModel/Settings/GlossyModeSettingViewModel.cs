/*
 * Loads the glossy mode setting from the current print settings into this view model on Invoke.
 * DisplayName comes from the localized string for the setting key with its namespace prefix
 * removed.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class GlossyModeSettingViewModel : SettingViewModel
    {
        public PrinterSetting GlossyModeSetting { get; set; }

        public GlossyModeSettingViewModel()
        {
        }
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            GlossyModeSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobGlossyMode"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobGlossyMode"));
        }
    }
}
