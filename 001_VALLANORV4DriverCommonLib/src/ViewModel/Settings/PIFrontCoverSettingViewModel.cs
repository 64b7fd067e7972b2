/*
 * Gives the view the front-cover setting stored under "ns0000:JobPIFront" in the current print
 * settings, along with a localized display name. Both values are filled in only when Invoke runs.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class PIFrontCoverSettingViewModel : SettingViewModel
    {
        public PrinterSetting PIFrontCoverSetting
        {
            get;
            set;
        }

        public PIFrontCoverSettingViewModel()
        {
        }

        /// <summary>
        /// InitViewModel runs before base.Invoke, so the base call already sees PIFrontCoverSetting
        /// and DisplayName set.
        /// </summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            // The SettingsList lookup uses the full prefixed key. The localized name on the next
            // line is looked up by the RemovePrefix form of the same key.
            PIFrontCoverSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobPIFront"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobPIFront"));
        }
    }
}
