/*
 * Loads the all-documents copies setting as a CustomValueSetting on Invoke and sets the localized
 * display name.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.Util;

    public class CopiesSettingViewModel : SettingViewModel
    {
        public CopiesSettingViewModel()
        {
        }

        public override void Invoke()
        {
            this.InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            // The "as" cast leaves CopiesSetting null if the setting is not a CustomValueSetting.
            this.CopiesSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:JobCopiesAllDocuments"] as CustomValueSetting;
            this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:JobCopiesAllDocuments"));
        }
        public CustomValueSetting CopiesSetting { get; set; }
        public string CopyTitle { get; set; }
    }
}
