using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// Edits the date/time stamp's format, pages, colour and position on a copy of the current
    /// print settings; only Save copies them back.
    /// </summary>
    public class EditDateTimeWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "EDIT_DATETIME_WINDOW";

        private PrintSettingsCollection copy;

        private string[] settings = new string[] {
            "ns0000:JobDateTimeDateFormat",
            "ns0000:JobDateTimePages",
            "ns0000:JobDateTimeColor",
            "ns0000:JobDateTimePosition"
        };

        public PrinterSetting DateFormat { get; set; }

        public PrinterSetting Pages { get; set; }

        public PrinterSetting Color { get; set; }

        public PrinterSetting Position { get; set; }

        public EditDateTimeWindowViewModel()
            : base(WINDOW_ID)
        {
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobDateTime"));

            DateFormat = copy.SettingsList["ns0000:JobDateTimeDateFormat"];
            Pages = copy.SettingsList["ns0000:JobDateTimePages"];
            Color = copy.SettingsList["ns0000:JobDateTimeColor"];
            Position = copy.SettingsList["ns0000:JobDateTimePosition"];
        }

        public override void Save()
        {
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            base.Save();
        }

        /// <summary>
        /// Resets the four settings of the copy; the live settings change only if Save follows.
        /// </summary>
        public override void Default()
        {
            copy.LoadDefaults(settings);
        }
    }
}
