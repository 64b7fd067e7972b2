/*
 * Selects the punch setting for the view. It uses "ns0000:DocumentPunch" when PrintHelper's
 * IsKMorMicrosoftInboxDriver returns true, and "psk:JobHolePunch" otherwise. When the chosen
 * setting is a Feature, it also sets the localized display name and prepares the option icon
 * paths. Everything happens during Invoke.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class PunchSettingViewModel : SettingViewModel
    {
        public PrinterSetting PunchSetting
        {
            get;
            set;
        }

        public PunchSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            if (PrintHelper.GetInstance().IsKMorMicrosoftInboxDriver())
            {
                PunchSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:DocumentPunch"];
            }
            else {
                PunchSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:JobHolePunch"];
            }
            
            // DisplayName is set only inside this branch. It always comes from the
            // "psk:JobHolePunch" key, whichever setting was chosen above.
            if (PunchSetting is Feature)
            {                
                Feature punchSetting = PunchSetting as Feature;                
                DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:JobHolePunch"));                
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(punchSetting);
                punchSetting.UpdateImagePaths();
            }
        }
    }
}
