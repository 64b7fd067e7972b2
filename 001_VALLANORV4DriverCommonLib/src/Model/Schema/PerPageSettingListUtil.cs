/*
 * Relabels the per-page setting list options from the text of the ns0000:JobPerPageLISTALL
 * setting, and leaves the list unchanged when that text is empty.
 */
using System;
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public static class PerPageSettingListUtil
    {
        public static void SetDisplayNames()
        {
            // only set the display names if enabled (all pages displayed)
            PrinterSetting setting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobPerPageLISTALL"];
            if (!String.IsNullOrEmpty(setting.GetCurrentValue().ToString()))
            {
                PrinterSetting listSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobPerPageSettingList"]; ;

                if (!(listSetting is Feature))
                {
                    return;
                }

                Feature perPageList = listSetting as Feature;
                List<Option> optionList = new List<Option>(perPageList.OptionList);
                // The options are copied out and the list emptied, so only the first ten,
                // relabelled, are added back; AddOption skips names already present, ignoring
                // case.
                perPageList.OptionList.Clear();
                
                String[] strPageDetails = new String[10];
                
                strPageDetails = setting.GetCurrentValue().ToString().Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < 10; i++)
                {
                    // The label is the second comma field of each brace-delimited entry, with
                    // quotes removed, so {x,"Tray"} gives Tray. At least ten entries and ten
                    // options are expected.
                    String strTemp = strPageDetails[i].Split(new char[] { ',' })[1].Replace("\"", "");
                    optionList[i].DisplayName = strTemp;
                    
                    //add to Features option list
                    perPageList.AddOption(optionList[i]);
                }
            }
        }
    }
}
