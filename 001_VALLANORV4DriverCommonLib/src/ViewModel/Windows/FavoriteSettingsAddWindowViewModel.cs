/*
 * Backs the window that saves the current print settings as a new favorite entry. The constructor
 * loads localized labels and looks up the size, orientation, copies, overlay, per-page and
 * watermark settings by key. It then counts the existing favorites in the owning
 * FavoriteSettingViewModel to decide whether OK and the sharing checkbox are enabled. The
 * r-prefixed flags record which setting groups the entry will restore, and rWatermark also
 * controls whether the common-watermark option can be ticked. Save, or SaveEx when a preview image
 * is supplied, validates the name, appends the entry to the owner's FSList, selects it, increments
 * a shared or private total and closes the window.
 */
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class FavoriteSettingsAddWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// Identifier passed to the WindowViewModel base constructor.
        /// </summary>
        public const string WINDOW_ID = "FAVORITE_SETTINGS_ADD_WINDOW";
        /// <summary>
        /// Collection built from the manager's current print settings at construction. It is used
        /// only to find the PrinterSetting entries and to feed the preview pane; Save reads the
        /// manager's current settings again.
        /// </summary>
        private PrintSettingsCollection setting;

        public string _name;
        public bool _icon;
        public bool _sharing;
        public string _comment;
        public bool _rSizeOrient;
        public bool _rCopies;
        public bool _rPaperType;
        public bool _rOverlay;
        public bool _rPerPage;
        public bool _rWatermark;
        public bool _rWCommon;
        public bool _isEnabled;
        /// <summary>
        /// Owning list view model. The constructor counts its FSList for the limits and Save adds
        /// to it, so this window changes that list in place.
        /// </summary>
        private FavoriteSettingViewModel favSettingsVM;
        public bool _isWCEnabled;
        public bool _isSharingEnabled;
        private bool _isOkEnabled;
        private bool _IsSizeOrientationVisible;
        private bool _IsPaperTypeSettingVisible;
        private DelegateCommand _SelectAllCommand;

        public string FavoriteSettingsTitle { get; set; }
        public string FavoriteSettingsAddWindowTitle { get; set; }
        public string FavoriteSettingsName { get; set; }
        public string FavoriteSettingsIcon { get; set; }
        public string FavoriteSettingsSharing { get; set; }
        public string FavoriteSettingsComment { get; set; }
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
        /// Display name of the new favorite. Save rejects it when it is null or empty, when it
        /// equals FavoriteSettingViewModel.UntitledString, or when an entry with the same sharing
        /// value already uses it.
        /// </summary>
        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                OnPropertyChanged("name");
            }
        }

        public bool icon
        {
            get
            {
                return this._icon;
            }
            set
            {
                this._icon = value;
                OnPropertyChanged("icon");
            }
        }

        /// <summary>
        /// Whether the entry is saved as shared. The constructor sets it, together with
        /// isSharingEnabled, from administrator rights and the per-kind limits.
        /// </summary>
        public bool sharing
        {
            get
            {
                return this._sharing;
            }
            set
            {
                this._sharing = value;
                OnPropertyChanged("sharing");
            }
        }

        public string comment
        {
            get
            {
                return this._comment;
            }
            set
            {
                this._comment = value;
                OnPropertyChanged("comment");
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
        /// Restore flag for the watermark, which also controls the common-watermark option through
        /// isWCEnabled.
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
                // Only for administrators does isWCEnabled follow this checkbox; for anyone else
                // it is forced false on every set. rWCommon itself is not changed by this setter.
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

        
        public bool isEnabled
        {
            get
            {
                return this._isEnabled;
            }
            set
            {
                this._isEnabled = value;
                OnPropertyChanged("isEnabled");
            }
        }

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

        public bool isSharingEnabled
        {
            get
            {
                return this._isSharingEnabled;
            }
            set
            {
                this._isSharingEnabled = value;
                OnPropertyChanged("isSharingEnabled");
            }
        }

        /// <summary>
        /// Bound to the OK button; it becomes false once the favorite count reaches the combined
        /// limit computed in the constructor.
        /// </summary>
        public bool isOkEnabled
        {
            get
            {
                return this._isOkEnabled;
            }
            set
            {
                this._isOkEnabled = value;
                OnPropertyChanged("isOkEnabled");
            }
        }        

        private bool isAdmin()
        {
            return PrinterConfigurationUtils.IsUserAdmin(BidiUtil.PrinterName);
        }

        /// <summary>
        /// Looked up from setting in the constructor under the page media size key; together with
        /// OrientationSetting it decides IsSizeOrientationVisible.
        /// </summary>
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

        /// <summary>
        /// Preview built from the same settings collection the constructor used for its lookups.
        /// </summary>
        public PreviewPaneViewModel PreviewPane { get; set; }

        /// <summary>
        /// Base64 text of a preview image set by SaveEx and written into the new entry's image
        /// field; it stays empty when Save is called directly.
        /// </summary>
        private string ImageData = "";

        /// <summary>
        /// Order matters here: the setting lookups must come before the visibility flags, and the
        /// favorite counts must be taken before the sharing checks that use them.
        /// </summary>
        public FavoriteSettingsAddWindowViewModel(FavoriteSettingViewModel fSViewModel)
            : base(WINDOW_ID)
        {
            setting = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            FavoriteSettingsTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsTitle");
            FavoriteSettingsAddWindowTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsAddTitle");
            FavoriteSettingsName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsName");
            FavoriteSettingsIcon = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsIcon");
            FavoriteSettingsSharing = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsSharing");
            FavoriteSettingsComment = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsComment");
            FavoriteSettingsRestoreTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestore");
            FavoriteSettingsRestoreSizeOrientation = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestoreSizeOrientation");
            FavoriteSettingsRestoreCopies = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestoreCopies");
            FavoriteSettingsRestorePaperType = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestorePaperType");
            FavoriteSettingsRestoreOverlay = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestoreOverlay");
            FavoriteSettingsRestorePerPage = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestorePerPage");
            FavoriteSettingsRestoreWatermark = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestoreWatermark");
            FavoriteSettingsRestoreWatermarkCommon = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsRestoreWatermarkCommon");
            FavoriteSettingsSelectAll = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsButtonSelectAll");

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

            // Size and orientation restore is offered only when both settings are available; paper
            // type is always shown.
            this.IsSizeOrientationVisible = (OriginalSizeSetting.IsAvailable && OrientationSetting.IsAvailable);
            this.IsPaperTypeSettingVisible = true;

            name = "";
            icon = true;
            comment = "";
            rSizeOrient = false;
            rCopies = false;
            rPaperType = false;
            rOverlay = false;
            rPerPage = false;
            // This assignment goes through the rWatermark setter, which also sets isWCEnabled to
            // false; the explicit assignment below repeats that.
            rWatermark = false;
            rWCommon = false;
            isWCEnabled = false;

            favSettingsVM = fSViewModel;
            List<JSONFavSetting> usrFSList = new List<JSONFavSetting>();
            List<JSONFavSetting> adminFSList = new List<JSONFavSetting>();
            // Entries whose DefaultFSID starts with "UntitledFS" are left out of both counts, so
            // the untitled placeholder never uses up a slot.
            foreach (JSONFavSetting item in favSettingsVM.FSList)
            {
                if (item.Sharing) // if shared
                {
                    if (!item.DefaultFSID.StartsWith("UntitledFS")) // if is no regular FS
                    {
                        adminFSList.Add(item);        // put in shared list
                    }
                }
                else // if not shared
                {
                    if (!item.DefaultFSID.StartsWith("UntitledFS"))  // if is no regular FS
                    {
                        usrFSList.Add(item);          // put in private list
                    }
                }
            }
            isOkEnabled = true;
            // Example: with FavoritesPresetCount 3, SHARED_FAVORITE_SETTINGS_MAX 10 and
            // PRIVATE_FAVORITE_SETTINGS_MAX 10, OK is disabled once 23 counted entries exist,
            // shared and private together.
            if ((usrFSList.Count + adminFSList.Count) >= (PrintSettingsManager.GetInstance().FavoritesPresetCount +  PrintSettingsManager.GetInstance().SHARED_FAVORITE_SETTINGS_MAX + PrintSettingsManager.GetInstance().PRIVATE_FAVORITE_SETTINGS_MAX))
            {
                isOkEnabled = false;
            }
            // Non-administrators can never choose sharing. Administrators can until the shared
            // count reaches the shared maximum plus the preset count.
            if (!IsAdministrator(false))
            {
                sharing = false;
                isSharingEnabled = false;

            }
            else
            {
                if (adminFSList.Count >= (PrintSettingsManager.GetInstance().SHARED_FAVORITE_SETTINGS_MAX + PrintSettingsManager.GetInstance().FavoritesPresetCount))
                {
                    sharing = false;
                    isSharingEnabled = false;
                }
                else
                {
                    sharing = true;
                    isSharingEnabled = true;
                }
            }
            // This check runs last and overrides the branch above. When the private count reaches
            // its maximum, sharing is forced on and locked, whether or not the user is an
            // administrator.
            if (usrFSList.Count >= (PrintSettingsManager.GetInstance().PRIVATE_FAVORITE_SETTINGS_MAX))
            {
                sharing = true;
                isSharingEnabled = false;
            }
            PreviewPane = new PreviewPaneViewModel(setting);
         
        }

        /// <summary>
        /// Encodes the image bytes as Base64 into ImageData before calling Save, so the new entry
        /// carries them; a null array makes Convert.ToBase64String throw.
        /// </summary>
        public void SaveEx(byte[] param)
        {
            ImageData = Convert.ToBase64String(param); 
            Save();
        }

        public override void Save()
        {
            // A fresh GUID becomes the entry's id. The entry is built before validation, so a
            // rejected name simply discards it.
            Guid guid = System.Guid.NewGuid();
            JSONFavSetting favElementeNew = new JSONFavSetting(guid.ToString(), this.name, this.icon, "", this.ImageData, this.sharing, this.comment,
                new List<JSONFavSettingFeature>() ,rSizeOrient, rCopies, rPaperType, rOverlay, rPerPage, rWatermark, rWCommon, isEnabled, 0);

            // 表示名を入力してください
            if (string.IsNullOrEmpty(name))
            {
                // The message identifies the field by the window title and the name label joined
                // with " - ".
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(FavoriteSettingsTitle + " - " + FavoriteSettingsName);
                return;
            }
            // 表示名に「名称未設定」は指定できません
            else if (name == FavoriteSettingViewModel.UntitledString)
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("FS_UNTITLED_ERROR"),
                                                                                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
                return;
            }
            // 重複エラー
            foreach (JSONFavSetting fsElem in favSettingsVM.FSList)
            {
                // Name + Sharing combination check
                 if (fsElem.DisplayName == name && fsElem.Sharing == sharing)
                {
                    // Duplicates are matched on name and sharing together, so the same name may
                    // exist once as shared and once as private. The == comparison is
                    // case-sensitive.
                    string errMsg = FavoriteSettingsName + " : " + name;
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DUPLICATE_ALERT")
                                                                                            + "\n\n" + errMsg, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
                    return;
                }
            }


            // AddAllFeatures copies the manager's current settings into the new entry, not the
            // setting collection held by this window.
            PrintSettingsCollection pSettings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            favSettingsVM.isSaveFavoriteSettings = true;
            favElementeNew = favSettingsVM.AddAllFeatures(favElementeNew, pSettings);
            // The new entry is appended before the untitled check, so the entry removed next is
            // always the previously selected one, never the new one.
            favSettingsVM.FSList.Add(favElementeNew);
            // A previously selected untitled placeholder (DefaultFSID "UntitledFS", compared in
            // any case) is replaced by the new entry rather than kept beside it.
            if (favSettingsVM.selectedItem.DefaultFSID.Equals("UntitledFS", StringComparison.OrdinalIgnoreCase))
            {
                favSettingsVM.FSList.Remove(favSettingsVM.selectedItem);
            }
            favSettingsVM.selectedItem = favElementeNew;

            List<JSONFavSetting> usrFSList = new List<JSONFavSetting>();
            List<JSONFavSetting> adminFSList = new List<JSONFavSetting>();
            string identification = PrintHelper.GetInstance().GetQueuePropertyBagString("Config_Model");
            string seriesName = PrintHelper.GetInstance().CurrentSeries;
            List<string> factoryFSList = new List<string>();
            
            foreach (JSONFavSetting item in favSettingsVM.FSList)
            {
                if (item.Sharing) // if shared
                {
                    if (!item.DefaultFSID.StartsWith("DefaultFS"))
                    {
                        adminFSList.Add(item);        // put in shared list
                    }
                }
                else // if not shared
                {
                    usrFSList.Add(item);          // put in private list
                }
                factoryFSList.Add(item.DefaultFSID);
            }

            // Wenn freigegeben inkrementiere
            if (favElementeNew.Sharing)
            {
                // Exactly one of the two totals is incremented, chosen by the saved entry's
                // Sharing value.
                PrintSettingsManager.GetInstance().SharedFavoriteSettingsTotal++;
            }
            if (!favElementeNew.Sharing)
            {
                PrintSettingsManager.GetInstance().PrivateFavoriteSettingsTotal++;
            }

            // Lets the owner refresh its add and delete buttons against the new count, then closes
            // the window. Every validation failure above returns before this point and leaves the
            // window open.
            favSettingsVM.UpdateAddDeleteFSButton();
            this.Close();
        }

        /// <summary>
        /// Gets the command that selects all restore options.
        /// </summary>
        /// <returns><see cref="DelegateCommand"/></returns>
        public ICommand SelectAllCommand
        {
            get
            {
                // The command is created on first read and cached, so bindings always receive the
                // same instance.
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
                            // rWatermark is set first because its setter updates isWCEnabled. For
                            // an administrator the check below then sees true and ticks rWCommon
                            // too; for others rWCommon keeps its value.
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
        /// Clears every restore flag; clearing rWatermark also turns isWCEnabled off through its
        /// setter. Name, icon, sharing and comment keep their values.
        /// </summary>
        public override void Default()
        {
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
