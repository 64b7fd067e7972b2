/*
 * Edits the job combination settings (documents contiguously, presentation direction and N-up
 * border) on a PrintSettingsCollection built from the current print settings, and copies it back
 * into the current settings only on Save. The constructor removes option "ns0000:_1" from the
 * contiguously feature so the window does not offer it. DoBeforeSave must run before the copy
 * back, because it reinserts that option at index 0, taken from a freshly built collection. The
 * preview pane is built over the same working collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class CombinationSettingsWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "COMBINATION_SETTINGS_WINDOW";

        PrintSettingsCollection setting;

        public PrinterSetting CombinationAllDocumentsContiguously { get; set; }

        public PrinterSetting CombinationPresentationDirection { get; set; }

        public PrinterSetting CombinationJobNupBorder { get; set; }
        public bool NUpVisibility { get; set; }

        public PreviewPaneViewModel PreviewPane { get; set; }

        public CombinationSettingsWindowViewModel()
            : base(WINDOW_ID)
        {
            // Working collection shared by the three settings and PreviewPane; changes reach the
            // current settings only through the copy in Save.
            setting = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

            // get display setting properties from driver
            CombinationAllDocumentsContiguously = setting.SettingsList["psk:JobNUpAllDocumentsContiguously"];
            CombinationPresentationDirection = setting.SettingsList["psk:PresentationDirection"];
            CombinationJobNupBorder = setting.SettingsList["ns0000:JobNupBorder"];
            // make the setting(only driver and preview) for always setting TRUE. 
            Feature contiguously = CombinationAllDocumentsContiguously as Feature;
            contiguously.OptionList.Remove(contiguously["ns0000:_1"]);

            CombinationSettingsWindowTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCombinationDetailsDisplayName_Title1");

            NUpVisibility = false;

            PreviewPane = new PreviewPaneViewModel(this.setting);
        }

        public override void Save()
        {
            DoBeforeSave();
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(this.setting);
            Close();
        }

        private void DoBeforeSave()
        {
            // Fresh collection used only as the source of the removed option object; the local
            // name hides the field.
            PrintSettingsCollection setting = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

            Feature allDocumentsContiguously = setting.SettingsList["psk:JobNUpAllDocumentsContiguously"] as Feature;
            // If the feature is missing from the fresh collection, nothing is reinserted.
            if (allDocumentsContiguously != null)
            {
                (CombinationAllDocumentsContiguously as Feature).OptionList.Insert(0, allDocumentsContiguously["ns0000:_1"]);
            }
        }

        public override void Default()
        {
            /* reset all display setting properties value as current page */
            Feature allDocumentsContiguously = (CombinationAllDocumentsContiguously as Feature);
            allDocumentsContiguously.SetCurrentlySelectedOption(allDocumentsContiguously["ns0000:_2"], false);

            Feature presentationDirection = (CombinationPresentationDirection as Feature);
            // Orientation is read from the current print settings, not from the working copy:
            // Portrait selects LeftToRight, and any other value selects TopToBottom.
            if (((PrinterSetting)PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PageOrientation"]).GetCurrentValue().Equals("psk:Portrait"))
            {
                presentationDirection.SetCurrentlySelectedOption(presentationDirection["ns0000:LeftToRight"], false);
            }
            else
            {
                presentationDirection.SetCurrentlySelectedOption(presentationDirection["ns0000:TopToBottom"], false);
            }

            Feature nupBorder = (CombinationJobNupBorder as Feature);
            nupBorder.SetCurrentlySelectedOption(nupBorder["ns0000:Off"], false);

            // Re-runs constraints on the working collection once all three resets are in place.
            setting.DoConstraints(null, true);
        }

        public string CombinationSettingsWindowTitle { get; set; }
    }
}
