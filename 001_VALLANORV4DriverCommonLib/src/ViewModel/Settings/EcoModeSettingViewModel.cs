/*
 * Exposes the eco-mode printer setting to the settings UI. Invoke first runs InitViewModel, which
 * takes the entry keyed ns0000:JobEcoSetting from the current print settings and sets DisplayName
 * to the localized string looked up with that key after its prefix is removed; then it runs the
 * base Invoke.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class EcoModeSettingViewModel : SettingViewModel
    {
        public PrinterSetting EcoModeSetting { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public EcoModeSettingViewModel()
        {
        }

        /// <summary>
        /// Init view model.
        /// </summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        /// <summary>
        /// Init view model
        /// </summary>
        private void InitViewModel()
        {
            EcoModeSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobEcoSetting"];

            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobEcoSetting"));
        }
    }
}
