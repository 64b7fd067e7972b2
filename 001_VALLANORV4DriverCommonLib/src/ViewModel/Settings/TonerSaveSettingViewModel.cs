/*
 * Gives the view the "ns0000:JobTonerSave" setting from the current print settings, along with a
 * localized display name. Both values are filled in during Invoke.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class TonerSaveSettingViewModel : SettingViewModel
    {
        public PrinterSetting TonerSaveSetting
        {
            get;
            set;
        }

        public TonerSaveSettingViewModel()
        {
        }

        /// <summary>
        /// InitViewModel runs before base.Invoke, so the setting and name are in place when the
        /// base call runs.
        /// </summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {            
            TonerSaveSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobTonerSave"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobTonerSave"));
        }
               
    }
}
