/*
 * Builds the editable paper tray table from the device's tray settings and from the localized
 * size, feed direction and paper type choices allowed by the customize settings. The constructor
 * snapshots each tray into TempDevicePaperSetting, then builds the option lists, then keeps only
 * supported trays and corrects their selected paper types, and finally selects the first row. The
 * table edits display names. Save maps them back to option names through PaperSizesOptions,
 * PaperTypesOptions and the direction dictionary. Cancel restores each tray in place from the
 * snapshot entry with the same tray index. Both close the window.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using QPBEditor.Utility;
using System;

namespace QPBEditor.ViewModels.Windows
{
    [System.Reflection.Obfuscation(Exclude = true)] // LC_13_2_20 ニューアーキ対応 ObfuscarでViewModelクラスが変更され、InvalidCastExceptionが発生するので難読化対象外にします。
    class PaperTraySettingsWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// Identifier passed to the WindowViewModel base constructor.
        /// </summary>
        public const string WINDOW_ID = "QPB_PAPER_TRAY_SETTINGS_WINDOW";
        private PropertyListViewModel _mainPropertyListViewModel;
        private PaperSettingsProperty _selectedRow;
        /// <summary>
        /// Localized in field initializers, which run before the constructor body.
        /// </summary>
        private string[] feedDirections = {
            ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_LEF"),
            ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_SEF"),
            ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_UNKNOWN")
        };
        /// <summary>
        /// Maps each localized direction label back to its internal token; for example, the text
        /// for "JobPaperSettingsName_SEF" maps to "SEF". Save looks up each tray's InputDirection
        /// here, so that value must be one of these three labels or a KeyNotFoundException is
        /// thrown.
        /// </summary>
        private Dictionary<string, string> inputDirectionsDictionary = new Dictionary<string, string>(){
            { ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_LEF"), "LEF" },
            { ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_SEF"), "SEF" },
            { ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_UNKNOWN"), "Unknown" } };

        public DevicePaperSettingsCollection PaperSettingsData { get; set; }

        // To cancel the changes and retain the older setting
        public List<PaperSettingsProperty> DevicePaperSetting { get; set; }
        /// <summary>
        /// Copies made in the constructor before any tray is corrected; Cancel restores from them.
        /// </summary>
        public List<PaperSettingsProperty> TempDevicePaperSetting { get; set; }
        public PrinterSetting JobKM_TrayAutoSettings { get; set; }
        public PrinterSetting JobKM_Tray0000Settings { get; set; }
        public PrinterSetting JobKM_Tray0001Settings { get; set; }
        public PrinterSetting JobKM_Tray0002Settings { get; set; }
        public PrinterSetting JobKM_Tray0003Settings { get; set; }
        public PrinterSetting JobKM_Tray0004Settings { get; set; }
        public PrinterSetting JobKM_Tray0005Settings { get; set; }
        public PrinterSetting PaperSize { get; set; }
        /// <summary>
        /// Each Option keeps the raw device value as its name and the localized text as its display
        /// name, and Save finds options by display name. These lists are created only when the
        /// customize settings supply sizes or types.
        /// </summary>
        public List<Option> PaperSizesOptions { get; set; }
        public List<Option> PaperTypesOptions { get; set; }
        private List<string> _paperSizeList = new List<string>();
        private List<string> _feedDirectionList = new List<string>();
        private List<string> _paperTypeList = new List<string>();

        // Paper type lists per input tray
        private List<string> _paperTypeListTray1 = new List<string>();
        private List<string> _paperTypeListTray2 = new List<string>();
        private List<string> _paperTypeListTray3 = new List<string>();
        private List<string> _paperTypeListTray4 = new List<string>();
        private List<string> _paperTypeListLCT = new List<string>();
        private List<string> _paperTypeListBypass = new List<string>();

        public PaperTraySettingsWindowViewModel(PropertyListViewModel main, List<PaperSettingsProperty> DeviceSettingsFromMain)
            : base(WINDOW_ID)
        {
            _mainPropertyListViewModel = main;
            // The caller's list and its tray objects are kept by reference, so LocalizeStrings,
            // the type corrections below and Cancel's restoring all change the caller's objects.
            DevicePaperSetting = DeviceSettingsFromMain;
            TempDevicePaperSetting = new List<PaperSettingsProperty>();

            foreach (PaperSettingsProperty tray in DevicePaperSetting)
            {
                // Raw values are read before LocalizeStrings runs, so the snapshot gets them as
                // passed in; only InputPaperTypeName is copied after localization.
                string input = tray.InputTrayName;
                string size = tray.InputSize;
                string direction = tray.InputDirection;
                string type = tray.InputPaperTypeName;
                string size1 = tray.selectedPaperSize;
                string direction1 = tray.selectedInputDirection;
                string type1 = tray.selectedPaperType;
                int index = tray.InputTrayIndex;
                tray.LocalizeStrings();
                PaperSettingsProperty temp = new PaperSettingsProperty(input, size, direction, type, size1, direction1, type1, index);
                temp.InputPaperTypeName = tray.InputPaperTypeName;
                TempDevicePaperSetting.Add(temp);
            }

            QPBEditorCustomizeSettings settings = QPBEditor.Utility.QPBUtils.GetCustomizeSettings(main);

            if (settings.SupportedFeedDirection != null)
            {
                foreach (string feed in settings.SupportedFeedDirection)
                {
                    // Each feed token is localized by key; for example, "LEF" looks up
                    // "JobPaperSettingsName_LEF". With no supported directions the list stays
                    // empty.
                    string feedname = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_" + feed);
                    _feedDirectionList.Add(feedname);
                }
            }

            if (settings.SupportedPaperSizes != null)
            {
                PaperSizesOptions = new List<Option>();

                foreach (string size in settings.SupportedPaperSizes)
                {
                    // The lookup key is the prefix-stripped category name and the prefix-stripped
                    // size joined by an underscore, both passed through PrintHelper.RemovePrefix.
                    string displayname = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageMediaSize") + "_" + PrintHelper.RemovePrefix(size));
                    Option opt = new Option(size, displayname, "");
                    PaperSizesOptions.Add(opt);
                    _paperSizeList.Add(displayname);
                }
            }

            if (settings.SupportedPaperTypes != null)
            {
                PaperTypesOptions = new List<Option>();
                string unknownOptionDisplay = "";

                foreach (string type in settings.SupportedPaperTypes)
                {
                    // To avoid the custom media type from hardware 
                    if (type.Contains("ns0000:CustomType") == true)
                        continue;
                    // Hardware custom types are skipped above because the custom slots are added
                    // from the JSON below. Any type containing "UNKNOWN", in any letter case, is
                    // held back so it can be appended last; if several match, only the last one is
                    // kept.
                    if (type.ToUpper().Contains("UNKNOWN"))
                    {
                        unknownOptionDisplay = type;
                        continue;
                    }

                    string typename = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageMediaType") + "_" + PrintHelper.RemovePrefix(type));
                    Option opt = new Option(type, typename, "");
                    PaperTypesOptions.Add(opt);
                    _paperTypeList.Add(typename);
                }

                // Custom type names come from the CustomPaperTypes JSON; a JSON value of null
                // leaves customPaperType null, and the default localized names are used.
                var customPaperType = JsonConvert.DeserializeObject<List<CustomPaperTypeJSON>>(_mainPropertyListViewModel.GetProperty("CustomPaperTypes").Value);

                for (int i = 0; i < CustomPaperQPBUtil.QPBSupportedCustomMediaTypeNo; ++i)
                {
                    // Slot names are numbered from 01 with two digits: i = 0 gives
                    // "ns0000:CustomType01", and i = 9 gives "ns0000:CustomType10".
                    var item = "ns0000:CustomType" + (i + 1).ToString("D2");

                    var typename = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageMediaType") + "_" + PrintHelper.RemovePrefix(item));

                    if (customPaperType != null)
                    {
                        // A blank display name in the JSON entry falls back to the localized
                        // default name.
                        typename = customPaperType[i].DisplayName;
                        if (string.IsNullOrWhiteSpace(typename))
                        {
                            typename = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageMediaType") + "_" + PrintHelper.RemovePrefix(item));
                        }
                    }

                    Option opt = new Option(item, typename, "");
                    PaperTypesOptions.Add(opt);
                    _paperTypeList.Add(typename);

                    // Without JSON every slot gets a second-side option. With JSON, the option is
                    // added only when the supported types contain "ns0000:" plus the
                    // prefix-stripped Type with "_2nd" appended.
                    bool isAdding2ndSideType = true;
                    if (customPaperType != null)
                    {
                        var itemFor2ndSide = customPaperType[i].Type + "_2nd";
                        isAdding2ndSideType = settings.SupportedPaperTypes.Contains("ns0000:" + PrintHelper.RemovePrefix(itemFor2ndSide));
                    }
                    if (isAdding2ndSideType)
                    {
                        // The display text is the first-side name plus the localized side-2 label
                        // in parentheses, and the option name gets "_2nd" appended.
                        typename += " (" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("PageMediaType_Side2") + ")";
                        opt = new Option(item + "_2nd", typename, "");
                        PaperTypesOptions.Add(opt);
                        _paperTypeList.Add(typename);
                    }
                }

                if (!string.IsNullOrEmpty(unknownOptionDisplay))
                {
                    // The held-back unknown type is added after the custom types, so it ends the
                    // type list.
                    var typename = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageMediaType") + "_" + PrintHelper.RemovePrefix(unknownOptionDisplay));
                    Option opt = new Option(unknownOptionDisplay, typename, "");
                    PaperTypesOptions.Add(opt);
                    _paperTypeList.Add(typename);
                }
                

                // Item source of the type combo boxes of all the trays
                this._paperTypeListTray1 = this._paperTypeList;
                // Every per-tray list refers to the same list object, so PaperTypeList offers the
                // same choices whichever tray is selected.
                this._paperTypeListTray2 = this._paperTypeList;
                this._paperTypeListTray3 = this._paperTypeList;
                this._paperTypeListTray4 = this._paperTypeList;
                this._paperTypeListLCT = this._paperTypeList;
                this._paperTypeListBypass = this._paperTypeList;
            }
            if (settings.SupportedTrays != null)
            {
                List<PaperSettingsProperty> trays = new List<PaperSettingsProperty>();
                foreach (var tray in DevicePaperSetting)
                {
                    // Keeps only trays whose MIB index maps to a supported input bin. When
                    // SupportedTrays is null, the whole list is kept and no paper type is
                    // corrected.
                    if (settings.SupportedTrays.Contains(PaperSettingsManager.GetInstance().GetPageInputBinFromMIB(tray.InputTrayIndex)))
                    {
                        // An empty selection becomes "UNKNOWN". A type missing from the options
                        // becomes the first option, both name and display name. A known custom
                        // type takes its display name from its option, which carries the JSON
                        // name.
                        if (String.IsNullOrEmpty(tray.selectedPaperType))
                        {
                            tray.selectedPaperType = "UNKNOWN";
                        }
                        else 
                        if (PaperTypesOptions.Find(o => o.OptionName == tray.selectedPaperType) == null)
                        {
                            tray.selectedPaperType = PaperTypesOptions[0].OptionName;
                            tray.InputPaperTypeName = PaperTypesOptions[0].DisplayName;
                        }
                        else if(tray.selectedPaperType.Contains("ns0000:CustomType"))
                        {
                            var selectedOption = PaperTypesOptions.Find(o => o.OptionName == tray.selectedPaperType);
                            tray.InputPaperTypeName = selectedOption.DisplayName;
                        }
                        trays.Add(tray);
                    }
                }
                // Replaces the list with the filtered one while the snapshot still holds every
                // tray, which is why Cancel matches trays by index rather than by position.
                DevicePaperSetting = trays;
            }
            // SelectedRow must be set before the view reads PaperTypeList, because that getter
            // reads it.
            SelectedRow = DevicePaperSetting[0];
        }

        public override void Cleanup()
        {
            base.Cleanup();
        }

        public PaperSettingsProperty SelectedRow
        {
            get
            {
                return _selectedRow;
            }
            set
            {
                _selectedRow = value;
                // Raising PaperTypeList as well makes a bound type list refresh for the newly
                // selected tray.
                OnPropertyChanged(nameof(SelectedRow));
                OnPropertyChanged(nameof(PaperTypeList));
            }
        }

        public List<string> PaperSizeList
        {
            get
            {
                return _paperSizeList;
            }
            set
            {
                _paperSizeList = value;
                OnPropertyChanged(nameof(PaperSizeList));
            }
        }

        public List<string> FeedDirectionList
        {
            get
            {
                return _feedDirectionList;
            }
            set
            {
                _feedDirectionList = value;
                OnPropertyChanged(nameof(FeedDirectionList));
            }
        }

        public List<string> PaperTypeList
        {
            // The getter overwrites the backing field from the selected tray's name, so a list
            // assigned through the setter is replaced on the next read. Tray names other than the
            // listed ones get the Tray1 list.
            get
            {
                // Choose the item source based on the selected row (Tray)
                if (SelectedRow.InputTrayName == "Tray1")
                {
                    _paperTypeList = _paperTypeListTray1;
                }
                else if (SelectedRow.InputTrayName == "Tray2")
                {
                    _paperTypeList = _paperTypeListTray2;
                }
                else if (SelectedRow.InputTrayName == "Tray3")
                {
                    _paperTypeList = _paperTypeListTray3;
                }
                else if (SelectedRow.InputTrayName == "Tray4")
                {
                    _paperTypeList = _paperTypeListTray4;
                }
                else if (SelectedRow.InputTrayName == "LCT")
                {
                    _paperTypeList = _paperTypeListLCT;
                }
                else if (SelectedRow.InputTrayName == "Bypass Tray")
                {
                    _paperTypeList = _paperTypeListBypass;
                }
                else
                {
                    _paperTypeList = _paperTypeListTray1;
                }

                return _paperTypeList;
            }
            set
            {
                _paperTypeList = value;
                OnPropertyChanged(nameof(PaperTypeList));
            }
        }

        public override void Cancel()
        {
            // Copying back the original settings
            for (int i = 0; i < DevicePaperSetting.Count; i++)
            {
                // Matches by InputTrayIndex because the constructor may have dropped trays. Trays
                // without a snapshot entry are skipped, and the index itself is never restored.
                var original = TempDevicePaperSetting.Find(t => t.InputTrayIndex == DevicePaperSetting[i].InputTrayIndex);
                if (original == null)
                    continue;
                // Values are written into the existing objects, so the caller's list sees the
                // restored settings.
                DevicePaperSetting[i].InputTrayName = original.InputTrayName;
                DevicePaperSetting[i].InputSize = original.InputSize;
                DevicePaperSetting[i].InputDirection = original.InputDirection;
                DevicePaperSetting[i].InputPaperTypeName = original.InputPaperTypeName;
                DevicePaperSetting[i].selectedPaperSize = original.selectedPaperSize;
                DevicePaperSetting[i].selectedInputDirection = original.selectedInputDirection;
                DevicePaperSetting[i].selectedPaperType = original.selectedPaperType;
            }
            Close();
        }

        // Save the changes
        public override void Save()
        {
            foreach (var deviceSetting in DevicePaperSetting)
            {
                // Display names are mapped back to option names; when no option has that display
                // name, the previous selected value is kept.
                var sizeOption = PaperSizesOptions.Find(o => o.DisplayName == deviceSetting.InputSize);
                if (sizeOption != null)
                {
                    deviceSetting.selectedPaperSize = sizeOption.OptionName;
                }

                var typeOption = PaperTypesOptions.Find(o => o.DisplayName == deviceSetting.InputPaperTypeName);
                if (typeOption != null)
                {
                    deviceSetting.selectedPaperType = typeOption.OptionName;
                }

                // Unlike size and type, the direction is always replaced through the dictionary
                // lookup.
                deviceSetting.selectedInputDirection = inputDirectionsDictionary[deviceSetting.InputDirection];
            }
            // Save writes only into the tray objects; nothing is copied to the main property list
            // here.
            Close();
        }

        /// <summary>
        /// Each title getter looks up its localized string again on every read.
        /// </summary>
        public string PaperTraySettingsWindowTitle
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PAPER_TRAY_SETTINGS");
            }
        }

        public string PaperTrayInformationTitle
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PAPER_TRAY_INFORMATION");
            }
        }

        public string InputTrayTitle
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PAPER_TRAY_SETTINGS_TRAY");
            }
        }

        public string InputSizeTitle
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PAPER_TRAY_SETTINGS_SIZE");
            }
        }

        public string InputDirectionTitle
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PAPER_TRAY_SETTINGS_DIRECTION");
            }
        }

        public string InputPaperTitle
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PAPER_TRAY_SETTINGS_PAPERTYPE");
            }
        }
    }
}
