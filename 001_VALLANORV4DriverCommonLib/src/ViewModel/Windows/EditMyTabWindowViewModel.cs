/*
 * Backs the window where the user arranges the My Tab page. That page has two columns, left at
 * index 0 and right at index 1, loaded from saved keys. Beside them is a set of category lists,
 * built from the feature keywords of each SettingTabType. Commands add the selected category item
 * to a column, remove it, move it up or down, or switch it to the other column, and each updates
 * SideImagePath on the matching category item to show which column holds it. Save writes both
 * columns back under their keys. Default refills the columns from a JSON default table in the
 * driver property bag, which is cached as an object after its first parse.
 */
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class EditMyTabWindowViewModel : WindowViewModel
    {
        public EditMyTabWindowViewModel() : base(WINDOW_ID)
        {
            _printSettingsUI = PrintSettingsManager.GetInstance().UserControlSettings;
            _printHelper = PrintHelper.GetInstance();
            _settingLists = new List<MyTabColumnViewModel>();
            _viewModelFactory = SettingViewModelFactory.GetInstance();
            // Index 0 is the left column and index 1 the right. LeftColumnSettings,
            // RightColumnSettings, the saved-setting keys, GetPanelName and the SideImagePathList
            // lookups all use this same numbering.
            _myTabColumns = new List<MyTabColumnViewModel>();
            _myTabColumns.Add(new MyTabColumnViewModel("Left"));
            _myTabColumns.Add(new MyTabColumnViewModel("Right"));
                      
            // Loads both columns first and only then builds the category lists, because building a
            // category reads the columns to set each item's side image.
            LoadEditMyTabSettings();

            // Selects the first category; if no category gained any setting, _settingLists is
            // empty and this indexer throws ArgumentOutOfRangeException.
            SelectedSettingList = _settingLists[0];

            SettingListText = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("EditMyTab_SettingItemList");
            EditMyTabText = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("EditMyTab_Title");
            MyTabText = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_MY_TAB");
            AddLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ADD");
            ToTheLeftLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_MY_TAB_TO_LEFT");
            ToTheRightLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_MY_TAB_TO_RIGHT");
            UpLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_MY_TAB_TO_UP");
            DownLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_MY_TAB_TO_DOWN");
            LeftSideLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_MY_TAB_LEFT");
            RightSideLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_MY_TAB_RIGHT");
            LeftRightLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_MY_TAB_LEFT_RIGHT");
            RemoveLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_MY_TAB_REMOVE");
        }

        public const string WINDOW_ID = "EDIT_MY_TAB_WINDOW";
        /// <summary>
        /// Keys under which the left and right column contents are loaded in LoadEditMyTabSettings
        /// and written in Save.
        /// </summary>
        public const string MY_TAB_SAVED_SETTINGS_LEFT_COLUMN = "MyTabSavedSettingsLeftColumn";
        public const string MY_TAB_SAVED_SETTINGS_RIGHT_COLUMN = "MyTabSavedSettingsRightColumn";
        public string SettingListText { get; set; }
        public string EditMyTabText { get; set; }
        public string MyTabText { get; set; }
        public string AddLabel { get; set; }
        public string ToTheLeftLabel { get; set; }
        public string ToTheRightLabel { get; set; }
        public string UpLabel { get; set; }
        public string DownLabel { get; set; }
        public string LeftSideLabel { get; set; }
        public string RightSideLabel { get; set; }
        public string LeftRightLabel { get; set; }
        public string RemoveLabel { get; set; }
        /// <summary>
        /// Feature keys that have UI settings; fillViewModelLists offers only features found among
        /// these keys.
        /// </summary>
        private Dictionary<String, UISetting> _printSettingsUI;
        private PrintHelper _printHelper;
        private SettingViewModelFactory _viewModelFactory;

        private DelegateCommand _addSettingToMyTab;
        private DelegateCommand _removeSettingFromMyTab;
        private DelegateCommand _moveSettingUp;
        private DelegateCommand _moveSettingDown;
        private DelegateCommand _switchSetting;

        /// <summary>
        /// Category lists that act as the source of settings, one MyTabColumnViewModel per
        /// SettingTabType group that ended up with at least one setting.
        /// </summary>
        private List<MyTabColumnViewModel> _settingLists;
        private MyTabColumnViewModel _selectedSettingList;
        private List<MyTabColumnViewModel> _myTabColumns;
        /// <summary>
        /// Backing field for SelectedMyTabSetting; the setter keeps it in step with the owning
        /// column's CurrentlySelectedSetting.
        /// </summary>
        private MyTabColumnSettingItem _selectedMyTabSetting;

        #region SubViewModels
        /// <summary>
        /// Created on first read, then reused, and always executable. The command parameter carries
        /// the target column as text: "0" adds to the left column and "1" to the right. A null
        /// parameter becomes an empty string, which int.Parse rejects with a FormatException. A
        /// value other than 0 or 1 does not name one of the two columns.
        /// </summary>
        public ICommand AddSettingToMyTabCommand
        {
            get
            {
                if (this._addSettingToMyTab == null)
                {
                    this._addSettingToMyTab = new DelegateCommand((o) => true, 
                        (o) => 
                        {
                            string str = o != null ? o.ToString() : null;
                            if (str == null)
                            {
                                str = "";
                            }
                            int column = int.Parse(str);
                            AddSettingToMyTabExecute(column);
                        }
                    );
                }
                return this._addSettingToMyTab;
            }
        }

        /// <summary>
        /// Created lazily like the other commands, always executable, and ignores its parameter; it
        /// acts on SelectedMyTabSetting.
        /// </summary>
        public ICommand RemoveSettingFromMyTabCommand
        {
            get
            {
                if (this._removeSettingFromMyTab == null)
                {
                    this._removeSettingFromMyTab = new DelegateCommand((o) => true,
                        (o) =>
                        {
                            RemoveSettingFromMyTabExecute();
                        }
                    );
                }
                return this._removeSettingFromMyTab;
            }

        }

        /// <summary>
        /// Lazily created and always executable; moves SelectedMyTabSetting up within its own
        /// column.
        /// </summary>
        public ICommand MoveSettingUpCommand
        {
            get
            {
                if (this._moveSettingUp == null)
                {
                    this._moveSettingUp = new DelegateCommand((o) => true,
                        (o) =>
                        {
                            MoveSettingUpExecute();
                        }
                    );
                }
                return this._moveSettingUp;
            }
        }

        /// <summary>
        /// Lazily created and always executable; moves SelectedMyTabSetting down within its own
        /// column.
        /// </summary>
        public ICommand MoveSettingDownCommand
        {
            get
            {
                if (this._moveSettingDown == null)
                {
                    this._moveSettingDown = new DelegateCommand((o) => true,
                        (o) =>
                        {
                            MoveSettingDownExecute();
                        }
                    );
                }
                return this._moveSettingDown;
            }
        }

        /// <summary>
        /// Lazily created and always executable; moves SelectedMyTabSetting to the opposite column.
        /// </summary>
        public ICommand SwitchSettingCommand
        {
            get
            {
                if (this._switchSetting == null)
                {
                    this._switchSetting = new DelegateCommand((o) => true,
                        (o) =>
                        {
                            SwitchSettingExecute();
                        }
                    );
                }
                return this._switchSetting;
            }
        }

        public MyTabColumnSettingItem SelectedMyTabSetting
        {
            get
            {
                return this._selectedMyTabSetting;
            }
            // The field is first set to null and announced, then set to the new item and announced
            // again, so listeners see two changes even when the same item is assigned again.
            set
            {
                this._selectedMyTabSetting = null;
                OnPropertyChanged("SelectedMyTabSetting");
                if (value != null)
                {
                    // Makes this item the owning column's CurrentlySelectedSetting, because
                    // RemoveCurrentlySelected, MoveSettingUp and MoveSettingDown are called on
                    // that column; a null value leaves the column's selection as it was.
                    value.Parent.CurrentlySelectedSetting = value;
                }
                this._selectedMyTabSetting = value;
                OnPropertyChanged("SelectedMyTabSetting");
            }
        }

        public MyTabColumnViewModel LeftColumnSettings
        {
            get
            {
                return this._myTabColumns[0];
            }
        }

        public MyTabColumnViewModel RightColumnSettings
        {
            get
            {
                return this._myTabColumns[1];
            }
        }        

        public MyTabColumnViewModel SelectedSettingList
        {
            get { return this._selectedSettingList; }
            set
            {
                this._selectedSettingList = value;
                OnPropertyChanged("SelectedSettingList");
            }
        }

        public List<MyTabColumnViewModel> SettingLists
        {
            get { return this._settingLists; }
            set
            {
                this._settingLists = value;
                OnPropertyChanged("SettingLists");
            }
        }

        #endregion SubViewModels
        /// <summary>
        /// Builds one category list for a SettingTabType and appends it to _settingLists. It
        /// returns early if a category with the same display name already exists, so two types with
        /// equal localized names yield only one list. A feature is offered only if it has a UI
        /// setting and the factory yields a view model with a non-empty DisplayName. Each added
        /// item takes the side image of a column that already holds an item with the same text. A
        /// category left with no settings is dropped.
        /// </summary>
        private void fillViewModelLists(SettingTabType type, string displayName)
        {
            foreach (var mtc in _settingLists)
            {
                if (mtc.DisplayName.CompareTo(displayName) == 0)
                {
                    return;
                }
            }

            var cvm = new MyTabColumnViewModel(displayName);

            foreach (string feature in KW.FEATURES.GetSettings(type))
            {
                if (_printSettingsUI.Keys.Contains(feature))
                {
                    SettingViewModel vm = _viewModelFactory.CreateViewModel(feature);
                    if (vm != null && !String.IsNullOrEmpty(vm.DisplayName))
                    {
                        vm.SettingTab = KW.FEATURES.GetSettingTabType(feature);
                        MyTabColumnSettingItem mtcsi = cvm.AddSetting(vm);
                        if (mtcsi != null)
                        {
                            foreach (var item in this._myTabColumns[0].Settings)
                            {
                                // This match compares ToString of the items, whereas the command
                                // handlers and Default match on ViewModel.ControlId.
                                if (item.ToString().Equals(mtcsi.ToString()))
                                {
                                    mtcsi.SideImagePath = mtcsi.SideImagePathList[0];
                                    break;
                                }
                            }
                            // This check runs after the left one and overwrites its result, so an
                            // item found in both columns shows the right column's image.
                            foreach (var item in this._myTabColumns[1].Settings)
                            {
                                if (item.ToString().Equals(mtcsi.ToString()))
                                {
                                    mtcsi.SideImagePath = mtcsi.SideImagePathList[1];
                                    break;
                                }
                            }

                        }
                    }
                }
            }

            //we don't want to add the category if it contains no settings
            if (cvm.Settings.Count > 0)
            {
                this._settingLists.Add(cvm);
            }
        }

        /// <summary>
        /// The fixed order BASIC, LAYOUT, FINISHING, COVERMODE, STAMP, QUALITY, OTHER becomes the
        /// order of SettingLists, so the constructor's first selection is the earliest of these
        /// that has settings.
        /// </summary>
        private void LoadEditMyTabSettings()
        {
            this._myTabColumns[0].Load(MY_TAB_SAVED_SETTINGS_LEFT_COLUMN, 0);
            this._myTabColumns[1].Load(MY_TAB_SAVED_SETTINGS_RIGHT_COLUMN, 1);

            var localizedStringLookup = ServiceLocator.Default.GetService<ILocalizedStringLookup>();

            fillViewModelLists(SettingTabType.BASIC, localizedStringLookup.GetString("LABEL_BASIC"));
            fillViewModelLists(SettingTabType.LAYOUT, localizedStringLookup.GetString("LABEL_LAYOUT"));
            fillViewModelLists(SettingTabType.FINISHING, localizedStringLookup.GetString("LABEL_FINISHING"));
            fillViewModelLists(SettingTabType.COVERMODE, localizedStringLookup.GetString("LABEL_COVER_MODE"));
            fillViewModelLists(SettingTabType.STAMP, localizedStringLookup.GetString("LABEL_STAMP"));
            fillViewModelLists(SettingTabType.QUALITY, localizedStringLookup.GetString("LABEL_IMAGE_QUALITY"));
            fillViewModelLists(SettingTabType.OTHER, localizedStringLookup.GetString("LABEL_OTHER"));           
        }


        /// <summary>
        /// Adds the category item selected in SelectedSettingList to the given column. It does
        /// nothing when no item is selected, when the item has no view model, or when either column
        /// already holds a setting with the same ControlId, so a setting appears in at most one
        /// column. Otherwise it gives the item that column's side image and calls
        /// MoveCurrentlySelectedSettingDown on the category list. It then adds the view model to
        /// the column and selects the new column item if one was returned.
        /// </summary>
        private void AddSettingToMyTabExecute(int column)
        {
            if (SelectedSettingList.CurrentlySelectedSetting == null)
            {
                return;
            }
            SettingViewModel viewModel = SelectedSettingList.CurrentlySelectedSetting.ViewModel;

            if (viewModel == null)
            {
                return;
            }

            if (_myTabColumns[0].HasSetting(viewModel.ControlId) || _myTabColumns[1].HasSetting(viewModel.ControlId))
            {
                return;
            }

            SelectedSettingList.CurrentlySelectedSetting.SideImagePath = SelectedSettingList.CurrentlySelectedSetting.SideImagePathList[column];

            SelectedSettingList.MoveCurrentlySelectedSettingDown();

            MyTabColumnSettingItem newSetting = _myTabColumns[column].AddSetting(viewModel);

            if (newSetting != null)
            {
                SelectedMyTabSetting = newSetting;
            }           
        }

        /// <summary>
        /// Clears the side image of the matching category item, matched by ControlId, and then
        /// removes the selected item from its column. The break leaves only the inner loop, so
        /// every category is still searched. The new selection is whatever the column's
        /// RemoveCurrentlySelected returns.
        /// </summary>
        private void RemoveSettingFromMyTabExecute()
        {
            if (SelectedMyTabSetting != null)
            {
                foreach (MyTabColumnViewModel mtcvm in _settingLists)
                {
                    foreach (MyTabColumnSettingItem item in mtcvm.Settings)
                    {
                        if (item.ViewModel.ControlId.Equals(SelectedMyTabSetting.ViewModel.ControlId))
                        {
                            item.SideImagePath = "";
                            break;
                        }
                    }
                }

                // Relies on the SelectedMyTabSetting setter having made this item its parent
                // column's CurrentlySelectedSetting.
                SelectedMyTabSetting = SelectedMyTabSetting.Parent.RemoveCurrentlySelected();                                
            }
        }

        /// <summary>
        /// Replaces the selection with the item that the owning column's MoveSettingUp returns.
        /// </summary>
        private void MoveSettingUpExecute()
        {
            if (SelectedMyTabSetting != null)
            {
                SelectedMyTabSetting = SelectedMyTabSetting.Parent.MoveSettingUp();
            }
        }

        /// <summary>
        /// Moves the selected setting to the opposite column. The parent and view model are read
        /// before the removal because the selected item leaves its column next. The search breaks
        /// only its inner loop, so if several categories match, the last match found is the one
        /// updated. Any parent that is not the left column, compared by reference, is treated as
        /// the right one, and the setting goes to the left.
        /// </summary>
        private void SwitchSettingExecute()
        {
            if (SelectedMyTabSetting != null)
            {
                MyTabColumnViewModel parent = SelectedMyTabSetting.Parent;
                SettingViewModel viewModel = SelectedMyTabSetting.ViewModel;

                MyTabColumnSettingItem setting = null;
                foreach (MyTabColumnViewModel mtcvm in _settingLists)
                {
                    foreach (MyTabColumnSettingItem item in mtcvm.Settings)
                    {
                        if (item.ViewModel.ControlId.Equals(SelectedMyTabSetting.ViewModel.ControlId))
                        {
                            setting = item;
                            break;
                        }
                    }
                }

                // The value RemoveCurrentlySelected returns is not used; the selection is replaced
                // by the item added to the other column.
                SelectedMyTabSetting.Parent.RemoveCurrentlySelected();

                if (parent == this.LeftColumnSettings) // Switch to right
                {
                    if (setting != null)
                    {
                        setting.SideImagePath = setting.SideImagePathList[1]; // set cross mark under switch button
                    }
                    this.SelectedMyTabSetting = this.RightColumnSettings.AddSetting(viewModel);
                }
                else // Switch to left
                {
                    if (setting != null)
                    {
                        setting.SideImagePath = setting.SideImagePathList[0]; // set cross mark under switch button
                    }
                    this.SelectedMyTabSetting = this.LeftColumnSettings.AddSetting(viewModel);
                }                
            }
        }

        /// <summary>
        /// Replaces the selection with the item that the owning column's MoveSettingDown returns.
        /// </summary>
        private void MoveSettingDownExecute()
        {
            if (SelectedMyTabSetting != null)
            {
                SelectedMyTabSetting = SelectedMyTabSetting.Parent.MoveSettingDown();
            }
        }

        /// <summary>
        /// Writes both columns under their saved-setting keys and closes. Category side images are
        /// not written, since the constructor derives them from the columns on the next load.
        /// </summary>
        public override void Save()
        {
            _myTabColumns[0].Save(MY_TAB_SAVED_SETTINGS_LEFT_COLUMN);
            _myTabColumns[1].Save(MY_TAB_SAVED_SETTINGS_RIGHT_COLUMN);
            this.Close();
        }

        /// <summary>
        /// Resets both columns to the defaults for the current series, then recomputes every
        /// category item's side image. For i = 0 the left column is refilled from panel
        /// "MyTabLeftPanel"; for i = 1 the right column is refilled from "MyTabRightPanel". Each
        /// category item is cleared, then matched by ControlId against the left column and then the
        /// right, so a right-column match overrides a left one. The window stays open and nothing
        /// is written until Save.
        /// </summary>
        public override void Default()
        {            
            Dictionary<String, UISetting> _printSettingsUI = PrintSettingsManager.GetInstance().UserControlSettings;

            for (int i = 0; i < 2; i++)
            {
                // Clearing first makes the defaults replace the column contents instead of being
                // appended to them.
                _myTabColumns[i].Settings.Clear();
                List<string> features = GetDefault(GetPanelName(i));

                foreach (string feature in features)
                {                    
                    _myTabColumns[i].AddSetting(SettingViewModelFactory.GetInstance().CreateViewModel(feature));
                }
            }

            foreach (var SettingItem in SettingLists)
            {                
                foreach (var item in SettingItem.Settings)
                {
                    item.SideImagePath = "";
                    foreach (var setting in this._myTabColumns[0].Settings)
                    {
                        if (setting.ViewModel.ControlId.Equals(item.ViewModel.ControlId))
                        {
                            item.SideImagePath = item.SideImagePathList[0];
                            break;
                        }
                    }
                    foreach (var setting in this._myTabColumns[1].Settings)
                    {
                        if (setting.ViewModel.ControlId.Equals(item.ViewModel.ControlId))
                        {
                            item.SideImagePath = item.SideImagePathList[1];
                            break;
                        }
                    }
                }
            }
        }

        #region Public Static Variables

        /// <summary>
        /// Returns the default feature list for one panel of the current series. It returns an
        /// empty list when the series entry is null or has no panel of that name. The parsed table
        /// is cached in the driver property bag as an object. Because of the as cast, the JSON
        /// stream is read and parsed again whenever that object is absent or of another type.
        /// </summary>
        public static List<String> GetDefault(String panelName)
        {
            List<String> panelSetting = new List<String>();
            // We grab the default setting from MyTabDefaultPE.

            // Attempt to fetch the cached lookup from PrintHelper, if it fails, we will create the lookup _SavedFeatures.
            Dictionary<string, List<FlexPanelModel>> _SavedFeatures = PrintHelper.GetInstance().GetDriverPropertyBagObject("MyTabDefaultPE") as Dictionary<string, List<FlexPanelModel>>;
            if (_SavedFeatures == null)
            {
                // Get the json object from the driver property bag.
                string json = PrintHelper.GetInstance().GetDriverPropertyBagStream("MyTabDefaultPE");

                PerformanceLogger.DebugLog("*Deserialize MyTabDefaultPE", "START");
                // Deserialize the json object.
                _SavedFeatures = ServiceLocator.Default.GetService<IJSONParser>().Parse<Dictionary<string, List<FlexPanelModel>>>(json);
                PerformanceLogger.DebugLog("*Deserialize MyTabDefaultPE", "END");
                // Stores the parsed dictionary so later calls, such as the one for the second
                // column in Default, skip the parse.
                PrintHelper.GetInstance().SetDriverPropertyBagObject("MyTabDefaultPE", _SavedFeatures);
            }
           
            // Get the default setting for the machine type.
            List<FlexPanelModel> serializedFeatures = _SavedFeatures[PrintHelper.GetInstance().CurrentSeries];            
            
            if (serializedFeatures != null)
            {
                // Find the requested setting by panel name from the current machine type.
                FlexPanelModel savedFeatures = serializedFeatures.Where(p => p.Name == panelName).FirstOrDefault<FlexPanelModel>();
                if(savedFeatures != null)
                {
                    panelSetting = savedFeatures.Features;
                }                
            }
            
            return panelSetting;
        }

        /// <summary>
        /// Gets the panel name corresponding to the given column                
        /// </summary>
        public static String GetPanelName(int column)
        {
            string panelName = "";
            Dictionary<int, string> panelNames = new Dictionary<int, string> {
                {0, "MyTabLeftPanel"},
                {1, "MyTabRightPanel"},
            };
            // For a column other than 0 or 1, TryGetValue sets panelName to null, so the method
            // returns null rather than the empty string it started with.
            panelNames.TryGetValue(column, out panelName);
            return panelName;
        }

        #endregion Public Static Variables
    }
}
