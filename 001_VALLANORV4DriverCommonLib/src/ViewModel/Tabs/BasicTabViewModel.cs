/*
 * Builds the setting panels for a basic tab from a shared panel layout and controls where its two
 * control groups sit in a grid. On first activation, InitializePanels reads the layout dictionary
 * from the driver property bag cache. On a miss it deserializes the JSON and caches the result. It
 * then picks the list for the current series and keeps only left or right panels whose prefix
 * occurs in the tab ID, creating one setting view model per feature. Every created feature and its
 * mapped default values go into settingList, which LoadDefault later hands to
 * PrintSettingsManager, and FSInitialization is held true while the panels are built and cleared
 * afterwards.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Tabs
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class BasicTabViewModel : TabViewModel
    {
        /// <summary>
        /// Tracks the active layout so the two layout setters can skip work when the requested mode
        /// is already in place. OneColumn is the first member, so it is the default value of
        /// CurrentColumnViewMode; the constructor's call to the two-column setter relies on that to
        /// get past its guard.
        /// </summary>
        private enum ColumnViewMode
        {
            OneColumn,
            TwoColumn
        };

        /// <summary>
        /// Panel definitions for the current series, taken straight from the cached layout
        /// dictionary, so it also holds the panels this tab filters out.
        /// </summary>
        public List<FlexPanelModel> BasicPanelModels { get; set; }

        /// <summary>
        /// Maps a full panel name, suffix included, to the view models created for it. It is null
        /// until OnInitialActivation runs, which ReloadPanels checks.
        /// </summary>
        public ObservableDictionary<string, List<SettingViewModel>> Panels { get; set; }

        public ICommand AddToEditMyTabCommand { get; set; }

        /// <summary>
        /// Names of the features created for this tab, each followed by its default-mapping
        /// entries, in panel order. InitializePanels rebuilds it and LoadDefault consumes it.
        /// </summary>
        public List<string> settingList { get; set; }

        /// <summary>
        /// Grid placement of the left control group. Each setter raises a change notification so
        /// the view picks up the new placement when the layout mode switches.
        /// </summary>
        private int _AdvancedSettingsLeftControlsColumn;

        public int AdvancedSettingsLeftControlsColumn
        {
            get
            {
                return _AdvancedSettingsLeftControlsColumn;
            }

            set
            {
                _AdvancedSettingsLeftControlsColumn = value;
                OnPropertyChanged("AdvancedSettingsLeftControlsColumn");
            }
        }

        private int _AdvancedSettingsLeftControlsColumnSpan;

        public int AdvancedSettingsLeftControlsColumnSpan
        {
            get
            {
                return _AdvancedSettingsLeftControlsColumnSpan;
            }

            set
            {
                _AdvancedSettingsLeftControlsColumnSpan = value;
                OnPropertyChanged("AdvancedSettingsLeftControlsColumnSpan");
            }
        }

        private int _AdvancedSettingsLeftControlsRow;

        public int AdvancedSettingsLeftControlsRow
        {
            get
            {
                return _AdvancedSettingsLeftControlsRow;
            }

            set
            {
                _AdvancedSettingsLeftControlsRow = value;
                OnPropertyChanged("AdvancedSettingsLeftControlsRow");
            }
        }

        private int _AdvancedSettingsLeftControlsRowSpan;

        public int AdvancedSettingsLeftControlsRowSpan
        {
            get
            {
                return _AdvancedSettingsLeftControlsRowSpan;
            }

            set
            {
                _AdvancedSettingsLeftControlsRowSpan = value;
                OnPropertyChanged("AdvancedSettingsLeftControlsRowSpan");
            }
        }

        /// <summary>
        /// Grid placement of the right control group, set only by the two layout methods below.
        /// </summary>
        private int _AdvancedSettingsRightControlsColumn;

        public int AdvancedSettingsRightControlsColumn
        {
            get
            {
                return _AdvancedSettingsRightControlsColumn;
            }

            set
            {
                _AdvancedSettingsRightControlsColumn = value;
                OnPropertyChanged("AdvancedSettingsRightControlsColumn");
            }
        }

        private int _AdvancedSettingsRightControlsColumnSpan;

        public int AdvancedSettingsRightControlsColumnSpan
        {
            get
            {
                return _AdvancedSettingsRightControlsColumnSpan;
            }

            set
            {
                _AdvancedSettingsRightControlsColumnSpan = value;
                OnPropertyChanged("AdvancedSettingsRightControlsColumnSpan");
            }
        }

        private int _AdvancedSettingsRightControlsRow;

        public int AdvancedSettingsRightControlsRow
        {
            get
            {
                return _AdvancedSettingsRightControlsRow;
            }

            set
            {
                _AdvancedSettingsRightControlsRow = value;
                OnPropertyChanged("AdvancedSettingsRightControlsRow");
            }
        }

        private int _AdvancedSettingsRightControlsRowSpan;

        public int AdvancedSettingsRightControlsRowSpan
        {
            get
            {
                return _AdvancedSettingsRightControlsRowSpan;
            }

            set
            {
                _AdvancedSettingsRightControlsRowSpan = value;
                OnPropertyChanged("AdvancedSettingsRightControlsRowSpan");
            }
        }

        /// <summary>
        /// True only in two-column mode, where the groups occupy grid columns 0 and 2 and leave
        /// column 1 between them.
        /// </summary>
        private bool _IsDisplayCenterBar;

        public bool IsDisplayCenterBar
        {
            get
            {
                return _IsDisplayCenterBar;
            }

            set
            {
                _IsDisplayCenterBar = value;
                OnPropertyChanged("IsDisplayCenterBar");
            }
        }

        /// <summary>
        /// Holds OneColumn, the enum default, until the constructor applies the two-column layout.
        /// </summary>
        private ColumnViewMode CurrentColumnViewMode;

        /// <summary>
        /// Passes tabId before displayName to the base, then applies the two-column layout. Because
        /// CurrentColumnViewMode is still OneColumn, the setter's guard does not return early and
        /// all eight placement values are set.
        /// </summary>
        public BasicTabViewModel(string displayName, string tabId, bool isExpanded = false)
            : base(tabId, displayName, isExpanded)
        {
            SetAdvancedSettingsControlsTwoColumnView();
        }

        /// <summary>
        /// A new Panels dictionary is created before InitializePanels fills it, so activation
        /// starts with no earlier panels. The base activation runs only after the panels exist.
        /// </summary>
        public override void OnInitialActivation()
        {
            //
            // Create the ObservableCollection of setting view models
            //
            Panels = new ObservableDictionary<string, List<SettingViewModel>>();

            InitializePanels();
            base.OnInitialActivation();
            // Need to ensure that all the feature setting updates are applied from the UI to the schema
            // After Initialization is done
            PrintSettingsManager.GetInstance().FSInitialization = false;
        }

        /// <summary>
        /// Rebuilds the panels by clearing the existing dictionary rather than replacing it, so
        /// anything holding the Panels instance sees the rebuilt contents. It does nothing before
        /// the first activation, because Panels is still null then.
        /// </summary>
        public void ReloadPanels()
        {
            if (Panels != null)
            {
                Panels.Clear();
                InitializePanels();
                // Need to ensure that all the feature setting updates are applied from the UI to the schema
                // After Reload is done
                PrintSettingsManager.GetInstance().FSInitialization = false;
            }
        }

        /// <summary>
        /// Reads the layout, filters it to this tab and fills Panels and settingList.
        /// FSInitialization is set true first and is still true on return; both callers clear it
        /// after their own steps.
        /// </summary>
        private void InitializePanels()
        {
            // FlexiTabViewModel uses the same property bag key, so both tabs share one cached
            // layout object, and whichever loads it first fills the cache.
            string basicPanelName = "FlexPanelLayoutPE";

            PrintSettingsManager.GetInstance().FSInitialization = true;

            //
            // Get the basic panel layout from the JSON file
            //
            Dictionary<string, List<FlexPanelModel>> BasicPanelModelDir = PrintHelper.GetInstance().
                GetDriverPropertyBagObject(basicPanelName) as Dictionary<string, List<FlexPanelModel>>;

            // No cached object found, load it from JSON file
            if (BasicPanelModelDir == null)
            {
                // Cache miss: the raw JSON text is read from the property bag and deserialized
                // through PrintHelper, with debug log entries marking the start and end of the
                // step.
                string basicPanelLayoutJSON = PrintHelper.GetInstance().GetDriverPropertyBagStream(
                    basicPanelName);
                PerformanceLogger.DebugLog("*Deserialize BasicPanelLayoutJSON-" + basicPanelName, "START");

                BasicPanelModelDir = PrintHelper.GetInstance().DeserializeBasicPanelModelList(basicPanelLayoutJSON);
                PerformanceLogger.DebugLog("*Deserialize BasicPanelLayoutJSON-" + basicPanelName, "END");

                //Cache the deserialized object
                PrintHelper.GetInstance().SetDriverPropertyBagObject(basicPanelName, BasicPanelModelDir);
            }

            // Indexing by CurrentSeries throws KeyNotFoundException when the layout has no entry
            // for that series. An entry that maps to null leaves BasicPanelModels null, so the
            // loop below is skipped and Panels stays empty.
            BasicPanelModels = BasicPanelModelDir[PrintHelper.GetInstance().CurrentSeries];

            // A new list on each build, so entries from an earlier build are dropped rather than
            // duplicated.
            settingList = new List<string>();

            //
            // Go through each panel and add panel and setting definitions.
            //
            if (BasicPanelModels != null)
            {
                foreach (FlexPanelModel basicPanelModel in BasicPanelModels)
                {
                    // Only left and right panels are considered. Removing both suffixes leaves the
                    // prefix that must occur in TabID: a panel named BasicLeftPanel gives Basic
                    // and is kept for any tab ID containing Basic. A panel named exactly LeftPanel
                    // gives an empty prefix, which every TabID contains.
                    if (basicPanelModel.Name.Contains("LeftPanel") || basicPanelModel.Name.Contains("RightPanel"))
                    {
                        string panelName = basicPanelModel.Name.Replace("LeftPanel", "").Replace("RightPanel", "");

                        if (TabID.Contains(panelName))
                        {
                            List<SettingViewModel> settingViewModels = new List<SettingViewModel>();

                            // Generate the Panel -> setting mapping here for creating non-present settings
                            // during schema indexing process
                            foreach (string feature in basicPanelModel.Features)
                            {
                                // When the factory returns null for a feature, the feature is
                                // skipped entirely and adds neither a view model nor any
                                // settingList entries.
                                SettingViewModel settingViewModel = SettingViewModelFactory.GetInstance().
                                    CreateViewModel(feature);
                                if (settingViewModel != null)
                                {
                                    settingViewModels.Add(settingViewModel);
                                    settingList.Add(feature);

                                    // Each feature's default-mapping entries follow it in
                                    // settingList, so LoadDefault also resets the dependent
                                    // settings.
                                    if (SettingViewModelFactory.Feature_DefaultMapping.ContainsKey(feature))
                                    {
                                        foreach (string defaultValue in
                                            SettingViewModelFactory.Feature_DefaultMapping[feature])
                                        {
                                            settingList.Add(defaultValue);
                                        }
                                    }
                                }
                            }

                            // The panel is keyed by its full name, suffix included, so a left
                            // panel and a right panel with the same prefix stay separate.
                            Panels.Add(basicPanelModel.Name, settingViewModels);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects settingList plus the non-null SecondLayerItems of every view model and passes
        /// the combined list to PrintSettingsManager.LoadDefaults. Unlike the other two tabs, it
        /// does not call Default on the view models.
        /// </summary>
        public override void LoadDefault()
        {
            List<string> DefaultSettingsDependencies = new List<string>();
            DefaultSettingsDependencies = settingList;

            // Before activation Panels is null, so only settingList is passed on.
            if (Panels != null)
            {
                foreach (KeyValuePair<string, List<SettingViewModel>> panelModel in Panels)
                {
                    foreach (SettingViewModel viewmodel in panelModel.Value)
                    {
                        if (viewmodel.SecondLayerItems != null)
						{
                            DefaultSettingsDependencies.AddRange(viewmodel.SecondLayerItems);
						}
                    }
                }
            }

            PrintSettingsManager.GetInstance().LoadDefaults(DefaultSettingsDependencies);
        }

        /// <summary>
        /// Stacks the groups: both span all three columns, the left one in row 0 and the right one
        /// in row 1, each one row tall, and the center bar is hidden. It returns at once when
        /// already in one-column mode, so no change notifications fire.
        /// </summary>
        public void SetAdvancedSettingsControlsOneColumnView()
        {
            if (CurrentColumnViewMode.Equals(ColumnViewMode.OneColumn))
                return;

            AdvancedSettingsLeftControlsColumn = 0;
            AdvancedSettingsLeftControlsColumnSpan = 3;
            AdvancedSettingsLeftControlsRow = 0;
            AdvancedSettingsLeftControlsRowSpan = 1;

            AdvancedSettingsRightControlsColumn = 0;
            AdvancedSettingsRightControlsColumnSpan = 3;
            AdvancedSettingsRightControlsRow = 1;
            AdvancedSettingsRightControlsRowSpan = 1;

            CurrentColumnViewMode = ColumnViewMode.OneColumn;
            IsDisplayCenterBar = false;
        }

        /// <summary>
        /// Places the groups side by side in columns 0 and 2, each one column wide and two rows
        /// tall, and shows the center bar. The guard compares against the stored mode, so it skips
        /// only when this layout is already applied.
        /// </summary>
        public void SetAdvancedSettingsControlsTwoColumnView()
        {
            if (CurrentColumnViewMode.Equals(ColumnViewMode.TwoColumn))
                return;

            AdvancedSettingsLeftControlsColumn = 0;
            AdvancedSettingsLeftControlsColumnSpan = 1;
            AdvancedSettingsLeftControlsRow = 0;
            AdvancedSettingsLeftControlsRowSpan = 2;

            AdvancedSettingsRightControlsColumn = 2;
            AdvancedSettingsRightControlsColumnSpan = 1;
            AdvancedSettingsRightControlsRow = 0;
            AdvancedSettingsRightControlsRowSpan = 2;

            CurrentColumnViewMode = ColumnViewMode.TwoColumn;
            IsDisplayCenterBar = true;
        }

        private bool _isDeleteVisible;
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
        /// Always false and never raises a change notification, so any control bound to it stays
        /// disabled.
        /// </summary>
        public bool IsDeleteEnabled
        {
            get
            {
                return false;
            }
        }

        private bool _isMarginVisible;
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
    }
}
