/*
 * Edits the copy protect settings on a PrintSettingsCollection built from the current print
 * settings, and copies it back only when Save passes its check. The custom text setting is enabled
 * only while the characters setting is "ns0000:CHAR_9". That test runs in the constructor and
 * again after each constraints pass, through the OnConstraintsCompleted handler, which Cleanup
 * detaches. Save refuses an empty custom text when "ns0000:CHAR_9" is selected.
 */
using System;
using System.Text;

using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class CopyProtectWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "EDIT_COPYPROTECT_WINDOW";

        public string CopyProtectTitle { get; set; }

        public PrinterSetting CopyProtectPattern { get; set; }

        public PrinterSetting CopyProtectPatternOverwrite { get; set; }

        public PrinterSetting CopyProtectBGPattern { get; set; }

        public PrinterSetting CopyProtectColor { get; set; }

        public PrinterSetting CopyProtectCharacters { get; set; }

        public PrinterSetting CopyProtectCustomText { get; set; }

        public PrinterSetting CopyProtectFontName { get; set; }

        public PrinterSetting CopyProtectTextSize { get; set; }


        private PrintSettingsCollection copy;
        private string[] settings = { "ns0000:JobCopyProtect" };

        public CopyProtectWindowViewModel() : base(WINDOW_ID)
        {
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            // Cleanup removes this subscription; otherwise the collection keeps a reference to
            // this view model and keeps calling the handler.
            copy.OnConstraintsCompleted += copy_OnConstraintsCompleted;

            CopyProtectTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCopyProtectDisplayNameList_CopyProtectTitle");

            CopyProtectPattern = copy.SettingsList["ns0000:JobCopyProtectPattern"];
            CopyProtectPatternOverwrite = copy.SettingsList["ns0000:JobCopyProtectPatternOverwrite"];
            CopyProtectBGPattern = copy.SettingsList["ns0000:JobCopyProtectBackgroundPattern"];
            CopyProtectColor = copy.SettingsList["ns0000:JobCopyProtectColor"];
            CopyProtectCharacters = copy.SettingsList["ns0000:JobCopyProtectCharacters"];

            CopyProtectCustomText = copy.SettingsList["ns0000:JobCopyProtectCustomText"];
            CopyProtectCustomText.IsEnabled = CopyProtectCharacters.GetCurrentValue().Equals("ns0000:CHAR_9");
            
            CopyProtectFontName = copy.SettingsList["ns0000:JobCopyProtectFont"];
            CopyProtectTextSize = copy.SettingsList["ns0000:JobCopyProtectTextSize"];
        }

        public override void Cleanup()
        {
            copy.OnConstraintsCompleted -= copy_OnConstraintsCompleted;
        }

        private void copy_OnConstraintsCompleted(object sender, EventArgs e)
        {
            // Re-evaluated after every constraints pass, so a characters change made through the
            // collection updates the text box's enabled state.
            CopyProtectCustomText.IsEnabled = CopyProtectCharacters.GetCurrentValue().Equals("ns0000:CHAR_9");
        }

        public override void Save()
        {
            // For example, CHAR_9 with "" shows the error and leaves the window open with nothing
            // copied, while CHAR_1 with "" copies and closes.
            if (CopyProtectCustomText.GetCurrentValue().Equals("") && CopyProtectCharacters.GetCurrentValue().Equals("ns0000:CHAR_9"))
            {
                ServiceLocator.Default.GetService<IMessageHandler>()
                    .ShowMessageFormatted("COPYPROTECT_CUSTOMTEXT_ERROR_MSG", "TITLE_INPUT_ERROR", new string[0]);
            }
            else
            {
                PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
                Close();
            }            
        }

        public override void Cancel()
        {
            // Closes without copying, so all edits stay in the working collection and never reach
            // the current settings.
            Close();
        }

        public override void Default()
        {
            CopyProtectPattern.SetCurrentValue("ns0000:EMBOSSTEXT");
            CopyProtectPatternOverwrite.SetCurrentValue("ns0000:FRONT");
            CopyProtectBGPattern.SetCurrentValue("ns0000:PATTERN1");
            CopyProtectColor.SetCurrentValue("ns0000:BLACK");
            CopyProtectCharacters.SetCurrentValue("ns0000:CHAR_1");
            // Cleared and disabled directly to match the CHAR_1 selection above, which is not
            // CHAR_9.
            CopyProtectCustomText.SetCurrentValue("");
            CopyProtectCustomText.IsEnabled = false;
            CopyProtectFontName.SetCurrentValue("Arial");
            CopyProtectTextSize.SetCurrentValue("ns0000:STANDARD");
        }
    }
}
