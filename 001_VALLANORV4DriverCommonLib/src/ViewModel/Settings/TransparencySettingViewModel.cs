/*
 * Loads the transparency interleave setting "ns0000:JobOHPInter" and its tray setting
 * "ns0000:JobOHPOpTray" from the current print settings. If the interleave setting is a Feature
 * whose current option is "ns0000:Off", the tray setting is disabled at load time. The display
 * name and option icons are then prepared from the interleave feature.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class TransparencySettingViewModel : SettingViewModel
    {       
        public PrinterSetting TransparencyInterleaveSetting
        {
            get;
            set;
        }
        public PrinterSetting TransparencyInterleaveTraySetting
        {
            get;
            set;
        }

        public TransparencySettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            TransparencyInterleaveSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobOHPInter"];
            TransparencyInterleaveTraySetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobOHPOpTray"];

            // When the interleave setting is not a Feature, nothing below runs: DisplayName stays
            // unset and the tray keeps its enabled state.
            if(TransparencyInterleaveSetting is Feature)
            {
                Feature transparencySetting = TransparencyInterleaveSetting as Feature;
                // The tray state is set only here, during Invoke. This class registers no change
                // handler, so later changes to the interleave option are not reflected.
                if(transparencySetting.CurrentlySelectedOption.OptionName == "ns0000:Off")
                {
                    (this.TransparencyInterleaveTraySetting as Feature).IsEnabled = false;
                }

                DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobOHPInter"));
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(transparencySetting);
                transparencySetting.UpdateImagePaths();
            }

        }
    }
}
