/*
 * Builds the watermark choice for the print settings from three sources: driver presets filtered
 * by the current series, the user's own saved watermarks, and watermarks shared on the print
 * queue. It merges them into two index-aligned lists, one of display names and one of definitions,
 * and shows them as a combo with an Off entry first and an optional Add entry last. Invoke runs
 * InitViewModel, which does this work only when the JobWatermark setting is available. Picking a
 * combo entry sets JobWatermark and selectedWatermarkString, whose setter calls SaveSettings to
 * copy the chosen definition into the JobWm* settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel; 
using System.Linq;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class WatermarkSettingViewModel : SettingViewModel
    {
        public const string WATERMARK_SETTINGS_WINDOW_NAME = "WATERMARK_SETTINGS_WINDOW";

        /// <summary>
        /// Preset definitions returned by getDefaultWatermarksList. When LoadWatermarks falls back
        /// to presets, it assigns this same list object to watermarkList, so renaming or reordering
        /// its entries also changes the working list.
        /// </summary>
        private List<JSONWatermark> defaultWatermarkList { get; set; }
        private bool _isWatermarkListEnabled;
        private ObservableCollection<string> _watermarkStringList;
        /// <summary>
        /// Position of the selected definition in watermarkList and watermarkStringList, as used by
        /// SaveSettings. The value -1 is set there on purpose, meaning the position must be found
        /// again by name and sharing flag.
        /// </summary>
        private int _selectedWatermark = 0;

        public PrinterSetting WatermarkSetting { get; set; }
        /// <summary>
        /// Set by canOpenWatermarkSettings each time the command's can-execute is evaluated. It is
        /// true only while the setting is available and JobWatermark is not Off.
        /// </summary>
        public bool isWatermarkListEnabled
        {
            get { return this._isWatermarkListEnabled; }

            set
            {
                this._isWatermarkListEnabled = value;
                OnPropertyChanged("isWatermarkListEnabled");
            }
        }

        public string WatermarkSettingsButtonDisplayName { get; set; }
        /// <summary>
        /// The JobWmIndex setting, which holds the stored position of the selected watermark.
        /// LoadWatermarks and LoadWatermarkIndex read it to restore the selection.
        /// </summary>
        public PrinterSetting WatermarkIndex { get; set; }

        /// <summary>
        /// The setter rebuilds the combo at once. ReloadComboList reads watermarkList[i] for every
        /// name, so watermarkList must hold at least as many entries as the assigned collection.
        /// Items added later with Add do not pass through this setter, so the combo is not rebuilt
        /// by them.
        /// </summary>
        public ObservableCollection<string> watermarkStringList
        {
            get { return this._watermarkStringList; }

            set
            {
                this._watermarkStringList = value;
                ReloadComboList();
                OnPropertyChanged("watermarkStringList");
            }
        }

        public int selectedWatermark
        {
            get { return _selectedWatermark; }

            set
            {
                this._selectedWatermark = value;
                OnPropertyChanged("selectedWatermark");
            }

        }


        /// <summary>
        /// Replaced as a whole by ReloadComboList. Entry 0 is always the Off entry, and
        /// SetWatermarkCombo relies on that for its fallback.
        /// </summary>
        public List<WatermarkCombo> WatermarkComboList { get; set; }

        /// <summary>
        /// True only while the Add window is being pushed. Any selection of the Add entry made
        /// during that Push call falls through without opening a second window.
        /// </summary>
        private bool addWatermarkOpened = false;
        private WatermarkCombo _selectedWatermarkCombo;
        /// <summary>
        /// Dispatches on the ID of the chosen entry. A null value is ignored without any
        /// notification. Off writes JobWatermark Off. The Add entry opens the editor and leaves
        /// _selectedWatermarkCombo unchanged, so the getter still returns the previous entry when
        /// the change is announced. A JobWatermarkID entry writes JobWatermark On and selects that
        /// definition.
        /// </summary>
        public WatermarkCombo selectedWatermarkCombo
        {
            get { return _selectedWatermarkCombo; }

            set
            {
                if (value == null)
                {
                    return;
                }

                if (value.WatermarkComboID == "ns0000:Off")
                {
                    WatermarkSetting.SetCurrentValue("ns0000:Off");
                    selectedWatermarkString = value.WatermarkComboName;
                    _selectedWatermarkCombo = value;
                }
                else if (value.WatermarkComboID == "JobWatermarkAdd" && !addWatermarkOpened)
                {
                    // Asks the factory for the "Watermark" window model. Only a
                    // WatermarkWindowViewModel result is prepared with AddWatermark and pushed.
                    WindowViewModel vm = WindowViewModelFactory.GetWindowViewModel(this, "Watermark", null);
                    if (vm != null )
                    {
                        if (vm is WatermarkWindowViewModel)
                        {
                            (vm as WatermarkWindowViewModel).AddWatermark();
                            addWatermarkOpened = true;
                            WindowViewModelStackController.Current.Push(vm, true);
                            addWatermarkOpened = false;
                        }
                    }
                }
                else if (value.WatermarkComboID.Contains("ns0000:JobWatermarkID"))
                {
                    WatermarkSetting.SetCurrentValue("ns0000:On");
                    // Same display name but a different sharing flag, for example moving from a
                    // private "Draft" to a shared "Draft". Clearing the cached string makes the
                    // selectedWatermarkString setter see a changed, non-null previous value, so
                    // favourite processing still runs.
                    if (this.selectedWatermarkString == value.WatermarkComboName && _selectedWatermarkCombo != null && _selectedWatermarkCombo.WatermarkComboSharing != value.WatermarkComboSharing)
                    {
                        _selectedWatermarkString = string.Empty;
                    }
                    _selectedWatermarkCombo = value;
                    this.selectedWatermarkString = value.WatermarkComboName;

                }

                OnPropertyChanged("selectedWatermarkCombo");
            }
        }

        /// <summary>
        /// Finds the combo entry whose display name and sharing flag both match. When nothing
        /// matches, entry 0, the Off entry, is selected instead.
        /// </summary>
        public void SetWatermarkCombo(string watermarkString, bool sharing)
        {
            var match = WatermarkComboList.FirstOrDefault(p => p.WatermarkComboName == watermarkString && p.WatermarkComboSharing == sharing);

            if ( match != null)
            {
                this.selectedWatermarkCombo = match;
            }
            else
            {
                this.selectedWatermarkCombo = WatermarkComboList[0];
            }
        }



        /// <summary>
        /// Null is ignored. Favourite processing runs only outside favourite-settings
        /// initialization, when a favourites instance exists and the name actually changes from a
        /// non-null value, so the first assignment during loading never triggers it. The change
        /// notice and SaveSettings run on every non-null assignment, even when the value is the
        /// same.
        /// </summary>
        public string selectedWatermarkString 
        {
            get { return _selectedWatermarkString; }

            set
             {
                if (value == null)
                {
                    return;
                }
                 if (!VALLANOR.V4DriverCommonLib.Model.Schema.PrintSettingsManager.GetInstance().FSInitialization && VALLANOR.V4DriverCommonLib.Model.Schema.PrintSettingsManager.FavoriteSettingsInstance() != null && _selectedWatermarkString != value &&  _selectedWatermarkString != null)
                 {
                     VALLANOR.V4DriverCommonLib.Model.Schema.PrintSettingsManager.FavoriteSettingsInstance().ProcessFavoriteSetting();
                 }
                 _selectedWatermarkString = value;

                 OnPropertyChanged("selectedWatermarkString");
                 SaveSettings();
             }
        }

        private string _selectedWatermarkString;

        /// <summary>
        /// The view model must be filled before the base class runs. InitViewModel sets
        /// IsAvailable, DisplayName and the lists that the base logic and bindings read.
        /// </summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();

        }


        /// <summary>
        /// Watermark definitions in display order. Entry i belongs to watermarkStringList[i] and to
        /// combo ID "ns0000:JobWatermarkID" + i.
        /// </summary>
        public List<JSONWatermark> watermarkList { get; set; }

        private DelegateCommand _openWatermarkSettings;

        public WatermarkSettingViewModel()
        {
        }

        /// <summary>
        /// Runs after the print settings finish applying constraints. It re-reads JobWatermark and
        /// JobWmIndex so the combo follows any value the constraints changed.
        /// </summary>
        void setting_OnConstraintsCompleted(object sender, EventArgs e)
        {
            LoadWatermarkIndex();
        }

        /// <summary>
        /// Enabled only when the setting is available and JobWatermark is not Off, compared without
        /// regard to case. Each evaluation also calls SaveSettings and updates
        /// isWatermarkListEnabled, so every can-execute query rewrites the JobWm* settings from the
        /// current selection.
        /// </summary>
        private bool canOpenWatermarkSettings()
        {
            PrinterSetting watermarkSetting = VALLANOR.V4DriverCommonLib.Model.Schema.PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobWatermark"];
            bool isEnabled = this.IsAvailable && watermarkSetting.GetCurrentValue().ToString().ToUpper() != "ns0000:Off".ToUpper();
            this.SaveSettings();
            isWatermarkListEnabled = isEnabled;
            return isEnabled;
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// CurrentPrintSettings_PrinterSettingChanged raises its can-execute change whenever
        /// JobWatermark changes.
        /// </summary>
        public ICommand OpenWatermarkSettings
        {
            get
            {
                if (_openWatermarkSettings == null)
                {
                    _openWatermarkSettings = new DelegateCommand((o) => { return this.canOpenWatermarkSettings(); },
                                                                       (o) => { this.OpenWatermarkSettingsExecute(); });
                }
                return _openWatermarkSettings;
            }
        }

        /// <summary>
        /// First resolves selectedWatermark, then copies every field of
        /// watermarkList[selectedWatermark] into the print settings. A null selected name is
        /// replaced by the first entry's name; that assignment goes through the setter, which calls
        /// this method again with a non-null name.
        /// </summary>
        private void SaveSettings()
        {
            if (selectedWatermarkString == null)
            {
                selectedWatermarkString = watermarkList[0].name;                
            }
            else
            {
                // While a combo entry is selected, the stored position is discarded. It is then
                // found again by display name, because combo names can be localized while the
                // stored names are not.
                if (selectedWatermarkCombo != null)//to use selectedWatermarkCombo name to ensure same name that's translated if there
                {
                    selectedWatermark = -1;
                }

                if (selectedWatermark == -1 && selectedWatermarkCombo != null) //find index from string list from shared combo, might not match default which is not shared
                {
                    // Finds the first definition whose localized name and sharing flag both match
                    // the combo. For example, with [Draft private, Draft shared] and a shared
                    // "Draft" selected, the loop stops at i = 1. If no definition matches, the
                    // position falls back to 0 below.
                    for (int i = 0; i < watermarkList.Count; i++)
                    {
                        bool curSharing = false;
                        if (watermarkList[i].sharing.Equals("ns0000:On", StringComparison.OrdinalIgnoreCase))
                        {
                            curSharing = true;
                        }

                        // Stored names may be lookup keys. When the lookup gives nothing, the raw
                        // name is compared instead.
                        string curName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(watermarkList[i].name);
                        if (string.IsNullOrEmpty(curName))
                        {
                            curName = watermarkList[i].name;
                        }
                        if (curName == this.selectedWatermarkString && curSharing == this.selectedWatermarkCombo.WatermarkComboSharing)
                        {
                            this.selectedWatermark = i;
                            break;
                        }
                    }
                }

                if (selectedWatermark == -1)
                {
                    selectedWatermark = 0;
                }
            }

            

            // All writes go to a copy of the current settings and are merged back in one step at
            // the end. Every index below assumes watermarkList has an entry at selectedWatermark,
            // which needs at least one entry for the fallback to 0.
            PrintSettingsCollection current = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            current.SettingsList["ns0000:JobWmIndex"].SetCurrentValue(selectedWatermark);
            current.SettingsList["ns0000:JobWmText"].SetCurrentValue(watermarkList[selectedWatermark].text);
            current.SettingsList["ns0000:JobWmName"].SetCurrentValue(watermarkList[selectedWatermark].name);
            current.SettingsList["ns0000:JobWmPosX"].SetCurrentValue(watermarkList[selectedWatermark].posX);
            current.SettingsList["ns0000:JobWmPosY"].SetCurrentValue(watermarkList[selectedWatermark].posY);
            current.SettingsList["ns0000:JobWmAngle"].SetCurrentValue(watermarkList[selectedWatermark].angle);
            current.SettingsList["ns0000:JobWmFont"].SetCurrentValue(watermarkList[selectedWatermark].font);
            // The definition's font is written both as JobWmFont and as the installed font name
            // setting.
            current.SettingsList["ns0000:JobWatermarkTextInstalledFontName"].SetCurrentValue(watermarkList[selectedWatermark].font);
            current.SettingsList["ns0000:JobWmStyle"].SetCurrentValue(watermarkList[selectedWatermark].fontStyle);
            current.SettingsList["ns0000:JobWmSize"].SetCurrentValue(watermarkList[selectedWatermark].size);
            current.SettingsList["ns0000:JobWmColor"].SetCurrentValue(watermarkList[selectedWatermark].color);
            current.SettingsList["ns0000:JobWmColor"].SetCurrentValue(watermarkList[selectedWatermark].color);
            current.SettingsList["ns0000:JobWmColorR"].SetCurrentValue(watermarkList[selectedWatermark].colorR);
            current.SettingsList["ns0000:JobWmColorG"].SetCurrentValue(watermarkList[selectedWatermark].colorG);
            current.SettingsList["ns0000:JobWmColorB"].SetCurrentValue(watermarkList[selectedWatermark].colorB);
            current.SettingsList["ns0000:JobWmTrans"].SetCurrentValue(watermarkList[selectedWatermark].transparent);
            current.SettingsList["ns0000:JobWmTransP"].SetCurrentValue(watermarkList[selectedWatermark].transparentPercent);
            current.SettingsList["ns0000:JobWmRepeat"].SetCurrentValue(watermarkList[selectedWatermark].repeat);
            current.SettingsList["ns0000:JobWm1stPOnly"].SetCurrentValue(watermarkList[selectedWatermark].firstPageOnly);
            //if we don't do this then the setting tries to get written as ns0000:null, which apparently breaks something...
            current.SettingsList["ns0000:JobWmTextBox"].SetCurrentValue(watermarkList[selectedWatermark].textFontBox == null ? "ns0000:None" : watermarkList[selectedWatermark].textFontBox );
            current.SettingsList["ns0000:JobWmSharing"].SetCurrentValue(watermarkList[selectedWatermark].sharing );
            current.SettingsList["ns0000:JobWmDensity"].SetCurrentValue(watermarkList[selectedWatermark].density );
            // Merges the edited copy into the live print settings in one step.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(current);

        }

        /// <summary>
        /// Opens the watermark window for the current list. Unlike the Add combo entry, it does not
        /// call AddWatermark first.
        /// </summary>
        private void OpenWatermarkSettingsExecute()
        {
            WindowViewModelStackController.Current.Push(WindowViewModelFactory.GetWindowViewModel(this, "Watermark", null), true);
        }

        /// <summary>
        /// When the JobWatermark setting is unavailable, it returns before any event subscription
        /// or loading. The order matters: LoadWatermarks fills both lists, ReloadComboList builds
        /// combo IDs from them, and only then can LoadWatermarkIndex find an entry by ID. Each call
        /// adds the two event handlers again.
        /// </summary>
        private void InitViewModel()
        {
            this.IsAvailable = VALLANOR.V4DriverCommonLib.Model.Schema.PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobWatermark"].IsAvailable;

            if (!this.IsAvailable)
                return;
            VALLANOR.V4DriverCommonLib.Model.Schema.PrintSettingsManager.GetInstance().CurrentPrintSettings.PrinterSettingChanged += CurrentPrintSettings_PrinterSettingChanged;

            this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobWatermark"));
            WatermarkSettingsButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobWatermarkSettingsDisplayName_Button1");
            this.IsEnabled = true;
            this.IsVisible = true;
            this.ControlId = "ns0000:JobWatermark";
            WatermarkSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobWatermark"];
            WatermarkIndex = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobWmIndex"];
            LoadWatermarks();
            this.ReloadComboList();
            LoadWatermarkIndex();
            PrintSettingsManager.GetInstance().CurrentPrintSettings.OnConstraintsCompleted += setting_OnConstraintsCompleted;
        }

        /// <summary>
        /// Builds the combo as Off, then one entry per name with ID "ns0000:JobWatermarkID" + i and
        /// the sharing flag of watermarkList[i], then Add. Administrators get Add while there are
        /// fewer than 50 watermarks in total. Other users get it while fewer than 20 are
        /// non-shared; for example, 20 private plus 5 shared gives no Add entry.
        /// </summary>
        public void ReloadComboList()
        {
            WatermarkComboList = new List<WatermarkCombo>();
            int privWM = 0;
            WatermarkComboList.Add(new WatermarkCombo("ns0000:Off", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobWatermark_Off"), false));

            for (int i = 0; i < watermarkStringList.Count; i++)
            {
                WatermarkComboList.Add(new WatermarkCombo("ns0000:JobWatermarkID" + i.ToString(), watermarkStringList[i], watermarkList[i].sharing.Equals("ns0000:On", StringComparison.OrdinalIgnoreCase)));
                if (!watermarkList[i].sharing.Equals("ns0000:On", StringComparison.OrdinalIgnoreCase))
                {
                    privWM++;
                }
            }

            if (ViewModelBase.IsAdministrator(false))
            {
                if (this.watermarkStringList.Count < 50)
                {
                    WatermarkComboList.Add(new WatermarkCombo("JobWatermarkAdd", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobWatermarkAdd"), false));
                }
            }
            else
            {
                if (privWM < 20)
                {
                    WatermarkComboList.Add(new WatermarkCombo("JobWatermarkAdd", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobWatermarkAdd"), false));
                }
            }
            OnPropertyChanged("WatermarkComboList");
        }

        /// <summary>
        /// Restores the combo from the stored settings. JobWatermark equal to "ns0000:Off" selects
        /// the Off entry; otherwise a parsable JobWmIndex n selects "ns0000:JobWatermarkID" + n. An
        /// unparsable index, or an ID with no entry, leaves the selection unchanged, because
        /// FirstOrDefault then gives null and the setter ignores it.
        /// </summary>
        private void LoadWatermarkIndex()
        {
            if (WatermarkSetting.GetCurrentValue().ToString() == "ns0000:Off")
            {
                this.selectedWatermarkCombo = WatermarkComboList.Where<WatermarkCombo>(p => p.WatermarkComboID == "ns0000:Off").FirstOrDefault();
            }
            else if (WatermarkIndex.IsAvailable)
            {
                object o = WatermarkIndex.GetCurrentValue();
                int index = 0;
                if (Int32.TryParse(o.ToString(), out index))
                {
                    this.selectedWatermarkCombo = WatermarkComboList.Where<WatermarkCombo>(p => p.WatermarkComboID == "ns0000:JobWatermarkID" + index.ToString()).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Only a JobWatermark change can flip whether the settings command is enabled, so only
        /// that change re-evaluates it.
        /// </summary>
        void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            if (settingName == "ns0000:JobWatermark")
            {
                if (this.OpenWatermarkSettings is DelegateCommand)
                {
                    (this.OpenWatermarkSettings as DelegateCommand).RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Reads the WatermarkPreset dictionary from the driver property bag, which maps a series
        /// to its allowed preset names. It then parses WatermarkSettings into one definition per
        /// preset name. Every definition gets the driver's default font, and any preset not listed
        /// for the current series is dropped. The result is also stored in defaultWatermarkList.
        /// </summary>
        public List<JSONWatermark> getDefaultWatermarksList()
        {
            string defaultWatermarkPresetString = PrintHelper.GetInstance().GetDriverPropertyBagString("WatermarkPreset");
            PerformanceLogger.DebugLog("*Deserialize defaultWatermarkPresetString", "START");
            var defaultWatermarkPresetNames = PrintHelper.GetInstance().DeserializeDictionary_StringList_String(defaultWatermarkPresetString);
            PerformanceLogger.DebugLog("*Deserialize defaultWatermarkPresetString", "END");
            string series = PrintHelper.GetInstance().CurrentSeries;
            var validWatermarkNames = defaultWatermarkPresetNames[series];
            string defaultWatermarkSettingsString = PrintHelper.GetInstance().GetDriverPropertyBagString("WatermarkSettings");
            PerformanceLogger.DebugLog("*Deserialize WatermarkSettings", "START");
            var defaultWatermarkSettings = DeserializeDictionary_StringJSONWatermark(defaultWatermarkSettingsString);
            PerformanceLogger.DebugLog("*Deserialize WatermarkSettings", "END");
            //For each defaultwatermark check if it is available, if it is not in the name list remove the watermark from defaults
            string defaultFont = PrintHelper.GetInstance().GetDefault("ns0000:JobWmFont");

            // Replaces any Font value read from WatermarkSettings, so every preset uses the
            // default JobWmFont.
            foreach (var wm in defaultWatermarkSettings.Values)
            {
                wm.font = defaultFont;
            }
            
            // The keys are copied first, because a dictionary cannot be changed while its own Keys
            // collection is being enumerated.
            List<string> dwmKeys = new List<string>(defaultWatermarkSettings.Keys);
            foreach (var key in dwmKeys)
            {
                if (!validWatermarkNames.Contains(key))
                {
                    defaultWatermarkSettings.Remove(key);
                }
            }
            defaultWatermarkList = defaultWatermarkSettings.Values.ToList();
            return defaultWatermarkList;
        }

        /// <summary>
        /// Parses a JSON object of named field maps into definitions keyed by name. Null or empty
        /// input gives an empty dictionary.
        /// </summary>
        private Dictionary<string, JSONWatermark> DeserializeDictionary_StringJSONWatermark(string input)
        {
            Dictionary<string, JSONWatermark> result = new Dictionary<string, JSONWatermark>();
            if (string.IsNullOrEmpty(input))
            {
                return result;
            }
            var deserialized = ServiceLocator.Default.GetService<IJSONParser>().Parse<Dictionary<string, Dictionary<string, string>>>(input);
            foreach (var kvp in deserialized)
            {
                string key = kvp.Key;
                result.Add(key, GenerateJSONWatermark(kvp.Value));
            }
            return result;
        }

        /// <summary>
        /// Parses a JSON array of field maps into definitions, keeping their order. Null or empty
        /// input gives an empty list. Private and shared watermarks are both read this way.
        /// </summary>
        public List<JSONWatermark> DeserializeList_JSONWatermark(string input)
        {
            List<JSONWatermark> result = new List<JSONWatermark>();
            if (string.IsNullOrEmpty(input))
            {
                return result;
            }
            var deserialized = ServiceLocator.Default.GetService<IJSONParser>().Parse<List<Dictionary<string, string>>>(input);
            foreach (var d in deserialized)
            {
                result.Add(GenerateJSONWatermark(d));
            }
            return result;
        }

        /// <summary>
        /// Starts from fixed defaults, for example red at 255/0/0, size 72, 50 percent transparency
        /// and density 128, and overrides each field whose key is present. Numeric fields go
        /// through int.Parse, so a non-numeric value throws FormatException. Frame is passed in the
        /// constructor slot that DefaultAll fills from textFontBox. The order always starts at 0.
        /// </summary>
        private JSONWatermark GenerateJSONWatermark(Dictionary<string, string> watermark)
        {
            string defaultWatermarkName = "";
            // The localized preset name serves as the starting name and text, so presets without
            // Name or Text keys still display a readable label.
            if (watermark.ContainsKey("DefaultWatermarkName"))
            {
                defaultWatermarkName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(watermark["DefaultWatermarkName"]);
            }

            string defaultWMID = "-1";
            string Name = string.IsNullOrEmpty(defaultWatermarkName) ? "" : defaultWatermarkName;
            string Text = string.IsNullOrEmpty(defaultWatermarkName) ? "" : defaultWatermarkName;
            string Color = "ns0000:Red";
            int ColorR = 255;
            int ColorG = 0;
            int ColorB = 0;
            int Size = 72;
            int Angle = 0;
            string Repeat = "ns0000:Off";
            string FirstPageOnly = "ns0000:Off";
            string Frame = "ns0000:None";
            string Transparent = "ns0000:On";
            int TransparentPercent = 50;
            string FontStyle = "ns0000:Regular";
            int PosX = 0;
            int PosY = 0;
            // Used only when the map has no Font key. getDefaultWatermarksList later overrides it
            // for presets anyway.
            string Font = PrintHelper.GetInstance().GetDefault("ns0000:JobWmFont");
            string Sharing = "ns0000:On";
            string DefaultWatermark = "";
            string DefaultWatermarkName = "";
            int Density = 128;

            if (watermark.ContainsKey("DefaultWMID"))
            {
                defaultWMID = watermark["DefaultWMID"];
            }
            if (watermark.ContainsKey("Name"))
            {
                Name = watermark["Name"];
            }
            if (watermark.ContainsKey("Text"))
            {
                Text = watermark["Text"];
            }
            if (watermark.ContainsKey("Color"))
            {
                Color = watermark["Color"];
            }
            if (watermark.ContainsKey("ColorR"))
            {
                ColorR = int.Parse(watermark["ColorR"]);
            }
            if (watermark.ContainsKey("ColorG"))
            {
                ColorG = int.Parse(watermark["ColorG"]);
            }
            if (watermark.ContainsKey("ColorB"))
            {
                ColorB = int.Parse(watermark["ColorB"]);
            }
            if (watermark.ContainsKey("Size"))
            {
                Size = int.Parse(watermark["Size"]);
            }
            if (watermark.ContainsKey("Angle"))
            {
                Angle = int.Parse(watermark["Angle"]);
            }
            if (watermark.ContainsKey("Repeat"))
            {
                Repeat = watermark["Repeat"];
            }
            if (watermark.ContainsKey("FirstPageOnly"))
            {
                FirstPageOnly = watermark["FirstPageOnly"];
            }
            if (watermark.ContainsKey("Frame"))
            {
                Frame = watermark["Frame"];
            }
            if (watermark.ContainsKey("Transparent"))
            {
                Transparent = watermark["Transparent"];
            }
            if (watermark.ContainsKey("TransparentPercent"))
            {
                TransparentPercent = int.Parse(watermark["TransparentPercent"]);
            }
            if (watermark.ContainsKey("FontStyle"))
            {
                FontStyle = watermark["FontStyle"];
            }
            if (watermark.ContainsKey("PosX"))
            {
                PosX = int.Parse(watermark["PosX"]);
            }
            if (watermark.ContainsKey("PosY"))
            {
                PosY = int.Parse(watermark["PosY"]);
            }
            if (watermark.ContainsKey("Font"))
            {
                Font = watermark["Font"];
            }
            if (watermark.ContainsKey("Sharing"))
            {
                Sharing = watermark["Sharing"];
            }
            if (watermark.ContainsKey("DefaultWatermark"))
            {
                DefaultWatermark = watermark["DefaultWatermark"];
            }
            if (watermark.ContainsKey("DefaultWatermarkName"))
            {
                DefaultWatermarkName = watermark["DefaultWatermarkName"];
            }
            if (watermark.ContainsKey("Density"))
            {
                Density = int.Parse(watermark["Density"]);
            }
            return new JSONWatermark(defaultWMID, Name, Text, Color, ColorR, ColorG, ColorB, Size, Angle, Repeat, FirstPageOnly, Frame, Transparent, TransparentPercent, FontStyle, PosX, PosY, Font, Sharing, DefaultWatermarkName, Density, 0);
        }

        /// <summary>
        /// Reads the SharedWatermarks string from the queue property bag, converts it from Base64
        /// and parses it as a list of definitions. An empty decoded string gives an empty list.
        /// </summary>
        private List<JSONWatermark> RetrieveSharedWatermarkList()
        {
            string SharedWatermarksString = StringEncodingUtils.ConvertBase64StringToString(PrintHelper.GetInstance().GetQueuePropertyBagString("SharedWatermarks"));
            PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-ConvertBase64StringToString-SharedWatermarks", "END");
            PerformanceLogger.DebugLog("*Deserialize SharedWatermarks", "START");
            List<JSONWatermark> sharedWatermarkList = DeserializeList_JSONWatermark(SharedWatermarksString);
            PerformanceLogger.DebugLog("*Deserialize SharedWatermarks", "END");
            PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-DeserializeList_JSONWatermark2", "END");
            return sharedWatermarkList;
        }

        /// <summary>
        /// A preset entry from the user's saved order is taken from the shared list first, matched
        /// by defaultWMID. It is then shown under the user's edited name; an empty edited name or
        /// text falls back to the localized preset name. Otherwise the driver preset is used with
        /// its localized name as name and text. If neither list matches, nothing is added.
        /// </summary>
        private void loadDefaultWatermark(JSONWatermarkID watermark, List<JSONWatermark> sharedWatermarksList)
        {
            JSONWatermark lookupWatermark;
            if (sharedWatermarksList != null)
            {
                lookupWatermark = sharedWatermarksList.Find(x => x.defaultWMID == watermark.defaultWMID);

                if (lookupWatermark != null)//default found in shared list (means it was never in private list)
                {
                    string localizedDefaultWatermarkName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(lookupWatermark.defaultWatermarkName);
                    string localizedEditedWatermarkName = watermark.editedName;
                    if (string.IsNullOrEmpty(watermark.editedName))//shouldn't happen
                    {
                        localizedEditedWatermarkName = localizedDefaultWatermarkName;
                        lookupWatermark.name = localizedDefaultWatermarkName;
                    }
                    if (string.IsNullOrEmpty(watermark.editedText))//shouldn't happen
                    {
                        lookupWatermark.text = localizedDefaultWatermarkName;
                    }
                    watermarkStringList.Add(localizedEditedWatermarkName);
                    watermarkList.Add(lookupWatermark);
                    return;
                }
            }
            lookupWatermark = defaultWatermarkList.Find(x => x.defaultWMID == watermark.defaultWMID);

            if (lookupWatermark != null)
            {
                string localizedWMName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(lookupWatermark.defaultWatermarkName);
                watermarkStringList.Add(localizedWMName);
                lookupWatermark.text = localizedWMName;
                lookupWatermark.name = localizedWMName;
                watermarkList.Add(lookupWatermark);
            }
        }

        /// <summary>
        /// Matches by edited name in the private list and then in the shared list. Both are
        /// checked, so a name found in both adds two entries, the private one first.
        /// </summary>
        private void loadCustomWatermark(JSONWatermarkID watermark, List<JSONWatermark> privateWatermarksList, List<JSONWatermark> sharedWatermarksList)
        {
            if (privateWatermarksList != null)
            {
                JSONWatermark lookupWatermark = privateWatermarksList.Find(x => x.name == watermark.editedName);

                if (lookupWatermark != null)
                {
                    watermarkStringList.Add(lookupWatermark.name);
                    watermarkList.Add(lookupWatermark);
                }
            }

            if (sharedWatermarksList != null)
            {
                JSONWatermark lookupWatermark = sharedWatermarksList.Find(x => x.name == watermark.editedName);
                if (lookupWatermark != null)
                {
                    watermarkStringList.Add(lookupWatermark.name);
                    watermarkList.Add(lookupWatermark);
                }
            }
        }

        /// <summary>
        /// Fills watermarkStringList and watermarkList. With no saved order, or a saved order
        /// shorter than the preset list, the presets are used directly. Otherwise each saved ID is
        /// resolved through the private, shared and preset lists. Shared watermarks are then merged
        /// in, and selectedWatermark is restored from JobWmIndex.
        /// </summary>
        private void LoadWatermarks()
        {
            PerformanceLogger.DebugLogPrintSettings("LoadWatermarks", "START");
            var ph = PrintHelper.GetInstance();
            PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-GetInstance", "END");
            // The user's saved order: one entry per watermark with defaultWMID, editedName and
            // editedText.
            string json = ph.GetUserPropertyBagString("WatermarkList",false,false);
            PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-GetUserPropertyBagString", "END");
            defaultWatermarkList = getDefaultWatermarksList();
            PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-getDefaultWatermarksList", "END");

            // With no preset list, the method leaves both lists and the selection as they were.
            if (defaultWatermarkList == null)
            {
                return;
            }
            // Each assignment of a new, empty collection runs the setter. ReloadComboList then
            // builds a combo with no watermark entries, which is the combo LoadWatermarkIndex sees
            // at the end of this method.
            if (string.IsNullOrEmpty(json))
            {
                watermarkStringList = new ObservableCollection<string>();
                int order = 0;
                foreach (JSONWatermark defaultWM in defaultWatermarkList)
                {
                    string localizedStringKeyWM = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(defaultWM.defaultWatermarkName);
                    watermarkStringList.Add(localizedStringKeyWM);
                    defaultWM.name = defaultWM.text = localizedStringKeyWM;
                    defaultWM.order = order++;
                    PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-Add " + localizedStringKeyWM, "END");

                }
                watermarkList = defaultWatermarkList;
            }
            else
            {
                PerformanceLogger.DebugLog("*Deserialize stringFromUPB", "START");
                List<JSONWatermarkID> watermarkIDList = DeserializeJSONWatermarkIDList(json);
                PerformanceLogger.DebugLog("*Deserialize stringFromUPB", "END");
                PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-DeserializeJSONWatermarkIDList", "END");
                // A saved order with fewer entries than there are presets is ignored. For example,
                // 3 saved entries against 5 presets rebuilds from the 5 presets.
                if (watermarkIDList.Count < defaultWatermarkList.Count)
                {
                    watermarkStringList = new ObservableCollection<string>();
                    int order = 0;
                    foreach(JSONWatermark defaultWM in defaultWatermarkList)
                    {
                        string localizedStringKeyWM = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(defaultWM.defaultWatermarkName);
                        watermarkStringList.Add(localizedStringKeyWM);
                        defaultWM.name = defaultWM.text = localizedStringKeyWM;
                        defaultWM.order = order++;
                        PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-Add " + localizedStringKeyWM, "END");
                    }
                    watermarkList = defaultWatermarkList;

                }
                else
                {
                    watermarkStringList = new ObservableCollection<string>();
                    string privateWatermarksString = StringEncodingUtils.ConvertBase64StringToString(PrintHelper.GetInstance().GetUserPropertyBagString("PrivateWatermarks", false, false));
                    PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-ConvertBase64StringToString", "END");
                    PerformanceLogger.DebugLog("*Deserialize PrivateWatermarks", "START");
                    List<JSONWatermark> privateWatermarksList = DeserializeList_JSONWatermark(privateWatermarksString);
                    PerformanceLogger.DebugLog("*Deserialize PrivateWatermarks", "END");

                    PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-DeserializeList_JSONWatermark1", "END");

                    List<JSONWatermark> sharedWatermarksList = RetrieveSharedWatermarkList();
                    watermarkList = new List<JSONWatermark>();
                    int order = 0;
                    foreach (JSONWatermarkID watermark in watermarkIDList)
                    {
                        // IDs containing "DefaultWatermark" mark presets. Everything else,
                        // including an empty ID, is treated as a custom watermark looked up by
                        // name.
                        if (watermark.defaultWMID.Contains("DefaultWatermark"))
                        {
                            loadDefaultWatermark(watermark, sharedWatermarksList);
                        }
                        else
                        {
                            loadCustomWatermark(watermark, privateWatermarksList, sharedWatermarksList);
                        }

                        // Numbers the most recently added entry in the order of the saved list.
                        if (watermarkList.Count > 0)
                        {
                            watermarkList.Last().order = order++;
                        }
                    }
                    PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-Construct watermark list", "END");
                }
            }
            // if there is nothing in the watermarkUPB or there are no valid watermarks, default everything and construct the list
            if (watermarkList.Count == 0)
            {
                foreach (JSONWatermark defaultWM in defaultWatermarkList)
                {
                    string localizedStringKeyWM = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(defaultWM.defaultWatermarkName);
                    watermarkStringList.Add(localizedStringKeyWM);
                    defaultWM.name = defaultWM.text = localizedStringKeyWM;
                }
                watermarkList = defaultWatermarkList;
                PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-watermark list empty set to default watermarks", "END");
            }

            //append shared watermarks to end if available
            List<JSONWatermark> SharedWatermarks = RetrieveSharedWatermarkList();
            PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-Deserialize SharedWatermarks", "END");
            // A shared entry whose defaultWMID matches an existing entry replaces it at the same
            // position in both lists and keeps its order. Any other entry is appended with order
            // equal to the current count. Entries without a DefaultWMID key carry "-1", so such an
            // entry replaces the first existing entry that also has "-1".
            if (SharedWatermarks != null)
            {
                foreach (var watermark in SharedWatermarks)
                {
                    JSONWatermark existing = watermarkList.Find(x => x.defaultWMID == watermark.defaultWMID);
                    if (existing != null)
                    {
                        // The name list is searched by the existing entry's name, so the first
                        // equal string is the one swapped.
                        int stringIndex = watermarkStringList.IndexOf(existing.name);
                        watermarkStringList.Remove(existing.name);
                        watermarkStringList.Insert(stringIndex, watermark.name);
                        watermark.order = existing.order; //ensure existing order is maintained
                        stringIndex = watermarkList.IndexOf(existing);
                        watermarkList.Remove(existing);
                        watermarkList.Insert(stringIndex, watermark);
                    }
                    else
                    {
                        watermark.order = watermarkList.Count;
                        watermarkStringList.Add(watermark.name);
                        watermarkList.Add(watermark);
                    }
                }
                PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-Add shared Watermarks", "END");
            }

            // The stored index is used only if it converts and lies within the name list. For
            // example, 7 with 5 names gives 0. A failed conversion throws before the assignment,
            // so the value stays 0.
            this.selectedWatermark = 0;
            try
            {
                selectedWatermark = Convert.ToInt32(WatermarkIndex.GetCurrentValue());
                if (selectedWatermark < 0 || selectedWatermark > this.watermarkStringList.Count - 1)
                {
                    selectedWatermark = 0;
                }
            }
            catch
            {
                //there is nothing here as we only want to catch exception if there is an invalid conversion because index is not a number.
            }
            PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-Set Selected watermark", "END");

            // Needs at least one name. The setter calls SaveSettings, which writes this entry's
            // fields. LoadWatermarkIndex then sees the combo built for the empty collection, so
            // only its Off case can match here; InitViewModel repeats the lookup after
            // ReloadComboList.
            selectedWatermarkString = watermarkStringList[selectedWatermark];
            LoadWatermarkIndex();
            PerformanceLogger.DebugLogPrintSettings("LoadWatermarks-LoadWatermarkIndex", "END");
            PerformanceLogger.DebugLogPrintSettings("LoadWatermarks", "END");
        }

        /// <summary>
        /// Missing keys become empty strings, so an entry without defaultWMID is later treated as a
        /// custom watermark. Null or empty input gives an empty list, which LoadWatermarks then
        /// treats as shorter than the preset list.
        /// </summary>
        private List<JSONWatermarkID> DeserializeJSONWatermarkIDList(string input)
        {
            List<JSONWatermarkID> result = new List<JSONWatermarkID>();
            if (string.IsNullOrEmpty(input))
            {
                return result;
            }
            var deserialized = ServiceLocator.Default.GetService<IJSONParser>().Parse<List<Dictionary<string, string>>>(input);
            foreach (var d in deserialized)
            {
                string defaultWMID = "";
                string editedName = "";
                string editedText = "";
                if (d.ContainsKey("defaultWMID"))
                {
                    defaultWMID = d["defaultWMID"];
                }
                if (d.ContainsKey("editedName"))
                {
                    editedName = d["editedName"];
                }
                if (d.ContainsKey("editedText"))
                {
                    editedText = d["editedText"];
                }
                result.Add(new JSONWatermarkID(defaultWMID, editedName, editedText));
            }
            return result;
        }

        /// <summary>
        /// Resets this setting by selecting the entry named "ns0000:Off" that is not shared. If no
        /// entry has that name, the fallback in SetWatermarkCombo selects entry 0, the Off entry.
        /// </summary>
        public override void Default()
        {
           SetWatermarkCombo("ns0000:Off",false);
           base.Default();

        }

        /// <summary>
        /// Replaces each preset in watermarkList with a fresh copy of the driver preset, keeping
        /// its position. The matching display name is updated in place, so the combo is not rebuilt
        /// here. The favourite-settings default flag is set only for the duration of the loop.
        /// getDefaultWatermarksList also replaces defaultWatermarkList.
        /// </summary>
        public void DefaultAll()
        {
            //remove watermark list and construct from default.
            PrintSettingsManager.GetInstance().bFSIsActionDefault = true;
            var currentDefaultWmList = getDefaultWatermarksList();
            foreach (var dwm in currentDefaultWmList)
            {
                for (int i = 0; i < watermarkList.Count; i++)
                {
                    // Only the first preset entry with the same defaultWMID is replaced; break
                    // ends the search for that preset.
                    if (watermarkList[i].defaultWMID.Contains("DefaultWatermark") && watermarkList[i].defaultWMID == dwm.defaultWMID)
                    {
                        string localizedDefaultWatermarkName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(dwm.name);
                        string localizedDefaultWatermarkText = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(dwm.text);
                        watermarkList[i] = new JSONWatermark(dwm.defaultWMID, localizedDefaultWatermarkName, localizedDefaultWatermarkText, dwm.color, dwm.colorR, dwm.colorG, dwm.colorB, dwm.size, dwm.angle, dwm.repeat, dwm.firstPageOnly, dwm.textFontBox, dwm.transparent, dwm.transparentPercent, dwm.fontStyle, dwm.posX, dwm.posY, dwm.font, dwm.sharing, dwm.defaultWatermarkName, dwm.density, 0);
                        // Marks the favourite settings as untitled only when the first watermark's
                        // display name actually changes.
                        if (i == 0 && this.watermarkStringList[i] != localizedDefaultWatermarkName)
                        {
                            PrintSettingsManager.GetInstance().bFSDefaultSetUntitled = true;
                        }
                        watermarkStringList[i] = localizedDefaultWatermarkName;
                        break; 
                    }
                }
            }
            PrintSettingsManager.GetInstance().bFSIsActionDefault = false;
        }
    }
}
