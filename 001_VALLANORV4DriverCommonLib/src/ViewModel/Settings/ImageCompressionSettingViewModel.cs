/*
 * Loads the psk:PageOutputQuality setting, a standard Print Schema keyword, into this view model
 * on Invoke. The same key, with its prefix removed, is used to look up the localized DisplayName.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class ImageCompressionSettingViewModel : SettingViewModel
    {
        public PrinterSetting ImageCompressionSetting { get; set; }

        public ImageCompressionSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            ImageCompressionSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PageOutputQuality"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageOutputQuality"));
        }
    }
}
