/*
 * Backs a poster settings window, keeping its edits in a collection built from the current print
 * settings until Save writes them back and closes. The poster feature's "ns0000:_1" option is
 * removed from that collection's list for display and reinserted from a freshly built collection
 * just before saving.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using System.Collections.Generic;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class PosterWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "POSTER_SETTINGS_WINDOW";
        /// <summary>
        /// Working collection that this window and its preview edit; current settings change only
        /// on Save.
        /// </summary>
        private PrintSettingsCollection setting;
        public PrinterSetting PagePoster { get; set; }
        public PrinterSetting PagePosterMargin { get; set; }
        public PreviewPaneViewModel PreviewPane { get; set; }

        public PosterWindowViewModel()
            : base(WINDOW_ID)
        {
            setting = new PrintSettingsCollection(
                    PrintSettingsManager.GetInstance().CurrentPrintSettings);
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("PagePoster_Title");

            PagePoster = setting.SettingsList["psk:PagePoster"];
            PagePosterMargin = setting.SettingsList["ns0000:PagePostMargin"];

            Feature pagePost = PagePoster as Feature;
            if (pagePost != null)
            {
                // Hides this option from the window; DoBeforeSave puts it back.
                pagePost.OptionList.Remove(pagePost["ns0000:_1"]);
            }
            // Shares the working collection, so the preview reflects unsaved edits.
            PreviewPane = new PreviewPaneViewModel(setting);
        }
        
        public override void Save()
        {
            // Runs first so the restored option is in the list when settings are copied back.
            DoBeforeSave();
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(this.setting);
            this.Close();
        }

        private void DoBeforeSave()
        {
            // A fresh collection supplies the option object, because the working one no longer
            // holds it.
            PrintSettingsCollection dataResourceSetting = new PrintSettingsCollection(
                PrintSettingsManager.GetInstance().CurrentPrintSettings);
            Feature poster = dataResourceSetting.SettingsList["psk:PagePoster"] as Feature;
            if (poster != null)
            {
                Feature pagepost = PagePoster as Feature;
                // Index 0 returns the option to the front of the list.
                pagepost.OptionList.Insert(0, poster["ns0000:_1"]);
            }
        }

        public override void Default()
        {
            PagePoster.SetCurrentValue("ns0000:_4");
            PagePosterMargin.SetCurrentValue("ns0000:Off");
            // Reapplies constraints after both values change.
            setting.DoConstraints(null, true);
        }

        public string CombinationSettingsWindowTitle
        {
            get;
            set;
        }
    }

    public static class PrinterExtensionContextManager
    {
        public static PrinterExtensionContextInterface Current
        {
            get;
            set;
        }
    }
}
