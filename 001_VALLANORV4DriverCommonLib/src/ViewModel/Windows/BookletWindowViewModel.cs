using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// The booklet details of the JobBooklet feature: the page binding type and the page border.
    /// Works on a copy of the current print settings; only Save copies it back.
    /// </summary>
    public class BookletWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "BOOKLET_SETTINGS_WINDOW";

        PrintSettingsCollection setting;

        public PrinterSetting BookletBindingType { get; set; }

        public PrinterSetting BookletBorder { get; set; }

        public BookletWindowViewModel()
            : base(WINDOW_ID)
        {
            setting = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

            BookletBindingType = setting.SettingsList["ns0000:PageBlType"];
            BookletBorder = setting.SettingsList["ns0000:PageBlBorder"];

            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobLayout");
        }

        public override void Save()
        {
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(this.setting);
            Close();
        }

        public override void Default()
        {
            BookletBindingType.SetCurrentValue(PrintHelper.GetInstance().GetDefault("ns0000:PageBlType"));
            BookletBorder.SetCurrentValue(PrintHelper.GetInstance().GetDefault("ns0000:PageBlBorder"));
            // Resolves conflicts among the defaults just applied in the dialog's copy.
            setting.DoConstraints(null, true);
        }
    }
}
