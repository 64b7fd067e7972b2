/*
 * Loads the "ns0000:JobCStapleFold" setting on Invoke and, only when it is a Feature, gives the
 * view model its localized name and prepares the feature's option icon paths.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.Util;

    public class CenterStapleFoldSettingViewModel : SettingViewModel
    {
        public PrinterSetting CenterStapleFoldSetting { get; set; }

        public CenterStapleFoldSettingViewModel()
        {
        }

        public override void Invoke()
        {
            this.InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            this.CenterStapleFoldSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobCStapleFold"];
            // A setting that is not a Feature is still exposed through the property but gets no
            // display name and no icon setup.
            if (this.CenterStapleFoldSetting is Feature)
            {
                Feature stapleFeature = this.CenterStapleFoldSetting as Feature;
                this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobCStapleFold"));
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(stapleFeature);
                stapleFeature.UpdateImagePaths();
            }
        }
    }
}
