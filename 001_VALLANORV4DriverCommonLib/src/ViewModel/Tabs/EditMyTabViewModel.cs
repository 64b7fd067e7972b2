/*
 * Holds the user-arranged My tab as two observable columns of setting view models and manages
 * their grid layout. Each column is filled from a saved feature list in the user property bag.
 * When that list is null, the column takes the default panel for the current series from the
 * MyTabDefaultPE layout instead. While filling, every feature and its mapped default values are
 * appended to settingList, which LoadDefault passes to PrintSettingsManager before it resets and
 * rebuilds the columns. Index 0 means the left column and 1 the right one throughout: in
 * _controls, in GetPanelName and in the saved-list keys.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Packaging;
using System.Linq;
using System.Reflection.Emit;
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Tabs
{
    public class EditMyTabViewModel : TabViewModel
    {
        /// <summary>
        /// OneColumn is the first member and so the default of CurrentColumnViewMode, which lets
        /// the constructor's two-column call get past the guard.
        /// </summary>
        private enum ColumnViewMode
        {
            OneColumn,
            TwoColumn
        };

        /// <summary>
        /// User property bag keys under which each column's saved feature order is read by
        /// ReloadColumn.
        /// </summary>
        public const string MY_TAB_SAVED_SETTINGS_LEFT_COLUMN = "MyTabSavedSettingsLeftColumn";
        public const string MY_TAB_SAVED_SETTINGS_RIGHT_COLUMN = "MyTabSavedSettingsRightColumn";
        /// <summary>
        /// Exactly two collections, created in the constructor: index 0 backs LeftColumnControls
        /// and index 1 backs RightColumnControls. They are cleared and refilled rather than
        /// replaced, so the objects those properties return stay the same.
        /// </summary>
        private List<ObservableCollection<SettingViewModel>> _controls;

        /// <summary>
        /// Null until OnInitialActivation creates it. ReloadColumn adds to it without a check, so
        /// the columns must not be filled before then.
        /// </summary>
        public List<string> settingList { get; set; }

        //Panel structures
        public static Dictionary<string, List<SettingViewModel>> Panels { get; set; }

        /// <summary>
        /// Grid placement of the left column, set only through the two layout methods.
        /// </summary>
        private int _MyTabLeftControlsColumn;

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

        private int _MyTabLeftControlsColumnSpan;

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

        private int _MyTabLeftControlsRow;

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

        private int _MyTabLeftControlsRowSpan;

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

        /// <summary>
        /// Grid placement of the right column, set only through the two layout methods.
        /// </summary>
        private int _MyTabRightControlsColumn;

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

        private int _MyTabRightControlsColumnSpan;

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

        private int _MyTabRightControlsRow;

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

        private int _MyTabRightControlsRowSpan;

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

        /// <summary>
        /// True only in two-column mode.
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
        private ColumnViewMode CurrentColumnViewMode;

        /// <summary>
        /// Both column collections must exist before anything reads LeftColumnControls or
        /// RightColumnControls. The two-column layout is then applied, which the guard allows
        /// because the mode still holds its default of OneColumn.
        /// </summary>
        public EditMyTabViewModel(string tabName, string displayName)
            : base(tabName, displayName, false)
        {
            _controls = new List<ObservableCollection<SettingViewModel>>();
            _controls.Add(new ObservableCollection<SettingViewModel>());
            _controls.Add(new ObservableCollection<SettingViewModel>());
            SetMyTabControlsTwoColumnView();
        }

        /// <summary>
        /// settingList is created before ReloadControls because the reload appends to it, and the
        /// columns are filled before the base activation runs.
        /// </summary>
        public override void OnInitialActivation()
        {
            settingList = new List<string>();
            ReloadControls();
            base.OnInitialActivation();                     
        }

        public ObservableCollection<SettingViewModel> LeftColumnControls
        {
            get
            {
                return _controls[0];
            }
        }

        public ObservableCollection<SettingViewModel> RightColumnControls
        {
            get
            {
                return _controls[1];
            }
        }

        /// <summary>
        /// Reads and deserializes the MyTabDefaultPE JSON on every call, without caching, and
        /// returns the Features list of the first panel named panelName for the current series. It
        /// returns an empty list when the series maps to null or no panel matches. The list
        /// returned is the model's own list, not a copy, and a missing series key makes the
        /// dictionary indexer throw.
        /// </summary>
        public static List<string> GetDefault(string panelName)
        {
            List<string> ret = new List<string>();
            string FlexPanelMasterLayoutJSONFile = PrintHelper.GetInstance().GetDriverPropertyBagStream(
                "MyTabDefaultPE");
            Dictionary<string, List<FlexPanelModel>> FlexPanelModelDir =
                JsonConvert.DeserializeObject<Dictionary<string, List<FlexPanelModel>>>(
                    FlexPanelMasterLayoutJSONFile);

            List<FlexPanelModel> FlexPanelModels = FlexPanelModelDir[PrintHelper.GetInstance().CurrentSeries];

            if (FlexPanelModels != null)
            {
                FlexPanelModel flexPanelModel = FlexPanelModels.Where(p => p.Name == panelName).FirstOrDefault();
                if (flexPanelModel != null)
                {
                    ret = flexPanelModel.Features;
                }
            }
            return ret;
        }

        /// <summary>
        /// Maps 0 to the left panel name and 1 to the right one. For any other column, TryGetValue
        /// sets panelName to null and null is returned.
        /// </summary>
        public static string GetPanelName(int column)
        {
            string panelName = "";
            Dictionary<int, string> columns = new Dictionary<int, string>()
            {
                [0] = "MyTabLeftPanel",
                [1] = "MyTabRightPanel"
            };
            columns.TryGetValue(column, out panelName);
            return panelName;
        }

        /// <summary>
        /// Clears one column and refills it. When the saved list is null, the default panel's
        /// features are used instead. A saved list is read in order and stops at the first EMPTY
        /// entry, so a list whose first entry is EMPTY leaves the column empty.
        /// </summary>
        private void ReloadColumn(int column, string propBag)
        {
            _controls[column].Clear();
            List<string> featureList = PrintHelper.GetInstance().GetUserPropertyBagList(propBag, false, false);
            if (featureList == null)
            {
                List<string> list = GetDefault(GetPanelName(column));
                // Only a null Features list in the default panel reaches this return; otherwise
                // GetDefault yields at least an empty list.
                if (list == null)
                {
                    return;
                }
                foreach (string feature in list)
                {
                    // Feature and default-mapping names go into settingList even when the factory
                    // creates no view model for the feature, because AddViewModel runs after them
                    // and drops null results.
                    settingList.Add(feature);
                    if (SettingViewModelFactory.Feature_DefaultMapping.ContainsKey(feature))
                    {
                        foreach (string defaultValue in SettingViewModelFactory.Feature_DefaultMapping[feature])
                        {
                            settingList.Add(defaultValue);
                        }
                    }
                    AddViewModel(column, feature);
                }
            }
            else
            {
                foreach (string controlId in featureList)
                {
                    // EMPTY ends the whole column, not just this entry; the names read before it
                    // remain.
                    if (controlId == "EMPTY")
                    {
                        return;
                    }

                    settingList.Add(controlId);
                    if (SettingViewModelFactory.Feature_DefaultMapping.ContainsKey(controlId))
                    {
                        foreach (string defaultValue in SettingViewModelFactory.Feature_DefaultMapping[controlId])
                        {
                            settingList.Add(defaultValue);
                        }
                    }

                    AddViewModel(column, controlId);
                }
            }
        }

        /// <summary>
        /// Adds the factory's view model to the chosen column. A null result is dropped, so a
        /// column can hold fewer controls than feature names.
        /// </summary>
        private void AddViewModel(int column, string controlId)
        {
            SettingViewModel model = SettingViewModelFactory.GetInstance().CreateViewModel(
                controlId);
            if (model != null)
            {
                _controls[column].Add(model);
            }
        }

        /// <summary>
        /// Left column first, then right. Each column and settingList are cleared before they
        /// are filled.
        /// </summary>
        public void ReloadControls()
        {
            settingList?.Clear();
            ReloadColumn(0, MY_TAB_SAVED_SETTINGS_LEFT_COLUMN);
            ReloadColumn(1, MY_TAB_SAVED_SETTINGS_RIGHT_COLUMN);
        }
    

        /// <summary>
        /// Resets the schema values for every collected name first, then calls Default on each
        /// current control in both columns, then rebuilds both columns and settingList. The
        /// controls shown afterwards are therefore newly created view models.
        /// </summary>
        public override void LoadDefault()
        {
            PrintSettingsManager.GetInstance().LoadDefaults(settingList);
            foreach(var control in _controls[0])
            {
                control.Default();
            }
            foreach (var control in _controls[1])
            {
                control.Default();
            }
            ReloadControls();
        }

        /// <summary>
        /// Stacks left above right, each spanning all three columns and one row, and hides the
        /// center bar. It does nothing when already in one-column mode.
        /// </summary>
        public void SetMyTabControlsOneColumnView()
        {
            if (CurrentColumnViewMode.Equals(ColumnViewMode.OneColumn))
                return;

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

        /// <summary>
        /// Puts the columns at grid columns 0 and 2, each one column wide and two rows tall, and
        /// shows the center bar. It does nothing when already in two-column mode.
        /// </summary>
        public void SetMyTabControlsTwoColumnView()
        {
            if (CurrentColumnViewMode.Equals(ColumnViewMode.TwoColumn))
                return;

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
    }
}
