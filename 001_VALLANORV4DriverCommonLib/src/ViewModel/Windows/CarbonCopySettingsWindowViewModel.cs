/*
 * Edits the carbon copy settings on a clone of the driver's current print settings. The
 * constructor stores the clone's carbon copy type, tray, LCT, manual feed and input bin settings.
 * It records their current options, the input bin display name and the titles, but only when every
 * needed entry is a Feature. Save refuses to close while every tray source is Off, showing an
 * alert instead. Otherwise it copies the clone over the live settings. Default resets the type to
 * Tray and turns every tray Off, so after Default the user must turn a tray back on before Save
 * will accept.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows.Controls;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// The view model for the Carbon Copy Settings dialog.
    /// </summary>
    public class CarbonCopySettingsWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// The window's ID.
        /// </summary>
        public const string WINDOW_ID = "CARBON_COPY_SETTINGS_WINDOW";

        /// <summary>
        /// Clone edited by the dialog; nothing reaches the live settings until Save copies it.
        /// </summary>
        PrintSettingsCollection setting;

        #region Public Printer Settings
        public PrinterSetting CarbonCopySetting { get; set; }
        public PrinterSetting CarbonCopyType { get; set; }
        public PrinterSetting CarbonCopyTray1 { get; set; }
        public PrinterSetting CarbonCopyTray2 { get; set; }
        public PrinterSetting CarbonCopyTray3 { get; set; }
        public PrinterSetting CarbonCopyTray4 { get; set; }
        public PrinterSetting CarbonCopyTrayLCT { get; set; }
        public PrinterSetting CarbonCopyManualFeed { get; set; }
        #endregion

        /// <summary>
        /// Options selected when the dialog opened, taken from the clone in the constructor; they
        /// stay null if any cast there fails.
        /// </summary>
        public Option SavedCarbonCopyTray1 { get; set; }
        public Option SavedCarbonCopyTray2 { get; set; }
        public Option SavedCarbonCopyTray3 { get; set; }
        public Option SavedCarbonCopyTray4 { get; set; }
        public Option SavedCarbonCopyTrayLCT { get; set; }
        public Option SavedCarbonCopyManualFeed { get; set; }
        public Option SavedInputBin { get; set; }

        /// <summary>
        /// Display title and the name of the input bin that the original copy uses.
        /// </summary>
        public string OriginalCopyTitle { get; set; }
        public string OriginalCopyValue { get; set; }

        public string CarbonCopyTrayTitle { get; set; }
        public PrinterSetting InputBinSetting { get; set; }
        /// <summary>
        /// Constructor.
        /// </summary>
        public CarbonCopySettingsWindowViewModel()
            : base(WINDOW_ID)
        {
            // Every property below is read from the clone, not from the live settings.
            this.setting = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

            this.CarbonCopySetting = this.setting.SettingsList["ns0000:JobCarbonCopy"];
            this.CarbonCopyType = this.setting.SettingsList["ns0000:JobCarbonCopyType"];
            this.CarbonCopyTray1 = this.setting.SettingsList["ns0000:JobCarbonCopyTray1"];
            this.CarbonCopyTray2 = this.setting.SettingsList["ns0000:JobCarbonCopyTray2"];
            this.CarbonCopyTray3 = this.setting.SettingsList["ns0000:JobCarbonCopyTray3"];
            this.CarbonCopyTray4 = this.setting.SettingsList["ns0000:JobCarbonCopyTray4"];
            this.CarbonCopyTrayLCT = this.setting.SettingsList["ns0000:JobCarbonCopyTrayLCT"];
            this.CarbonCopyManualFeed = this.setting.SettingsList["ns0000:JobCarbonCopyTrayManual"];
            this.InputBinSetting = this.setting.SettingsList["psk:PageInputBin"];

            // The as casts yield null for any entry that is not a Feature, and the check below
            // depends on that.
            Feature carbonCopySetting = this.CarbonCopySetting as Feature;
            Feature carbonCopyTray1 = this.CarbonCopyTray1 as Feature;
            Feature carbonCopyTray2 = this.CarbonCopyTray2 as Feature;
            Feature carbonCopyTray3 = this.CarbonCopyTray3 as Feature;
            Feature carbonCopyTray4 = this.CarbonCopyTray4 as Feature;
            Feature carbonCopyTrayLCT = this.CarbonCopyTrayLCT as Feature;
            Feature carbonCopyManualFeed = this.CarbonCopyManualFeed as Feature;
            Feature inputBinSetting = this.InputBinSetting as Feature;
            
            // All eight must be Features; otherwise the saved options, the original copy value and
            // all titles stay unset.
            if (carbonCopySetting != null && 
                carbonCopyTray1 != null &&
                carbonCopyTray2 != null &&
                carbonCopyTray3 != null &&
                carbonCopyTray4 != null &&
                carbonCopyTrayLCT != null &&
                carbonCopyManualFeed != null &&
                inputBinSetting != null)
            {
                this.SavedCarbonCopyTray1 = carbonCopyTray1.CurrentlySelectedOption;
                this.SavedCarbonCopyTray2 = carbonCopyTray2.CurrentlySelectedOption;
                this.SavedCarbonCopyTray3 = carbonCopyTray3.CurrentlySelectedOption;
                this.SavedCarbonCopyTray4 = carbonCopyTray4.CurrentlySelectedOption;
                this.SavedCarbonCopyTrayLCT = carbonCopyTrayLCT.CurrentlySelectedOption;
                this.SavedCarbonCopyManualFeed = carbonCopyManualFeed.CurrentlySelectedOption;
                this.SavedInputBin = inputBinSetting.CurrentlySelectedOption;
                // Looks up the input bin option by the string form of its current value and shows
                // that option's display name.
                this.OriginalCopyValue = inputBinSetting[InputBinSetting.GetCurrentValue().ToString()].DisplayName;
                this.OriginalCopyTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCarbonCopySettingsDisplayName_OriginalCopyTitle1");

                // Marks the Off option of the carbon copy setting as not visible.
                carbonCopySetting["ns0000:Off"].IsVisible = false; 
                this.CarbonCopySettingsWindowTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCarbonCopySettingsDisplayName_Title1");
                this.CarbonCopyTrayTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCarbonCopyTray");
            }
        }


        #region event handler functions

        /// <summary>
        /// Only closes with a Cancel result, so the clone and all its edits are dropped.
        /// </summary>
        public override void Cancel()
        {
            this.Result = WindowResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Only the six tray sources are checked here; the carbon copy type plays no part in this
        /// check.
        /// </summary>
        public override void Save()
        {
            Feature carbonCopyTray1 = this.CarbonCopyTray1 as Feature;
            Feature carbonCopyTray2 = this.CarbonCopyTray2 as Feature;
            Feature carbonCopyTray3 = this.CarbonCopyTray3 as Feature;
            Feature carbonCopyTray4 = this.CarbonCopyTray4 as Feature;
            Feature carbonCopyTrayLCT = this.CarbonCopyTrayLCT as Feature;
            Feature carbonCopyManualFeed = this.CarbonCopyManualFeed as Feature;

            // The alert is shown only when all six casts succeed and each one has its Off option
            // selected, compared by reference with the option the indexer returns.
            if (carbonCopyTray1 != null &&
                carbonCopyTray2 != null &&
                carbonCopyTray3 != null &&
                carbonCopyTray4 != null &&
                carbonCopyTrayLCT != null &&
                carbonCopyManualFeed != null &&
                carbonCopyTray1.CurrentlySelectedOption == carbonCopyTray1["ns0000:Off"] &&
                carbonCopyTray2.CurrentlySelectedOption == carbonCopyTray2["ns0000:Off"] &&
                carbonCopyTray3.CurrentlySelectedOption == carbonCopyTray3["ns0000:Off"] &&
                carbonCopyTray4.CurrentlySelectedOption == carbonCopyTray4["ns0000:Off"] &&
                carbonCopyTrayLCT.CurrentlySelectedOption == carbonCopyTrayLCT["ns0000:Off"] &&
                carbonCopyManualFeed.CurrentlySelectedOption == carbonCopyManualFeed["ns0000:Off"])
            {
                // The method returns without setting Result or closing, so the window stays open
                // for the user to pick a tray.
                ServiceLocator.Default.GetService<IMessageHandler>().ShowMessage(
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CARBONCOPY_CONS_ALERT1"),
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_CONS_ALERT"),
                        MessageButtonStyle.OK,
                        MessageIconStyle.None,
                        null);
                return;
            }

            // Result is set to OK before the copy back and the close.
            this.Result = WindowResult.OK;
            //copy settings to current printsettings of driver
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(setting);

            this.Close();
        }

        /// <summary>
        /// Changes only the clone, and only when all seven casts succeed; nothing is copied until
        /// Save.
        /// </summary>
        public override void Default()
        {
            Feature carbonCopyType = this.CarbonCopyType as Feature;
            Feature carbonCopyTray1 = this.CarbonCopyTray1 as Feature;
            Feature carbonCopyTray2 = this.CarbonCopyTray2 as Feature;
            Feature carbonCopyTray3 = this.CarbonCopyTray3 as Feature;
            Feature carbonCopyTray4 = this.CarbonCopyTray4 as Feature;
            Feature carbonCopyTrayLCT = this.CarbonCopyTrayLCT as Feature;
            Feature carbonCopyManualFeed = this.CarbonCopyManualFeed as Feature;
            if (carbonCopyType != null && 
                carbonCopyTray1 != null &&
                carbonCopyTray2 != null &&
                carbonCopyTray3 != null &&
                carbonCopyTray4 != null &&
                carbonCopyTrayLCT != null &&
                carbonCopyManualFeed != null)
            {
                // Example: after Default every tray is Off, so an immediate Save shows the alert.
                carbonCopyType.CurrentlySelectedOption = carbonCopyType["ns0000:Tray"];
                carbonCopyTray1.CurrentlySelectedOption = carbonCopyTray1["ns0000:Off"];
                carbonCopyTray2.CurrentlySelectedOption = carbonCopyTray2["ns0000:Off"];
                carbonCopyTray3.CurrentlySelectedOption = carbonCopyTray3["ns0000:Off"];
                carbonCopyTray4.CurrentlySelectedOption = carbonCopyTray4["ns0000:Off"];
                carbonCopyTrayLCT.CurrentlySelectedOption = carbonCopyTrayLCT["ns0000:Off"];
                carbonCopyManualFeed.CurrentlySelectedOption = carbonCopyManualFeed["ns0000:Off"];
            }
        }
        #endregion


        /// <summary>
        /// Assigned in the constructor only when all carbon copy entries are Features; otherwise it
        /// stays null.
        /// </summary>
        public string CarbonCopySettingsWindowTitle { get; set; }
    }
}
