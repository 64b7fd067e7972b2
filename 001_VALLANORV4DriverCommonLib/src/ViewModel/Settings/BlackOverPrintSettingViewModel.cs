/*
 * On Invoke, binds the black overprint mode and its intent setting from the current print settings
 * and sets the localized label from the mode's name, all before the base Invoke runs. Both
 * settings are exposed as plain properties with no change notification.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class BlackOverPrintSettingViewModel : SettingViewModel
    {
        public PrinterSetting BlackOverPrintSetting { get; set; }

        public PrinterSetting BlackOverPrintIntentSetting { get; set; }

        public BlackOverPrintSettingViewModel() : base()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }


        private void InitViewModel()
        {
            var settingList = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            BlackOverPrintSetting = settingList["ns0000:JobBopMode"];
            BlackOverPrintIntentSetting = settingList["ns0000:JobBopModeIntent"];

            // localized featurename
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobBopMode"));
        }
    }
}
