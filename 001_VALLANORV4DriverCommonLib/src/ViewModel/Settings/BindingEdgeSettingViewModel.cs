/*
 * Binds the document binding edge setting. Invoke chooses which key to read depending on the
 * driver kind, then sets the localized label. When the chosen setting is a Feature, it also
 * prepares the option icons.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class BindingEdgeSettingViewModel : SettingViewModel
    {
        public PrinterSetting BindingEdgeSetting { get; set; }

        public BindingEdgeSettingViewModel() : base()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            //Microsoft inbox driver V4, v3 different setting
            if(PrintHelper.GetInstance().IsKMorMicrosoftInboxDriver())
            {
                BindingEdgeSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:DocumentBinding"];
            }
            else
            {
                BindingEdgeSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:DocumentBinding"];
            }
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:DocumentBinding"));

            if (BindingEdgeSetting is Feature)
            {
                var setting = BindingEdgeSetting as Feature;

                // See if we need icons, and make conditions if we needed them
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(setting);
                setting.UpdateImagePaths();
            }

        }
    }
}
