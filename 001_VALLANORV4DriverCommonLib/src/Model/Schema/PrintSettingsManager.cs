/*
 * Keeps one shared manager that owns the current printer settings collection, reads per-series
 * JSON data from the driver property bag on first use, counts favorite presets and validates the
 * chapter page list typed by the user. InitializePrinterSettings or InitializePrinterSettingsUT
 * must run first, because it supplies the collection that MakePrintSettings,
 * LoadPrinterSettingsIcons, LoadDefaults, ReloadFeatures and ValidateChapter all dereference.
 * MakePrintSettings then loads the settings, attaches change and constraint handlers and raises
 * PrinterSettingsLoaded. The favorite flags set during initialization are read back by the
 * constraints-completed handler, and the favorite view model and property lists sit in static
 * fields shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;

using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.V4DriverCommonLib.Utility;
using System.Collections.ObjectModel;
using System.Runtime;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    /// <summary>
    /// Reached only through GetInstance because the constructor is private, so every caller shares
    /// one instance with its collection, flags and cached dictionaries.
    /// </summary>
    public class PrintSettingsManager
    {
        #region Private Fields

        /// <summary>
        /// Maintains a collection of printer settings supported by a printer based on SPDL exposed (Q)pdl capabilities.
        /// </summary>
        private PrintSettingsCollection _printSettingsCollection;

        /// <summary>
        /// Cache for UserControlSettings; it stays null while the property bag stream is empty, so
        /// the lookup is repeated on the next read.
        /// </summary>
        private Dictionary<string, UISetting> _userControlSettings = null;
        /// <summary>
        /// Cache for UserControlCompatibility; it stays null while the property bag string is empty
        /// or has no entry for the current series.
        /// </summary>
        private Dictionary<string, UISettingCompatibility> _userControlCompatibility = null;
        /// <summary>
        /// Created on the first call to FavoriteSettingsPropertyListsInstance and never cleared by
        /// this class.
        /// </summary>
        private static FavoriteSettingsPropertyLists _favoriteSettingsPropertyLists = null;
        /// <summary>
        /// Created on the first call to FavoriteSettingsInstance and shared with the
        /// constraints-completed handler.
        /// </summary>
        private static FavoriteSettingViewModel _favoriteSettings = null;

        public bool isServerSettingsFirstLoad;
        private DragDropItemsControl _dnDItemsController;
                
        #endregion Private Fields

        #region Public Events
        /// <summary>
        /// Provides access for applications to know when the printer settings have been loaded
        /// and the parsed setting collection is available for use.
        /// </summary>
        public event EventHandler PrinterSettingsLoaded;
        #endregion Public Events

        public List<string> MyTabSettings { get; set; }

        /// <summary>
        /// Private constructor to enforce singleton. This ensures that a single instance of this class
        /// can be shared between the driver factory and the UI.
        /// <para>
        /// There is no need for thread serialization in this class becasue no 2 call stacks can compete
        /// to get the instance. This is taken care of in call flow and is by design. First COM QI catches
        /// the place where instance is created and subsequent COM QIs between UI and driver retrieve the
        /// same saved instance.
        /// </para>
        /// </summary>
        private PrintSettingsManager()
        {
            // Constraints start enabled; the favorite flags are not set here because
            // InitializePrinterSettings sets them each time a collection is built.
            IsConstraintsDisabled = false;
        }


        public static PrintSettingsManager GetInstance()
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test under objLock stops two racing first calls from each constructing an
            // instance.
            if (_manager == null)
            {
                lock (objLock)
                {
                    if (_manager == null)
                        _manager = new PrintSettingsManager();
                }
            }
            return _manager;
        }

        /// <summary>
        /// Attached to OnConstraintsCompleted by MakePrintSettings. While FSInitialization is true,
        /// as InitializePrinterSettings leaves it, favorites are not processed; once the flag is
        /// false, each completed constraint pass makes the shared favorite view model process its
        /// favorite setting.
        /// </summary>
        void _printSettingsCollection_OnConstraintsCompleted(object sender, EventArgs e)
        {
            if (!PrintSettingsManager.GetInstance().FSInitialization)
            {
                FavoriteSettingsInstance().ProcessFavoriteSetting();
            }
        }


        /// <summary>
        /// Null until InitializePrinterSettings or InitializePrinterSettingsUT has run.
        /// </summary>
        public PrintSettingsCollection CurrentPrintSettings
        {
            get
            {
                return _printSettingsCollection;
            }
        }

        public Dictionary<string, UISetting> UserControlSettings
        {
            get
            {
                if (_userControlSettings == null)
                {
                    // The stream holds JSON that maps each series to a dictionary of setting
                    // names; returning null here without caching means a later read tries again.
                    string usStr = PrintHelper.GetInstance().GetDriverPropertyBagStream("UserControlSettings");
                    if (string.IsNullOrEmpty(usStr))
                    {
                        return null;
                    }
                    Dictionary<string, Dictionary<string, UISetting>> UserControlSettingsAll = ServiceLocator.Default.GetService<IJSONParser>().Parse<Dictionary<string, Dictionary<string, UISetting>>>(usStr);
                    // Names are matched case-insensitively, so two JSON keys differing only in
                    // case collapse into one entry and the one copied last wins.
                    _userControlSettings = new Dictionary<string, UISetting>(StringComparer.OrdinalIgnoreCase);

                    Dictionary<string, UISetting>  userControlSettings = null;
                    // Only the current series is kept; if it has no entry or an empty one, an
                    // empty dictionary is cached and returned instead of null.
                    UserControlSettingsAll.TryGetValue(PrintHelper.GetInstance().CurrentSeries, out userControlSettings);
                    if (userControlSettings != null && userControlSettings.Count > 0)
                    {
                        foreach (string key in userControlSettings.Keys)
                        {
                            _userControlSettings[key] = userControlSettings[key];
                        }                                                
                    }
                }

                return _userControlSettings;
            }
        }

        public Dictionary<string, UISettingCompatibility> UserControlCompatibility
        {
            get {

                if (_userControlCompatibility == null) {
                    // Unlike UserControlSettings, this reads a property bag string rather than a
                    // stream and keeps the parsed inner dictionary itself instead of copying it
                    // into a case-insensitive one.
                    string usStr = PrintHelper.GetInstance().GetDriverPropertyBagString("UserControlCompatibility");
                    if (!string.IsNullOrEmpty(usStr)) {
                        Dictionary<string, Dictionary<string, UISettingCompatibility>> _userControlCompatibilityAll =
                            ServiceLocator.Default.GetService<IJSONParser>().Parse<Dictionary<string, Dictionary<string, UISettingCompatibility>>>(usStr);

                        // TryGetValue writes null into the field when the series is missing, so
                        // the property returns null and parses again on the next read.
                        _userControlCompatibilityAll.TryGetValue(PrintHelper.GetInstance().CurrentSeries, out _userControlCompatibility);
                    }
                }
                return _userControlCompatibility;
            }
        }

        /// <summary>
        /// Needs a collection to exist; see InitializePrinterSettings.
        /// </summary>
        public void LoadDefaults(IList<string> group) {
            CurrentPrintSettings.LoadDefaults(group, false);
        }

        public void ReloadFeatures(IList<string> group)
        {
            CurrentPrintSettings.ReloadFeatures(group);
        }

        #region New Properties

        public bool FSInitialization { get; set; }
        public bool IsConstraintsDisabled { get; set; }
        public bool bSubWindowEnabledUntitled { get; set; }
        public bool bFSIsActionDefault { get; set; }
        public bool bFSDefaultSetUntitled{ get; set; }
        public int SharedFavoriteSettingsTotal {get; set;}
        public int PrivateFavoriteSettingsTotal { get; set; }

        /// <summary>
        /// Counts the favorite settings that are presets for the current series. The preset map and
        /// the favorite dictionary are each parsed once and then cached as objects in the driver
        /// property bag, so later reads skip deserialization.
        /// </summary>
        public int FavoritesPresetCount
        {
            get
            {
                string rootKey = "FavoritePreset";
                rootKey += "PE";
                Dictionary<string, List<string>> pdefaultFSRootPreset = PrintHelper.GetInstance().GetDriverPropertyBagObject(rootKey) as Dictionary<string, List<string>>;
                if (pdefaultFSRootPreset == null)
                {
                    string defaultFSRootPreset = PrintHelper.GetInstance().GetDriverPropertyBagString(rootKey);
                    PerformanceLogger.DebugLog("*Deserialize defaultFSRootPreset", "START");
                    pdefaultFSRootPreset = PrintHelper.GetInstance().DeserializeDictionary_StringList_String(defaultFSRootPreset);
                    PrintHelper.GetInstance().SetDriverPropertyBagObject(rootKey, pdefaultFSRootPreset);
                    PerformanceLogger.DebugLog("*Deserialize defaultFSRootPreset", "END");
                }

                string sSeries = PrintHelper.GetInstance().CurrentSeries;

                // The indexer throws KeyNotFoundException if the preset map has no entry for the
                // current series.
                List<string> currentDefaultFSRootPreset = pdefaultFSRootPreset[sSeries];

                Dictionary<string, JSONFavSetting> defaultFSRoot = PrintHelper.GetInstance().GetDriverPropertyBagObject("FavoriteSettings") as Dictionary<string, JSONFavSetting>;
                if (defaultFSRoot == null) {

                    string defaultFavSettings = PrintHelper.GetInstance().GetDriverPropertyBagStream("FavoriteSettings");
                    PerformanceLogger.DebugLog("*Deserialize defaultFSRoot", "START");
                    defaultFSRoot = PrintHelper.GetInstance().DeserializeJSONFavSetting(defaultFavSettings);
                    PerformanceLogger.DebugLog("*Deserialize defaultFSRoot", "END");
                    PrintHelper.GetInstance().SetDriverPropertyBagObject("FavoriteSettings", defaultFSRoot);
                }

                if (defaultFSRoot.Values == null)
                {
                    return 0;
                }
                else
                {
                    // Keys are copied first because removing entries while enumerating the
                    // dictionary's own Keys would throw. The removal changes the cached
                    // FavoriteSettings object itself, so later readers of that object see only the
                    // current series' presets. Example: favorites A, B and C with preset list [A,
                    // C] removes B and returns 2.
                    List<string> srckeys = new List<string>(defaultFSRoot.Keys);
                    foreach (string key in srckeys)
                    {
                        if (!currentDefaultFSRootPreset.Contains(key))
                        {
                            defaultFSRoot.Remove(key);
                        }
                    }

                    return defaultFSRoot.Values.Count;
                }
            }
        }


        /// <summary>
        /// Shared favorites and presets share a limit of 30, so 2 presets leave 28. Each read
        /// recomputes FavoritesPresetCount, property bag lookups included.
        /// </summary>
        public int SHARED_FAVORITE_SETTINGS_MAX
        {
            get
            {
                return 30 - FavoritesPresetCount;
            }
        }
        
        /// <summary>
        /// Fixed at 20 and not reduced by presets.
        /// </summary>
        public int PRIVATE_FAVORITE_SETTINGS_MAX
        {
            get
            {
                return 20;
            }
        }
        #endregion

        #region New Functions

        /// <summary>
        /// Creates the static instance lazily on the first call; unlike GetInstance, it takes no
        /// lock.
        /// </summary>
        public static FavoriteSettingsPropertyLists FavoriteSettingsPropertyListsInstance()
        {
            if (_favoriteSettingsPropertyLists == null)
            {
                _favoriteSettingsPropertyLists = new FavoriteSettingsPropertyLists();
            }
            return _favoriteSettingsPropertyLists;
        }

        /// <summary>
        /// Uses the same lazy pattern for the favorite view model that the constraints-completed
        /// handler calls into.
        /// </summary>
        public static FavoriteSettingViewModel FavoriteSettingsInstance()
        {
            if (_favoriteSettings == null)
            {
                _favoriteSettings = new FavoriteSettingViewModel();
            }
            return _favoriteSettings;
        }
        #endregion
        #region Initialize PrinterSettings - for Common Driver
        /// <summary>
        /// Initializes this instance of print settings with a printer context and a printer capabilities stream.
        /// </summary>
        public PrintSettingsCollection InitializePrinterSettings(IPrinterExtensionContext context)
        {
            // The flags are set through GetInstance, which is this same singleton.
            // FSInitialization set to true keeps the constraints-completed handler from processing
            // favorites while the new collection is being built.
            PrintSettingsManager.GetInstance().FSInitialization = true;
            PrintSettingsManager.GetInstance().bSubWindowEnabledUntitled = true;
            PrintSettingsManager.GetInstance().bFSIsActionDefault = false;
            PrintSettingsManager.GetInstance().bFSDefaultSetUntitled = false;
            PrintSettingsManager.GetInstance().AllowAnimation = true;
            // Replaces any earlier collection; handlers that MakePrintSettings attached to the old
            // one stay on that old object.
            _printSettingsCollection = new PrintSettingsCollection();
            PaperSettingsManager.GetInstance().Create();
            return _printSettingsCollection;
        }

        /// <summary>
        /// Installs a ready-made collection directly, without resetting the favorite flags or
        /// creating paper settings as InitializePrinterSettings does.
        /// </summary>
        public void InitializePrinterSettingsUT(PrintSettingsCollection Collection, string SortOptionOrder, string series)
        {
            _printSettingsCollection = Collection;
        }

        public void LoadPrinterSettingsIcons()
        {
            // Only Feature instances have image paths to refresh; other PrinterSetting types are
            // skipped.
            foreach (PrinterSetting eachSetting in _printSettingsCollection.SettingsList.Values)
            {
                Feature feature = eachSetting as Feature;
                if (feature != null)
                {
                    feature.UpdateImagePaths();
                } 
            }
        }
        /// <summary>
        /// Performs additional initialization of printer settings using the printer capabilities stream.
        /// </summary>
        public PrintSettingsCollection MakePrintSettings()
        {
            PerformanceLogger.FilterLog("13-LoadPrintSettings", "START");
            //Create PrintSettings.
            _printSettingsCollection.LoadPrintSettings();
            PerformanceLogger.FilterLog("14-LoadPrintSettings", "END");

            //Add event handlers for specific settings and constraints.
            _printSettingsCollection.OnConstraintsCompleted += CarbonCopyInputBinDependencyUtil.CarbonCopyInputBinChangeHandler;
            // Subscribing adds to the existing handlers, so calling MakePrintSettings twice on the
            // same collection would run each handler twice.
            _printSettingsCollection.OnConstraintsCompleted += _printSettingsCollection_OnConstraintsCompleted;
            _printSettingsCollection.PrinterSettingChanged += PrintSettingsCollection.JobCopiesAllDocumentsChangeHandler;
            _printSettingsCollection.PrinterSettingChanged += PrintSettingsCollection.JobCopiesAllDocumentsChangeHandler_2;
            _printSettingsCollection.OnConstraintsCompleted += PrintSettingsCollection.JobCopiesAllDocumentsFirstHandler;

            // The media size constraint handler is attached only when PrintHelper reports IsPS.
            if(PrintHelper.GetInstance().IsPS)
                _printSettingsCollection.PrinterSettingChanged += PrintSettingsCollection.PageMediaSizeConstraintHandler;
            PerformanceLogger.FilterLog("15-UpdatePrintSettingsCollection", "START");
            // Runs after all handlers are attached, so anything it raises on these events already
            // reaches them.
            _printSettingsCollection.InitializeConstraintsAndPaperSize();
            PerformanceLogger.FilterLog("15-UpdatePrintSettingsCollection", "END");
            //Raise event to let others know that the settings are available now.
            if (PrinterSettingsLoaded != null)
            {
                // Raised last, after constraints and paper size are initialized, so subscribers
                // receive a ready collection.
                PrinterSettingsLoaded(this, EventArgs.Empty);
            }
            return _printSettingsCollection;
        }

        /// <summary>
        /// Loads QPB settings into the existing collection without attaching handlers, running
        /// constraints or raising PrinterSettingsLoaded.
        /// </summary>
        public PrintSettingsCollection MakeQPBPrintSettings()
        {
            //Create PrintSettings.
            _printSettingsCollection.LoadQPBPrintSettings();
            return _printSettingsCollection;
        }

        /// <summary>
        /// Does nothing unless the factory returns a WatermarkSettingViewModel for the watermark
        /// setting; in that case the lists are saved through a temporary window view model.
        /// </summary>
        public static void SaveWatermarks()
        {
            SettingViewModel sViewModel = SettingViewModelFactory.GetInstance().CreateViewModel("ns0000:JobWatermark");
            if (sViewModel != null && sViewModel is WatermarkSettingViewModel)
            {
                WatermarkWindowViewModel viewModel = new WatermarkWindowViewModel(sViewModel as WatermarkSettingViewModel);
                viewModel.saveLists(true);
            }
        }
        #endregion Initialize PrinterSettings - for Common Driver
        #region Public methods

        /// <summary>
        /// Backing field for GetInstance, written only while objLock is held.
        /// </summary>
        static private PrintSettingsManager _manager = null;
        static private object objLock = new object();

        /// <summary>
        /// Public, static and writable: all code shares this single array of ten setting keys.
        /// </summary>
        static public string[] InitialPrinterSettings = { "psk:PageOrientation", 
                                                            "psk:PageOutputColor",
                                                            "psk:JobNUpAllDocumentsContiguously",
                                                            "psk:JobDuplexAllDocumentsContiguously",
                                                            "psk:DocumentBinding",
                                                            "psk:JobStapleAllDocuments",                                                            
                                                            "psk:JobHolePunch",
                                                            "ns0000:JobExposure",
                                                            "psk:PageMediaSize",
                                                            "ns0000:PageOutPSize"
                                                          };

        public DragDropItemsControl DnDItemsController
        {
            get
            {
                return _dnDItemsController;
            }
            set
            {
                _dnDItemsController = value;
            }
        }

        public bool AllowAnimation { get; set; }
        #endregion Public methods

        #region Chapter Validation

        /// <summary>
        /// Appends one chapter element, either a single number or an inclusive range, with a comma
        /// before every element after the first. Example: (3,3) on an empty builder gives "3", and
        /// then (5,7) gives "3,5-7".
        /// </summary>
        void appendChapterStringElement(UInt16 uStartValue, UInt16 uEndValue, System.Text.StringBuilder builder)
        {
            if (builder.Length != 0)
                builder.Append(",");

            builder.Append(uStartValue.ToString());
            if (uEndValue != uStartValue)
                builder.Append("-" + uEndValue.ToString());
        }
        //trims a delimited-chapter string 0,1,2,3,4 -> 0-4
        string compactChapterString(List<UInt16> inputList)
        {
            // 'inputlist' must be sorted

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Zero marks that no range has started yet, which works because ValidateChapter
            // rejects chapter 0 before calling. Example: [1,2,3,5] gives "1-3,5".
            UInt16 uStartValue = 0;
            UInt16 uEndValue = 0;

            foreach (UInt16 u in inputList)
            {
                if (uStartValue == 0)
                {
                    uStartValue = u;
                    uEndValue = u;
                }
                else
                { // uStartValue != 0 && uEndValue != 0
                    // A gap of more than one closes the current range; the subtraction is done in
                    // int, and the sorted input keeps it from going negative.
                    if (u - uEndValue > 1)
                    {
                        appendChapterStringElement(uStartValue, uEndValue, sb);
                        uStartValue = u;
                        uEndValue = u;
                    }
                    else
                    { // Within range, continue
                        uEndValue = u;
                    }
                }
            }

            // Finally
            appendChapterStringElement(uStartValue, uEndValue, sb);

            return sb.ToString();
        }
        //expands a compacted-chapter string 0-4 -> 0,1,2,3,4
        string delimitChapterString(List<UInt16> inputList)
        {
            // Writes every value on its own, so [1,2,3] gives "1,2,3" with no range syntax.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (UInt16 u in inputList)
            {
                appendChapterStringElement(u, u, sb);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Checks the chapter page list typed by the user and, on success, writes its compact and
        /// comma-separated forms into the two ref parameters. It returns true without touching them
        /// when chapter mode is unavailable or Off, or when the chapter setting is unavailable.
        /// Every rejection shows an error through IMessageHandler and returns false.
        /// </summary>
        public bool ValidateChapter(ref string compactedString, ref string delimitedString)
        {
            // Indexing SettingsList throws KeyNotFoundException if either chapter key is missing
            // from the collection.
            Model.Schema.PrinterSetting UIChapters = CurrentPrintSettings.SettingsList["ns0000:JobChapterMode"];
            if (!UIChapters.IsAvailable)
            {
                return true;
            }

            if (UIChapters.GetCurrentValue() as string == "ns0000:Off")
            {
                return true;
            }

            PrinterSetting ModelChapters = CurrentPrintSettings.SettingsList["ns0000:JobChapter"].Clone();
            if (ModelChapters.IsAvailable)
            {
                string szChapters = ModelChapters.GetCurrentValue() as string;

                if (string.IsNullOrEmpty(szChapters))
                {
                    V4DriverCommonLib.Util.ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CHAPTERS_PAGENUMBER_LABEL"));
                    return false;
                }
                else
                {
                    // A leading comma is rejected outright, because RemoveEmptyEntries would
                    // otherwise hide it.
                    if (szChapters[0] == ',')
                    {
                        V4DriverCommonLib.Util.ServiceLocator.Default.GetService<IMessageHandler>().ShowMessageFormatted("CHAPTERS_FORMAT_ERROR_MSG", "TITLE_INPUT_ERROR", new string[0]);
                        return false;
                    }

                    string[] szChapterArray = szChapters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    List<UInt16> list = new List<UInt16>();

                    // More commas than non-empty pieces signals an empty item: "1,2,," has three
                    // commas but two pieces and is rejected, while "1,2" has one comma and two
                    // pieces.
                    int iCommaCountInNormalInput = szChapterArray.Length;
                    int iCommaCountInChapterStr = szChapters.Count(x => x == ',');
                    bool bHasEmptyStirng = iCommaCountInChapterStr > iCommaCountInNormalInput;
                    if (bHasEmptyStirng)
                    {
                        V4DriverCommonLib.Util.ServiceLocator.Default.GetService<IMessageHandler>().ShowMessageFormatted("CHAPTERS_FORMAT_ERROR_MSG", "TITLE_INPUT_ERROR", new string[0]);
                        return false;
                    }

                    foreach (string szChapter in szChapterArray)
                    {
                        try
                        {
                            // Each piece is a number or a low-high range. A piece with two
                            // hyphens, a non-number, a zero or a value above 65535 (where
                            // UInt16.Parse overflows) throws, and the catch below reports it as a
                            // format error.
                            String[] szRange = szChapter.Split('-');
                            if (szRange.Length == 1)
                            {
                                UInt16 sid = UInt16.Parse(szRange[0]);
                                if (sid == 0)
                                    throw new Exception("Zero value not allowed");
                                list.Add(sid);
                            }
                            else if (szRange.Length == 2)
                            {
                                UInt16 startId = UInt16.Parse(szRange[0]);
                                if (startId == 0)
                                    throw new Exception("Zero value not allowed");

                                UInt16 endId = UInt16.Parse(szRange[1]);
                                if (endId == 0)
                                    throw new Exception("Zero value not allowed");

                                // Reversed ranges are accepted, so "5-3" becomes 3 through 5.
                                if (startId > endId)
                                {
                                    UInt16 Swap = startId;
                                    startId = endId;
                                    endId = Swap;
                                }

                                // The counter is an int, so the loop ends even when endId is
                                // 65535. A range is fully expanded before the 9999 limit is
                                // checked, so "1-9999" adds 9999 entries here.
                                for (int i = startId; i <= endId; i++)
                                {
                                    list.Add((UInt16)i);
                                }
                            }
                            else
                            {
                                throw new Exception("Parse error");
                            }
                        }
                        catch (Exception)
                        {
                            V4DriverCommonLib.Util.ServiceLocator.Default.GetService<IMessageHandler>().ShowMessageFormatted("CHAPTERS_FORMAT_ERROR_MSG", "TITLE_INPUT_ERROR", new string[0]);
                            return false;
                        }
                    }

                    // Sorting
                    list.Sort();

                    // Duplicate Check
                    UInt16 uPrev = 0; // Range is 1-9999
                    // Sorting puts equal numbers side by side, so one pass finds all duplicates;
                    // uPrev starts at 0, which can never match because zero was rejected. Example:
                    // [2,2,3,3,3] gives distinct [2,3] and duplicates [2,3], which are reported as
                    // "2-3".
                    List<UInt16> distinctChapterList = new List<UInt16>();
                    List<UInt16> duplicateChapterList = new List<UInt16>();

                    // 'uPrev' is the number that is compared with the next (current) number
                    // Everytime when 'uPrev' changes, the number is stored in 'distinctChapterList'
                    // Everytime when 'uPrev' is equal to 'uCur', the number is stored in 'duplicateChapterList'
                    foreach (UInt16 uCur in list)
                    {
                        // The list is sorted, so the first value above 9999 ends the pass.
                        if (uCur > 9999)
                        {
                            V4DriverCommonLib.Util.ServiceLocator.Default.GetService<IMessageHandler>().ShowMessageFormatted("CHAPTERS_MAX_VALUE_ERROR_MSG", "TITLE_INPUT_ERROR", new string[0]);
                            return false;
                        }

                        if (uPrev != uCur)
                        {
                            uPrev = uCur;
                            distinctChapterList.Add(uCur);
                        }
                        else if (duplicateChapterList.Contains(uPrev) == false)
                        {
                            duplicateChapterList.Add(uPrev);
                        }
                    }

                    // Error if duplicate
                    if (duplicateChapterList.Count > 0)
                    {
                        // The duplicate list is built from the sorted list, so it is already in
                        // order and can be compacted for the message.
                        string szCompactedDuplicateChapter = compactChapterString(duplicateChapterList);

                        V4DriverCommonLib.Util.ServiceLocator.Default.GetService<IMessageHandler>().ShowMessageFormatted("CHAPTERS_DUPLICATE_ERROR_MSG", "TITLE_INPUT_ERROR", new string[] { szCompactedDuplicateChapter });
                        return false;
                    }

                    // Exceed 30?
                    if (distinctChapterList.Count > 30)
                    {
                        // More than 30 distinct chapter pages is rejected, and every page of an
                        // expanded range counts, so "1-31" counts as 31.
                        V4DriverCommonLib.Util.ServiceLocator.Default.GetService<IMessageHandler>().ShowMessageFormatted("CHAPTERS_ERROR_PAGE_COUNT_EXCEEDED", "TITLE_INPUT_ERROR", new string[0]);
                        return false;
                    }

                    // Always sorted.
                    compactedString = compactChapterString(distinctChapterList);
                    // Both outputs come from the same sorted, distinct list: "5,1-3" gives
                    // compacted "1-3,5" and delimited "1,2,3,5".
                    delimitedString = delimitChapterString(distinctChapterList);
                }
            }

            return true;
        }
        #endregion

    }
}
