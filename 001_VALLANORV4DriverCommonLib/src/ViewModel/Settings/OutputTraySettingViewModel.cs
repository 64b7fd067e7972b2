/*
 * Binds the output tray setting. On Invoke it picks which of two bin settings to expose and sets a
 * localized label, then the base class runs.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class OutputTraySettingViewModel : SettingViewModel
    {
        public PrinterSetting OutputTraySetting
        {
            get;
            set;
        }

        public OutputTraySettingViewModel()
        { }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            // Job-level "psk:JobOutputBin" is used when IsKMorMicrosoftInboxDriver reports true,
            // and page-level "psk:PageOutputBin" is used otherwise.
            if (PrintHelper.GetInstance().IsKMorMicrosoftInboxDriver())
            {
                OutputTraySetting = PrintSettingsManager.GetInstance()
                    .CurrentPrintSettings.SettingsList["psk:JobOutputBin"];
            }
            else
            {
                OutputTraySetting = PrintSettingsManager.GetInstance()
                    .CurrentPrintSettings.SettingsList["psk:PageOutputBin"];
            }
            // The label is always looked up from the PageOutputBin key, so the displayed name is
            // the same whichever setting was chosen above.
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                .GetString(PrintHelper.RemovePrefix("psk:PageOutputBin"));
        }
    }
}
