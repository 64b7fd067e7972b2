/*
 * Page numbering is edited on a private copy of the current print settings, and only Save copies
 * it back. The starting page and the first number are wrapped in IntWrapperViewModel objects,
 * whose Value text is kept apart from the setting underneath until Save checks the range, parses
 * the text and writes it. The other four settings are bound directly to entries of the copy.
 * Default resets six keys in the copy and then rebuilds both wrappers so they pick up the new
 * values.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// Edits page numbering (first page, first number, cover handling, colour, position) on a copy
    /// of the current print settings; only Save copies them back.
    /// </summary>
    public class EditPageNumberWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "EDIT_PAGENUMBER_WINDOW";

        private PrintSettingsCollection copy;

        /// <summary>
        /// These are the keys Default resets. The first two also sit behind the wrappers, which is
        /// why Default rebuilds those wrappers afterwards.
        /// </summary>
        private string[] settings = new string[] {
            "ns0000:JobPageNumberStartingPage",
            "ns0000:JobPageNumberStartingPageNumber",
            "ns0000:JobPageNumberCoverMode",
            "ns0000:JobPageNumberCover",
            "ns0000:JobPageNumberColor",
            "ns0000:JobPageNumberPosition"
        };

        private IntWrapperViewModel _startingPage;
        /// <summary>
        /// The setter raises a change because Default replaces the wrapper object, and the view
        /// must bind to the new one.
        /// </summary>
        public IntWrapperViewModel StartingPage
        {
            get { return _startingPage; }
            set
            {
                _startingPage = value;
                OnPropertyChanged("StartingPage");
            }
        }

        private IntWrapperViewModel _startingPageNumber;
        public IntWrapperViewModel StartingPageNumber
        {
            get { return _startingPageNumber; }
            set
            {
                _startingPageNumber = value;
                OnPropertyChanged("StartingPageNumber");
            }
        }

        public PrinterSetting CoverMode { get; set; }

        public PrinterSetting Cover { get; set; }

        public PrinterSetting Color { get; set; }

        public PrinterSetting Position { get; set; }

        public EditPageNumberWindowViewModel()
            : base(WINDOW_ID)
        {
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobPageNumber"));

            makeNumbers();
            CoverMode = copy.SettingsList["ns0000:JobPageNumberCoverMode"];
            Cover = copy.SettingsList["ns0000:JobPageNumberCover"];
            Color = copy.SettingsList["ns0000:JobPageNumberColor"];
            Position = copy.SettingsList["ns0000:JobPageNumberPosition"];
        }

        private void makeNumbers()
        {
            // Each wrapper holds the typed text for its setting. The setting itself keeps its old
            // value until Save writes the parsed number into it.
            StartingPage = new IntWrapperViewModel(copy.SettingsList["ns0000:JobPageNumberStartingPage"] as CustomValueSetting);
            StartingPageNumber = new IntWrapperViewModel(copy.SettingsList["ns0000:JobPageNumberStartingPageNumber"] as CustomValueSetting);
        }

        /// <summary>
        /// A number outside its range shows the range and keeps the dialog open.
        /// </summary>
        private bool isValid(IntWrapperViewModel number)
        {
            if (number.IsValueValid)
            {
                return true;
            }
            // The display name is put before a "{0} - {1}" pattern, and MinValue and MaxValue are
            // passed in for those placeholders.
            ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(
                number.DisplayName + ": {0} - {1}", number.MinValue, number.MaxValue);
            return false;
        }

        /// <summary>
        /// Writes both numbers into the copy, then copies it back.
        /// </summary>
        public override void Save()
        {
            // The check short-circuits, so only the first invalid number is reported. Returning
            // here leaves both the copy and the live settings unchanged.
            if (!isValid(StartingPage) || !isValid(StartingPageNumber))
            {
                return;
            }
            // int.Parse relies on IsValueValid having already accepted the text.
            StartingPage.Property.SetCurrentValue(int.Parse(StartingPage.Value));
            StartingPageNumber.Property.SetCurrentValue(int.Parse(StartingPageNumber.Value));
            // Both numbers are written into the copy first; copying back before that would send
            // the old numbers to the live settings.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            base.Save();
        }

        public override void Default()
        {
            copy.LoadDefaults(settings);
            // LoadDefaults changes the settings underneath, but the old wrappers would still show
            // the typed text. New wrappers read the defaults, and the property setters tell the
            // view.
            makeNumbers();
        }
    }
}
