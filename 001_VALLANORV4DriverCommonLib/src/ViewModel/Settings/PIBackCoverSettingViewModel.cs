/*
 * Gives the view the back-cover setting stored under "ns0000:JobPIBack" in the current print
 * settings, along with a localized display name. Both values are filled in only when Invoke runs.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class PIBackCoverSettingViewModel : SettingViewModel
    {
        public PrinterSetting PIBackCoverSetting
        {
            get;
            set;
        }

        public PIBackCoverSettingViewModel()
        {
        }

        /// <summary>
        /// InitViewModel runs before base.Invoke, so the base call already sees PIBackCoverSetting
        /// and DisplayName set.
        /// </summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            // The SettingsList lookup uses the full prefixed key. The localization lookup on the
            // next line uses the key after PrintHelper.RemovePrefix.
            PIBackCoverSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobPIBack"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobPIBack"));
        }
    }
}
