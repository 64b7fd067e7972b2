/*
 * Backs the print preferences window: it builds tab view models from a list of display tabs, wires
 * their edit, navigation and undo commands, and exposes window state to bindings. Loading runs in
 * stages: the constructor creates the tabs, the PrinterSettingsLoaded event marks them ready and
 * activates the first one, and ActivateRemainingControls later activates the second tab and calls
 * back into the view. Saving writes each tab's layout and the favorite settings into queue and
 * user property bags, then passes this instance to PrinterExtensionContextManager. Edit mode for
 * My Tab and All Tab is switched through Action delegates the view supplies. Most state lives in
 * the PrintHelper and PrintSettingsManager singletons, so every instance must be cleaned up to
 * detach from the shared event.
 */
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// Window view model shared by both constructors; the view also pushes size changes into it and
    /// supplies edit-mode callbacks.
    /// </summary>
    public class PrintPreferenceWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// Passed to the base WindowViewModel by both constructors to identify this window.
        /// </summary>
        public const string WINDOW_ID = "PRINT_PREFERENCE_WINDOW";

        /// <summary>
        /// Matched against DisplayTab.TabName when tabs are created and against TabID when a tab is
        /// looked up later; it equals the class name of MyTabViewModel.
        /// </summary>
        private const string MYTAB_ID = "MyTabViewModel";
        /// <summary>
        /// Matched the same way as MYTAB_ID; it equals the class name of
        /// AdvancedSettingTabViewModel and picks the tab that Default restores.
        /// </summary>
        private const string ALLTAB_ID = "AdvancedSettingTabViewModel";

        #region Properities
        
        /// <summary>
        /// Backing field for TabViewModels; replaced as a whole collection on each
        /// LoadTabViewModels call.
        /// </summary>
        private ObservableCollection<Tabs.TabViewModel> _tabViewModels;
        /// <summary>
        /// Filled by LoadPanels, keyed by panel name; each list holds the setting view models the
        /// factory could create for that panel.
        /// </summary>
        public Dictionary<string, List<SettingViewModel>> Panels {get; set;}
        /// <summary>
        /// Null until the PrinterSettingsLoaded handler fetches the shared favorite settings
        /// instance.
        /// </summary>
        public FavoriteSettingViewModel FavoriteSettings { get; set; }
        public string PrinterName { get; set; }
        public string ButtonQPBEditorName { get; set; }
        /// <summary>
        /// Backing field for LogMessage; UpdateLogMessage reads it directly to decide which message
        /// area to show.
        /// </summary>
        public string _LogMessage;
        /// <summary>
        /// At most one of these two flags is true at a time; UpdateLogMessage picks between them by
        /// window width.
        /// </summary>
        private bool _LogMessageMinIsVisible;
        private bool _LogMessageIsVisible;

        private TabViewModel _selectedTabViewModel;
        private bool _isValidating;
        /// <summary>
        /// False while the first tab is being built and true once ActivateRemainingControls has
        /// run.
        /// </summary>
        private bool _IsFullyLoaded;
        /// <summary>
        /// Set true by Save and false by SavePrintTicketOnly just before each calls
        /// PrinterExtensionContextManager.Save(this), and read through IsCloseWindow.
        /// </summary>
        private bool _isCloseWindow = false;

        /// <summary>
        /// Set by LoadTabViewModels only when a My Tab entry is present; stays null otherwise,
        /// which is why every use is null-checked.
        /// </summary>
        private MyTabViewModel MyTabVM;
        /// <summary>
        /// Set by LoadTabViewModels only when an All Tab entry is present; null otherwise.
        /// </summary>
        public AdvancedSettingTabViewModel AllTabVM;
        private bool _IsDragDropMode;
        private bool _IsDisablePEButtons;
        private bool _TabViewMasksEnabled;

        /// <summary>
        /// Bound to executePointAndPrintDefault by both constructors.
        /// </summary>
        public ICommand PointAndPrintDefaultCommand { get; set; }
        
        /// <summary>
        /// Recomputed on every read from PrinterName and raises no change notification, so bindings
        /// see only the value at the time they read it.
        /// </summary>
        public bool isUserAdmin
        {
            get { return PrinterConfigurationUtils.IsUserAdmin(PrinterName); }
        }


        /// <summary>
        /// Collapsed when the helper reports a PS or XPS driver, Visible in every other case; it
        /// raises no change notification.
        /// </summary>
        public Visibility IsNotPSOrBaseline
        {
            get {
                // The helper flags are read on each get, so the result follows the current driver
                // mode.
                if (PrintHelper.GetInstance().IsPS || PrintHelper.GetInstance().IsXPS)//NERHQ_DC-1246,NERHQ_DC-1261
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// The setter silently keeps the old tab unless all its checks pass, so a binding may show
        /// a tab the view model did not accept.
        /// </summary>
        public TabViewModel SelectedTabViewModel
        {
            get { return _selectedTabViewModel; }
            set
            {
                // Reassigning the current tab does nothing, so OnActivate runs only on a real
                // change.
                if (_selectedTabViewModel != value)
                {
                    //make sure selectedPanel already waiting after initiation
                    if (value.IsReady)//to avoid switching while preview pane loaded
                    {
                        // Leaving a tab that has validation errors is refused; with no current tab
                        // the switch is always allowed.
                        if (_selectedTabViewModel == null || !_selectedTabViewModel.HasValidationErrors)
                        {
                            _selectedTabViewModel = value;
                            // Activation comes before the change notification so the new tab is
                            // built by the time the view reacts.
                            _selectedTabViewModel.OnActivate();
                            OnPropertyChanged("SelectedTabViewModel");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The setter raises a notification so the tab strip rebinds when LoadTabViewModels swaps
        /// in a new collection.
        /// </summary>
        public ObservableCollection<Tabs.TabViewModel> TabViewModels
        {
            get { return _tabViewModels; }
            set
            {
                _tabViewModels = value;
                OnPropertyChanged("TabViewModels");
            }
        }

        #endregion
       
        #region custom control

        /// <summary>
        /// Takes the tab list from the caller; unlike the parameterless constructor it does not set
        /// the editor button label or the model-selection message.
        /// </summary>
        public PrintPreferenceWindowViewModel(List<DisplayTab> tabs) : base(WINDOW_ID)
        {
            // Tabs are created before the event subscription so the handler always has a
            // collection to walk.
            LoadTabViewModels(tabs);

            // The event belongs to a singleton, so it keeps this instance reachable until Cleanup
            // removes the handler.
            PrintSettingsManager.GetInstance().PrinterSettingsLoaded += PrintPreferenceWindowViewModel_PrinterSettingsLoaded;
            
            //add default command logic as initialized.
            PointAndPrintDefaultCommand = new DelegateCommand(executePointAndPrintDefault);
        }

        /// <summary>
        /// Saves the print ticket, then stores in the queue property bag "PnPServerDefaults" a JSON
        /// map of each setting whose current value differs from its default, plus the user
        /// language. For example, a Feature whose default is "psk:Portrait" and whose current value
        /// is "psk:Landscape" goes into the map with the Landscape value; if both were Portrait it
        /// would be skipped.
        /// </summary>
        private void executePointAndPrintDefault(object param)
        {
            //NERHQ_DC-2449 Block Asap Send Job call when click this button. This flag will be cleared in DriverBase
            if (PrintHelper.GetInstance().IsPTWriteOngoing)
                return;
            // The flag is raised before the save and is not cleared here; while it stays set, both
            // this method and Save return at once.
            PrintHelper.GetInstance().IsPTWriteOngoing = true; 
            // Saves the ticket without marking the window for closing, so the dialog stays open.
            SavePrintTicketOnly();
            Dictionary<string,Object> isDefault = new Dictionary<string, object>();

            // Walks every setting in the current print settings; USER_FEATURE entries are skipped
            // before any default lookup.
            foreach (KeyValuePair<String, PrinterSetting> item in PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList) {
                //NERHQ_DC-2827_1 - should not save "USER_FEATURE" type since those are set to be auto sent to every application that is opened.
                if (item.Value.PrinterSettingType == PrinterSettingType.USER_FEATURE) continue;
                // The setting key is used unchanged as the lookup key for its default.
                String setting = item.Key;// as default value is lowercase
                // A null default means the setting has no known default, so it is left out of the
                // map.
                string value = PrintHelper.GetInstance().GetDefault(setting);
                // Only settings that have a default can be recorded as differing from it.
                if (value != null) {
                    Object currentValue;
                    // Values are compared as strings, so an option whose ToString equals the
                    // default text counts as unchanged.
                    if (item.Value is Feature)  {
                        currentValue = (item.Value as Feature).GetCurrentValue();
                        if (currentValue.ToString() == value) continue;
                    }
                    else if (item.Value is CustomValueSetting) {
                        currentValue = (item.Value as CustomValueSetting).GetCurrentValue();
                        if (currentValue.ToString() == value) continue;
                    }
                    else continue;
                    // Only values that differ from the default reach this point, and each key is
                    // added at most once because the source is a dictionary.
                    isDefault.Add(setting, currentValue);
                }
               
            }
            // The user language is always added, even when no setting differs, so the stored JSON
            // is never an empty object.
            isDefault.Add("UserLanguage", PrintHelper.GetInstance().UserLanguage);

            string isDefaultJSON = JsonConvert.SerializeObject(isDefault);

            // The queue property bag is shared by the print queue rather than kept per user.
            PrintHelper.GetInstance().SetQueuePropertyBagString("PnPServerDefaults", isDefaultJSON);

        }

        //constructer only for xaml UI usage
        public PrintPreferenceWindowViewModel() : base(WINDOW_ID)
        {
            // Both message areas start hidden; SetLocalizedLogMessage may show one later in this
            // constructor.
            LogMessageIsVisible = false;
            LogMessageMinIsVisible = false;

            // This constructor gets its tab list from PrintHelper instead of a caller.
            List<DisplayTab> tabs = Util.PrintHelper.GetInstance().GetDisplayTabs();

            LoadTabViewModels(tabs);

            //initialize window-related event
            PrintSettingsManager.GetInstance().PrinterSettingsLoaded += PrintPreferenceWindowViewModel_PrinterSettingsLoaded;


            // Label text comes from the localized string service under the key "LABEL_QPBEDITOR".
            ButtonQPBEditorName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_QPBEDITOR");

            // CurrentActualWidth is still 0 at this point, so the prompt shows in the narrow
            // message area: 0 is below 960, which sets LogMessageMinIsVisible.
            if (PrintHelper.GetInstance().CurrentModel == "NotSpecified")
                SetLocalizedLogMessage("MSG_MODEL_SELECT");

            //add default command logic as initialized.
            PointAndPrintDefaultCommand = new DelegateCommand(executePointAndPrintDefault);


        }

        /// <summary>
        /// Looks up the localized text for the key and then recomputes which message area is
        /// visible.
        /// </summary>
        public void SetLocalizedLogMessage(string key)
        {
            LogMessage = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(key);
            UpdateLogMessage();
        }
        /// <summary>
        /// Shows the message in the narrow area below 960 pixels of width and in the full area from
        /// 960 up. For example, width 800 with text sets LogMessageMinIsVisible and clears
        /// LogMessageIsVisible, while width 1024 does the reverse; a null or empty message hides
        /// both.
        /// </summary>
        public void UpdateLogMessage()
        {
            if (this.CurrentActualWidth < 960d)
            {
                LogMessageMinIsVisible = (_LogMessage != null && _LogMessage.Length > 0);
                LogMessageIsVisible = false;
            }
            else
            {
                LogMessageIsVisible = (_LogMessage != null && _LogMessage.Length > 0);
                LogMessageMinIsVisible = false;
            }
        }
      
        /// <summary>
        /// Setting this alone does not change visibility; callers must call UpdateLogMessage
        /// afterward, as SetLocalizedLogMessage does.
        /// </summary>
        public string LogMessage
        {
            get { return _LogMessage; }
            set
            {
                _LogMessage = value;
                OnPropertyChanged("LogMessage");
            }
        }

        public bool LogMessageMinIsVisible
        {
            get { return _LogMessageMinIsVisible; }
            set
            {
                _LogMessageMinIsVisible = value;
                OnPropertyChanged("LogMessageMinIsVisible");
            }
        }

        public bool LogMessageIsVisible
        {
            get { return _LogMessageIsVisible; }
            set
            {
                _LogMessageIsVisible = value;
                OnPropertyChanged("LogMessageIsVisible");
            }
        }

        /// <summary>
        ///     Provides the cleanup logic before the object is removed from the 
        ///     stack.
        /// </summary>
        public override void Cleanup()
        {
            // Detaches from the singleton event before base cleanup so the manager no longer calls
            // into this window.
            PrintSettingsManager.GetInstance().PrinterSettingsLoaded -= PrintPreferenceWindowViewModel_PrinterSettingsLoaded;
            base.Cleanup();
        }

       
        /// <summary>
        /// Runs once PrintSettingsManager has loaded the printer settings; it is the first point at
        /// which tabs may be selected and activated.
        /// </summary>
        private void PrintPreferenceWindowViewModel_PrinterSettingsLoaded(object sender, EventArgs e)
        {
            // The load is marked partial until ActivateRemainingControls sets the flag back to
            // true.
            IsFullyLoaded = false;

            foreach (TabViewModel tab in TabViewModels)
            {
                // Marking every tab ready lets the SelectedTabViewModel setter accept them from
                // now on.
                tab.IsReady = true;//Feature node constructing done at this point
            }


            //fire preview pane loading
            PreviewPane = new PreviewPaneViewModel();
            // The favorite settings instance gets a back-reference to this window so it can reach
            // the window's methods.
            FavoriteSettings = PrintSettingsManager.FavoriteSettingsInstance();
            FavoriteSettings.mainPrintPrefVM = this;//added for NERHQ_DC-2455

            PerformanceLogger.DebugLogPrintSettings("PrintPreferenceWindowViewModel_PrinterSettingsLoaded", "START");

            // Because of the break, only the tab at index 0 is activated here; the others wait for
            // ActivateRemainingControls.
            if (TabViewModels.Count > 0) //prefs.plist need to be loaded at this point
            {
                for (int i = 0; i < TabViewModels.Count; i++)
                {
                    PerformanceLogger.DebugLogPrintSettings("OnActivate " + i.ToString(), "START");
                    TabViewModels[i].OnActivate();
                    break;
                }
            }


            // Favorite editing on My Tab is turned on only after the first tab has been activated.
            if (MyTabVM != null)
            {
                //NERHQ_DC-1300, this is 1st tab so load everything then turn on
                MyTabVM.FavoriteSettings.isEditFavSettingEnabled = true;
            }
        }

        //NERHQ_DC-2747 - this method is to defer display of remaining controls until necessary to optimize loading processing at first tab
        public void ActivateRemainingControls()
        {
            //also reenable commands
            IsFullyLoaded = true;

            PerformanceLogger.DebugLogPrintSettings("PrintPreferenceWindowViewModel_PrinterSettingsLoaded", "START");
            // The break limits activation to the tab at index 1. For example, with tabs [Flexi, My
            // Tab, All Tab], My Tab is activated here and All Tab is not; with a single tab this
            // whole block is skipped.
            if (TabViewModels.Count > 1) //prefs.plist need to be loaded at this point
            {
                for (int i = 1; i < TabViewModels.Count; i++)
                {
                    //1st tab is already loaded and rendered
                    PerformanceLogger.DebugLogPrintSettings("OnActivate " + i.ToString(), "START");
                    TabViewModels[i].OnActivate();
                    break;
                }

                //reenable button commands
                for (int i = 1; i < TabViewModels.Count; i++)
                {
                    // The search starts at index 1, so a My Tab at index 0 is not handled here;
                    // the PrinterSettingsLoaded handler enables that one through MyTabVM.
                    if (TabViewModels[i].TabID == MYTAB_ID)
                    {
                        //NERHQ_DC-1646 - this is already implemented in WinformWrapper
                        TabViewModels[i].FavoriteSettings.isEditFavSettingEnabled = true;
                        break;
                    }
                }
            }
            
            //integrate with WinformWrapper InitViewModel() for graceful and synchronized loading closer to actual PE and return of cursor hourglass to pointer 
            InitAllTabView?.Invoke();
        }

        /// <summary>
        /// Maps a tab name to its view model type; any unknown name returns null, and
        /// LoadTabViewModels drops that tab.
        /// </summary>
        private static TabViewModel InitializeTab(string tabName, string displayName)
        {
            switch (tabName)
            {
                case nameof(VALLANOR.V4DriverCommonLib.ViewModel.Tabs.FlexiTabViewModel):
                    return new VALLANOR.V4DriverCommonLib.ViewModel.Tabs.FlexiTabViewModel(tabName, displayName);
                case MYTAB_ID:
                    return new VALLANOR.V4DriverCommonLib.ViewModel.Tabs.MyTabViewModel(tabName, displayName);
                case ALLTAB_ID:
                    return new VALLANOR.V4DriverCommonLib.ViewModel.Tabs.AdvancedSettingTabViewModel(tabName, displayName);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds Panels from the panel layout JSON stored in the driver property bag, taking the
        /// entry for the current series and skipping left and right panels.
        /// </summary>
        public void LoadPanels()
        {
            // Records whether this call raised FSInitialization, so it resets the flag only if it
            // set it and leaves a caller's raised flag alone.
            bool didFSInit = false;

            // The property bag key comes out as "FlexPanelLayoutPE".
            string innerKey = "FlexPanelLayout";
            innerKey += "PE";
            // The flag stays raised while setting view models are created below.
            if (PrintSettingsManager.GetInstance().FSInitialization == false)
            {
                didFSInit = true;
                PrintSettingsManager.GetInstance().FSInitialization = true;
            }
            string flexPanelLayoutJSON = PrintHelper.GetInstance().GetDriverPropertyBagStream(innerKey);

            PerformanceLogger.DebugLog("*Deserialize PanelLayoutJSON", "START");
            // The JSON maps each series name to its ordered list of panels.
            Dictionary<string, List<FlexPanelModel>> SeriesPanelModels = ServiceLocator.Default.GetService<IJSONParser>().Parse<Dictionary<string, List<FlexPanelModel>>>(flexPanelLayoutJSON);

            PerformanceLogger.DebugLog("*Deserialize PanelLayoutJSON", "END");

            // Only the layout for the current series is used; other series in the JSON are
            // ignored.
            List<FlexPanelModel> panelModels =
                SeriesPanelModels[PrintHelper.GetInstance().CurrentSeries];

            // Panels is replaced on each call, so earlier panels do not carry over.
            Panels = new Dictionary<string, List<SettingViewModel>>();

            List<string> featureNames = new List<string>();
            //LEENERGB-334 - should not load left panel and right panel on PrintPreference
            if (panelModels != null)
            {
                foreach (FlexPanelModel panelModel in panelModels)
                {
                    // Left and right panels are left out, so Panels never contains them.
                    if (panelModel.Name.Contains("LeftPanel") || panelModel.Name.Contains("RightPanel"))
                        continue;
                    List<SettingViewModel> settings = new List<SettingViewModel>();
                    
                    foreach (string featureName in panelModel.Features)
                    {
                        // The factory returns null for features it cannot build, and those
                        // features are left out of the panel.
                        SettingViewModel model = SettingViewModelFactory.GetInstance().CreateViewModel(featureName);
                        if (model != null)
                        {
                            settings.Add(model);
                           featureNames.Add(featureName);

                        }
                    }
                    // Panels with no buildable features are still added, with an empty list.
                    Panels.Add(panelModel.Name, settings);
                }
            }

            //feature initialization - 7/4/2016
            if (didFSInit)
            {
                // The flag is lowered only when this call raised it.
                PrintSettingsManager.GetInstance().FSInitialization = false;
            }
        }




        //View model constructor might be invoked late in async init. 2024-09-10
        public void LoadTabViewModels(List<DisplayTab> tabs)
        {
            // A fresh collection replaces the old one; the setter raises a change notification for
            // the tab strip.
            TabViewModels = new ObservableCollection<Tabs.TabViewModel>();

            foreach (DisplayTab tab in tabs)
            {
                TabViewModel tabModel = InitializeTab(tab.TabName, tab.DisplayName);

                if (tabModel != null)
                {
                    //add myedit logic
                    if (tab.TabName == MYTAB_ID && tabModel is MyTabViewModel)
                    {
                        // My Tab gets a back-reference to this window and commands whose
                        // CanExecute always returns true.
                        MyTabVM = tabModel as MyTabViewModel;
                        MyTabVM.MainPrintPreferenceWindow = this;
                        MyTabVM.OpenCloseEditMyTabCommand = new DelegateCommand(
                                x => { return true; },
                                x => { OpenEditMyTabExecute(); });
                        // The lambda reads GoToAllTabEditMode when the command runs, so an action
                        // the view sets later through SetGoToAllTabEditModeAction is still used.
                        MyTabVM.GoToAllTabCommand = new DelegateCommand(
                                x => { return true; },
                                x => { GoToAllTabEditMode(); });
                    }
                    else if (tab.TabName == ALLTAB_ID && tabModel is AdvancedSettingTabViewModel)
                    {
                        // All Tab gets the edit toggle, navigation to My Tab and undo, all routed
                        // back to this window.
                        AllTabVM = tabModel as AdvancedSettingTabViewModel;
                        AllTabVM.OpenCloseEditMyTabCommand = new DelegateCommand(
                                x => { return true; },
                                x => { OpenEditMyTabExecute(); });
                        AllTabVM.GoToMyTabCommand = new DelegateCommand(
                                x => { return true; },
                                x => { GoToMyTabEditMode(); });
                        AllTabVM.UndoFromAllTabCommand = new DelegateCommand(
                                x => { return true; },
                                x => { UndoFromAllTabExecute(); });
                        // All Tab's add button uses the same command instance this window exposes,
                        // so it goes through AddControlToMyTabExecute.
                        AllTabVM.AddToEditMyTabCommand = AddControlToMyTabCommand;
                    }
                    TabViewModels.Add(tabModel);

                }
            }//end foreach

            if (TabViewModels.Count > 0)
            {
                // The field is set directly, bypassing the setter, because tabs are not ready yet
                // and the setter would refuse them; OnActivate is deferred to the
                // PrinterSettingsLoaded handler.
                _selectedTabViewModel = TabViewModels[0];
            }
        }

        /// <summary>
        ///     Restores default settings
        /// </summary>
        public override void Default()
        {
            //restored from R1270 - added 7/4/2016
            PrintSettingsManager.GetInstance().FSInitialization = true;
            // Defaults load into All Tab if there is one, otherwise into the first tab; nothing
            // loads when there are no tabs.
            if (TabViewModels.Count > 0)
            {
                int allTabIndex;
                // The loop leaves allTabIndex at the index of the All Tab, or equal to the count
                // when none is found.
                for (allTabIndex = 0; allTabIndex < TabViewModels.Count; allTabIndex++)
                {
                    if (TabViewModels[allTabIndex].TabID == ALLTAB_ID)
                    {
                        TabViewModels[allTabIndex].LoadDefault();
                        break;
                    }
                }
                // For example, with tabs [Flexi, My Tab] the loop ends with allTabIndex 2, equal
                // to the count, so the Flexi tab at index 0 loads defaults.
                if (allTabIndex == TabViewModels.Count)
                {
                    TabViewModels[0].LoadDefault();
                }
            }


            //continual of R1270
            PrintSettingsManager.GetInstance().FSInitialization = false;
            // After defaults are restored, the favorite selection is moved to the untitled entry.
            PrintSettingsManager.FavoriteSettingsInstance().setSelectedItemToUntitled();
        }

        /// <summary>
        ///     Restores to last-saved settings.
        /// </summary> 
        public override void Cancel()
        {
            // Restores the last saved settings through the extension context before the window
            // closes.
            PrinterExtensionContextManager.Current.Cancel();
            Close();
        }


        /// <summary>
        /// Raises a notification on each set, even when the value is unchanged.
        /// </summary>
        public bool IsValidating
        {
            get { return _isValidating; }
            set
            {
                _isValidating = value;
                OnPropertyChanged("IsValidating");
            }
        }


        /// <summary>
        /// Also notifies on each set; the PrinterSettingsLoaded handler clears it and
        /// ActivateRemainingControls sets it.
        /// </summary>
        public bool IsFullyLoaded
        {
            get { return _IsFullyLoaded; }
            set
            {
                _IsFullyLoaded = value;
                OnPropertyChanged("IsFullyLoaded");
            }
        }
       
        /// <summary>
        /// Writes favorite setting sets to the shared queue bag and the private user bag, keyed by
        /// series, then updates the job settings that record the selected set and the main feature
        /// values. It returns at once when favorite settings are not available.
        /// </summary>
        public void SaveFavoriteSettings()
        {
            if (!PrintSettingsManager.FavoriteSettingsInstance().IsAvailable) return;
            //save favorite settings to qpb
            //save all preset settings as well
            PrintSettingsCollection printSettings;

            //save current print settings
            int i = PrintSettingsManager.FavoriteSettingsInstance().FSList
                        .IndexOf(PrintSettingsManager.FavoriteSettingsInstance().selectedItem);

            //LEENERGB-705: decide defaultFs to use as JobSelectedFSIndex when saving FS.
            string defaultFs = string.Empty;
            // IndexOf gives -1 when the selected item is not in FSList, and then the ID of the
            // first list entry is used, so FSList must not be empty.
            if (i >= 0)
            { //when user changes FS, then use the selected FS as JobSelectedFSIndex.
                defaultFs = PrintSettingsManager.FavoriteSettingsInstance().selectedItem.DefaultFSID;
            }
            else
            {
                defaultFs = PrintSettingsManager.FavoriteSettingsInstance().FSList[0].DefaultFSID;
            }

            // Property bags are rewritten only when a listed set is selected; otherwise only the
            // job settings at the end are updated.
            if (i >= 0)
            {
                defaultFs = PrintSettingsManager.FavoriteSettingsInstance().selectedItem.DefaultFSID;
                
                List<Model.JSON.JSONFavSetting> sharedFs = new List<JSONFavSetting>();
                List<Model.JSON.JSONFavSetting> privateFs = new List<JSONFavSetting>();

                PrintHelper.GetInstance().GetQueuePropertyBagString("Config_Model");//To avoid Unread Warning if compare and use CurrentModel variable
                // The current series, not the model, is the key under which every set below is
                // stored.
                String CurrentModel = PrintHelper.GetInstance().CurrentSeries;

                //add to handle showing FS in pre-defined order list
                List<string> FSOrderList = new List<string>();
                // Each set is cloned so that RemoveDefaultSettingsFromFavSetting trims the copies
                // and not the live list.
                foreach (Model.JSON.JSONFavSetting fs in PrintSettingsManager.FavoriteSettingsInstance().FSList.Select(objEntity => (Model.JSON.JSONFavSetting)objEntity.Clone()).ToList())
                {
                    if (fs.Sharing)
                    {
                        // Shared sets are saved unless they are an enabled built-in set, one whose
                        // ID starts with "DefaultFS"; private sets are always kept, and every
                        // set's ID goes into the order list.
                        if (!(fs.DefaultFSID.StartsWith("DefaultFS") && fs.IsEnabled))
                            sharedFs.Add(fs);
                    }
                    else privateFs.Add(fs);
                    //save fs name list to handle order
                    FSOrderList.Add(fs.DefaultFSID);
                }
	
                //Shared FS: if default FS, empty then below
                string innerKey = "SharedFavoriteSettings";
                // A missing or empty bag value deserializes to null, which the next check turns
                // into an empty dictionary.
                Dictionary<string, string> SharedFS = JsonConvert.DeserializeObject<Dictionary<string, string>>(PrintHelper.GetInstance().GetQueuePropertyBagString(innerKey));
                if(SharedFS == null)
                {
                    SharedFS = new Dictionary<string, string>();
                }
                // The current series entry is removed first so it can be replaced, or left out
                // when there are no shared sets. For example, {"A":..,"B":..} with current series
                // B and no shared sets is written back as {"A":..}.
                if (SharedFS.ContainsKey(CurrentModel))
                {
                    SharedFS.Remove(CurrentModel);
                }
                if (sharedFs.Count > 0)
                {
                    sharedFs = RemoveDefaultSettingsFromFavSetting(sharedFs);
                    // Each series entry holds the zipped JSON of its trimmed set list.
                    string compressedSharedFSList = StringCompressor.Zip(JsonConvert.SerializeObject(sharedFs));
                    SharedFS.Add(CurrentModel, compressedSharedFSList);
                }

                string SharedFS_Json = JsonConvert.SerializeObject(SharedFS);
                // Entries for other series are written back unchanged.
                PrintHelper.GetInstance().SetQueuePropertyBagString(innerKey, SharedFS_Json);

                //Private FS: if default FS, empty then below
                string innerKey2 = "PrivateFavoriteSettings";
                // Private sets follow the same pattern but are stored in the user property bag, so
                // they are kept per user.
                Dictionary<string, string> PrivateFS = JsonConvert.DeserializeObject<Dictionary<string, string>>(PrintHelper.GetInstance().GetUserPropertyBagString(innerKey2));
                if(PrivateFS == null)
                {
                    PrivateFS = new Dictionary<string, string>();
                }
                
                if (PrivateFS.ContainsKey(CurrentModel))
                {
                    PrivateFS.Remove(CurrentModel);
                }
                if (privateFs.Count > 0)
                {
                    privateFs = RemoveDefaultSettingsFromFavSetting(privateFs);
                    string compressedPrivateFSList = StringCompressor.Zip(JsonConvert.SerializeObject(privateFs));
                       PrivateFS.Add(CurrentModel, compressedPrivateFSList);
                }
                string privateFS_Json = JsonConvert.SerializeObject(PrivateFS);
                PrintHelper.GetInstance().SetUserPropertyBagString(innerKey2, privateFS_Json);

                //add to handle showing FS in pre-defined order list
                if (FSOrderList.Count > 0)
                {
                    string innerKey3 = "FavoritesOrderList";
                    // Rebuilds the order JSON by string joining: entries for other series are
                    // copied, then the current series is appended last.
                    Dictionary<string, List<string>> FSOrderListQpb = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(PrintHelper.GetInstance().GetUserPropertyBagString(innerKey3));
                    string compressedFSOrderListJSON = "";
                    if(FSOrderListQpb != null)
                    {
                        foreach (KeyValuePair<string, List<String>> entry in FSOrderListQpb)
                        {
                            // For example, stored {"X":["a"],"Y":["b"]} with current series Y and
                            // order list ["c","d"] becomes {"X": ["a"],"Y": ["c","d"]}.
                            if (!entry.Key.Equals(CurrentModel))
                                compressedFSOrderListJSON += "\"" + entry.Key + "\": " + JsonConvert.SerializeObject(entry.Value) + ",";
                        }

                    }
                    
                    string tmp = JsonConvert.SerializeObject(FSOrderList);
                    tmp = "\"" + CurrentModel + "\": " + tmp;
                    compressedFSOrderListJSON += tmp;
                    compressedFSOrderListJSON = "{" + compressedFSOrderListJSON + "}";

                    PrintHelper.GetInstance().SetUserPropertyBagString(innerKey3, compressedFSOrderListJSON);
                }

                //update FS Total propertyBag
                PrintHelper.GetInstance().SetQueuePropertyBagInt("SharedFavoriteSettingsTotal", PrintSettingsManager.GetInstance().SharedFavoriteSettingsTotal);
                // Totals are kept in the same bags as the sets they count: shared in the queue
                // bag, private in the user bag.
                PrintHelper.GetInstance().SetUserPropertyBagInt("PrivateFavoriteSettingsTotal", PrintSettingsManager.GetInstance().PrivateFavoriteSettingsTotal);
            }

            // The job records the selected set's ID, or the first set's ID when the selection is
            // not listed.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobSelectedFSIndex"].SetCurrentValue(defaultFs);

            //For NERHQ_DC-2530 - we're going to save JobWatermarSettings because on Mac side customWatermarks from JobWatermarkSettings is saved to FS by QueInitializer.cpp.
            PrintSettingsManager.SaveWatermarks();

            // Reads the current settings again after the watermark save.
            printSettings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            List<string> featureNamesInMFS = PrintSettingsManager.FavoriteSettingsInstance().FSMainSettings;
            string strJobFSMainFeatures = "";
            // Builds a "name=value;" string from each main favorite feature that has a non-empty
            // current value. For example, copies at 2 contributes "psk:JobCopiesAllDocuments=2;",
            // while null or empty values are left out.
            for (int tmpi = 0; tmpi < featureNamesInMFS.Count; tmpi++)
            {
                if (printSettings.SettingsList[featureNamesInMFS[tmpi]].GetCurrentValue() != null)
                {
                    string tmpvalue = printSettings.SettingsList[featureNamesInMFS[tmpi]].GetCurrentValue().ToString();
                    if (!String.IsNullOrEmpty(tmpvalue)) strJobFSMainFeatures += featureNamesInMFS[tmpi] + "=" + tmpvalue + ";";
                }
            }
            // The combined string is stored in the JobFSMainFeatures setting.
            printSettings.SettingsList["JobFSMainFeatures"].SetCurrentValue(strJobFSMainFeatures);
        }

        /// <summary>
        /// Trims every set in place down to the features whose values differ from their defaults,
        /// and returns the same list instance.
        /// </summary>
        private List<JSONFavSetting> RemoveDefaultSettingsFromFavSetting(List<JSONFavSetting> inputs)
        {
            PrintSettingsCollection printSettings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            WatermarkSettingViewModel watermarkSettings = null;
            // The watermark view model supplies the default watermark list; when the factory
            // cannot build it, watermark features fall through to the general default check.
            SettingViewModel res = SettingViewModelFactory.GetInstance().CreateViewModel("ns0000:JobWatermark");
            if (res != null)  watermarkSettings = res as WatermarkSettingViewModel;

            foreach (JSONFavSetting fs in inputs)
            {
                // The kept features are collected in a new list that replaces each set's Settings.
                List<JSONFavSettingFeature> FSFeatures = new List<JSONFavSettingFeature>();
                foreach (JSONFavSettingFeature featureName in fs.Settings)
                {
                    if (watermarkSettings != null)
                    {
                        if (featureName.Name == "ns0000:JobWatermarkID")
                        {
                            // The watermark ID is compared with the first default watermark's ID,
                            // and it is kept only when it differs.
                            String defaultWmID = watermarkSettings.getDefaultWatermarksList()[0].defaultWMID;
                            if (featureName.Value != defaultWmID) FSFeatures.Add(featureName);
                            continue;
                        }
                        else if (featureName.Name == "ns0000:JobWatermarkList")
                        {
                            // The default watermark list is serialized and zipped so it can be
                            // compared with the stored compressed value.
                            string json = JsonConvert.SerializeObject(watermarkSettings.getDefaultWatermarksList());
                            json.Replace(@"""", @"\u022");
                            string defaultValue = StringCompressor.Zip(json);
                            // A differing list is kept; a matching list falls through to the
                            // general default check below.
                            if (featureName.Value != defaultValue)
                            {
                                FSFeatures.Add(featureName);
                                continue;
                            }
                        }
                    }

                    //don't save default FS settings - use restart function to revert to default FS - 4/7/2016
                    //ns0000:JobSelectedFSIndex might not be available anymore so maybe better to not add to JPB to remove unnecessary value and error log
                    if ((printSettings.SettingsList[featureName.Name.ToString()] is InvalidPrinterSetting == false) && featureName.Name != "ns0000:JobSelectedFSIndex")
                    {
                        // Settings that are invalid in the current settings, and the selected set
                        // index, are dropped; any other setting is kept when it has no default or
                        // its value differs. For example, copies stored as "1" with default "1" is
                        // dropped, while "3" is kept.
                        string value = PrintHelper.GetInstance().GetDefault(featureName.Name);
                        if (value == null)
                        {
                            FSFeatures.Add(featureName);
                            continue;
                        }
                        if (featureName.Value != value)
                        {
                            FSFeatures.Add(featureName);
                            continue;
                        }
                    }
                    
                }
                // Features that match their defaults are gone from the set after this.
                fs.Settings = FSFeatures;
             
            }
            return inputs;
        }

        /// <summary>
        ///     Indicates whether or not the window should close.
        /// </summary>
        public bool IsCloseWindow
        {
            // Read-only outside the class; only Save and SavePrintTicketOnly change it.
            get { return this._isCloseWindow; }
        }

        /// <summary>
        ///     Saves current changes and closes the window if valid; otherwise 
        ///     it does nothing.
        /// </summary>
        public override void Save()
        {
            //NERHQ_DC-2419 in case of having not been completed processing the previous print ticket, it should not accept further save request
            if (PrintHelper.GetInstance().IsPTWriteOngoing) return;
            // Saving runs only while this window is the top of the window stack.
            if (WindowViewModelStackController.Current.Top != this) return;

            // Make sure the selected panel has no validation errors

            if (SelectedTabViewModel == null || SelectedTabViewModel.HasValidationErrors) //changed from SelectedPanel to SelectedPanelViewModel - 8/15/2016
            {
                // Nothing is saved when no tab is selected or the selected tab has validation
                // errors.
                return;
            }

                // Every tab saves its layout, not only the selected one.
                foreach (var tab in TabViewModels)
                {
                    tab.SaveLayout();
                }

                //logic for preference popup only mode to choose favorite setting and save into qpb. 7/3/2016
                SaveFavoriteSettings();

                // Marks the window for closing before the extension context save runs.
                _isCloseWindow = true;
                // Both user bag flags are written as the string "true" on every save.
                PrintHelper.GetInstance().SetUserPropertyBagString("OpenedByPE", "true"); //Logic to keep PE open when print cycle compeletes in PDU. 7/24/2014

                //NERHQ_DC-2323 for WSDA issue reported by NERHQ_DC-2321
                PrintHelper.GetInstance().SetUserPropertyBagString("OpenedByWSDA", "true");
                // Passes this instance to the extension context, which can read IsCloseWindow.
                PrinterExtensionContextManager.Current.Save(this);
        }
        /// <summary>
        /// Saves through the same context path as Save, but without layout or favorite saving and
        /// with the close flag cleared.
        /// </summary>
        public void SavePrintTicketOnly()
        {
            _isCloseWindow = false;
            PrinterExtensionContextManager.Current.Save(this);
        }

        /// <summary>
        /// Checks page scaling, copies and, when available, fold pages against their min and max;
        /// on the first failure it shows an out-of-range message and returns false.
        /// </summary>
        public bool ValidateUnconstrainedSettings()
        {
            PrinterSetting pageScalingSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:PageScaling"];
            PrinterSetting pageScalingValueSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:PageScalingVal"];
            // Convert.ToInt32 rounds before the range check, so for example 399.5 becomes 400 and
            // passes a maximum of 400.
            int scaleVal = Convert.ToInt32(pageScalingValueSetting.GetCurrentValue());

            if (scaleVal < (pageScalingValueSetting as CustomValueSetting).MinValue || scaleVal > (pageScalingValueSetting as CustomValueSetting).MaxValue)
            {
                // With the Auto scaling option, an out-of-range value is quietly reset to the
                // default and validation continues.
                if ((pageScalingSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:Auto")
                {
                    decimal defaultPageScaling = decimal.Parse(PrintHelper.GetInstance().GetDefault("ns0000:PageScalingVal"));
                    pageScalingValueSetting.SetCurrentValue(defaultPageScaling);
                }
                else
                {
                    // The message template holds two placeholders that the handler receives with
                    // the min and max as decimals.
                    string ErrorContent = pageScalingSetting.DisplayName + ": {0} - {1} ";
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(ErrorContent, (decimal)(pageScalingValueSetting as CustomValueSetting).MinValue, (decimal)(pageScalingValueSetting as CustomValueSetting).MaxValue);
                    return false;
                }
            }

            // Copies are always checked, reusing scaleVal for the copy count.
            PrinterSetting copiesValueSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:JobCopiesAllDocuments"];

            scaleVal = Convert.ToInt32(copiesValueSetting.GetCurrentValue());

            if (scaleVal < (copiesValueSetting as CustomValueSetting).MinValue || scaleVal > (copiesValueSetting as CustomValueSetting).MaxValue)
            {
                string ErrorContent = copiesValueSetting.DisplayName + ": {0} - {1} ";
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(ErrorContent, (decimal)(copiesValueSetting as CustomValueSetting).MinValue, (decimal)(copiesValueSetting as CustomValueSetting).MaxValue);
                return false;
            }


            PrinterSetting foldPagesValueSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobFoldPages"];

            // Fold pages are checked only when that setting is available.
            if (foldPagesValueSetting.IsAvailable)
            {
                scaleVal = Convert.ToInt32(foldPagesValueSetting.GetCurrentValue());

                if (scaleVal < (foldPagesValueSetting as CustomValueSetting).MinValue || scaleVal > (foldPagesValueSetting as CustomValueSetting).MaxValue)
                {
                    string ErrorContent = foldPagesValueSetting.DisplayName + ": {0} - {1} ";
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(ErrorContent, (decimal)(foldPagesValueSetting as CustomValueSetting).MinValue, (decimal)(foldPagesValueSetting as CustomValueSetting).MaxValue);
                    return false;
                }

            }



            return true;

        }

        #endregion
        #region Myedit

        #region PreviewPane

        /// <summary>
        /// In single print mode, the View Model for the preview page.
        /// </summary>
        public SettingViewModel PreviewPane
        {
            // Replaced by the PrinterSettingsLoaded handler with a new preview pane view model,
            // which notifies the view.
            get { return this._PreviewPane; }
            set
            {
                this._PreviewPane = value;
                this.OnPropertyChanged("PreviewPane");
            }
        }

        private SettingViewModel _PreviewPane;

        #endregion PreviewPane

        #endregion Myedit

        #region Tabs

        /// <summary>
        /// Sets the CurrentWindowSizeWidth and CurrentWindowSizeHeight of all the TabViewModels to the given width and height
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public void SetCurrentWindowSizeToTabs(double width, double height)
        {
            // Pushes the same size to every tab.
            for (int i = 0; i < TabViewModels.Count; i++)
            {
                TabViewModels[i].CurrentWindowSizeWidth = width;
                TabViewModels[i].CurrentWindowSizeHeight = height;
            }
        }

        

        private double _CurrentActualWidth;
        /// <summary>
        /// The setter raises no notification; SetCurrentWindowSize is the path that also refreshes
        /// the log message.
        /// </summary>
        public double CurrentActualWidth
        {
            get { return this._CurrentActualWidth; }
            set
            {
                this._CurrentActualWidth = value;
            }
        }

        private double _CurrentActualHeight;
        public double CurrentActualHeight
        {
            get { return this._CurrentActualHeight; }
            set
            {
                this._CurrentActualHeight = value;
            }
        }

        /// <summary>
        /// Stores the size and recomputes log message visibility against the 960 pixel width
        /// threshold.
        /// </summary>
        public void SetCurrentWindowSize(double width, double height)
        {
            CurrentActualWidth = width;
            CurrentActualHeight = height;
            UpdateLogMessage();
        }


        /// <summary>
        /// Gets a value indicating whether this instance is drag drop mode.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is drag drop mode; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsDragDropMode
        {
            // Notifies on each set; OpenEditMyTabExecute sets it together with IsDisablePEButtons.
            get { return this._IsDragDropMode; }
            set
            {
                this._IsDragDropMode = value;
                this.OnPropertyChanged("IsDragDropMode");
            }
        }

        //checked for NERHQ_DC-1646 for fault in disabling buttons
        public bool IsDisablePEButtons
        {
            // Set true while edit mode is open; SetTabViewMasksEnabled uses its inverse to enable
            // My Tab's edit button.
            get { return this._IsDisablePEButtons; }
            set
            {
                this._IsDisablePEButtons = value;
                this.OnPropertyChanged("IsDisablePEButtons");
            }
        }

        public bool IsShowDefaultButtonOnly //NERHQ_DC-2816 -- for default button visiability on OSX
        {
            // Exactly one of this and IsShowPnpDefaultButton is true, chosen by whether the
            // printer is shared.
            get { return PrintHelper.GetInstance().IsPrinterShared; }
        }
        public bool IsShowPnpDefaultButton //NERHQ_DC-2816 -- for default button visiability on OSX
        {
            get { return !PrintHelper.GetInstance().IsPrinterShared; }
        }

        

        public virtual bool TabViewMasksEnabled
        {
            // Set through SetTabViewMasksEnabled, which also updates both tabs' edit modes.
            get { return this._TabViewMasksEnabled; }
            set
            {
                this._TabViewMasksEnabled = value;
                this.OnPropertyChanged("TabViewMasksEnabled");
            }
        }
        #endregion Drag & Drop properties
        #region Drag & Drop
        /// <summary>
        /// These callbacks are supplied by the view through the setters below and stay null until
        /// then; the edit and init calls check for null before use.
        /// </summary>
        private Action TurnEditModeOn; //turn edit mode on from PE
        private Action TurnEditModeOff; //turn edit mode off from PE
        public Action GoToMyTabEditMode; //GoTo myedit mode  from PE
        public Action GoToAllTabEditMode;//Goto alltab edit mode from PE
        private Action InitAllTabView;
        /// <summary>
        /// The setters only store the action, so the view can provide its callbacks after
        /// construction.
        /// </summary>
        public void SetTurnEditModeOnAction(Action action)
        {
            TurnEditModeOn = action;
        }
        public void SetTurnEditModeOffAction(Action action)
        {
            TurnEditModeOff = action;
        }
        public void SetGoToMyTabEditModeAction(Action action)
        {
            GoToMyTabEditMode = action;
        }
        public void SetGoToAllTabEditModeAction(Action action)
        {
            GoToAllTabEditMode = action;
        }
        public void SetInitAllTabViewAction(Action action)
        {
            InitAllTabView = action;
        }

        private bool _isEditMyTabOpen;
        /// <summary>
        /// True while My Tab edit mode is open; OpenEditMyTabExecute flips it on each call.
        /// </summary>
        public bool OpenEditMyTab
        {
            get { return _isEditMyTabOpen; }
            set
            {
                _isEditMyTabOpen = value;
                OnPropertyChanged("OpenEditMyTab");
            }
        }

        /// <summary>
        /// If My Tab has nothing to go back and undo, switches to My Tab edit mode and waits 200 ms
        /// for it to show, then reloads My Tab's previous controls.
        /// </summary>
        private async void UndoFromAllTabExecute()
        {
            if (GoToMyTabEditMode != null)
            {
                if (MyTabVM.GoBackAndUndo() == false) //enabled only when there are undo
                {
                    GoToMyTabEditMode();
                    //need to give waiting time after editmytab is visible, otherwise reloadpreviouscontrols has no effect
                    await System.Threading.Tasks.Task.Delay(200);
                }
            }
            if (MyTabVM != null)
            {
                // Reload runs whether or not the edit mode switch happened.
                MyTabVM.ReloadPreviousControls();
            }
        }
        
        private ICommand _addToMyTab;

        /// <summary>
        /// Created on first access and then reused, so every binder shares one instance.
        /// </summary>
        public ICommand AddControlToMyTabCommand //AllTab's add button for MyTab
        {
            get
            {
                if (_addToMyTab == null)
                {
                    _addToMyTab = new RelayCommand(AddControlToMyTabExecute);
                }
                return _addToMyTab;
            }
        }

        /// <summary>
        /// Passes the control ID to My Tab; a parameter that is not a string throws on the cast.
        /// </summary>
        public void AddControlToMyTabExecute(object ControlID) //trigger myedit addcontrol actioin
        {
            if (MyTabVM != null)
            {
                MyTabVM.AddControlToMyTabCommand((string)ControlID, true, 72d); 
            }
        }

        

        /// <summary>
        /// Handle "Edit" button execution to open/close edit My Tab mode
        /// </summary>
        private void OpenEditMyTabExecute()
        {
            // The wait cursor stays until the end of the method, which resets it to null.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            // Each call toggles edit mode: an open editor is saved and closed, a closed one is
            // opened.
            if (OpenEditMyTab) //NERHQ_DC-1827
            {
                OpenEditMyTab = false;

                if (MyTabVM != null)
                {
                    MyTabVM.IsDragDropMode = false;
                    // The edit is saved before delete buttons are hidden and the controls are
                    // reloaded.
                    MyTabVM.SaveEditMyTab();
                    MyTabVM.IsDeleteVisible = false;
                    MyTabVM.ReloadControls();
                }
                
                if (AllTabVM != null)
                {
                        AllTabVM.IsDragDropMode = false;
                        AllTabVM.SetTabToEditMode(false);
                }
                IsDisablePEButtons = false;
                IsDragDropMode = false;
                if (TurnEditModeOff != null)
                {
                    TurnEditModeOff();
                }
                // The drag and drop controller may be absent, so it is checked before drag
                // handlers are removed.
                if (PrintSettingsManager.GetInstance().DnDItemsController != null)
                {
                    PrintSettingsManager.GetInstance().DnDItemsController.RemoveDragDropFunction();
                }

            }
            else
            {
                OpenEditMyTab = true;
                if (MyTabVM != null)
                {
                    // Opening reloads the edit controls first, then turns on drag and delete
                    // before rebuilding the view.
                    MyTabVM.ReloadEditMyTabControls(true);
                    MyTabVM.IsDragDropMode = true;
                    MyTabVM.IsDeleteVisible = true;
                    MyTabVM.ReloadControls();
                    (MyTabVM.EditMyTabSettingVM as Settings.EditMyTabSettingViewModel).isUndoButtonEnabled = false;

                    // Lets pending UI work finish after My Tab is rebuilt and before All Tab
                    // switches mode.
                    DelayToFinishUIRendering();
                }
                if (AllTabVM != null)
                {
                    AllTabVM.IsDragDropMode = true;
                    AllTabVM.SetTabToEditMode(true);
                    if (AllTabVM.OpenCloseAccordionVM != null)
                    {
                        AllTabVM.OpenCloseAccordionVM.isUndoButtonEnabled = false;
                    }
                  
                }
          
                // PE buttons are disabled while edit mode is open and enabled again when it
                // closes.
                IsDisablePEButtons = true;
                IsDragDropMode = true;
                if (TurnEditModeOn != null)
                {
                    TurnEditModeOn();
                }
                if (PrintSettingsManager.GetInstance().DnDItemsController != null)
                {
                    PrintSettingsManager.GetInstance().DnDItemsController.AddDragDropFunction();
                }
            }

            // The render waits around the button animation let layout finish before and after it.
            DelayToFinishUIRendering();//controls with multi-select list shouldn't change their selected states when edit favorite is clicked
            if (MyTabVM != null)
            {
                MyTabVM.AnimateEditMyTabButtons();
            }
            DelayToFinishUIRendering();

            Mouse.OverrideCursor = null;//NERHQ_DC-2455
        }
        
        /// <summary>
        /// Invokes an empty delegate synchronously at Background priority, so the call returns only
        /// after the dispatcher has run pending work of higher priority, such as layout and render.
        /// It does nothing when there is no WPF Application.
        /// </summary>
        public static void DelayToFinishUIRendering()
        {
            // This is very weird code and there has to be some reason for it. If you move this code
            // into an await() statement, things just seem to randomly hang in PDU mode. I personally believe
            // this is caused by a stack overflow error that they are working around using a dispatcher invoke 
            // that it seems to know how to fix ...
            if (Application.Current == null)
                return;
            Application.Current.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.Background);
        }


       
        /// <summary>
        /// My Tab's edit button follows IsDisablePEButtons while All Tab's follows the inverse of
        /// the argument, so the two buttons can differ.
        /// </summary>
        public void SetTabViewMasksEnabled(bool IsEnabledValue = true)
        {
            TabViewMasksEnabled = IsEnabledValue;
            if (MyTabVM != null)
            {
                MyTabVM.IsTabFaveEditMode = IsEnabledValue;
                MyTabVM.SetEditButtonEnabled(!IsDisablePEButtons);
                //mytab edit is visible only when option is available (opened long enough) NERHQ_DC-885
                //for myTabViewModelaccessibility, if IsEnabledValue is false, then, edit button is not enabled.
            }
            if (AllTabVM != null)
            {
                AllTabVM.IsTabFaveEditMode = IsEnabledValue;
                AllTabVM.SetEditButtonEnabled(!IsEnabledValue);
            }

        }

        #endregion Drag & Drop

        #region Toggle Feature when favorite setting changed

        /// <summary>
        /// Enables the setting and clears its tooltip.
        /// </summary>
        private void EnablePrintSetting(string settingName)
        {
            PrintSettingsManager.GetInstance().CurrentPrintSettings[settingName].IsEnabled = true;
            PrintSettingsManager.GetInstance().CurrentPrintSettings[settingName].IsTooltipVisible = false;
            PrintSettingsManager.GetInstance().CurrentPrintSettings[settingName].TooltipMessage = null;
        }

        /// <summary>
        /// Disables the setting and shows the localized favorite-setting tooltip explaining why.
        /// </summary>
        private void DisablePrintSetting(string settingName)
        {
            PrintSettingsManager.GetInstance().CurrentPrintSettings[settingName].IsEnabled = false;
            PrintSettingsManager.GetInstance().CurrentPrintSettings[settingName].IsTooltipVisible = true;
            PrintSettingsManager.GetInstance().CurrentPrintSettings[settingName].TooltipMessage = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("FAVORITESETTING_SAVESETTING_MSG"); ;
        }

       

        /// <summary>
        /// For built-in sets or when enabling, size, orientation and watermark are enabled and
        /// copies is left untouched. Otherwise each flag decides: for example, RSizeOrient false,
        /// RCopies true and RWatermark true disables size and orientation, enables watermark and
        /// leaves copies unchanged.
        /// </summary>
        public void ToggleEditFavoritePrintSettingsEnabled(JSONFavSetting favSetting, bool IsEnabledValue)
        {
            if (favSetting.DefaultFSID.Contains("DefaultFS") | IsEnabledValue)//NERHQ_DC-2465-2, NERHQ_DC-2463-2
            {
                EnablePrintSetting("psk:PageMediaSize");
                EnablePrintSetting("psk:PageOrientation");
                EnablePrintSetting("ns0000:JobWatermark");
            }
            else
            {
                if (favSetting.RSizeOrient)
                {
                    EnablePrintSetting("psk:PageMediaSize");
                    EnablePrintSetting("psk:PageOrientation");
                }
                else
                {
                    DisablePrintSetting("psk:PageMediaSize");
                    DisablePrintSetting("psk:PageOrientation");
                }
                // Copies can only be disabled here; no branch of this method enables it again.
                if (!favSetting.RCopies) DisablePrintSetting("psk:JobCopiesAllDocuments");
                if (favSetting.RWatermark)
                {
                    EnablePrintSetting("ns0000:JobWatermark");
                }
                else
                {
                    DisablePrintSetting("ns0000:JobWatermark");
                }
            }

        }
        #endregion Toggle Feature
        //NERHQ_DC-2943_r3 queryig Pre-defined TabList for a model
        public class DisplayTabModel
        {
            /// <summary>
            /// Pairs a model name with a list of tab names; the public parameterless constructor
            /// lets deserializers such as Json.NET create it.
            /// </summary>
            public string model { get; set; }
            public List<string> tab_list { get; set; }
            public DisplayTabModel() { }
        }
    }
}
