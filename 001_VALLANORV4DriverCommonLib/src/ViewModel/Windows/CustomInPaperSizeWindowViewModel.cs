/*
 * Sets up the custom paper size dialog for the input paper size. Its SetItems override fills the
 * base class's width, length and unit settings, the list of their names, the details setting, the
 * custom option name and the window ID, all from the base's setting collection and the
 * KW.CUSTOM_SIZE_IN keys.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class CustomInPaperSizeWindowViewModel : CustomPaperSizeWindowViewModel
    {
        public CustomInPaperSizeWindowViewModel(Feature MainFeature)
            : base(MainFeature)
        { }

        protected override void SetItems()
        {
            WidthSetting = setting.SettingsList[KW.CUSTOM_SIZE_IN.WIDTH] as CustomPaperSizeSetting;
            LengthSetting = setting.SettingsList[KW.CUSTOM_SIZE_IN.LENGTH] as CustomPaperSizeSetting;
            UnitSetting = setting.SettingsList[KW.CUSTOM_SIZE_IN.UNIT] as Feature;
            SettingNameList = new string[] { KW.CUSTOM_SIZE_IN.WIDTH, KW.CUSTOM_SIZE_IN.LENGTH, KW.CUSTOM_SIZE_IN.UNIT };
            CustomPaperDetails = setting.SettingsList["ns0000:JobCustomInPaperDetails"] as CustomValueSetting;
            CustomPaperOptionName = "psk:CustomMediaSize";
            WindowID = WINDOW_ID;
        }
    }
}
