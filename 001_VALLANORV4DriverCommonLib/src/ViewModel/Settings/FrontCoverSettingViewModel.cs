/*
 * Loads the front cover mode setting and its cover tray setting from the current print settings
 * when Invoke runs, and disables the tray when the cover mode is Off. DisplayName and option icons
 * are set only when the cover mode setting is a Feature; otherwise DisplayName keeps whatever
 * value it had.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class FrontCoverSettingViewModel : SettingViewModel
    {
        public PrinterSetting FrontCoverSetting { get; set; }
        public PrinterSetting FrontCoverTraySetting { get; set; }

        public FrontCoverSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            // Both settings are read from this one dictionary.
            PrinterSettingDictionary currentSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            FrontCoverSetting = currentSetting["ns0000:JobFCoverMode"];
            if (!FrontCoverSetting.IsAvailable)
            {
                FrontCoverSetting = currentSetting["ns0000:JobFCoverMode"];
            }
            FrontCoverTraySetting = currentSetting["ns0000:JobFCoverTray"];
            if (!FrontCoverTraySetting.IsAvailable)
            {
                FrontCoverTraySetting = currentSetting["ns0000:JobFCoverTray"];
            }

            if (FrontCoverSetting is Feature)
            {
                Feature cap = (Feature)FrontCoverSetting;

                // If the setting is OFF, disable the Cover Insert Tray in the UI.
                if (cap.CurrentlySelectedOption.OptionName == "ns0000:Off")
                {
                    // The tray is only ever disabled here; nothing in this class enables it again.
                    // The match against the Off option name is case-sensitive.
                    FrontCoverTraySetting.IsEnabled = false;
                }
                DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobFCoverMode"));

                FeatureOptionIconPathLoader.MakeFeatureIconConditions(cap);
                cap.UpdateImagePaths();
            }
        }
    }
}
