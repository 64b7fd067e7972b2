/*
 * Edits the job department name and key for account tracking through settings held in a
 * PrintSettingsCollection, which the constructor builds from the current print settings. Save
 * writes that collection back into the current print settings with CopySettingsFromCollection and
 * then closes. Cancel only closes, so nothing is written back on that path.
 */
using System;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Model;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class AccountTrackWindowViewModel : WindowViewModel
    {
        public AccountTrackWindowViewModel() : base(WINDOW_ID)
        {
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            AccountTrackWindowTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobAccountTrackDisplayName_Title1");            
            // Both properties come from the SettingsList indexer of copy with fixed keys, so
            // LoadDefaults and the bound view act on entries read from the collection that Save
            // later hands to CopySettingsFromCollection.
            AccountTrackDeptName = copy.SettingsList["ns0000:JobSectName"];
            AccountTrackDeptKey = copy.SettingsList["ns0000:JobSectKey2"];
        }

        public const String WINDOW_ID = "ACCOUNT_TRACK_WINDOW";
        private PrintSettingsCollection copy;

        // Clears the department name and key.
        public void LoadDefaults()
        {
            AccountTrackDeptName.SetCurrentValue("");
            AccountTrackDeptKey.SetCurrentValue("");
        }


        public PrinterSetting AccountTrackDeptName { get; set; }

        public PrinterSetting AccountTrackDeptKey { get; set; }

        public string AccountTrackWindowTitle { get; set; }

        public override void Cancel()
        {
            this.Close();
        }

        public override void Save()
        {            
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);            
            Close();
        }
    }
}
