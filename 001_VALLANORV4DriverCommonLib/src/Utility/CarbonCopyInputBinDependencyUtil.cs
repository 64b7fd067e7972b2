/*
 * Enforces one dependency between carbon copy settings: when carbon copy is On but every carbon
 * copy tray (Tray1 to Tray4, LCT and Manual) is Off, it shows a localized alert and then switches
 * carbon copy Off. CarbonCopyInputBinChangeHandler has the signature of an event handler but
 * ignores sender and e. It reads all seven features from the current print settings and passes
 * them to HandleCarbonCopySetting, which makes the check and opens the dialog.
 */
using System;
using System.Text;
using VALLANOR.V4DriverCommonLib;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4DriverCommonLib.Utility
{
    class CarbonCopyInputBinDependencyUtil
    {
        #region Constructor
        /// <summary>
        /// The private constructor keeps the class from being instantiated; its members are static
        /// and are called on the class itself.
        /// </summary>
        private CarbonCopyInputBinDependencyUtil() { }
        #endregion
        
        #region Member functions

        /// <summary>
        /// Carbon copy input bin change handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        public static void CarbonCopyInputBinChangeHandler(object sender, EventArgs e)
        {
            // Each call reads the settings collection afresh from the manager, so the check runs
            // against whatever settings are current at that moment.
            PrintSettingsCollection setting = PrintSettingsManager.GetInstance().CurrentPrintSettings;

            Feature CarbonCopySetting = setting.SettingsList["ns0000:JobCarbonCopy"] as Feature;
            Feature ccTray1 = setting.SettingsList["ns0000:JobCarbonCopyTray1"] as Feature;
            Feature ccTray2 = setting.SettingsList["ns0000:JobCarbonCopyTray2"] as Feature;
            Feature ccTray3 = setting.SettingsList["ns0000:JobCarbonCopyTray3"] as Feature;
            Feature ccTray4 = setting.SettingsList["ns0000:JobCarbonCopyTray4"] as Feature;
            Feature ccTrayLCT = setting.SettingsList["ns0000:JobCarbonCopyTrayLCT"] as Feature;
            Feature ccTrayManualFeed = setting.SettingsList["ns0000:JobCarbonCopyTrayManual"] as Feature;

            // If any lookup gives null, including an entry that exists but is not a Feature, the
            // handler returns without checking or alerting.
            if(null == CarbonCopySetting || null == ccTray1 || null == ccTray2 || null == ccTray3
                 || null == ccTray4 || null == ccTrayLCT || null == ccTrayManualFeed)
            {
                return;
            }

            HandleCarbonCopySetting(setting, CarbonCopySetting, ccTray1, ccTray2, ccTray3, ccTray4, ccTrayLCT, ccTrayManualFeed); //240_PCNC
        }

        private static void HandleCarbonCopySetting(PrintSettingsCollection setting,Feature CarbonCopySetting,Feature ccTray1,Feature ccTray2,Feature ccTray3,
                                                    Feature ccTray4,Feature ccTrayLCT,Feature ccTrayManualFeed)
        {
            if (CarbonCopySetting == null)
            {
                return;
            }

            // The alert fires only for this exact combination. With any single tray On, or carbon
            // copy set to anything other than On, nothing happens.
            if (CarbonCopySetting.CurrentlySelectedOption == CarbonCopySetting["ns0000:On"] &&
               ccTray1.CurrentlySelectedOption == ccTray1["ns0000:Off"] &&
               ccTray2.CurrentlySelectedOption == ccTray2["ns0000:Off"] && ccTray3.CurrentlySelectedOption == ccTray3["ns0000:Off"]
               && ccTray4.CurrentlySelectedOption == ccTray4["ns0000:Off"] && ccTrayLCT.CurrentlySelectedOption == ccTrayLCT["ns0000:Off"]
               && ccTrayManualFeed.CurrentlySelectedOption == ccTrayManualFeed["ns0000:Off"])
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CARBONCOPY_CONS_ALERT2"), ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_CONS_ALERT"), new MessageDialogResultHandler((MessageDialogResult dialogResult) =>
                    {
                        // The callback switches carbon copy Off whatever dialogResult holds. It
                        // re-reads the feature from the manager instead of using the captured
                        // parameter, so it changes the settings that are current when the dialog
                        // returns.
                        Feature cc = VALLANOR.V4DriverCommonLib.Model.Schema.PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobCarbonCopy"] as Feature;
                        cc.CurrentlySelectedOption = cc["ns0000:Off"];
                    }
                    ));
            }
        }
        #endregion Private Functions
    }
}
