/*
 * Backs the dialog that edits which setting groups an existing favorite restores. The constructor
 * copies the seven restore flags from the edit window's selectedItem and looks up the size,
 * orientation, copies, overlay, per-page and watermark settings to decide visibility. It enables
 * the common-watermark option only for an administrator whose watermark flag is set. The user
 * changes the flags through the checkboxes, SelectAllCommand or Default, and Save writes them back
 * onto the same selectedItem object before closing.
 */
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.Util;
using System.Text;
using System.Windows.Input;
namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// Holds its own copy of the restore flags, so changes stay in this dialog until Save copies
    /// them out.
    /// </summary>
    public class FavoriteSettingsEditOptionsViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "FAVORITE_SETTINGS_EDIT_OPTION_WINDOW";
        /// <summary>
        /// Collection built from the manager's current print settings, used only to look up the
        /// PrinterSetting entries below.
        /// </summary>
        private PrintSettingsCollection setting;
        private bool _IsSizeOrientationVisible;
        private bool _IsPaperTypeSettingVisible;
        public bool _isWCEnabled;
        public bool _rSizeOrient;
        public bool _rCopies;
        public bool _rPaperType;
        public bool _rOverlay;
        public bool _rPerPage;
        public bool _rWatermark;
        public bool _rWCommon;
        private DelegateCommand _SelectAllCommand;

        public string FavoriteSettingsRestoreWindowTitle { get; set; }
        public string FavoriteSettingsRestoreTitle { get; set; }
        public string FavoriteSettingsRestoreSizeOrientation { get; set; }
        public string FavoriteSettingsRestoreCopies { get; set; }
        public string FavoriteSettingsRestorePaperType { get; set; }
        public string FavoriteSettingsRestoreOverlay { get; set; }
        public string FavoriteSettingsRestorePerPage { get; set; }
        public string FavoriteSettingsRestoreWatermark { get; set; }
        public string FavoriteSettingsRestoreWatermarkCommon { get; set; }
        public string FavoriteSettingsSelectAll { get; set; }
        /// <summary>
        /// Owning edit window view model. Its selectedItem is read by the constructor and written
        /// by Save, so a null selectedItem makes the constructor throw.
        /// </summary>
        private FavoriteSettingsEditWindowViewModel EditFSVM { get; set; }


        public PrinterSetting OriginalSizeSetting { get; set; }

        public PrinterSetting OrientationSetting { get; set; }

        public PrinterSetting CopiesSetting { get; set; }

        public PrinterSetting OverlaySetting { get; set; }

        public PrinterSetting PerPageSetting { get; set; }

        public PrinterSetting WatermarkSetting { get; set; }

        // SizeOrientation と PaperType は、コンボボックスの値であるため
        // コンボボックスが表示されている場合のみ表示する
        public bool IsSizeOrientationVisible
        {
            get { return this._IsSizeOrientationVisible; }
            set
            {
                this._IsSizeOrientationVisible = value;
                this.OnPropertyChanged("IsSizeOrientationVisible");
            }
        }

        public bool IsPaperTypeSettingVisible
        {
            get { return this._IsPaperTypeSettingVisible; }
            set
            {
                this._IsPaperTypeSettingVisible = value;
                this.OnPropertyChanged("IsPaperTypeSettingVisible");
            }
        }

        public FavoriteSettingsEditOptionsViewModel(FavoriteSettingsEditWindowViewModel editFSVM)
            : base(WINDOW_ID)
        {
            setting = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            FavoriteSettingsRestoreWindowTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestoreWindowTitle");
            FavoriteSettingsRestoreTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestore");
            FavoriteSettingsRestoreSizeOrientation = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestoreSizeOrientation");
            FavoriteSettingsRestoreCopies = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestoreCopies");
            FavoriteSettingsRestorePaperType = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestorePaperType");
            FavoriteSettingsRestoreOverlay = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestoreOverlay");
            FavoriteSettingsRestorePerPage = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestorePerPage");
            FavoriteSettingsRestoreWatermark = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestoreWatermark");
            FavoriteSettingsRestoreWatermarkCommon = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestoreWatermarkCommon");
            FavoriteSettingsSelectAll = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsButtonSelectAll");
            // The flags are assigned through their properties, so each raises change notification.
            // The rWatermark assignment also sets isWCEnabled through its setter.
            EditFSVM = editFSVM;
            rSizeOrient = EditFSVM.selectedItem.RSizeOrient;
            rCopies = EditFSVM.selectedItem.RCopies;
            rPaperType = EditFSVM.selectedItem.RPaperType;
            rOverlay = EditFSVM.selectedItem.ROverlay;
            rPerPage = EditFSVM.selectedItem.RPerPage;
            rWatermark = EditFSVM.selectedItem.RWatermark;
            rWCommon = EditFSVM.selectedItem.RWCommon;
            // Derives isWCEnabled from the loaded watermark flag; the check below forces it back
            // to false for non-administrators. rWCommon keeps its stored value even when the
            // option is disabled.
            isWCEnabled = rWatermark;
            // restore sizeOrientation
            this.OriginalSizeSetting = setting.SettingsList["psk:PageMediaSize"];
            this.OrientationSetting = setting.SettingsList["psk:PageOrientation"];

            // restore copies
            this.CopiesSetting = setting.SettingsList["psk:JobCopiesAllDocuments"];

            // restore overlay
            this.OverlaySetting = setting.SettingsList["ns0000:JobOverlayPrint"];

            // restore perpage
            this.PerPageSetting = setting.SettingsList["ns0000:JobPerPageSetting"];

            // restore watermark
            this.WatermarkSetting = setting.SettingsList["ns0000:JobWatermark"];

            // Size and orientation restore appears only when both settings are available; paper
            // type is always shown.
            this.IsSizeOrientationVisible = (OriginalSizeSetting.IsAvailable && OrientationSetting.IsAvailable);
            this.IsPaperTypeSettingVisible = true;

            // Example: a non-administrator opening an entry with RWatermark true still ends with
            // isWCEnabled false, although the watermark setter and the line above set it true.
            if (!IsAdministrator(false))
            {
                isWCEnabled = false;
            }
        }

        /// <summary>
        /// Bound to the enabled state of the common-watermark checkbox; it is true only for an
        /// administrator while rWatermark is true.
        /// </summary>
        public bool isWCEnabled
        {
            get
            {
                return this._isWCEnabled;
            }
            set
            {
                this._isWCEnabled = value;
                OnPropertyChanged("isWCEnabled");
            }
        }

        public bool rSizeOrient
        {
            get
            {
                return this._rSizeOrient;
            }
            set
            {
                this._rSizeOrient = value;
                OnPropertyChanged("rSizeOrient");
            }
        }

        public bool rCopies
        {
            get
            {
                return this._rCopies;
            }
            set
            {
                this._rCopies = value;
                OnPropertyChanged("rCopies");
            }
        }

        public bool rPaperType
        {
            get
            {
                return this._rPaperType;
            }
            set
            {
                this._rPaperType = value;
                OnPropertyChanged("rPaperType");
            }
        }

        public bool rOverlay
        {
            get
            {
                return this._rOverlay;
            }
            set
            {
                this._rOverlay = value;
                OnPropertyChanged("rOverlay");
            }
        }

        public bool rPerPage
        {
            get
            {
                return this._rPerPage;
            }
            set
            {
                this._rPerPage = value;
                OnPropertyChanged("rPerPage");
            }
        }

        /// <summary>
        /// Watermark restore flag; its setter also decides whether the common-watermark option is
        /// enabled.
        /// </summary>
        public bool rWatermark
        {
            get
            {
                return this._rWatermark;
            }
            set
            {
                this._rWatermark = value;
                // Same rule as at construction: the common-watermark option follows this flag for
                // administrators and stays disabled for everyone else.
                if (!IsAdministrator(false))
                {
                    this.isWCEnabled = false;
                }
                else
                {
                    this.isWCEnabled = value;
                }
                OnPropertyChanged("rWatermark");
            }
        }

        public bool rWCommon
        {
            get
            {
                return this._rWCommon;
            }
            set
            {
                this._rWCommon = value;
                OnPropertyChanged("rWCommon");
            }
        }

        public ICommand SelectAllCommand
        {
            get
            {
                // Created on first read and cached, so the same command instance is returned each
                // time.
                if (_SelectAllCommand == null)
                {
                    _SelectAllCommand = new DelegateCommand(
                        delegate(object o)
                        {
                            // Enable checkboxes
                            rSizeOrient = true;
                            rCopies = true;
                            rPaperType = true;
                            rOverlay = true;
                            rPerPage = true;
                            // Setting rWatermark first updates isWCEnabled, so an administrator
                            // gets rWCommon ticked as well; for others rWCommon keeps its current
                            // value.
                            rWatermark = true;
                            if (isWCEnabled)
                            {
                                rWCommon = true;
                            }
                        }
                     );
                }
                return _SelectAllCommand;
            }
        }

        /// <summary>
        /// Writes all seven flags onto the selected item in place, with no validation, then closes
        /// the dialog. No other method in this class writes to selectedItem.
        /// </summary>
        public override void Save()
        {
            EditFSVM.selectedItem.RSizeOrient = this.rSizeOrient;
            EditFSVM.selectedItem.RCopies = this.rCopies;
            EditFSVM.selectedItem.RPaperType = this.rPaperType;
            EditFSVM.selectedItem.ROverlay = this.rOverlay;
            EditFSVM.selectedItem.RPerPage = this.rPerPage;
            EditFSVM.selectedItem.RWatermark = this.rWatermark;
            EditFSVM.selectedItem.RWCommon = this.rWCommon;
            this.Close();
        }

        /// <summary>
        /// 既定値ボタン （Default Value Button）
        /// </summary>
        public override void Default()
        {
            // Clears the flags only in this dialog; the selected item changes only if Save
            // follows. Clearing rWatermark also disables the common-watermark option through its
            // setter.
            rSizeOrient = false;
            rCopies = false;
            rPaperType = false;
            rOverlay = false;
            rPerPage = false;
            rWatermark = false;
            rWCommon = false;
        }
    }
}
