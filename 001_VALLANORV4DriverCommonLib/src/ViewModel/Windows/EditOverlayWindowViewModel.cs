using System.Collections.ObjectModel;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// Host overlay dialog: the user's overlay names (kept in the user property bag), the overlay
    /// chosen for the job, and its pages and placement. Edits go to a copy of the settings and to
    /// a copy of the names; Save stores both.
    /// </summary>
    public class EditOverlayWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "EDIT_OVERLAY_WINDOW";

        private PrintSettingsCollection copy;

        private string[] settings = new string[] {
            KW.OVERLAY.OVERLAY_FILENAME,
            KW.OVERLAY.OVERLAY_PAGES,
            KW.OVERLAY.OVERLAY_PLACEMENT
        };

        /// <summary>
        /// The overlay names offered; the selected one is the job's overlay.
        /// </summary>
        public ObservableCollection<string> OverlayList { get; set; }

        public PrinterSetting OverlayFilename { get; set; }

        public PrinterSetting OverlayPages { get; set; }

        public PrinterSetting OverlayPlacement { get; set; }

        private string _newOverlayName;
        /// <summary>
        /// The name typed for AddOverlayCommand.
        /// </summary>
        public string NewOverlayName
        {
            get { return _newOverlayName; }
            set
            {
                _newOverlayName = value;
                OnPropertyChanged("NewOverlayName");
            }
        }

        /// <summary>
        /// The job's overlay: an entry of OverlayList, or empty.
        /// </summary>
        public string SelectedOverlay
        {
            get { return OverlayFilename.GetCurrentValue() as string; }
            set
            {
                OverlayFilename.SetCurrentValue(value ?? string.Empty);
                OnPropertyChanged("SelectedOverlay");
            }
        }

        public DelegateCommand AddOverlayCommand { get; set; }

        public DelegateCommand DeleteOverlayCommand { get; set; }

        public EditOverlayWindowViewModel()
            : base(WINDOW_ID)
        {
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix(KW.OVERLAY.OVERLAY_PRINT));

            OverlayFilename = copy.SettingsList[KW.OVERLAY.OVERLAY_FILENAME];
            OverlayPages = copy.SettingsList[KW.OVERLAY.OVERLAY_PAGES];
            OverlayPlacement = copy.SettingsList[KW.OVERLAY.OVERLAY_PLACEMENT];
            OverlayList = OverlayListUtil.GetOverlayList();

            AddOverlayCommand = new DelegateCommand(o => !string.IsNullOrWhiteSpace(NewOverlayName), o => addOverlay());
            DeleteOverlayCommand = new DelegateCommand(o => !string.IsNullOrEmpty(SelectedOverlay), o => deleteOverlay());
        }

        /// <summary>
        /// Adds the typed name once and selects it.
        /// </summary>
        private void addOverlay()
        {
            string name = NewOverlayName.Trim();
            if (!OverlayList.Contains(name))
            {
                OverlayList.Add(name);
            }
            SelectedOverlay = name;
            NewOverlayName = string.Empty;
        }

        /// <summary>
        /// Removes the selected name; the job then has no overlay chosen.
        /// </summary>
        private void deleteOverlay()
        {
            OverlayList.Remove(SelectedOverlay);
            SelectedOverlay = string.Empty;
        }

        public override void Save()
        {
            OverlayListUtil.SavePrivateOverlayList(OverlayList);
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            base.Save();
        }

        public override void Default()
        {
            copy.LoadDefaults(settings);
            OnPropertyChanged("SelectedOverlay");
        }
    }
}
