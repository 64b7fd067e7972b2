/*
 * Builds a two-color print setting control. On each Invoke it first looks up the option and type
 * settings in the current print settings by key and hides the type setting's own label. It then
 * takes the display name from the localized string for the type key, with its prefix removed,
 * before the base Invoke runs.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.ComponentModel;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class TwoColorSettingViewModel : SettingViewModel
    {
        public PrinterSetting TwoColorOption { get; set; }

        public PrinterSetting TwoColor { get; set; }

        public TwoColorSettingViewModel()
            : base()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        /// <summary>
        /// Initializes the ViewModel
        /// </summary>
        public void InitViewModel()
        {
            TwoColorOption = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobTColor"];
            TwoColor = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobTColorType"];
            TwoColor.ShowLabel = false;
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(
                                PrintHelper.RemovePrefix("ns0000:JobTColorType"));
        }
    }
}
