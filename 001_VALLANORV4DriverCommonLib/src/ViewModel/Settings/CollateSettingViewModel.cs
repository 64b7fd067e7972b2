/*
 * Loads the "psk:DocumentCollate" setting on Invoke and, if it is a Feature, sets the localized
 * display name and builds its option icon paths.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.Util;

    public class CollateSettingViewModel : SettingViewModel
    {
        public PrinterSetting CollateSetting { get; set; }

        public CollateSettingViewModel()
        {
        }

        public override void Invoke()
        {
            this.InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            this.CollateSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:DocumentCollate"];
            // A non-Feature collate setting is exposed but left with no display name or icons.
            if (this.CollateSetting is Feature)
            {
                Feature collateFeature = this.CollateSetting as Feature;
                this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:DocumentCollate"));
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(collateFeature);
                collateFeature.UpdateImagePaths();
            }
        }
    }
}
