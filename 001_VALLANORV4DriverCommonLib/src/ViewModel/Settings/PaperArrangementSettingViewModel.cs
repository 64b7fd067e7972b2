/*
 * Binds the paper arrangement setting, stored under "ns0000:JobEdgeMatch", and its localized label
 * when Invoke runs.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class PaperArrangementSettingViewModel : SettingViewModel
    {
        public PrinterSetting PaperArrangementSetting
        {
            get;
            set;
        }

        public PaperArrangementSettingViewModel()
        { }

        public override void Invoke()
        {
            InitViewModel();

            base.Invoke();
        }

        private void InitViewModel()
        {
            // The same key is used for the setting and, with its prefix removed, for the label
            // lookup.
            PaperArrangementSetting = PrintSettingsManager.GetInstance()
                .CurrentPrintSettings.SettingsList["ns0000:JobEdgeMatch"];

            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                .GetString(PrintHelper.RemovePrefix("ns0000:JobEdgeMatch"));
        }
    }
}
