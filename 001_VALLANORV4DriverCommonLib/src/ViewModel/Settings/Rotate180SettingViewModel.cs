/*
 * Gives the view the "ns0000:JobRotate180" setting from the current print settings, along with a
 * localized display name. Both values are filled in when Invoke runs.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class Rotate180SettingViewModel : SettingViewModel
    {
        public PrinterSetting Rotate180Setting
        {
            get;
            set;
        }

        public Rotate180SettingViewModel()
        {
        }

        /// <summary>
        /// The setting and name are loaded before base.Invoke, so both are already set when the
        /// base call runs.
        /// </summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            Rotate180Setting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobRotate180"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobRotate180"));
        }
    }
}
