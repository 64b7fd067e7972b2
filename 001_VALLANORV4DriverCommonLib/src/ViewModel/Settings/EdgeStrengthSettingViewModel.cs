/*
 * Exposes the edge-strength printer setting to the settings UI. Invoke first runs InitViewModel,
 * which takes the entry keyed ns0000:JobEdgeStrength from the current print settings and sets
 * DisplayName to the localized string found for that key without its prefix; then the base Invoke
 * runs.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class EdgeStrengthSettingViewModel : SettingViewModel
    {
        public PrinterSetting EdgeStrengthSetting { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public EdgeStrengthSettingViewModel()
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
            EdgeStrengthSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobEdgeStrength"];

            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobEdgeStrength"));
        }
    }
}
