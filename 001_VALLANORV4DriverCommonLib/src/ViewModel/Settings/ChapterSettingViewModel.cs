/*
 * Exposes the chapter-mode setting and its page-number setting. On Invoke it labels both and
 * subscribes to constraint completion. It then runs the enable check once, so the page-number
 * field starts enabled only when chapter mode is enabled and not Off. When chapter mode is already
 * On, the chapter validation result can overwrite the page-number value.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.Util;
    using System;

    public class ChapterSettingViewModel : SettingViewModel
    {
        public PrinterSetting ChaptersSetting { get; set; }
        public PrinterSetting ChaptersPageNumberSetting { get; set; }

        public ChapterSettingViewModel()
        {
        }

        public override void Invoke()
        {
            this.InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            var printSettingsDictionary = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            ChaptersSetting = printSettingsDictionary["ns0000:JobChapterMode"];
            ChaptersPageNumberSetting = printSettingsDictionary["ns0000:JobChapter"];
            ChaptersPageNumberSetting.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CHAPTERS_NOTE");
            PrintSettingsManager.GetInstance().CurrentPrintSettings.OnConstraintsCompleted += ChaptersSettingChanged;
            // Called once directly with null arguments so the initial enabled state is set before
            // any constraint pass.
            ChaptersSettingChanged(null, null);
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobChapterMode"));
            // Only when chapter mode is On: if ValidateChapter returns true, the string it
            // returned through ErrorTitle becomes the page-number value, and ErrorMessage is not
            // used.
            if ((ChaptersSetting.GetCurrentValue() as string) == "ns0000:On")
            {
                string ErrorTitle = string.Empty;
                string ErrorMessage = string.Empty;
                if (PrintSettingsManager.GetInstance().ValidateChapter(ref ErrorTitle, ref ErrorMessage))
                {
                    ChaptersPageNumberSetting.SetCurrentValue(ErrorTitle);
                }
            }
        }

        /// <summary>
        /// Page numbers are enabled only when the chapter feature is enabled and its selected
        /// option is not its Off option; a non-Feature setting leaves the enabled state untouched.
        /// </summary>
        private void ChaptersSettingChanged(object sender, EventArgs e)
        {
            Feature chaptersFeature = ChaptersSetting as Feature;
            if (chaptersFeature != null)
            {
                if (chaptersFeature.IsEnabled == false || chaptersFeature.CurrentlySelectedOption == chaptersFeature["ns0000:Off"])
                {
                    ChaptersPageNumberSetting.IsEnabled = false;
                }
                else
                {
                    ChaptersPageNumberSetting.IsEnabled = true;
                }
            }
        }
    }
}
