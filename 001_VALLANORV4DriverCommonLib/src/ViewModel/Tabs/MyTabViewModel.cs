/*
 * Backs a customizable settings tab whose features are split between a left and a right column
 * held in two observable collections. On load each column is rebuilt from a per-user property bag
 * list, or from defaults when none is saved. Each feature id and its mapped dependents are
 * collected into settingList, which is handed to PrintSettingsManager. Initial activation also
 * builds the static Panels dictionary from a flex panel layout chosen by the current series. In
 * edit mode the static AllControls collection holds the editable view models, and each change
 * pushes an UndoGroup snapshot onto UndoControls_List. SaveEditMyTab writes the column order back
 * to the same property bag keys that ReloadColumn reads.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;


namespace VALLANOR.V4DriverCommonLib.ViewModel.Tabs
{
    [Obfuscation(Exclude = true)]
    public class MyTabViewModel : TabViewModel
    {
        /// <summary>
        /// Layout state used by the two Set...View methods to skip work when the requested mode is
        /// already active.
        /// </summary>
        private enum ColumnViewMode
        {
            OneColumn,
            TwoColumn
        }

        #region Binding Props
        /// <summary>
        /// The edit entry view model found among the panel features during OnInitialActivation;
        /// stays null if no panel lists "EditMyTab".
        /// </summary>
        SettingViewModel _EditMyTabSettingVM;
        public SettingViewModel EditMyTabSettingVM
        {
            get
            {
                return _EditMyTabSettingVM;
            }

            set
            {
                _EditMyTabSettingVM = value;
                OnPropertyChanged("EditMyTabSettingVM");
            }
        }

        SettingViewModel _PreviewPane;
        public SettingViewModel PreviewPane
        {
            get { return _PreviewPane; }
            set 
            {
                _PreviewPane = value;
                OnPropertyChanged("PreviewPane");
            } 
        }

        #endregion //Binding Props

        #region IsReady

        bool _IsReady = false;
        /// <summary>
        /// Setting this to any value, true or false, also replaces PreviewPane with a new
        /// PreviewPaneViewModel and refetches the favorite settings.
        /// </summary>
        public override bool IsReady
        {
            get
            {
                return _IsReady;
            }
            set
            {
                
                    _IsReady = value;
                    OnPropertyChanged("IsReady");

                    // Each assignment raises PreviewPane's change notification, so bound views get
                    // a fresh pane every time IsReady is set.
                    PreviewPane = new PreviewPaneViewModel();

                    FavoriteSettings = PrintSettingsManager.FavoriteSettingsInstance();
                            
            }
        }

        /// <summary>
        /// Index 0 is the left column and index 1 the right; LeftColumnControls and
        /// RightColumnControls expose these same two collections.
        /// </summary>
        List<ObservableCollection<SettingViewModel>> _controls;
        #endregion //IsReady

        public MyTabViewModel(string tabName, string displayName)
            : base(tabName, displayName, false)
        {
            // Exactly two collections are created because every column index used in this class is
            // 0 or 1.
            _controls = new List<ObservableCollection<SettingViewModel>>();
            _controls.Add(new ObservableCollection<SettingViewModel>());
            _controls.Add(new ObservableCollection<SettingViewModel>());
            // _allControls is static, so constructing another instance replaces the collection
            // that every instance sees through AllControls.
            _allControls = new ObservableCollection<SettingViewModel>();
           
            // CurrentColumnViewMode starts at its default, OneColumn, so this call is not skipped
            // and sets the two-column grid positions.
            SetMyTabControlsTwoColumnView();
        }

        #region Xaml Binding Propertes

        int _MyTabLeftControlsColumn;
        public int MyTabLeftControlsColumn
        {
            get
            {
                return _MyTabLeftControlsColumn;
            }
            set
            {
                _MyTabLeftControlsColumn = value;
                OnPropertyChanged("MyTabLeftControlsColumn");
            }
        }

        int _MyTabLeftControlsColumnSpan;
        public int MyTabLeftControlsColumnSpan
        {
            get
            {
                return _MyTabLeftControlsColumnSpan;
            }
            set
            {
                _MyTabLeftControlsColumnSpan = value;
                OnPropertyChanged("MyTabLeftControlsColumnSpan");
            }
        }

        int _MyTabLeftControlsRow;
        public int MyTabLeftControlsRow
        {
            get
            {
                return _MyTabLeftControlsRow;
            }
            set
            {
                _MyTabLeftControlsRow = value;
                OnPropertyChanged("MyTabLeftControlsRow");
            }
        }

        int _MyTabLeftControlsRowSpan;
        public int MyTabLeftControlsRowSpan
        {
            get
            {
                return _MyTabLeftControlsRowSpan;
            }
            set
            {
                _MyTabLeftControlsRowSpan = value;
                OnPropertyChanged("MyTabLeftControlsRowSpan");
            }
        }

        int _MyTabRightControlsColumn;
        public int MyTabRightControlsColumn
        {
            get
            {
                return _MyTabRightControlsColumn;
            }
            set
            {
                _MyTabRightControlsColumn = value;
                OnPropertyChanged("MyTabRightControlsColumn");
            }
        }

        int _MyTabRightControlsColumnSpan;
        public int MyTabRightControlsColumnSpan
        {
            get
            {
                return _MyTabRightControlsColumnSpan;
            }
            set
            {
                _MyTabRightControlsColumnSpan = value;
                OnPropertyChanged("MyTabRightControlsColumnSpan");
            }
        }
        int _MyTabRightControlsRow;
        public int MyTabRightControlsRow
        {
            get
            {
                return _MyTabRightControlsRow;
            }
            set
            {
                _MyTabRightControlsRow = value;
                OnPropertyChanged("MyTabRightControlsRow");
            }
        }

        int _MyTabRightControlsRowSpan;
        public int MyTabRightControlsRowSpan
        {
            get
            {
                return _MyTabRightControlsRowSpan;
            }
            set
            {
                _MyTabRightControlsRowSpan = value;
                OnPropertyChanged("MyTabRightControlsRowSpan");
            }
        }

        bool _IsDisplayCenterBar;
        public Boolean IsDisplayCenterBar
        {
            get { return _IsDisplayCenterBar; }
            set
            {
                _IsDisplayCenterBar = value;
                OnPropertyChanged("IsDisplayCenterBar");
            }
        }


        /// <summary>
        /// Defaults to OneColumn, the enum's first member, before either Set...View method runs.
        /// </summary>
        private ColumnViewMode CurrentColumnViewMode;

        public void SetMyTabControlsOneColumnView()
        {
            // Returns early when the mode is unchanged, so the property change notifications are
            // not raised again.
            if (CurrentColumnViewMode.Equals(ColumnViewMode.OneColumn))
                return;

            // Both column groups span all three grid columns and are stacked, the left group in
            // row 0 and the right group in row 1.
            MyTabLeftControlsColumn = 0;
            MyTabLeftControlsColumnSpan = 3;
            MyTabLeftControlsRow = 0;
            MyTabLeftControlsRowSpan = 1;

            MyTabRightControlsColumn = 0;
            MyTabRightControlsColumnSpan = 3;
            MyTabRightControlsRow = 1;
            MyTabRightControlsRowSpan = 1;

            CurrentColumnViewMode = ColumnViewMode.OneColumn;
            IsDisplayCenterBar = false;
        }

        public void SetMyTabControlsTwoColumnView()
        {
            if (CurrentColumnViewMode.Equals(ColumnViewMode.TwoColumn))
                return;

            // The left group sits in grid column 0 and the right group in column 2, each spanning
            // two rows; column 1 between them holds the center bar that is shown below.
            MyTabLeftControlsColumn = 0;
            MyTabLeftControlsColumnSpan = 1;
            MyTabLeftControlsRow = 0;
            MyTabLeftControlsRowSpan = 2;

            MyTabRightControlsColumn = 2;
            MyTabRightControlsColumnSpan = 1;
            MyTabRightControlsRow = 0;
            MyTabRightControlsRowSpan = 2;


            CurrentColumnViewMode = ColumnViewMode.TwoColumn;
            IsDisplayCenterBar = true;
        }
        #endregion //Xaml Binding Properties
        
        #region OnInitialActivation

        /// <summary>
        /// Rebuilds the column controls first, which needs settingList to be non-null, and then
        /// builds Panels from the flex panel layout for the current series.
        /// </summary>
        public override void OnInitialActivation()
        {
            // Create the Dictionary of Lists from JSON
            PerformanceLogger.DebugLogPrintSettings("OnInitialActivation ", "START");
            // Delete buttons start hidden but enabled, and margins start visible, for bindings on
            // the tab.
            IsDeleteVisible = false;
            IsDeleteEnabled = true;
            IsMarginVisible = true;
            settingList = new List<string>();
            // Runs after settingList is assigned because ReloadColumn appends every loaded feature
            // id to it.
            ReloadControls();
            base.OnInitialActivation();

            PerformanceLogger.DebugLog("*Deserialize MyTabDefaultJSON", "START");            
            PerformanceLogger.DebugLog("*Deserialize MyTabDefaultJSON", "END");

            List<FlexPanelModel> flexPanelListPE = new List<FlexPanelModel>();

            #region FlexPanelLayout changes

            string _PropBagKeyFlexPanelLayout = "FlexPanelLayoutPE";
            // The parsed layout is cached as an object in the driver property bag, so the JSON is
            // parsed only when no cached dictionary is found.
            Dictionary<string, List<FlexPanelModel>> flexPanelLayoutPE = PrintHelper.GetInstance().GetDriverPropertyBagObject(_PropBagKeyFlexPanelLayout) as Dictionary<string, List<FlexPanelModel>>;

            if (flexPanelLayoutPE == null)
            {
                string FlexPanelLayoutJSON = PrintHelper.GetInstance().GetDriverPropertyBagStream(_PropBagKeyFlexPanelLayout);
                PerformanceLogger.DebugLog("*Deserialize FlexPanelLayoutJSON", "START");
                flexPanelLayoutPE = ServiceLocator.Default.GetService<IJSONParser>().Parse<Dictionary<string, List<FlexPanelModel>>>(FlexPanelLayoutJSON);

                PerformanceLogger.DebugLog("*Deserialize FlexPanelLayoutJSON", "END");
                // Stores the parsed dictionary under the same key so later activations take the
                // cached branch above.
                PrintHelper.GetInstance().SetDriverPropertyBagObject(_PropBagKeyFlexPanelLayout, flexPanelLayoutPE);
            }

            #endregion

            // Panels is static, so this replaces the panel map seen by every instance.
            Panels = new Dictionary<string, List<SettingViewModel>>();


            // A new list replaces the one filled by ReloadControls, so the instance already passed
            // to PrintSettingsManager.MyTabSettings is not the one filled by the panel loop below.
            settingList = new List<string>();
            if (flexPanelListPE != null)
            {
                // The Dictionary indexer throws KeyNotFoundException if the layout has no entry
                // for the current series.
                List<FlexPanelModel> flexPanelList = flexPanelLayoutPE[PrintHelper.GetInstance().CurrentSeries];
                flexPanelListPE.AddRange(flexPanelList);

                foreach (var panel in flexPanelListPE)
                {
                    // Collects the view models for one panel; features whose view model cannot be
                    // created are left out of both this list and settingList.
                    List<SettingViewModel> temPanelSetting = new List<SettingViewModel>();

                    // Don't want to create SettingViewModels for the Advanced Settings Panel
                    if (panel.Name == "AdvancedSettingsPanel")
                        continue;

                    foreach (var Control in panel.Features)
                    {
                        var vm = SettingViewModelFactory.GetInstance().CreateViewModel(Control);

                        if (vm != null)
                        {
                            // The edit entry gets a back-reference to this tab and this tab's
                            // open/close and go-to-all commands, and it reserves a 32-unit
                            // function area at the top right (32 plus a blank width of 0).
                            if (Control == "EditMyTab" && vm is EditMyTabSettingViewModel)
                            {
                                (vm as EditMyTabSettingViewModel).MainMyTabVM = this;
                                EditMyTabSettingVM = vm as EditMyTabSettingViewModel;
                                IsExistRightTopFunctionArea = true;

                                RightTopFunctionAreaRightBlankWidth = 0;
                                RightTopFunctionAreaWidth = 32d + RightTopFunctionAreaRightBlankWidth;
                                (EditMyTabSettingVM as EditMyTabSettingViewModel).isEditButtonEnabled = true;

                                (EditMyTabSettingVM as EditMyTabSettingViewModel).OpenCloseEditMyTabCommand = this.OpenCloseEditMyTabCommand;
                                (EditMyTabSettingVM as EditMyTabSettingViewModel).ShowAllTabCommand = this.GoToAllTabCommand;
                            }

                            // Only features with a view model are recorded, and each is followed
                            // in settingList by the dependent ids mapped to it, if any.
                            temPanelSetting.Add(vm);
                            settingList.Add(Control);


                            if (SettingViewModelFactory.Feature_DefaultMapping.ContainsKey(Control))
                            {
                                foreach (var dependent in SettingViewModelFactory.Feature_DefaultMapping[Control])
                                {
                                    settingList.Add(dependent);
                                }
                            }
                        }
                    }

                    // Dictionary.Add throws if two panels in the layout share a name, since Panels
                    // is keyed by panel name.
                    Panels.Add(panel.Name, temPanelSetting);
                }

            }
        }
        #endregion //OnInitialActivation

        #region Control Lists
        public ObservableCollection<SettingViewModel> LeftColumnControls
        {
            get { return _controls[0]; }
        }

        public ObservableCollection<SettingViewModel> RightColumnControls
        {
            get { return _controls[1]; }
        }

        /// <summary>
        /// Rebuilds the left column and then the right from their saved lists, then assigns
        /// settingList, with all ids collected while loading, to
        /// PrintSettingsManager.MyTabSettings.
        /// </summary>
        public void ReloadControls()
        {
            ReloadColumn(0, "MyTabSavedSettingsLeftColumn");
            ReloadColumn(1, "MyTabSavedSettingsRightColumn");

            // ReloadColumn only appends to settingList; it never clears it, so ids already in the
            // list stay in it.
            PrintSettingsManager.GetInstance().MyTabSettings = settingList;
        }

        #region Methods
        /// <summary>
        /// Clears one column and refills it either from the user's saved id list or, when nothing
        /// is saved, from EditMyTabViewModel's default list for that column's panel; a null default
        /// list leaves the column empty.
        /// </summary>
        private void ReloadColumn(int column, string propBag)
        {
            _controls[column].Clear();
            // A null result means no saved list exists for this column, which selects the defaults
            // branch.
            List<string> listSaved = PrintHelper.GetInstance().GetUserPropertyBagList(propBag, false, false);
            if (listSaved == null)
            {
                // need to add the default settings
                List<string> list = EditMyTabViewModel.GetDefault(EditMyTabViewModel.GetPanelName(column));
                if (list == null)
                    return;

                // c counts only view models that were actually created, so orders stay contiguous;
                // for saved ids A, X, B where X has no view model, A gets order 0 and B order 1.
                int c = 0;
                foreach (string setting in list)
                {
                    settingList.Add(setting);
                    if (SettingViewModelFactory.Feature_DefaultMapping.ContainsKey(setting))
                    {
                        foreach (var dependent in SettingViewModelFactory.Feature_DefaultMapping[setting])
                        {
                            settingList.Add(dependent);
                        }
                    }
                    // The column index is passed twice, once to choose the collection and once as
                    // the ColNumber stored on the view model.
                    if (AddViewModel(column, setting, c, column))
                        c++;
                }
            }
            else
            {
                int c = 0;
                foreach (string setting in listSaved)
                {
                    // Less than full load of settings, we are out of space
                    if (setting == "EMPTY")
                        return;
                    settingList.Add(setting);
                    if (SettingViewModelFactory.Feature_DefaultMapping.ContainsKey(setting))
                    {
                        foreach (var dependent in SettingViewModelFactory.Feature_DefaultMapping[setting])
                        {
                            settingList.Add(dependent);
                        }
                    }
                    if (AddViewModel(column, setting, c, column))
                        c++;
                }
            }
        }

        /// <summary>
        /// Adds the view model and then stamps its Order and ColNumber; indexing by Order works
        /// because the column was just cleared and Order equals the number of earlier successful
        /// adds.
        /// </summary>
        private bool AddViewModel(int column, string controlId, int Order, int Column)
        {
            if (AddViewModel(column, controlId))
            {
                _controls[column][Order].Order = Order;
                _controls[column][Order].ColNumber = Column;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the view model for an id and appends it to the given column; returns false when
        /// the factory gives null, and nothing is added then.
        /// </summary>
        private bool AddViewModel(int column, string controlId)
        {
            var vm = SettingViewModelFactory.GetInstance().CreateViewModel(controlId);
            if (vm != null)
            {
                // In drag-drop mode the item is marked as belonging to the tab and gets the shared
                // delete command; the placeholder feature also gets the current placeholder
                // height.
                vm.IsMyTabItem=IsDragDropMode;
                if (IsDragDropMode)
                {
                    vm.DeleteFromMyTabCommand = DeleteFeatureFromMyTabCommand;

                    if (controlId == DummyFeatureId)
                        (vm as DummyFeatureSettingViewModel).SettingViewHeight = DummyFeatureHeight;
                }
                _controls[column].Add(vm);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates an edit-mode view model at the given column and order, clears its DirtyFlag and
        /// subscribes Control_PropertyChanged, then adds it to AllControls only if no entry with
        /// the same ControlId is there; returns true only when it was added.
        /// </summary>
        private bool AddViewModelEditMode(string controlId, int Column, int Order)
        {
            var vm = SettingViewModelFactory.GetInstance().CreateViewModel(controlId);
            if (vm != null)
            {
                vm.IsMyTabItem = IsDragDropMode;
                vm.DeleteFromMyTabCommand = DeleteFeatureFromMyTabCommand;

                if (controlId == DummyFeatureId)
                    (vm as DummyFeatureSettingViewModel).SettingViewHeight = DummyFeatureHeight;


                vm.ColNumber = Column;
                vm.Order = Order;
                vm.DirtyFlag = false;
                vm.PropertyChanged += Control_PropertyChanged;

                // Duplicate ids are refused, so dropping a feature that is already on the tab
                // returns false and records no undo step.
                if (AllControls.Where(i => i.ControlId == controlId).Count() == 0)
                {
                    AllControls.Add(vm);                    
                    return true;
                }
            }
            return false;
        }
        #endregion
        #endregion

        #region Defaults

        /// <summary>
        /// List of Features in the MyTab
        /// </summary>
        public List<string> settingList { get; set; }

        /// <summary>
        /// Dictionary that consists of Panel names as Key and a List of SettingViewModels as the value.
        /// the Panel names are same as the keys used in FlexPanelDefaults.json.
        /// </summary>
        public static Dictionary<string, List<SettingViewModel>> Panels { get; set; }

        /// <summary>
        /// Resets the stored values for every id in settingList, calls Default on each view model
        /// in both columns, and then rebuilds both columns from the property bag.
        /// </summary>
        public override void LoadDefault()
        {
            PrintSettingsManager.GetInstance().LoadDefaults(settingList);

            foreach (var sVM in _controls[0])
            {
                sVM.Default();
            }

            foreach (var sVM in _controls[1])
            {
                sVM.Default();
            }

            ReloadControls();
        }
        #endregion //Defaults
       
        public ICommand AddToEditMyTabCommand
        {
            get
            {
                return new RelayCommand(o =>
                    {
                        
                    });
            }
        }

        #region Edit My Tab Settings
        #region Private Members
        private const string DummyFeatureId = "DummyFeature";
        /// <summary>
        /// Static, so all instances share one edit list; the constructor assigns a fresh collection
        /// to it.
        /// </summary>
        private static ObservableCollection<SettingViewModel> _allControls = null;
        private bool _isTabFaveEditMode = false;
        private bool _isDeleteVisible = false;
        private bool _isDeleteEnabled = false;
        private bool _isMarginVisible = false;
        private double _dummyFeatureHeight = 0.0;
        private SettingViewModel _dummyFeatureViewModel;
        private ICommand _deleteFromMyTab = null;
        private ICommand _undoEditMyTab = null;
        #endregion //Private Members
        #region Commands

        /// <summary>
        /// Snapshot of column and order for each control as they were after the latest recorded
        /// change; Control_PropertyChanged compares against it, so it must be created before edits
        /// arrive.
        /// </summary>
        private UndoGroup UndoControls;
        /// <summary>
        /// Undo stack of snapshots; the last entry holds the layout from before the most recent
        /// change, and its first entry acts as a baseline that is never restored.
        /// </summary>
        public List<UndoGroup> UndoControls_List;

        public PrintPreferenceWindowViewModel MainPrintPreferenceWindow { get; set; }

        public ICommand OpenCloseEditMyTabCommand { get; set; }

        public ICommand GoToAllTabCommand { get; set; }

        /// <summary>
        /// Contains a list of all available controls including those that are currently in the My Tab.
        /// </summary>
        public static ObservableCollection<SettingViewModel> AllControls
        {
            get { return _allControls; }
        }

        /// <summary>
        /// Property for Tab Fav Edit Mode
        /// </summary>
        public bool IsTabFaveEditMode
        {
            get
            {
                return _isTabFaveEditMode;
            }
            set
            {
                _isTabFaveEditMode = value;
                OnPropertyChanged("IsTabFaveEditMode");
            }
        }

        /// <summary>
        /// Property determines whether 'Delete' is available for use.
        /// </summary>
        public bool IsDeleteVisible
        {
            get
            {
                return _isDeleteVisible;
            }
            set
            {
                _isDeleteVisible = value;
                OnPropertyChanged("IsDeleteVisible");
            }
        }


        /// <summary>
        /// Property determines whether 'Delete' is available for use.
        /// </summary>
        public bool IsDeleteEnabled
        {
            get
            {
                return _isDeleteEnabled;
            }
            set
            {
                _isDeleteEnabled = value;
                OnPropertyChanged("IsDeleteEnabled");
            }
        }

        /// <summary>
        /// Visibility control for the Margins Settings Control
        /// </summary>
        public bool IsMarginVisible
        {
            get
            {
                return _isMarginVisible;
            }
            set
            {
                _isMarginVisible = value;
                OnPropertyChanged("IsMarginVisible");
            }
        }

      
        /// <summary>
        /// Set through SetGetPanelsHeightAction and invoked before auto placement so
        /// LeftPanelHeight and RightPanelHeight hold current values.
        /// </summary>
        private Action GetPanelsHeightAction;

        public double LeftPanelHeight { get; set; }


        public double RightPanelHeight { get; set; }

        /// <summary>
        /// Height of the Dummy Feature View
        /// </summary>
        public double DummyFeatureHeight
        {
            get
            {
                // A height of 0 counts as unset and falls back to 72, which is also
                // AddControlToMyTabCommand's default height.
                if (_dummyFeatureHeight == 0.0)
                {
                    _dummyFeatureHeight = 72d;
                }
                return _dummyFeatureHeight;
            }
            set
            {
                _dummyFeatureHeight = value;
                OnPropertyChanged("DummyFeatureHeight");
            }
        }

        public SettingViewModel DummyFeatureViewModel
        {
            get
            {
                if (_dummyFeatureViewModel == null)
                {
                    // Created once on first access; its ColNumber and Order tell
                    // DropControlToMyTab where a dragged feature should land.
                    _dummyFeatureViewModel = SettingViewModelFactory.GetInstance().CreateViewModel(DummyFeatureId);
                }
                return _dummyFeatureViewModel;
            }
        }
        #endregion //Commands
        public ICommand DeleteFeatureFromMyTabCommand
        {
            get
            {
                // Built lazily and cached, so every view model wired in drag-drop mode shares one
                // command instance.
                if (_deleteFromMyTab == null)
                {
                    _deleteFromMyTab = new RelayCommand(DeleteFromMyTabCommandExecute);
                }
                return _deleteFromMyTab;
            }
        }

        /// <summary>
        /// Undoes the Current edit mode
        /// </summary>
        public ICommand UndoEditMyTabCommand
        {
            get
            {
                if (_undoEditMyTab == null)
                {
                    // Can always execute; running it restores the previous layout snapshot.
                    _undoEditMyTab = new DelegateCommand((o)=>
                        {
                            return true;
                        }, 
                        (o) =>
                        {
                            ReloadPreviousControls();
                        });
                }
                return _undoEditMyTab;
            }
        }

        public void DeleteFromMyTabCommandExecute(object ControlId)
        {
            // The command parameter is expected to be a control id string; any other type becomes
            // null and RemoveControlId returns false.
            RemoveControlId(ControlId as string);
        }

        /// <summary>
        /// Removes a control from the edit list.
        /// </summary>
        public bool RemoveControlId(string ControlId)
        {
            // Gets a view model from the factory for the id and removes it from AllControls only
            // if AllControls contains that view model; returns false when the id is null or no
            // match is found.
            SettingViewModel svm = SettingViewModelFactory.GetInstance().CreateViewModel(ControlId);

            if (ControlId == null || !AllControls.Contains(svm))
                return false;

            // The removed item is marked as no longer on the tab before it leaves the edit list.
            svm.IsMyTabItem = false;
            AllControls.Remove(svm);

            return true;
        }

        public void SetEditButtonEnabled(Boolean EditButtonEnabled)
        {
            if (EditMyTabSettingVM != null)
                (EditMyTabSettingVM as EditMyTabSettingViewModel).isEditButtonEnabled = EditButtonEnabled;    //to enable/disable the Edit MyTab Button
        }

        public void AnimateEditMyTabButtons()
        {
            if (EditMyTabSettingVM != null)
            {
                (EditMyTabSettingVM as EditMyTabSettingViewModel).AnimateEditMyTabButtons();
            }
        }

        /// <summary>
        /// Reset EditMode Control Views
        /// <param name="saveAsPrevious">bool For restoring the previous state</param>
        /// </summary>
        public void ReloadEditMyTabControls(Boolean saveAsPrevious = false)
        {
            // Refills the shared edit list with the current left column followed by the right
            // column, subscribing each view model to Control_PropertyChanged.
            AllControls.Clear();

            foreach (SettingViewModel i in _controls[0])
            {
                i.PropertyChanged += Control_PropertyChanged;
                AllControls.Add(i);
            }

            foreach (SettingViewModel i in _controls[1])
            {
                i.PropertyChanged += Control_PropertyChanged;
                AllControls.Add(i);
            }

            // Saving as previous drops the undo history and pushes the existing snapshot, then
            // snapshots the current layout, so the stack restarts with a single baseline entry and
            // undo stays unavailable until a change is made.
            if (saveAsPrevious)
            {
                UndoControls_List = null;
                AddControlsToUndoList();
            }
        }



        /// <summary>
        /// Records an undo step when a control reports DirtyFlag true in drag-drop mode, either a
        /// deletion or a changed position compared with the current snapshot.
        /// </summary>
        private void Control_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsDragDropMode)
                return;

            SettingViewModel svm = sender as SettingViewModel;

            // Only a change to true matters, so clearing DirtyFlag below raises the event again
            // without recording a second step.
            if (e.PropertyName == "DirtyFlag" && svm.DirtyFlag == true)
            {
                // see if deletion occurred
                if (svm.Order == 99)
                {
                    if (RemoveControlId(svm.ControlId))
                    {
                        AddControlsToUndoList();
                        return;
                    }
                }
                else
                {
                    // Expects UndoControls to have been created already; SingleOrDefault throws if
                    // the snapshot holds the same id twice.
                    UndoInfo undodInfo = UndoControls.UndoList.SingleOrDefault(s => s.ControlID == svm.ControlId);

                    // A control not in the snapshot, or found at another column or order, counts
                    // as a real move; a control back at its recorded place is left dirty and
                    // nothing is recorded.
                    if (undodInfo == null || undodInfo.Column != svm.ColNumber || undodInfo.Order != svm.Order)
                    {
                        AddControlsToUndoList();
                        svm.DirtyFlag = false;
                    }
                }
            }
        }

        /// <summary>
        /// Creates new set of Undo controls
        /// </summary>
        public void CreateNewUndoControls(Boolean add)
        {
            // The add flag is kept on the group and later read by GoBackAndUndo.
            UndoControls = new UndoGroup(add);


            foreach (SettingViewModel i in _allControls)
            {
                // The placeholder feature is not part of the saved layout, so it is left out of
                // every snapshot.
                if (i.ControlId != DummyFeatureId)
                {
                    UndoInfo undoInfo = new UndoInfo(i.ControlId, i.ColNumber, i.Order);
                    UndoControls.UndoList.Add(undoInfo);
                }
            }
        }


        /// <summary>
        /// Pushes the current snapshot, which holds the layout from before the latest change, then
        /// enables both undo buttons if needed and takes a new snapshot of the layout as it is now.
        /// </summary>
        private void AddControlsToUndoList(Boolean Add = false)
        {
            if (UndoControls_List == null)
                UndoControls_List = new List<UndoGroup>();

            UndoControls_List.Add(UndoControls);

            // Requires EditMyTabSettingVM and MainPrintPreferenceWindow to be set; the second undo
            // button is updated only when the first was disabled.
            if ((EditMyTabSettingVM as EditMyTabSettingViewModel).isUndoButtonEnabled == false)
            {
                (EditMyTabSettingVM as EditMyTabSettingViewModel).isUndoButtonEnabled = true;
                MainPrintPreferenceWindow.AllTabVM.OpenCloseAccordionVM.isUndoButtonEnabled = true;
            }
            CreateNewUndoControls(Add);
        }


        /// <summary>
        ///  Reload Previous Column View for Edit My Tab
        /// </summary>
        /// <param name="col"></param>

        private void ReloadPreviousColumn(int col)
        {
            // Unmarks the column's current items, then rebuilds the column from the current
            // snapshot's entries for that column in list order.
            foreach (SettingViewModel i in _controls[col])
            {
                i.IsMyTabItem = false;
            }

            _controls[col].Clear();

            foreach (var row in UndoControls.UndoList)
            {
                if (row.Column == col)
                {
                    AddViewModel(col, row.ControlID);
                    _controls[col].Last<SettingViewModel>().Order = row.Order;
                    _controls[col].Last<SettingViewModel>().ColNumber = row.Column;
                }

            }
        }

        /// <summary>
        /// Needs more than one entry because the first is only a baseline; with two entries, undo
        /// restores the second, which holds the layout from before the single edit.
        /// </summary>
        public void ReloadPreviousControls()
        {
            if (UndoControls_List != null && UndoControls_List.Count > 1)
            {
                // The restored snapshot becomes UndoControls, so the next change compares against
                // and pushes this restored layout.
                UndoControls = UndoControls_List.Last<UndoGroup>();
                if (UndoControls != null)
                {
                    // Unmarks and clears every edit item, then re-creates each one from the
                    // snapshot with its recorded column and order.
                    foreach (SettingViewModel i in _allControls)
                    {
                        i.IsMyTabItem = false;
                    }
                    _allControls.Clear();

                    foreach (var row in UndoControls.UndoList)
                    {
                        AddViewModelEditMode(row.ControlID, row.Column, row.Order);
                    }
                    // Pops the entry just restored so that a repeated undo goes back one step
                    // further.
                    ResetPreviousUndoControls();
                }
            }
        }

        /// <summary>
        /// Resets Previous Undo Controls
        /// </summary>
        public void ResetPreviousUndoControls()
        {
            // Pops the last entry when more than one exists; example: a count of 3 becomes 2 and
            // undo stays enabled, while 2 becomes 1 and both undo buttons are disabled.
            if (UndoControls_List == null) return;
            int count = UndoControls_List.Count;

            if (count > 1)
                UndoControls_List.RemoveAt(--count);

            if (count <= 1)
            {
                // disable undo button until a change is made
                (EditMyTabSettingVM as EditMyTabSettingViewModel).isUndoButtonEnabled = false;
                MainPrintPreferenceWindow.AllTabVM.OpenCloseAccordionVM.isUndoButtonEnabled = false;
            }
        }

        /// <summary>
        /// Delegate for getting left and right panels heights
        /// </summary>
        /// <param name="action"></param>
        public void SetGetPanelsHeightAction(Action action)
        {
            GetPanelsHeightAction = action;
        }

        /// <summary>
        /// Add Control To Edit MyTab Command
        /// </summary>
        /// <param name="ControlId"></param>
        /// <param name="auto"></param>
        /// <param name="ControlHeight"></param>
        public void AddControlToMyTabCommand(string ControlId, Boolean auto = true, double ControlHeight = 72d)
        {
            // The placeholder feature sets its height and is recorded with an add flag of false;
            // any other id is recorded with true when placed automatically.
            Boolean AddToUndoList = true;

            if (ControlId == DummyFeatureId)
            {
                DummyFeatureHeight = ControlHeight;
                AddToUndoList = false;
            }

            // Counts of controls already in each column; a new control gets its column's count as
            // its order, which puts it at the end.
            var allControls = _allControls.Where(i => i.ColNumber == 0).Count();
            var rightControl = _allControls.Where(i => i.ColNumber == 1).Count();

            // Auto placement refreshes the panel heights and picks the shorter column, with ties
            // going left; example: left 3 items and 240 high, right 2 items and 180 high, so the
            // control goes to column 1 with order 2.
            if (auto) // Auto = false we are showing drag & drop
            {
                if (GetPanelsHeightAction != null)
                    GetPanelsHeightAction.Invoke();

                if (RightPanelHeight < LeftPanelHeight)
                {
                    AddViewModelEditMode(ControlId, 1, rightControl);
                }
                else
                {
                    AddViewModelEditMode(ControlId, 0, allControls);
                }

                AddControlsToUndoList(AddToUndoList);
            }
            else
            {
                // Non-auto placement always goes to the end of the left column and records no undo
                // step.
                AddViewModelEditMode(ControlId, 0, allControls); // For Drag drop mode , add control to left column
            }
        }

        /// <summary>
        /// Drag and drop control to MyTab
        /// </summary>
        /// <param name="ControlId"></param>
        public void DropControlToMyTab(string ControlId)
        {
            // Shows the wait cursor while the drop is processed.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            // The new control takes the placeholder's column and order, so it lands where the
            // placeholder was shown.
            Boolean ret = AddViewModelEditMode(ControlId, DummyFeatureViewModel.ColNumber, DummyFeatureViewModel.Order);

            AddControlPostReordering();

            // An undo step is recorded only when the control was really added, so a duplicate drop
            // records nothing.
            if (ret)
            {              
                AddControlsToUndoList();
            }
        }

        /// <summary>
        /// Renumbers each column from 0 in current order and removes any placeholder entries;
        /// example: left orders 0, 2, 5 become 0, 1, 2.
        /// </summary>
        private void AddControlPostReordering()
        {          
                int order = 0;
                // OrderBy buffers its source before yielding, so removing the placeholder from
                // _allControls inside this loop does not break the enumeration.
                foreach (SettingViewModel svm in _allControls.Where(i => i.ColNumber == 0).OrderBy(i => i.Order))
                {
                    if (svm.ControlId == DummyFeatureId) // workaround to ensure dummy feature is removed
                    {
                        _allControls.Remove(svm);
                    }
                    else
                    {
                        svm.Order = order++;
                    }
                }

                order = 0;

                foreach (SettingViewModel svm in _allControls.Where(i => i.ColNumber == 1).OrderBy(i => i.Order))
                {
                    if (svm.ControlId == DummyFeatureId) // workaround to ensure dummy feature is removed
                    {
                        _allControls.Remove(svm);
                    }
                    else
                    {
                        svm.Order = order++;
                    }
                }   
        }
        #endregion //Edit My Tab Settings

        #region Save Edit My tab
        /// <summary>
        /// Writes the edit list back as two ordered id lists, placeholder excluded, under the
        /// property bag keys that ReloadColumn reads on the next load.
        /// </summary>
        public void SaveEditMyTab()
        {
            List<string> savedSettings = new List<string>();

            //LEFT COLUMN
            foreach (var editsettingVM in AllControls.Where(ch => ch.ColNumber == 0 && ch.ControlId != DummyFeatureId).OrderBy(ch => ch.Order))
            {
                savedSettings.Add(editsettingVM.ControlId);
            }
            SaveMyTabColumnOrder(savedSettings, "MyTabSavedSettingsLeftColumn");
            // The same list is cleared and reused for the right column after the left column has
            // been written.
            savedSettings.Clear();
            
            //RIGHT COLUMN
            foreach (var editsettingVM in AllControls.Where(ch => ch.ColNumber == 1 && ch.ControlId != DummyFeatureId).OrderBy(ch => ch.Order))
            {
                savedSettings.Add(editsettingVM.ControlId);
            }
            SaveMyTabColumnOrder(savedSettings, "MyTabSavedSettingsRightColumn");           
        }

        public void SaveMyTabColumnOrder(List<string> savedSettings, string which) 
        {
            PrintHelper.GetInstance().SetUserPropertyBagList(which, savedSettings, false, false);
        }

        /// <summary>
        /// True when the current snapshot was created with the add flag, meaning the last recorded
        /// step was an addition and not a placeholder drop.
        /// </summary>
        public bool GoBackAndUndo()
        {
            return UndoControls != null && UndoControls.Add == true;
        }
        #endregion //Save Edit My tab
    }

    /// <summary>
    /// One control's recorded position: its id, column (0 left, 1 right) and order within the
    /// column.
    /// </summary>
    public class UndoInfo
    {
        public string ControlID { get; set; }
        public int Column { get; set; }
        public int Order { get; set; }

        public UndoInfo()
        {
            ControlID = ""; Column = 0; Order = 0;
        }

        public UndoInfo(string controlid,int column,int order)
        {
            ControlID = controlid;
            Column = column;
            Order = order;
        }
    }
    /// <summary>
    /// One undo snapshot: the positions of all non-placeholder controls plus the add flag given
    /// when it was created.
    /// </summary>
    public class UndoGroup
    {
        public List<UndoInfo> UndoList { get; set; }
        public Boolean Add { get; set; }
           

        public UndoGroup()
        {
            UndoList = new List<UndoInfo>();
            Add = false;
        }

        public UndoGroup(bool add)
        {
            UndoList = new List<UndoInfo>();            
            Add = add;            
        }

        public UndoGroup(List<UndoInfo> undoList, Boolean add)
        {
            UndoList = new List<UndoInfo>();
            Add = add;
        }
    }
}
