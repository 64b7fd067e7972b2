/*
 * Exposes the edge-enhancement printer setting to the settings UI. Invoke first runs
 * InitViewModel, which takes the entry keyed ns0000:JobEdgeEnhancement from the current print
 * settings and sets DisplayName to the localized string looked up with that key after its prefix
 * is removed; then the base Invoke runs.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class EdgeEnhancementSettingViewModel : SettingViewModel
    {
        public PrinterSetting EdgeEnhancementSetting { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public EdgeEnhancementSettingViewModel()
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
            EdgeEnhancementSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobEdgeEnhancement"];

            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobEdgeEnhancement"));
        }
    }
}
