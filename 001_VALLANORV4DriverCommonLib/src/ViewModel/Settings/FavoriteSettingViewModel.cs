using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility;
using VALLANOR.V4DriverCommonLib.Utility.FavoriteCommands;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    /// <summary>
    /// The favorites area: the list of favorites (the driver's presets, the shared ones of the queue
    /// and the private ones of the user), the one that is selected, and applying, adding, renaming,
    /// deleting, moving and undoing. "UntitledFS" is the entry that stands for current settings that
    /// match no favorite; it is in the list only while it is needed.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public class FavoriteSettingViewModel : SettingViewModel
    {
        private const string UNTITLED_ID = "UntitledFS";
        private const string DEFAULT_ID = "DefaultFS";

        private ObservableCollection<JSONFavSetting> _FSList = new ObservableCollection<JSONFavSetting>();
        private JSONFavSetting _selectedItem;
        private JSONFavSetting _previousSelectedItem;
        private bool _isEditFavSettingEnabled;
        private bool _isEditingName;
        private bool _isEditMode;
        private bool _isAddFSEnabled;
        private bool _isDeleteFSEnabled;
        private bool _isApplying;
        // PrintPreferenceWindowViewModel, held as object so that this class loads without WPF.
        private object _mainPrintPrefVM;
        private Action _setFsImageAction;
        private Action _focusSelectedTextBoxAction;
        private ICommand _addFavoriteUserSettings;
        private ICommand _deleteFavoriteSetting;
        private ICommand _enableEditModeCommand;
        private ICommand _editFavoriteSettings;
        private readonly UndoRedoManager<ObservableCollection<JSONFavSetting>> _undoRedoManager = new UndoRedoManager<ObservableCollection<JSONFavSetting>>();

        /// <summary>
        /// The settings a favorite's recall options decide on, besides the ones it always restores.
        /// Their values at save time are kept in JobFSMainFeatures.
        /// </summary>
        private static readonly List<string> MainSettings = new List<string>()
        {
            "psk:PageMediaSize", "psk:PageOrientation", "psk:JobCopiesAllDocuments", "psk:PageMediaType",
            "ns0000:JobOverlayPrint", "ns0000:JobPerPageSetting", "ns0000:JobWatermark"
        };

        public FavoriteSettingViewModel()
        {
        }

        #region Properties

        /// <summary>
        /// The name shown for the untitled entry.
        /// </summary>
        public static string UntitledString
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsUntitled"); }
        }

        public ObservableCollection<JSONFavSetting> FSList
        {
            get { return _FSList; }
            set
            {
                _FSList = value;
                OnPropertyChanged("FSList");
            }
        }

        /// <summary>
        /// The favorite the current settings come from (saved as JobSelectedFSIndex). Setting it
        /// applies nothing; SelectedFavorite, which the list binds, does.
        /// </summary>
        public JSONFavSetting selectedItem
        {
            get { return _selectedItem; }
            set
            {
                _previousSelectedItem = _selectedItem;
                _selectedItem = value;
                OnPropertyChanged("selectedItem");
                OnPropertyChanged("SelectedFavorite");
                IsDeleteFSEnabled = isEditFavSettingEnabled && IsEditable(value);
            }
        }

        /// <summary>
        /// The favorite chosen in the list: choosing one applies it to the current settings.
        /// </summary>
        public JSONFavSetting SelectedFavorite
        {
            get { return _selectedItem; }
            set
            {
                if (value == null || value == _selectedItem)
                {
                    return;
                }
                ApplyFavoriteSetting(value);
            }
        }

        /// <summary>
        /// The feature names whose values are kept in JobFSMainFeatures when saving.
        /// </summary>
        public List<string> FSMainSettings
        {
            get
            {
                PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
                return MainSettings.Where(name => settings != null && settings.SettingsList.ContainsKey(name)).ToList();
            }
        }

        /// <summary>
        /// Turned on once the first tab has loaded; until then the favorites cannot be added or edited.
        /// </summary>
        public bool isEditFavSettingEnabled
        {
            get { return _isEditFavSettingEnabled; }
            set
            {
                _isEditFavSettingEnabled = value;
                OnPropertyChanged("isEditFavSettingEnabled");
                UpdateAddDeleteFSButton();
            }
        }

        /// <summary>
        /// Set while a new favorite takes the current settings; changes then leave the selection.
        /// </summary>
        public bool isSaveFavoriteSettings { get; set; }

        public PrintPreferenceWindowViewModel mainPrintPrefVM
        {
            get { return _mainPrintPrefVM as PrintPreferenceWindowViewModel; }
            set { _mainPrintPrefVM = value; }
        }

        public bool IsEditingName
        {
            get { return _isEditingName; }
            set
            {
                _isEditingName = value;
                OnPropertyChanged("IsEditingName");
            }
        }

        /// <summary>
        /// In edit mode, changing the print settings changes the selected favorite.
        /// </summary>
        public bool IsEditMode
        {
            get { return _isEditMode; }
            set
            {
                _isEditMode = value;
                OnPropertyChanged("IsEditMode");
            }
        }

        public bool IsAddFSEnabled
        {
            get { return _isAddFSEnabled; }
            set
            {
                _isAddFSEnabled = value;
                OnPropertyChanged("IsAddFSEnabled");
            }
        }

        public bool IsDeleteFSEnabled
        {
            get { return _isDeleteFSEnabled; }
            set
            {
                _isDeleteFSEnabled = value;
                OnPropertyChanged("IsDeleteFSEnabled");
            }
        }

        public bool IsUndoEnabled
        {
            get { return _undoRedoManager.UndoCount > 0; }
        }

        /// <summary>
        /// Shared favorites can be changed by administrators only.
        /// </summary>
        public bool IsAdmin
        {
            get { return ViewModelBase.IsAdministrator(false); }
        }

        /// <summary>
        /// The PNG of the preview, taken by the view for the selected favorite's icon.
        /// </summary>
        public byte[] FsImage { get; set; }

        #endregion Properties

        #region Commands

        public ICommand AddFavoriteUserSettings
        {
            get
            {
                if (_addFavoriteUserSettings == null)
                {
                    _addFavoriteUserSettings = new DelegateCommand(x => isEditFavSettingEnabled && IsAddFSEnabled, x => OpenFavoriteWindow("AddFavoriteSettings"));
                }
                return _addFavoriteUserSettings;
            }
        }

        public ICommand EditFavoriteSettings
        {
            get
            {
                if (_editFavoriteSettings == null)
                {
                    _editFavoriteSettings = new DelegateCommand(x => isEditFavSettingEnabled, x => OpenFavoriteWindow("EditFavoriteSettings"));
                }
                return _editFavoriteSettings;
            }
        }

        /// <summary>
        /// Deletes selectedItem (the view selects the row first).
        /// </summary>
        public ICommand DeleteFavoriteSetting
        {
            get
            {
                if (_deleteFavoriteSetting == null)
                {
                    _deleteFavoriteSetting = new DelegateCommand(x => DeleteFavorite(selectedItem));
                }
                return _deleteFavoriteSetting;
            }
        }

        /// <summary>
        /// Turns the edit mode on or off; the tabs are masked while it is on.
        /// </summary>
        public ICommand EnableEditModeCommand
        {
            get
            {
                if (_enableEditModeCommand == null)
                {
                    _enableEditModeCommand = new DelegateCommand(x =>
                    {
                        IsEditMode = !IsEditMode;
                        if (mainPrintPrefVM != null)
                        {
                            mainPrintPrefVM.SetTabViewMasksEnabled(IsEditMode);
                            if (selectedItem != null)
                            {
                                mainPrintPrefVM.ToggleEditFavoritePrintSettingsEnabled(selectedItem, !IsEditMode);
                            }
                        }
                    });
                }
                return _enableEditModeCommand;
            }
        }

        private void OpenFavoriteWindow(string identifier)
        {
            WindowViewModel vm = WindowViewModelFactory.GetWindowViewModel(this, identifier, null);
            if (vm == null)
            {
                return;
            }
            JSONFavSetting before = selectedItem;
            WindowViewModelStackController.Current.Push(vm, true);
            // A favorite added by the window gets the preview as its icon.
            if (selectedItem != before && _setFsImageAction != null)
            {
                _setFsImageAction();
            }
        }

        public void SetSetFsImageAction(Action action)
        {
            _setFsImageAction = action;
        }

        public void SetFocusSelectedTextBoxAction(Action action)
        {
            _focusSelectedTextBoxAction = action;
        }

        #endregion Commands

        #region Load

        /// <summary>
        /// Reads the favorites: the driver's presets of this series, then the shared ones (queue) and
        /// the private ones (user), in the user's saved order, and selects the one the ticket names
        /// unless the main settings were changed since.
        /// </summary>
        public void LoadFavoriteSettings()
        {
            PrintHelper helper = PrintHelper.GetInstance();
            string series = helper.CurrentSeries;
            List<JSONFavSetting> list = new List<JSONFavSetting>();

            foreach (JSONFavSetting preset in LoadPresets(series))
            {
                list.Add(preset);
            }

            List<JSONFavSetting> shared = ReadFavorites(helper.GetQueuePropertyBagString("SharedFavoriteSettings"), series);
            foreach (JSONFavSetting fs in shared)
            {
                fs.Sharing = true;
                // A preset saved among the shared ones keeps its changed state.
                int presetIndex = list.FindIndex(p => p.DefaultFSID == fs.DefaultFSID);
                if (presetIndex >= 0)
                {
                    list[presetIndex] = fs;
                }
                else
                {
                    list.Add(fs);
                }
            }
            foreach (JSONFavSetting fs in ReadFavorites(helper.GetUserPropertyBagString("PrivateFavoriteSettings"), series))
            {
                fs.Sharing = false;
                list.Add(fs);
            }

            Dictionary<string, List<string>> orderLists = null;
            string orderJson = helper.GetUserPropertyBagString("FavoritesOrderList");
            if (!string.IsNullOrEmpty(orderJson))
            {
                orderLists = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(orderJson);
            }
            List<string> order;
            if (orderLists != null && series != null && orderLists.TryGetValue(series, out order) && order != null)
            {
                // Favorites the order list does not know keep their place after the known ones.
                list = list.Select((fs, i) => new { fs, i })
                           .OrderBy(x => order.Contains(x.fs.DefaultFSID) ? order.IndexOf(x.fs.DefaultFSID) : order.Count + x.i)
                           .Select(x => x.fs).ToList();
            }

            foreach (JSONFavSetting fs in list)
            {
                if (fs.Settings == null)
                {
                    fs.Settings = new List<JSONFavSettingFeature>();
                }
            }

            FSList = new ObservableCollection<JSONFavSetting>(list);
            CountTotals();
            _undoRedoManager.Reset();
            OnPropertyChanged("IsUndoEnabled");

            JSONFavSetting selected = null;
            PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            if (settings != null)
            {
                object selectedId = settings.SettingsList["ns0000:JobSelectedFSIndex"].GetCurrentValue();
                if (selectedId != null)
                {
                    selected = FSList.FirstOrDefault(fs => fs.DefaultFSID == selectedId.ToString());
                }
                // Settings changed by the application since the save leave the favorite.
                object savedMain = settings.SettingsList["JobFSMainFeatures"].GetCurrentValue();
                if (selected != null && savedMain != null && !string.IsNullOrEmpty(savedMain.ToString()) && savedMain.ToString() != MainFeaturesString(settings))
                {
                    selected = null;
                }
            }
            if (selected == null)
            {
                selected = FSList.FirstOrDefault(fs => fs.DefaultFSID.StartsWith(DEFAULT_ID) && fs.IsEnabled && IsMatching(fs));
            }

            if (selected != null)
            {
                _selectedItem = null;
                selectedItem = selected;
            }
            else
            {
                setSelectedItemToUntitled();
            }
        }

        private List<JSONFavSetting> LoadPresets(string series)
        {
            PrintHelper helper = PrintHelper.GetInstance();
            Dictionary<string, List<string>> presetIds = helper.GetDriverPropertyBagObject("FavoritePresetPE") as Dictionary<string, List<string>>;
            if (presetIds == null)
            {
                presetIds = helper.DeserializeDictionary_StringList_String(helper.GetDriverPropertyBagString("FavoritePresetPE"));
                helper.SetDriverPropertyBagObject("FavoritePresetPE", presetIds);
            }
            Dictionary<string, JSONFavSetting> presets = helper.GetDriverPropertyBagObject("FavoriteSettings") as Dictionary<string, JSONFavSetting>;
            if (presets == null)
            {
                presets = helper.DeserializeJSONFavSetting(helper.GetDriverPropertyBagStream("FavoriteSettings"));
                helper.SetDriverPropertyBagObject("FavoriteSettings", presets);
            }

            List<JSONFavSetting> result = new List<JSONFavSetting>();
            List<string> ids;
            if (series == null || !presetIds.TryGetValue(series, out ids) || ids == null)
            {
                return result;
            }
            foreach (string id in ids)
            {
                JSONFavSetting preset;
                if (presets.TryGetValue(id, out preset))
                {
                    // The list gets its own copy; the driver's stays as read.
                    JSONFavSetting copy = (JSONFavSetting)preset.Clone();
                    copy.DefaultFSID = id;
                    copy.Sharing = true;
                    if (copy.LocaleSpecific_US != null && string.IsNullOrEmpty(copy.DisplayName))
                    {
                        copy.DisplayName = copy.LocaleSpecific_US.DisplayName;
                        copy.Comment = copy.LocaleSpecific_US.Comment;
                    }
                    result.Add(copy);
                }
            }
            return result;
        }

        /// <summary>
        /// A bag value as Save writes it: {"series": zipped JSON list of favorites}.
        /// </summary>
        private static List<JSONFavSetting> ReadFavorites(string bagValue, string series)
        {
            if (string.IsNullOrEmpty(bagValue) || series == null)
            {
                return new List<JSONFavSetting>();
            }
            Dictionary<string, string> bySeries = JsonConvert.DeserializeObject<Dictionary<string, string>>(bagValue);
            string zipped;
            if (bySeries == null || !bySeries.TryGetValue(series, out zipped) || string.IsNullOrEmpty(zipped))
            {
                return new List<JSONFavSetting>();
            }
            return JsonConvert.DeserializeObject<List<JSONFavSetting>>(StringCompressor.UnZip(zipped)) ?? new List<JSONFavSetting>();
        }

        private void CountTotals()
        {
            PrintSettingsManager.GetInstance().SharedFavoriteSettingsTotal = FSList.Count(fs => fs.Sharing && IsUserFavorite(fs));
            PrintSettingsManager.GetInstance().PrivateFavoriteSettingsTotal = FSList.Count(fs => !fs.Sharing && IsUserFavorite(fs));
            UpdateAddDeleteFSButton();
        }

        private static bool IsUserFavorite(JSONFavSetting fs)
        {
            return fs != null && !fs.DefaultFSID.StartsWith(DEFAULT_ID) && !fs.DefaultFSID.StartsWith(UNTITLED_ID);
        }

        private static string MainFeaturesString(PrintSettingsCollection settings)
        {
            string result = "";
            foreach (string name in MainSettings)
            {
                object value = settings.SettingsList[name].GetCurrentValue();
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                {
                    result += name + "=" + value.ToString() + ";";
                }
            }
            return result;
        }

        #endregion Load

        #region Apply and follow the settings

        /// <summary>
        /// Puts the current print settings into favorite: every setting the user can choose.
        /// </summary>
        public JSONFavSetting AddAllFeatures(JSONFavSetting favorite, PrintSettingsCollection settings)
        {
            List<JSONFavSettingFeature> features = new List<JSONFavSettingFeature>();
            foreach (KeyValuePair<string, PrinterSetting> item in settings.SettingsList)
            {
                if (!IsFavoriteFeature(item.Key, item.Value))
                {
                    continue;
                }
                object value = item.Value.GetCurrentValue();
                if (value != null)
                {
                    features.Add(new JSONFavSettingFeature(item.Key, value.ToString()));
                }
            }
            favorite.Settings = features;
            isSaveFavoriteSettings = false;
            return favorite;
        }

        private static bool IsFavoriteFeature(string name, PrinterSetting setting)
        {
            if (setting == null || setting is InvalidPrinterSetting)
            {
                return false;
            }
            if (setting.PrinterSettingType == PrinterSettingType.USER_FEATURE || setting.PrinterSettingType == PrinterSettingType.DEVICE_SETTING
                || setting.PrinterSettingType == PrinterSettingType.COMPUTED_SETTING)
            {
                return false;
            }
            return name != "ns0000:JobSelectedFSIndex" && name != "JobFSMainFeatures";
        }

        /// <summary>
        /// The settings a favorite does not recall keep their current values.
        /// </summary>
        private static bool IsRecalled(JSONFavSetting favorite, string name)
        {
            switch (name)
            {
                case "psk:PageMediaSize":
                case "psk:PageOrientation":
                    return favorite.RSizeOrient;
                case "psk:JobCopiesAllDocuments":
                    return favorite.RCopies;
                case "psk:PageMediaType":
                    return favorite.RPaperType;
                case "ns0000:JobOverlayPrint":
                    return favorite.ROverlay;
                case "ns0000:JobPerPageSetting":
                    return favorite.RPerPage;
                case "ns0000:JobWatermark":
                    return favorite.RWatermark;
                default:
                    // The watermark's own parameters follow the watermark.
                    return !name.StartsWith("ns0000:JobWm") || favorite.RWatermark;
            }
        }

        /// <summary>
        /// The value a setting has under favorite: the stored one, else the driver's default (Save
        /// leaves the defaults out).
        /// </summary>
        private static string FavoriteValue(JSONFavSetting favorite, string name)
        {
            JSONFavSettingFeature stored = favorite.Settings == null ? null : favorite.Settings.FirstOrDefault(f => f.Name == name);
            return stored != null ? stored.Value : PrintHelper.GetInstance().GetDefault(name);
        }

        /// <summary>
        /// Makes favorite the current settings and selects it; the untitled entry goes.
        /// </summary>
        public void ApplyFavoriteSetting(JSONFavSetting favorite)
        {
            if (IsEditingName)
            {
                return;
            }
            PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            if (favorite.DefaultFSID != UNTITLED_ID && settings != null)
            {
                bool wasInitializing = PrintSettingsManager.GetInstance().FSInitialization;
                PrintSettingsManager.GetInstance().FSInitialization = true;
                _isApplying = true;
                try
                {
                    List<string> group = settings.SettingsList.Where(item => IsFavoriteFeature(item.Key, item.Value) && IsRecalled(favorite, item.Key))
                                                              .Select(item => item.Key).ToList();
                    settings.LoadDefaults(group, true);
                    foreach (JSONFavSettingFeature feature in favorite.Settings ?? new List<JSONFavSettingFeature>())
                    {
                        if (group.Contains(feature.Name))
                        {
                            PrinterSetting setting = settings.SettingsList[feature.Name];
                            object current = setting.GetCurrentValue();
                            if (current == null || current.ToString() != feature.Value)
                            {
                                setting.SetCurrentValue(feature.Value);
                            }
                        }
                    }
                    settings.DoConstraints(null, true);
                }
                finally
                {
                    _isApplying = false;
                    PrintSettingsManager.GetInstance().FSInitialization = wasInitializing;
                }
                RemoveUntitled();
            }
            selectedItem = favorite;
            if (IsEditMode && mainPrintPrefVM != null)
            {
                mainPrintPrefVM.ToggleEditFavoritePrintSettingsEnabled(favorite, false);
            }
        }

        /// <summary>
        /// Whether the current settings are those of favorite.
        /// </summary>
        private bool IsMatching(JSONFavSetting favorite)
        {
            PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            if (settings == null)
            {
                return false;
            }
            foreach (KeyValuePair<string, PrinterSetting> item in settings.SettingsList)
            {
                if (!IsFavoriteFeature(item.Key, item.Value) || !IsRecalled(favorite, item.Key))
                {
                    continue;
                }
                string expected = FavoriteValue(favorite, item.Key);
                object current = item.Value.GetCurrentValue();
                if (expected != null && current != null && !string.Equals(expected, current.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Called after the user changed a print setting: in edit mode the selected favorite takes
        /// the change; otherwise a selection the settings no longer match gives way to untitled.
        /// </summary>
        public void ProcessFavoriteSetting()
        {
            if (_isApplying || isSaveFavoriteSettings || PrintSettingsManager.GetInstance().bFSIsActionDefault || selectedItem == null)
            {
                return;
            }
            PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            if (IsEditMode && IsEditable(selectedItem) && settings != null)
            {
                FSList = _undoRedoManager.Do(new UpdateSettingsCommand(FSList), FSList);
                OnPropertyChanged("IsUndoEnabled");
                AddAllFeatures(selectedItem, settings);
                if (_setFsImageAction != null)
                {
                    _setFsImageAction();
                }
                return;
            }
            if (selectedItem.DefaultFSID != UNTITLED_ID && !IsMatching(selectedItem))
            {
                setSelectedItemToUntitled();
            }
        }

        /// <summary>
        /// Selects the untitled entry, putting it first in the list when it is not there.
        /// </summary>
        public void setSelectedItemToUntitled()
        {
            JSONFavSetting untitled = FSList.FirstOrDefault(fs => fs.DefaultFSID == UNTITLED_ID);
            if (untitled == null)
            {
                untitled = new JSONFavSetting(UNTITLED_ID, UntitledString, false, "", false, "", new List<JSONFavSettingFeature>(),
                    false, false, false, false, false, false, false, true);
                FSList.Insert(0, untitled);
            }
            selectedItem = untitled;
        }

        private void RemoveUntitled()
        {
            JSONFavSetting untitled = FSList.FirstOrDefault(fs => fs.DefaultFSID == UNTITLED_ID);
            if (untitled != null)
            {
                FSList.Remove(untitled);
            }
        }

        /// <summary>
        /// Gives the selected favorite the preview taken in FsImage as its icon.
        /// </summary>
        public void ChangeFavSettingIcon()
        {
            if (FsImage != null && IsUserFavorite(selectedItem))
            {
                selectedItem.ImageData = Convert.ToBase64String(FsImage);
            }
        }

        #endregion Apply and follow the settings

        #region Edit

        /// <summary>
        /// Presets and the untitled entry cannot be changed; shared favorites by administrators only.
        /// </summary>
        private bool IsEditable(JSONFavSetting favorite)
        {
            return IsUserFavorite(favorite) && (!favorite.Sharing || IsAdmin);
        }

        /// <summary>
        /// Add and delete follow the free places (presets, shared and private maxima) and the selection.
        /// </summary>
        public void UpdateAddDeleteFSButton()
        {
            PrintSettingsManager manager = PrintSettingsManager.GetInstance();
            int shared = FSList.Count(fs => fs.Sharing && IsUserFavorite(fs));
            int privates = FSList.Count(fs => !fs.Sharing && IsUserFavorite(fs));
            IsAddFSEnabled = isEditFavSettingEnabled
                && (privates < manager.PRIVATE_FAVORITE_SETTINGS_MAX || (IsAdmin && shared < manager.SHARED_FAVORITE_SETTINGS_MAX));
            IsDeleteFSEnabled = isEditFavSettingEnabled && IsEditable(selectedItem);
        }

        /// <summary>
        /// A snapshot of the list for undo: copies of the favorites, so later edits do not reach it.
        /// </summary>
        private ObservableCollection<JSONFavSetting> Snapshot()
        {
            return new ObservableCollection<JSONFavSetting>(FSList.Select(fs => (JSONFavSetting)fs.Clone()));
        }

        /// <summary>
        /// Whether newName may replace oldName: not empty, not the untitled name, and no other
        /// favorite of the same kind (shared or private) has it. A new favorite (isNewEntry) is
        /// checked against all of them. With promptMessage the reason is shown.
        /// </summary>
        public bool CanEditName(string oldName, string newName, bool sharing, bool promptMessage, bool isNewEntry)
        {
            ILocalizedStringLookup lookup = ServiceLocator.Default.GetService<ILocalizedStringLookup>();
            string message = null;
            if (!isNewEntry && newName == oldName)
            {
                return true;
            }
            if (string.IsNullOrWhiteSpace(newName))
            {
                message = lookup.GetString("FS_UNTITLED_ERROR");
            }
            else if (newName == UntitledString)
            {
                message = lookup.GetString("FS_UNTITLED_ERROR");
            }
            else
            {
                bool skippedSelf = isNewEntry;
                foreach (JSONFavSetting fs in FSList)
                {
                    if (fs.Sharing != sharing || fs.DefaultFSID == UNTITLED_ID)
                    {
                        continue;
                    }
                    if (!skippedSelf && fs.DisplayName == oldName)
                    {
                        skippedSelf = true;
                        continue;
                    }
                    if (fs.DisplayName == newName)
                    {
                        message = lookup.GetString("DUPLICATE_ALERT") + "\n\n" + lookup.GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsName") + " : " + newName;
                        break;
                    }
                }
            }
            if (message == null)
            {
                return true;
            }
            if (promptMessage)
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(message, lookup.GetString("TITLE_INPUT_ERROR"));
                if (_focusSelectedTextBoxAction != null)
                {
                    _focusSelectedTextBoxAction();
                }
            }
            return false;
        }

        public void EditName(JSONFavSetting favorite, string newName)
        {
            FSList = _undoRedoManager.Do(new RenameFavoriteCommand(Snapshot()), FSList);
            OnPropertyChanged("IsUndoEnabled");
            favorite.DisplayName = newName;
        }

        public void EditComment(JSONFavSetting favorite, string newComment)
        {
            FSList = _undoRedoManager.Do(new EditFavoriteCommentCommand(Snapshot()), FSList);
            OnPropertyChanged("IsUndoEnabled");
            favorite.Comment = newComment;
        }

        /// <summary>
        /// Moves favorite to newIndex (drag and drop in the edit mode list).
        /// </summary>
        public void MoveFavorite(JSONFavSetting favorite, int newIndex)
        {
            int oldIndex = FSList.IndexOf(favorite);
            if (oldIndex < 0 || newIndex < 0 || newIndex >= FSList.Count || oldIndex == newIndex)
            {
                return;
            }
            FSList = _undoRedoManager.Do(new MoveFavoriteCommand(Snapshot()), FSList);
            OnPropertyChanged("IsUndoEnabled");
            FSList.Move(oldIndex, newIndex);
        }

        /// <summary>
        /// Deletes favorite; the selection goes back to the one before, or to untitled when the
        /// deleted one was applied.
        /// </summary>
        private void DeleteFavorite(JSONFavSetting favorite)
        {
            if (!IsEditable(favorite))
            {
                return;
            }
            JSONFavSetting previous = _previousSelectedItem;
            FSList = _undoRedoManager.Do(new DeleteFavoriteCommand(Snapshot()), FSList);
            OnPropertyChanged("IsUndoEnabled");
            FSList.Remove(favorite);
            CountTotals();
            if (previous != null && previous != favorite && FSList.Contains(previous))
            {
                selectedItem = previous;
            }
            else
            {
                setSelectedItemToUntitled();
            }
        }

        /// <summary>
        /// Takes the favorites as the edit window left them, as one step that can be undone.
        /// </summary>
        public void ReplaceFavoriteSettings(IEnumerable<JSONFavSetting> favorites)
        {
            string selectedId = selectedItem == null ? null : selectedItem.DefaultFSID;
            FSList = _undoRedoManager.Do(new UpdateSettingsCommand(FSList), FSList);
            OnPropertyChanged("IsUndoEnabled");
            JSONFavSetting untitled = FSList.FirstOrDefault(fs => fs.DefaultFSID == UNTITLED_ID);
            List<JSONFavSetting> list = favorites.ToList();
            if (untitled != null)
            {
                list.Insert(0, untitled);
            }
            FSList = new ObservableCollection<JSONFavSetting>(list);
            ReselectAfterChange(selectedId);
        }

        /// <summary>
        /// Undoes the last rename, comment, move, delete, settings change or edit.
        /// </summary>
        public void PerformUndo()
        {
            if (_undoRedoManager.UndoCount == 0)
            {
                return;
            }
            string selectedId = selectedItem == null ? null : selectedItem.DefaultFSID;
            FSList = _undoRedoManager.Undo(FSList);
            OnPropertyChanged("IsUndoEnabled");
            ReselectAfterChange(selectedId);
        }

        private void ReselectAfterChange(string selectedId)
        {
            CountTotals();
            JSONFavSetting selected = FSList.FirstOrDefault(fs => fs.DefaultFSID == selectedId);
            if (selected != null)
            {
                _selectedItem = null;
                selectedItem = selected;
            }
            else
            {
                setSelectedItemToUntitled();
            }
        }

        #endregion Edit
    }
}
