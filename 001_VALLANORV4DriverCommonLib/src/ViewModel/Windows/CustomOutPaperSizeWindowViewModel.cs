/*
 * Sets up the custom paper size dialog for the output paper size. SetItems reads width and length
 * from ns0000:PageOutPSizeW and ns0000:PageOutPSizeH, the unit from KW.CUSTOM_SIZE_OUT, and uses
 * ns0000:UserPaper as the custom option name.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class CustomOutPaperSizeWindowViewModel : CustomPaperSizeWindowViewModel
    {
        public CustomOutPaperSizeWindowViewModel(Feature MainFeature)
            : base(MainFeature)
        { }

        protected override void SetItems()
        {
            WidthSetting = setting.SettingsList["ns0000:PageOutPSizeW"] as CustomPaperSizeSetting;
            LengthSetting = setting.SettingsList["ns0000:PageOutPSizeH"] as CustomPaperSizeSetting;
            UnitSetting = setting.SettingsList[KW.CUSTOM_SIZE_OUT.UNIT] as Feature;
            // The names follow the same width, length, unit order as the three settings assigned
            // above.
            SettingNameList = new string[] { "ns0000:PageOutPSizeW", "ns0000:PageOutPSizeH", KW.CUSTOM_SIZE_OUT.UNIT };
            CustomPaperDetails = setting.SettingsList["ns0000:JobCustomOutPaperDetails"] as CustomValueSetting;
            CustomPaperOptionName = "ns0000:UserPaper";
            // Assigns the same WINDOW_ID name as the input variant.
            WindowID = WINDOW_ID;
        }
    }

}
