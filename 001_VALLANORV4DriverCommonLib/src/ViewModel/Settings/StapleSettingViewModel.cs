/*
 * Selects the staple setting for the view. It uses "ns0000:DocumentStaple" when PrintHelper's
 * IsKMorMicrosoftInboxDriver returns true, and "psk:JobStapleAllDocuments" otherwise. When the
 * chosen setting is a Feature, it sets the localized display name and prepares the option icon
 * paths.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class StapleSettingViewModel : SettingViewModel
    {
        public PrinterSetting StapleSetting
        {
            get;
            set;
        }

        public StapleSettingViewModel()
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
                StapleSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:DocumentStaple"];
            }
            else
            {
                StapleSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:JobStapleAllDocuments"];
            }            

            // DisplayName is set only inside this branch. It always uses the
            // "psk:JobStapleAllDocuments" key, whichever setting was chosen above.
            if (StapleSetting is Feature)
            {
                Feature stapleSetting = StapleSetting as Feature;
                DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:JobStapleAllDocuments"));
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(stapleSetting);
                stapleSetting.UpdateImagePaths();
            }
        }
    }
}
