/*
 * On Invoke, loads three related separator page settings from the current print settings so the
 * view can bind to all of them: the "ns0000:JobSeparatePage" setting plus its type and tray
 * companions. The display name comes from the main setting's key after RemovePrefix.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class SeparatorPageSettingViewModel : SettingViewModel
    {
        public PrinterSetting SeparatePageSetting
        {
            get;
            set;
        }
        public PrinterSetting SeparatePageTypeSetting
        {
            get;
            set;
        }
        public PrinterSetting SeparatePageTraySetting
        {
            get;
            set;
        }

        public SeparatorPageSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            // All three keys are read with the indexer, with no presence check, each time Invoke
            // runs.
            SeparatePageSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobSeparatePage"];
            SeparatePageTypeSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobSeparatePageType"];
            SeparatePageTraySetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobSeparatePageTray"];

            // Only the main setting supplies the display name. The type and tray settings are
            // exposed without labels of their own here.
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobSeparatePage"));
        }
    }
}
