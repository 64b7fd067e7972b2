/*
 * Loads the input tray setting into this view model on Invoke, choosing the job-level or
 * page-level input bin keyword by driver type.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class InputTraySettingViewModel : SettingViewModel
    {
        public PrinterSetting InputTraySetting { get; set; }

        public InputTraySettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            // Uses the job-level key when IsKMorMicrosoftInboxDriver returns true, and the
            // page-level key otherwise.
            if (PrintHelper.GetInstance().IsKMorMicrosoftInboxDriver())
            {
                InputTraySetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:JobInputBin"];
            }
            else
            {
                InputTraySetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PageInputBin"];
            }
            // The label always uses the page-level key, whichever setting was picked.
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageInputBin"));
        }
    }
}
