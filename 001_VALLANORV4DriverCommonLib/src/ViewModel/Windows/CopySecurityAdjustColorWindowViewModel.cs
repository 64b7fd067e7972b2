/*
 * Adjusts copy security color, density and contrast on copies of settings passed in from the main
 * window, and writes them back only on Save. On a color printer the color feature is cloned and
 * edited. Otherwise it is replaced by an InvalidPrinterSetting and the title switches to density,
 * so Save and Default repeat the printer type check, since the main color setting is not stored in
 * that case. Density and contrast are cloned into CustomValueSettings wrapped for slider editing.
 * SetEnables turns sliders off according to the main window's copy security type.
 */
using System.Text;

using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class CopySecurityAdjustColorWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "EDIT_COPYSECURITYADJUSTCOLOR_WINDOW";

        public PrinterSetting CopySecurityColorSetting { get; set; }

        public QualityAdjustmentPrinterSetting CopySecurityDensitySliderSetting { get; set; }

        public QualityAdjustmentPrinterSetting CopySecurityContrastSliderSetting { get; set; }

        /// <summary>
        /// Originals from the main window; the public properties above hold the edited clones, and
        /// Save copies the clones into these.
        /// </summary>
        private PrinterSetting CopySecurityColorSettingFromMain { get; set; }

        private PrinterSetting CopySecurityDensitySettingFromMain { get; set; }

        private PrinterSetting CopySecurityContrastSettingFromMain { get; set; }

        private PrinterSetting CopySecurityTypeFromMain { get; set; }

        public CopySecurityAdjustColorWindowViewModel(
            PrinterSetting CopySecurityColorSettingFromMain,
            PrinterSetting CopySecurityDensitySettingFromMain,
            PrinterSetting CopySecurityContrastSettingFromMain,
            PrinterSetting CopySecurityTypeFromMain)
            : base(WINDOW_ID)
        {
            if (PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Color)
            {
                // Stored only on color printers, so on other printers it stays null.
                this.CopySecurityColorSettingFromMain = CopySecurityColorSettingFromMain;
                // Edits go to this new Feature, and Save copies it back into the original.
                CopySecurityColorSetting = new Feature(CopySecurityColorSettingFromMain as Feature);
                Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCopySecurityAdjustColor_Title");
            }
            else
            {
                CopySecurityColorSetting = new InvalidPrinterSetting();
                Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCopySecurityAdjustDensity_Title");
            }
            
            this.CopySecurityDensitySettingFromMain = CopySecurityDensitySettingFromMain;
            this.CopySecurityContrastSettingFromMain = CopySecurityContrastSettingFromMain;
            this.CopySecurityTypeFromMain = CopySecurityTypeFromMain;

            CopySecurityDensitySliderSetting = new QualityAdjustmentPrinterSetting(
                new CustomValueSetting(CopySecurityDensitySettingFromMain as CustomValueSetting));

            CopySecurityDensitySliderSetting.Setting.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCopyProtectDensity");

            CopySecurityContrastSliderSetting = new QualityAdjustmentPrinterSetting(
                new CustomValueSetting(CopySecurityContrastSettingFromMain as CustomValueSetting));

            CopySecurityContrastSliderSetting.Setting.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCopyProtectPatternContrast");

            SetEnables();
        }

        /// <summary>
        /// Only ever disables: CopyGuard and PasswordCopy turn density off, RepeatableStamp turns
        /// contrast off, and any other type leaves both sliders as constructed. It reads the main
        /// window's type, which this window does not change, and is called once from the
        /// constructor.
        /// </summary>
        public void SetEnables()
        {
            // Disable density when Copy Guard or Password Copy is selected, contrast when Repeatable Stamp is selected
            string currentlySelectedOptionCopySecurityType = ((Feature)CopySecurityTypeFromMain).CurrentlySelectedOption.OptionName;

            if (currentlySelectedOptionCopySecurityType == "ns0000:CopyGuard")
            {
                CopySecurityDensitySliderSetting.IsEnabled = false;
            }

            if (currentlySelectedOptionCopySecurityType == "ns0000:PasswordCopy")
            {
                CopySecurityDensitySliderSetting.IsEnabled = false;
            }

            if (currentlySelectedOptionCopySecurityType == "ns0000:RepeatableStamp")
            {
                CopySecurityContrastSliderSetting.IsEnabled = false;
            }
        }

        private void ShowNumberRangeError()
        {
            ServiceLocator.Default.GetService<IMessageHandler>()
                .ShowWarningMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OUTOFRANGE_ALERT"),
                ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
        }

        public override void Save()
        {
            // An invalid slider value returns without closing or copying anything, so the user can
            // correct it.
            if (!CopySecurityDensitySliderSetting.Setting.IsValueValid)
            {
                return;
            }

            if (!CopySecurityContrastSliderSetting.Setting.IsValueValid)
            {
                return;
            }

            if(PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Color)
            {
                CopySecurityColorSettingFromMain.CopySetting(CopySecurityColorSetting);
            }

            // Each main setting takes the slider's underlying property value.
            CopySecurityDensitySettingFromMain.CopySetting(CopySecurityDensitySliderSetting.Setting.Property);
            CopySecurityContrastSettingFromMain.CopySetting(CopySecurityContrastSliderSetting.Setting.Property);
            Close();
        }

        public override void Default()
        {
            // Resets both sliders to "0" and, on color printers, the color to "ns0000:Black"; like
            // every edit here, this reaches the main window only through Save.
            CopySecurityDensitySliderSetting.Setting.Value = "0";
            CopySecurityContrastSliderSetting.Setting.Value = "0";

            if(PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Color)
            {
                CopySecurityColorSetting.SetCurrentValue("ns0000:Black");
            }
            
        }
    }
}
