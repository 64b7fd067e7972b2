/*
 * Gives the view the "ns0000:JobDelBlkPaper" setting from the current print settings, along with a
 * localized display name. Both are filled in during Invoke.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class SkipBlankPageSettingViewModel : SettingViewModel
    {
        public PrinterSetting SkipBlankPageSetting
        {
            get;
            set;
        }

        public SkipBlankPageSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            // The lookup uses the full prefixed key. The localized name on the next line uses the
            // same key after RemovePrefix.
            SkipBlankPageSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobDelBlkPaper"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobDelBlkPaper"));
        }
    }
}
