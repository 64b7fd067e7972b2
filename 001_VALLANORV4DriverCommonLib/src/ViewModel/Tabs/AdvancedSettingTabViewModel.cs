/*
 * Builds and coordinates the child setting tabs of the advanced settings view. LoadTabViewModels
 * creates one BasicTabViewModel per displayable tab from PrintHelper, restores saved accordion
 * states and preselects the first tab. OnInitialActivation then marks each tab ready, creates the
 * preview pane and builds per-panel setting lists from the flex panel layout for the current
 * series. Accordion expansion states and the scroll offset round-trip as JSON through the user
 * property bag: SaveAccordionSetting writes them, and UpdateAccordionExpansion reads them once and
 * applies them to the tabs. A second set of the same tabs is built lazily for the My Tab editing
 * view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using Newtonsoft.Json;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Tabs
{
	/// <summary>
    /// This is the facade to the various tabs we'll display in the main portion of the UI.
	/// </summary>
	[Obfuscation(Exclude = true)]
    public class AdvancedSettingTabViewModel : TabViewModel
    {
		/// <summary>
		/// Cached expansion states and scroll offset; UpdateAccordionExpansion loads it lazily and
		/// SaveAccordionSetting replaces it on every save.
		/// </summary>
		private AccordionExpansionSettings accordionSettings;
		
        public double FullScrollViewOffsetWidth;

		/// <summary>
		/// Scroll offset that is saved when no offset getter has been supplied through SetFunction;
		/// UpdateAccordionExpansion overwrites it with the restored offset.
		/// </summary>
		public double FullScrollViewOffsetHeight;
		
		public AdvancedSettingTabViewModel(string tabName, string displayName)
			:
            base(tabName, displayName,false)
		{
		}

		/// <summary>
		/// Gets or sets the selected tab.
		/// </summary>
		private TabViewModel _selectedTabViewModel;
		/// <summary>
		/// Only a tab whose IsReady is set can become selected, and reselecting the current tab
		/// does nothing. A new selection is activated before PropertyChanged is raised.
		/// </summary>
		public TabViewModel SelectedTabViewModel
		{
			get
			{
				return _selectedTabViewModel;
			}
			set
			{
				if (_selectedTabViewModel != value && value.IsReady)
				{
					_selectedTabViewModel = value;

                    _selectedTabViewModel.OnActivate();

                    OnPropertyChanged("SelectedTabViewModel");
				}
			}
		}

		private double _fullScrollViewValue = 0;
		public double FullScrollViewValue
		{
			get
			{
				return _fullScrollViewValue;
			}
			set
			{
				_fullScrollViewValue = value;
				OnPropertyChanged("FullScrollViewValue");
			}
		}

		private bool _isVisible;
		public bool IsVisible
		{
			get
			{
				return _isVisible;
			}
			set
			{
				_isVisible = value;
				OnPropertyChanged("IsVisible");
			}
		}

		private bool _isHeaderVisible;
		public bool IsHeaderVisible
		{
			get
			{
				return _isHeaderVisible;
			}
			set
			{
				_isHeaderVisible = value;
				OnPropertyChanged("IsHeaderVisible");
			}
		}

        public Action MoveScrollTopViewAction { get; set; }

		//setting list for analytics Json creation
		public List<string> settingList { get; set; }

        /// <summary>
        /// Static, so every instance sees the panel map from the most recent OnInitialActivation.
        /// It is keyed by flex panel name, and each list holds the created setting view models in
        /// layout order.
        /// </summary>
        public static Dictionary<string, List<SettingViewModel>> Panels{ get; set; }

		#region ScrollToSetting
        /// <summary>
        /// User property bag key under which SaveAccordionSetting stores the accordion JSON and
        /// UpdateAccordionExpansion reads it.
        /// </summary>
        private const string AccordionSettingsUPBKeyName = "AccordionSettings_PE";
       
        /// <summary>
        /// Optional callback that returns the live scroll viewer offset; SaveAccordionSetting
        /// prefers it over FullScrollViewOffsetHeight.
        /// </summary>
        Func<double> GetScrollViewerVerticalOffset;

		public void SetFunction(Func<double> GetScrollViewerVerticalOffsetFunc)
        {
            this.GetScrollViewerVerticalOffset = GetScrollViewerVerticalOffsetFunc;
        }
		#endregion

		#region Tab
		/// <summary>
		/// Called once when the window is first loaded and after PrinterViewModelUI and 
		/// SettingViewModelUI has been initialized. Put initialization logic that does not 
		/// need to be done each time the model changes (e.g. printer selection) here.
		/// </summary>
		public override void OnInitialActivation()
		{
			// Order matters: the tabs must exist before AdvancedSettingTabsLoaded marks them
			// ready. They are also needed before the OpenCloseAccordion handling below wires each
			// tab's expansion command.
			LoadTabViewModels();
			AdvancedSettingTabsLoaded();

			//Create feature list in each panel
			string profileName;
			
			profileName = "FlexPanelLayoutPE";

			// The parsed layout is cached as an object in the driver property bag, so the JSON
			// stream is parsed only while no cached dictionary exists.
			Dictionary<string, List<FlexPanelModel>> flexPanelLayout = PrintHelper.GetInstance().GetDriverPropertyBagObject(profileName) as Dictionary<string, List<FlexPanelModel>>;

			if (flexPanelLayout == null)
			{
				string JSON_String= PrintHelper.GetInstance().GetDriverPropertyBagStream(profileName);
                PerformanceLogger.DebugLog("*Deserialize FlexPanelLayoutJSON", "START");
                flexPanelLayout = ServiceLocator.Default.GetService<IJSONParser>().Parse<Dictionary<string, List<FlexPanelModel>>>(JSON_String);
                PerformanceLogger.DebugLog("*Deserialize FlexPanelLayoutJSON", "END");

				PrintHelper.GetInstance().SetDriverPropertyBagObject(profileName, flexPanelLayout);
			}

			// The layout must contain an entry for CurrentSeries; otherwise the dictionary indexer
			// throws KeyNotFoundException.
			List<FlexPanelModel> panelList = flexPanelLayout[PrintHelper.GetInstance().CurrentSeries];

			// Both collections are rebuilt from scratch on each call.
			Panels = new Dictionary<string, List<SettingViewModel>>();
			settingList = new List<String>();

			if (panelList != null)
			{
				foreach (FlexPanelModel panelFeatures in panelList)
				{
					List<SettingViewModel> Panellist = new List<SettingViewModel>();
					int index = -1;

					foreach (string feature in panelFeatures.Features)
					{
						// Features for which the factory returns null are skipped, so they appear
						// neither in the panel nor in settingList.
						SettingViewModel vm = SettingViewModelFactory.GetInstance().CreateViewModel(feature);
							
						if (vm != null)
						{
                            // Outside edit mode, the accordion view model gets this tab's commands
                            // and a back reference. In either mode every child tab's expansion
                            // setter is pointed at its button-visibility command. The right-top
                            // area is reserved as 32 plus a 32 blank margin, giving a width of 64,
                            // and button visibility is refreshed at once.
                            if (feature == "OpenCloseAccordion")
                            {
                                if (!this.EditMode && vm is OpenCloseAccordionViewModel)
                                {
                                    OpenCloseAccordionVM = vm as OpenCloseAccordionViewModel;
                                    OpenCloseAccordionVM.AdvancedSettingTabVM = this;

                                    OpenCloseAccordionVM.isEditButtonEnabled = true;

                                    OpenCloseAccordionVM.IsAnyOpenedAccordionCommand = IsAnyOpenedAccordion;
                                    OpenCloseAccordionVM.OpenCloseEditMyTabCommand = OpenCloseEditMyTabCommand;
                                    OpenCloseAccordionVM.UndoFromAllTabCommand = UndoFromAllTabCommand;
									
                                }
								if (TabViewModels != null)
								{
									foreach (TabViewModel tabViewModel in TabViewModels)
									{
										tabViewModel.CommandAtIsAccordionExpandedSetter = (vm as OpenCloseAccordionViewModel).UpdateButtonsVisiblityCommand;
									}
								}
                                IsExistRightTopFunctionArea = true;
								RightTopFunctionAreaRightBlankWidth = 32;
								RightTopFunctionAreaWidth = 32 + RightTopFunctionAreaRightBlankWidth;
                                (vm as OpenCloseAccordionViewModel).UpdateButtonsVisiblityCommand.Execute(null);
                            }

                            Panellist.Add(vm);
							index++;

							// The feature name is followed by any related names from
							// Feature_DefaultMapping, so a feature with two mapped names adds
							// three entries; names repeated across panels are kept.
							settingList.Add(feature);

							if (SettingViewModelFactory.Feature_DefaultMapping.ContainsKey(feature))
							{
								foreach (string relatedSettingName in SettingViewModelFactory.Feature_DefaultMapping[feature])
								{
									settingList.Add(relatedSettingName);
								}
							}
						}

					}
					// Dictionary.Add throws ArgumentException if two flex panels share a name.
					Panels.Add(panelFeatures.Name, Panellist);
				}

			}

		}

		//forces preview pane to load explicitly
		public void AdvancedSettingTabsLoaded()
		{
			// IsReady is set before OnActivate so each tab can later be chosen through
			// SelectedTabViewModel. The preview pane and favorites are created only when tab
			// models exist.
			if (TabViewModels != null)
			{
				foreach (TabViewModel tabVM in TabViewModels)
				{
					tabVM.IsReady = true;
					tabVM.OnActivate();
				}

                PreviewPane = new PreviewPaneViewModel();
                FavoriteSettings = PrintSettingsManager.FavoriteSettingsInstance();
            }  
		}
		#endregion

		#region Child Tab

		private ObservableCollection<TabViewModel> _tabViewModels = null;
        public ObservableCollection<TabViewModel> TabViewModels
		{
            get {return _tabViewModels;}
            private set
            {
                _tabViewModels = value;
                OnPropertyChanged("TabViewModels");
            }
		}

        private ObservableCollection<TabViewModel> _editMyTabViewModels = null;
        public ObservableCollection<TabViewModel> EditMyTabViewModels
        {
            get { return _editMyTabViewModels; }
            private set
            {
                _editMyTabViewModels = value;
                OnPropertyChanged("EditMyTabViewModels");
            }
        }

        public ICommand DeleteFromMyTabCommand
        {
            get
            {
                return new RelayCommand(o => { return; });
            }
        }
        
        /// <summary>
        /// Creates the TabViewModel for the given tab name.
        /// </summary>
        /// <param name="tabName">Name of the tab view.</param>
        /// <param name="displayName">Display name of the tab view.</param>
        /// <returns>The created TabViewModel, or null for an unknown tab name.</returns>
        private TabViewModel InitializeTab(string tabName, string displayName)
        {
           // Every known tab name yields a BasicTabViewModel, and only OtherTabViewModel passes
           // true as the third argument. Unknown names return null, and both loaders drop them.
           switch (tabName)
	        {
                case "BasicTabViewModel":
                case "LayoutTabViewModel":
                case "FinishingTabViewModel":
                case "CoverModeTabViewModel":
                case "StampTabViewModel":
                case "QualityTabViewModel":
                   return new BasicTabViewModel(displayName, tabName, false);
                case "OtherTabViewModel":
                   return new BasicTabViewModel(displayName, tabName, true);
                default:
                    return null;
	       }
        }

       public void LoadTabViewModels() 
        {
            // Replaces TabViewModels on each call. Tabs are created in display order with delete,
            // margin and drag-drop off, and they share this view model's AddToEditMyTabCommand.
            List<DisplayTab> displayTabs = PrintHelper.GetInstance().GetDisplayAdvancedSettingTabs();
            TabViewModels = new ObservableCollection<TabViewModel>();
           
            foreach (DisplayTab dt in displayTabs)
            {
                TabViewModel tvm = InitializeTab(dt.TabName, dt.DisplayName);
                if (tvm != null && tvm is BasicTabViewModel)
                {
					(tvm as BasicTabViewModel).AddToEditMyTabCommand = AddToEditMyTabCommand; 
					(tvm as BasicTabViewModel).IsDeleteVisible = false;
                    (tvm as BasicTabViewModel).IsMarginVisible = false;
                    (tvm as BasicTabViewModel).IsDragDropMode = false;
					TabViewModels.Add(tvm);
                }
            }

			// Saved expansion states are restored only outside edit mode.
			if (!EditMode)
			{
				UpdateAccordionExpansion();
			}

			if (TabViewModels.Count != 0)
			{
				// Writing the field instead of the property preselects the first tab without the
				// IsReady check, without activation and without change notification.
				_selectedTabViewModel = TabViewModels[0];
			}
		}

        public void LoadEditTabViewModels() 
        {
			// The edit set is built once; later calls return without rebuilding or reactivating
			// it.
			if (EditMyTabViewModels != null)
			{
				return;
			}

            List<DisplayTab> displayTabs = PrintHelper.GetInstance().GetDisplayAdvancedSettingTabs();
            EditMyTabViewModels = new ObservableCollection<TabViewModel>();
           
            foreach (DisplayTab dt in displayTabs)
            {
                TabViewModel tvm = InitializeTab(dt.TabName, dt.DisplayName);
                if (tvm != null && tvm is BasicTabViewModel)
                {
                    // Edit copies start expanded with delete, margin and drag-drop on. They are
                    // activated here because AdvancedSettingTabsLoaded only readies the main tabs.
                    tvm.IsAccordionExpanded = true;
					(tvm as BasicTabViewModel).IsDeleteVisible = true;
                    (tvm as BasicTabViewModel).IsMarginVisible = true;
                    (tvm as BasicTabViewModel).IsDragDropMode = true;

					EditMyTabViewModels.Add(tvm);  
                }
            }

			foreach (TabViewModel tabVM in EditMyTabViewModels)
			{
				tabVM.IsReady = true;
				tabVM.OnActivate();
			}

			IsEditViewVisible = true;
        }


        /// <summary>
        /// Returns the zero-based position of the first tab whose TabID matches, or -1 if none
        /// does. For example, with three tabs where only the second matches, the loop returns 1.
        /// </summary>
        public short GetTabViewModelIndex(string tabID)
        {
            short retVal = 0;

            foreach (TabViewModel vm in TabViewModels)
            {
                if (vm.TabID.Equals(tabID))
                {
                    return retVal;
                }

                retVal += 1;
            }
            return -1;
        }
       
        /// <summary>
        /// TabViewModels must already be loaded, since the loop does not check for null.
        /// </summary>
        public override void LoadDefault()
        {
            //reset all tabs
            foreach (TabViewModel tvm in this.TabViewModels)
            {
                tvm.LoadDefault();
            }
        }

		/// <summary>
		/// Loads tabs on demand when none exist yet. The cast to BasicTabViewModel holds because
		/// LoadTabViewModels adds only that type.
		/// </summary>
		public void SetScrollActionToBasicTabViewModel(ScrollToOpenedAccordionCommand ScrollAction)
		{
			if (TabViewModels == null)
			{
				LoadTabViewModels();
			}

			foreach (TabViewModel vm in TabViewModels)
			{
				((BasicTabViewModel)vm).FullAreaScrollViewerOperate = ScrollAction;
			}
		}

		/// <summary>
		/// Only the first expanded tab in display order, other than OtherTabViewModel, gets
		/// AccordionOpened; later expanded tabs are not touched.
		/// </summary>
		public void ScrollToTopmostOpenedTab()
		{
			foreach (TabViewModel vm in TabViewModels)
			{
				if (vm.IsAccordionExpanded && !vm.TabID.Equals("OtherTabViewModel"))
				{
					vm.AccordionOpened();
					break;
				}
			}
		}
		#endregion

		#region Preview Pane
        private SettingViewModel _PreviewPane;

        public SettingViewModel PreviewPane
        {
            get { return _PreviewPane; }
            set { _PreviewPane = value;
            OnPropertyChanged("PreviewPane");
            }
        }
        #endregion

		/// <summary>
		/// Does nothing until tabs are loaded.
		/// </summary>
		public void SetCurrentWindowSizeToTabs(double width, double height)
		{
			if (TabViewModels != null)
			{
				for (int i = 0; i < (TabViewModels.Count); i++)
				{
					TabViewModels[i].CurrentWindowSizeWidth = width;
					TabViewModels[i].CurrentWindowSizeHeight = height;
				}
			}
		}
        /// <summary>
        /// Returns a three-state answer used by the accordion button: null when no tabs exist, true
        /// if at least one tab is expanded, and false otherwise.
        /// </summary>
        public bool? IsAnyOpenedAccordion()
        {
			if (TabViewModels == null || TabViewModels.Count == 0)
			{
				return null;
			}

			foreach (TabViewModel vm in TabViewModels)
			{
				if (vm.IsAccordionExpanded)
				{
					return true;
				}
			}

            return false;
        }

		#region Commands
        public OpenCloseAccordionViewModel OpenCloseAccordionVM { get; set; }
        public ICommand OpenCloseEditMyTabCommand { get; set; }
        public ICommand GoToMyTabCommand { get; set; }
        public ICommand UndoFromAllTabCommand { get; set; }
        public ICommand AddToEditMyTabCommand { get; set; }
        public bool EditMode { get; set; }

        /// <summary>
        /// Builds the edit set on first use, then toggles drag-drop on the main tabs only; the edit
        /// tabs keep drag-drop on.
        /// </summary>
        public void SetTabToEditMode(bool mode)
        {
            LoadEditTabViewModels();

            foreach (TabViewModel vm in TabViewModels)
            {
				vm.IsDragDropMode = mode;
            }
        }

        private bool _isEditViewVisible = false;
        public bool IsEditViewVisible
        {
            get { return _isEditViewVisible; }
            set { _isEditViewVisible = value; OnPropertyChanged("IsEditViewVisible"); }
        }

        private bool _isTabFaveEditMode = false;
        public bool IsTabFaveEditMode
        {
            get { return _isTabFaveEditMode; }
            set { _isTabFaveEditMode = value; OnPropertyChanged("IsTabFaveEditMode"); }
        }

		public override void SaveLayout()
		{
			SaveAccordionSetting();
		}

		/// <summary>
		/// Each save builds a fresh snapshot keyed by TabID, so only the current tabs are stored.
		/// The string is written with the favorites and send-to-driver flags off.
		/// </summary>
		public void SaveAccordionSetting()
		{
			accordionSettings = new AccordionExpansionSettings();

			foreach (TabViewModel tabVM in TabViewModels)
			{
				accordionSettings.isExpandedValues[tabVM.TabID] = tabVM.IsAccordionExpanded;
			}

            if (this.GetScrollViewerVerticalOffset != null)
            {
                accordionSettings.scrollOffset = this.GetScrollViewerVerticalOffset();
            }
            else
            {
                accordionSettings.scrollOffset = FullScrollViewOffsetHeight;
            }
            
			string json = JsonConvert.SerializeObject(accordionSettings);	
			
			PrintHelper.GetInstance().SetUserPropertyBagString(AccordionSettingsUPBKeyName, json, IsForFavoriteSettings:false, IsSendToDriver:false);
		}

		/// <summary>
		/// The bag is read only while nothing is cached, so after a save the in-memory snapshot is
		/// reused. Tabs missing from the saved map collapse. With no saved JSON, tab states and
		/// FullScrollViewOffsetHeight stay as they were.
		/// </summary>
		public void UpdateAccordionExpansion()
		{
			// First check if the advanced settings have been updated and load them if is null
			if (accordionSettings == null)
			{
				string json = PrintHelper.GetInstance().GetUserPropertyBagString(AccordionSettingsUPBKeyName, IsForFavoriteSettings: false, IsReadFromDriver: false);
				if (!string.IsNullOrEmpty(json))
				{
					accordionSettings = JsonConvert.DeserializeObject<AccordionExpansionSettings>(json);
				}
			}
			// Set accordion expansion values
			if (accordionSettings != null)
			{
			    foreach (TabViewModel tabVM in TabViewModels)
			    {
					// If a value for this setting exists set accordion value
					if (accordionSettings.isExpandedValues.ContainsKey(tabVM.TabID))
					{
						tabVM.IsAccordionExpanded = accordionSettings.isExpandedValues[tabVM.TabID];
					}
					else
					{
						tabVM.IsAccordionExpanded = false;
					}
				}
				FullScrollViewOffsetHeight = accordionSettings.scrollOffset;
			}
		}

		/// <summary>
		/// Has no effect until OnInitialActivation has created the accordion view model.
		/// </summary>
		public void SetEditButtonEnabled(bool EditButtonEnabled)
		{
			if (OpenCloseAccordionVM != null)
			{
				OpenCloseAccordionVM.isEditButtonEnabled = EditButtonEnabled;
			}
		}
        #endregion
    }

	/// <summary>
	/// JSON shape stored under AccordionSettings_PE. The constructor supplies an empty map and a
	/// zero offset, so deserializing JSON that omits a field keeps these defaults.
	/// </summary>
	public class AccordionExpansionSettings
	{
		public Dictionary<string, bool> isExpandedValues { get; set; }

		public double scrollOffset { get; set; }

		public AccordionExpansionSettings()
		{
            isExpandedValues = new Dictionary<string, bool>();
			scrollOffset = 0;
		}
	}
}
