/*
 * Loads the "psk:PageOutputColor" setting on Invoke and gives the view model the localized name
 * for that setting, with no icon setup or change handling.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.Util;

    public class ColorSettingViewModel : SettingViewModel
    {
        public PrinterSetting ColorSetting { get; set; }

        public ColorSettingViewModel()
        {
        }

        public override void Invoke()
        {
            this.InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            this.ColorSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PageOutputColor"];
            this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageOutputColor"));
        }
    }
}
