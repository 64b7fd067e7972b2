/*
 * Prepares the back cover controls. On Invoke it takes the back cover mode and tray settings from
 * the current print settings and disables the tray when the mode is Off. When the mode is a
 * Feature, it also sets the localized name and prepares the option icons.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    /// <summary>
    /// BackCover setting
    /// </summary>
    public class BackCoverSettingViewModel : SettingViewModel
    {
        public PrinterSetting BackCoverSetting { get; set; }
        public PrinterSetting BackCoverTraySetting { get; set; }

        public BackCoverSettingViewModel() : base()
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
            BackCoverSetting = settingList["ns0000:JobBCoverMode"];
            if (BackCoverSetting.IsAvailable == false)
            {
                BackCoverSetting = settingList["ns0000:JobBCoverMode"];
            }

            BackCoverTraySetting = settingList["ns0000:JobBCoverTray"];
            if (BackCoverTraySetting.IsAvailable == false)
            {
                BackCoverTraySetting = settingList["ns0000:JobBCoverTray"];
            }


            // If BackCoverMode = Off, the BackCoverTray will be disabled
            if (BackCoverSetting is Feature)
            {
                var setting = BackCoverSetting as Feature;
                // Only the Off option disables the tray here. Selecting another option does not
                // set the tray's IsEnabled back to true in this method.
                if (setting.CurrentlySelectedOption.OptionName == "ns0000:Off")
                {
                    BackCoverTraySetting.IsEnabled = false;
                }

                // DisplayName is only set inside this branch, so a mode setting that is not a
                // Feature leaves the label unchanged.
                ILocalizedStringLookup localizeService = ServiceLocator.Default.GetService<ILocalizedStringLookup>();
                // localized featurename
                DisplayName = localizeService.GetString(PrintHelper.RemovePrefix("ns0000:JobBCoverMode"));


                // See if we need icons, and make conditions if we needed them
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(setting);
                // This is called after MakeFeatureIconConditions on the same feature object; keep
                // that order when editing.
                setting.UpdateImagePaths();
            }
        }
    }
}
