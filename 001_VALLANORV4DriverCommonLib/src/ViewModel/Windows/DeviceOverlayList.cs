/*
 * Keeps a fixed list of 100 device overlay slots and fills them with overlay details read from the
 * printer over OpenAPI. The constructor creates every slot with a placeholder name and
 * unknown-value text. GetMachineOverlays and GetMachineOverlaysDiscreet run getMachineOverlays on
 * a worker thread and block until it finishes. That call leaves its results in _overlays and
 * _bGetOverlaysResult, which are read only after the wait returns. The fill methods then set every
 * slot's details to "unregistered" text and write printer data into slots whose IDs are in range.
 * Slot ID N always maps to Items[N - 1], and GetOverlayByID and the selection helpers depend on
 * that mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using System.Xml.XPath;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using VALLANOR.V4DriverCommonLib.View;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows {
    /// <summary>
    /// A selector over MachineOverlay items whose Items collection is built once, in the
    /// constructor, with exactly 100 entries. Later calls change those entries in place and never
    /// add or remove any.
    /// </summary>
    public class DeviceOverlayList :BaseSelector<MachineOverlay> {
        // OpenAPI OverlayList class object
        private OverlayList _overlays;    // Used the OpenAPI infrastructure to GET all machine overlays from printer
        private bool _bGetOverlaysResult; // True if GetMachineOverlays() is successful, false if it is not

        /// <summary>
        /// Both localized labels are looked up once here and reused for all 100 placeholder slots.
        /// </summary>
        public DeviceOverlayList() {
            // Populate the list with empty overlays
            string unknownText = "(" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DEVICE_OVERLAY_UNKNOWN") + ")";
            string machineOverlayText = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DEVICE_OVERLAY_MACHINE_SETTING");

            Items = new ObservableCollection<MachineOverlay>();
            // Counts from 1 to 100 inclusive so that each ID matches its position plus one. For
            // example, ID 1 is stored at Items[0] and ID 100 at Items[99].
            for (int i = 1; i <= 100; i++) {
                var o = new MachineOverlay {
                    ID = i,
                    Name = string.Format("<{0}{1,3:000}>", machineOverlayText, i),

                    Size = unknownText,
                    Orientation = unknownText,
                    Color = unknownText,
                    Resolution = unknownText,
                    Date = unknownText
                };
                Items.Add(o);
            }
        }

        /// <summary>
        /// Copies indices 0 through 99 pairwise, which relies on both lists holding the 100 slots
        /// the constructor creates. The fields copied are decided by MachineOverlay.CopyFieldsFrom.
        /// </summary>
        public void CopyFields(DeviceOverlayList other) {
            for (int i = 0; i < 100; i++) {
                Items[i].CopyFieldsFrom(other.Items[i]);
            }
        }

        /// <summary>
        /// Returns "" for a null element instead of throwing, so a missing XML node reads as an
        /// empty value.
        /// </summary>
        private string GetElementValue(XElement element) {
            if (element == null) { return ""; }
            return element.Value;
        }

        /// <summary>
        /// Resolves the OpenAPI configuration for the current printer IP, builds an authenticator
        /// from the stored credentials and printer configuration, connects, and fetches the overlay
        /// list into _overlays. It reports success only through _bGetOverlaysResult, so callers
        /// must wait for it to finish before reading either field.
        /// </summary>
        public async Task getMachineOverlays() 
        {
            // Get the OpenAPI configuration given a printer IP address from the PrintHelper singleton
            OpenAPIConfiguration config =  await ServiceProvider.Default.GetService<IOpenAPI>().GetOpenAPIConfigurationAsync(PrintHelper.GetInstance().IPAddress);
            // With no configuration, the method returns before credentials are read or any
            // connection is attempted, and the result flag is false.
            if(config == null)
            {
                _overlays.arraySize = 0;
                _bGetOverlaysResult = false;
                return;
            }
            // Get username / password from the PrintHelper singleton
            UserCredential userCredentials = PrintHelper.GetInstance().getUserCredentials();
            // Get printer configurations base on registry default
            PrinterConfiguration printerConfig = PrintHelper.GetInstance().getPrinterConfiguration();
            // Instantiate a Authenticator class (our purpose for doing GET request on open api)
            var authenticator = new AuthenticatorOpenApi(printerConfig, config, userCredentials);
            // Connect to the printer
            if (await authenticator.ConnectAsync() == OAPIErr.kOAPINoErr) {
                // The flag comes straight from the list request, so a connection that succeeds but
                // fails to fetch still reports false.
                _bGetOverlaysResult = await authenticator.getOverlayList(ref _overlays);
                authenticator.LogoutAsync();
            } else { // Connection to printer failed
                         // This usually occurs when the printer IP address is wrong
                _overlays.arraySize = 0;
                _bGetOverlaysResult = false;
            }
        }

        /// <summary>
        /// Fills the machine overlays with the information retrieved from the printer.
        /// Overlay slot/id N corresponds to Items[N - 1].
        /// Slots that are not registered keep their default name (e.g. '<Machine Setting 021>').
        /// </summary>
        public bool GetMachineOverlays(bool bIsStartup) {
            // With no IP address, the method shows a warning and returns false before any slot is
            // changed, so Items keeps its previous contents.
            if (PrintHelper.GetInstance().IPAddress == string.Empty) {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInformationMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OBTAIN_SETTINGS_ALERT1"), ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_WARNING_ALERT"));
                return false;
            }
            // The loading window is always created but pushed only outside startup. Every Close
            // call below is guarded by the same flag, so only a pushed window is closed.
            var loadingWindow = new BidiLoadingWindowViewModel();
            // If not startup, we need to show loading screen
            if (!bIsStartup) {
                WindowViewModelStackController.Current.Push(loadingWindow, false);
            }

            try {
                // Waited for off the UI's context, whose awaits inside would otherwise wait on this thread.
                Task.Run(() => getMachineOverlays()).Wait();

                // Fails when printer cannot be connected too!
                if (!_bGetOverlaysResult && !bIsStartup) {
                    loadingWindow.Close();
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInformationMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_PRINTERS_CANNOT_CONNECT"), ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INFORMATION"));
                    return false;
                }

                // Loop through all overlays
                var overlayList = _overlays;

                // Unregistered overlays, basically default each overlay to the unregistered text
                string unregisteredText = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DEVICE_OVERLAY_NO");
                // Every slot's detail fields are reset first, so slots missing from the printer
                // response show the unregistered text. Name is not reset, so a name set by an
                // earlier call stays.
                foreach (MachineOverlay iter in Items) {
                    iter.Color = unregisteredText;
                    iter.Date = unregisteredText;
                    iter.Orientation = unregisteredText;
                    iter.Resolution = unregisteredText;
                    iter.Size = unregisteredText;
                }

                // Dictionary for indexing ApplicationResources via VALLANOR Old Printer String
                Dictionary<string, string> dictKMOldToResources = new Dictionary<string, string>() { { "A3","DevOvlOAPI_A3" }, { "B4","DevOvlOAPI_B4" }, { "A4","DevOvlOAPI_A4" }, { "B5","DevOvlOAPI_B5" }, { "A5","DevOvlOAPI_A5" }, { "B6","DevOvlOAPI_B6" }, { "A6","DevOvlOAPI_A6" }, { "Fls1","DevOvlOAPI_8x13" }, { "Fls2","DevOvlOAPI_8qtr13" }, { "Fls3","DevOvlOAPI_8half13" }, { "Fls4","DevOvlOAPI_220330mm" }, { "Fls5","DevOvlOAPI_8half13half" }, { "Fls6","DevOvlOAPI_8hq13qtr" }, { "In11x17","DevOvlOAPI_11x17inch" }, { "In8_1_2x14","DevOvlOAPI_8half14" }, { "In8_1_2x11","DevOvlOAPI_8half11" }, { "In7_1_4x10_1_2","DevOvlOAPI_7qtr10half" }, { "In5_1_2x8_1_2","DevOvlOAPI_5half8half" }, { "JapanesePostCard","DevOvlOAPI_JpnPostcard" }, { "PostCard4x6","DevOvlOAPI_4x6Postcard" }, { "8K_3","DevOvlOAPI_8K" }, { "16K_3","DevOvlOAPI_16K" }, { "PhotoE","DevOvlOAPI_E_Size" }, { "PhotoL","DevOvlOAPI_L_Sise" }, { "9x13","DevOvlOAPI_9cm13cm" }, { "10x15","DevOvlOAPI_10cm15cm" }, { "13x18","DevOvlOAPI_13cm18cm" }, { "In4x6","DevOvlOAPI_4x6inch" }, { "In3x5","DevOvlOAPI_3x5inch" }, { "In225x325","DevOvlOAPI__2qtr13qtr1" }, { "Custom","DevOvlOAPI_UserPaper" }, { "Unknown","DevOvl_Unknown" }, { "FullColor","DevOvlOAPI_FullColor" }, {"Black","DevOvlOAPI_Black" }, {"Dpi600x600", "DevOvlOAPI_600dpi"}, {"Portrait","DevOvlOAPI_Portrait"}, {"Landscape","DevOvlOAPI_Landscape"}};

                foreach (Overlay_in_OverlayList eachOverlayNode in overlayList.Overlay) {
                    int id;
                    string entry;
                    string name;
                    string orientation;
                    string color;
                    string resolution;
                    string size;
                    string date;

                    bool useEntry = eachOverlayNode.entry;
                    entry = useEntry.ToString();
                    uint useid = eachOverlayNode.downloadFileID; // downLoadFileID corresponds to page number
                    // A node is used only when its entry flag is true and its downloadFileID is
                    // between 1 and 100. bool.ToString gives "True", which ToUpper turns into
                    // "TRUE". For example, ID 21 updates Items[20], while ID 0 or 101 is skipped.
                    if (int.TryParse(useid.ToString(), out id) && "TRUE" == entry.ToUpper() && (id >= 1) && (id <= 100)) {
                        // Overlay currently registered
                        MachineOverlay curr = GetOverlayByID(id);

                        name = eachOverlayNode.name;
                        // An empty name keeps the slot's placeholder name from the constructor.
                        if (name != "")
                        {
                            curr.Name = "*" + name; // Appending '*' (the ones with '*' are machine set overlays, the ones without are TERENA registered
                        }

                        // Only "Lef" (shown as portrait) and "Sef" (shown as landscape) are
                        // recognised. An empty or other feed direction leaves the unregistered
                        // text in place.
                        orientation = eachOverlayNode.feedDirection;
                        if ("" != orientation) {
                            if ("Lef" == orientation) {
                                if (dictKMOldToResources.ContainsKey("Portrait")) {
                                    curr.Orientation = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(dictKMOldToResources["Portrait"]);
                                }
                                else {
                                    curr.Orientation = "Portrait";
                                }
                            }
                            else if ("Sef" == orientation) {
                                if (dictKMOldToResources.ContainsKey("Landscape")) {
                                    curr.Orientation = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(dictKMOldToResources["Landscape"]);
                                }
                                else {
                                    curr.Orientation = "Landscape";
                                }
                            }
                        }

                        // A known code is localized, for example "FullColor" through the key
                        // "DevOvlOAPI_FullColor". An unknown code is shown raw, and an empty value
                        // keeps the unregistered text.
                        color = eachOverlayNode.overlayColor;
                        if ("" != color) {
                            if (dictKMOldToResources.ContainsKey(color)) {
                                curr.Color = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(dictKMOldToResources[color]);
                            }
                            else {
                                curr.Color = color;
                            }
                        }

                        // Follows the same rule as color. For example, "Dpi600x600" maps to
                        // "DevOvlOAPI_600dpi".
                        resolution = eachOverlayNode.resolution;
                        if ("" != resolution) {
                            if (dictKMOldToResources.ContainsKey(resolution)) {
                                curr.Resolution = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(dictKMOldToResources[resolution]);
                            }
                            else {
                                curr.Resolution = resolution;
                            }
                        }

                        // Follows the same rule as color. For example, "Fls1" maps to
                        // "DevOvlOAPI_8x13", and a size code not in the dictionary is shown
                        // unchanged.
                        size = eachOverlayNode.sizeCode;
                        if ("" != size) {
                            if (dictKMOldToResources.ContainsKey(size)) {
                                curr.Size = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(dictKMOldToResources[size]);
                            }
                            else {
                                curr.Size = size;
                            }
                        }

                        RegisteredDate regDate = eachOverlayNode.registeredDate;
                        if (!regDate.Equals(null)) {
                            // Create date, set string
                            string year = regDate.year.ToString();
                            string month = regDate.month.ToString();
                            string day = regDate.day.ToString();
                            // The parts go through ToString and TryParse, so a value outside the
                            // int range leaves the unregistered date text.
                            if (int.TryParse(year, out int useyear) && int.TryParse(month, out int usemonth) && int.TryParse(day, out int useday)) {
                                // The year is padded to four digits and the month and day to two,
                                // so month 4 and day 5 become "04" and "05", separated by slashes.
                                date = string.Format("{0:0000}/{1:00}/{2:00}", useyear, usemonth, useday);
                                curr.Date = date;
                            }
                        }
                    }
                }
                // The window is closed only when it was pushed above.
                if (!bIsStartup) { loadingWindow.Close(); }
                return true;
            }
            catch { // Unhandled Exception
                if (!bIsStartup) { loadingWindow.Close(); }
                return false;
            }
        }

        // Fills out machine overlays without showing error messages. Return true if success, false if fails
        public bool GetMachineOverlaysDiscreet()
        {
            {
                // With no IP address, the method returns false silently, before any window is
                // shown.
                if (PrintHelper.GetInstance().IPAddress == string.Empty) {
                    return false;
                }
                var loadingWindow = new BidiLoadingWindowViewModel();
                WindowViewModelStackController.Current.Push(loadingWindow, false);

                try {
                    Task.Run(() => getMachineOverlays()).Wait();

                    // Fails when printer cannot be connected too!
                    if (!_bGetOverlaysResult) {
                        loadingWindow.Close();
                        return false;
                    }

                    // Loop through all overlays
                    var overlayList = _overlays;

                    // Unregistered overlays, basically default each overlay to the unregistered text
                    string unregisteredText = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DEVICE_OVERLAY_NO");
                    // Resets every slot's details before applying printer data, as in
                    // GetMachineOverlays. Name is left as is.
                    foreach (MachineOverlay iter in Items) {
                        iter.Color = unregisteredText;
                        iter.Date = unregisteredText;
                        iter.Orientation = unregisteredText;
                        iter.Resolution = unregisteredText;
                        iter.Size = unregisteredText;
                    }

                    // Dictionary for indexing ApplicationResources via VALLANOR Old Printer String
                    Dictionary<string, string> dictKMOldToResources = new Dictionary<string, string>() { { "A3", "DevOvlOAPI_A3" }, { "B4", "DevOvlOAPI_B4" }, { "A4", "DevOvlOAPI_A4" }, { "B5", "DevOvlOAPI_B5" }, { "A5", "DevOvlOAPI_A5" }, { "B6", "DevOvlOAPI_B6" }, { "A6", "DevOvlOAPI_A6" }, { "Fls1", "DevOvlOAPI_8x13" }, { "Fls2", "DevOvlOAPI_8qtr13" }, { "Fls3", "DevOvlOAPI_8half13" }, { "Fls4", "DevOvlOAPI_220330mm" }, { "Fls5", "DevOvlOAPI_8half13half" }, { "Fls6", "DevOvlOAPI_8hq13qtr" }, { "In11x17", "DevOvlOAPI_11x17inch" }, { "In8_1_2x14", "DevOvlOAPI_8half14" }, { "In8_1_2x11", "DevOvlOAPI_8half11" }, { "In7_1_4x10_1_2", "DevOvlOAPI_7qtr10half" }, { "In5_1_2x8_1_2", "DevOvlOAPI_5half8half" }, { "JapanesePostCard", "DevOvlOAPI_JpnPostcard" }, { "PostCard4x6", "DevOvlOAPI_4x6Postcard" }, { "8K_3", "DevOvlOAPI_8K" }, { "16K_3", "DevOvlOAPI_16K" }, { "PhotoE", "DevOvlOAPI_E_Size" }, { "PhotoL", "DevOvlOAPI_L_Sise" }, { "9x13", "DevOvlOAPI_9cm13cm" }, { "10x15", "DevOvlOAPI_10cm15cm" }, { "13x18", "DevOvlOAPI_13cm18cm" }, { "In4x6", "DevOvlOAPI_4x6inch" }, { "In3x5", "DevOvlOAPI_3x5inch" }, { "In225x325", "DevOvlOAPI__2qtr13qtr1" }, { "Custom", "DevOvlOAPI_UserPaper" }, { "Unknown", "DevOvl_Unknown" }, { "FullColor", "DevOvlOAPI_FullColor" }, { "Black", "DevOvlOAPI_Black" }, { "Dpi600x600", "DevOvlOAPI_600dpi" }, { "Portrait", "DevOvlOAPI_Portrait" }, { "Landscape", "DevOvlOAPI_Landscape" } };

                    foreach (Overlay_in_OverlayList eachOverlayNode in overlayList.Overlay) {
                        int id;
                        string entry;
                        string name;
                        string orientation;
                        string color;
                        string resolution;
                        string size;
                        string date;

                        bool useEntry = eachOverlayNode.entry;
                        entry = useEntry.ToString();
                        uint useid = eachOverlayNode.downloadFileID; // downLoadFileID corresponds to page number
                        // Uses the same filter as GetMachineOverlays: the entry flag must be true
                        // and the ID must be between 1 and 100.
                        if (int.TryParse(useid.ToString(), out id) && "TRUE" == entry.ToUpper() && (id >= 1) && (id <= 100)) {
                            // Overlay currently registered
                            MachineOverlay curr = GetOverlayByID(id);

                            name = eachOverlayNode.name;
                            if (name != "")
                            {
                                curr.Name = "*" + name; // Appending '*' (the ones with '*' are machine set overlays, the ones without are TERENA registered
                            }

                            // Only "Lef" and "Sef" change the orientation. Any other value keeps
                            // the unregistered text.
                            orientation = eachOverlayNode.feedDirection;
                            if ("" != orientation) {
                                if ("Lef" == orientation) {
                                    if (dictKMOldToResources.ContainsKey("Portrait")) {
                                        curr.Orientation = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(dictKMOldToResources["Portrait"]);
                                    } else {
                                        curr.Orientation = "Portrait";
                                    }
                                } else if ("Sef" == orientation) {
                                    if (dictKMOldToResources.ContainsKey("Landscape")) {
                                        curr.Orientation = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(dictKMOldToResources["Landscape"]);
                                    } else {
                                        curr.Orientation = "Landscape";
                                    }
                                }
                            }

                            color = eachOverlayNode.overlayColor;
                            if ("" != color) {
                                if (dictKMOldToResources.ContainsKey(color)) {
                                    curr.Color = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(dictKMOldToResources[color]);
                                } else {
                                    curr.Color = color;
                                }
                            }

                            resolution = eachOverlayNode.resolution;
                            if ("" != resolution) {
                                if (dictKMOldToResources.ContainsKey(resolution)) {
                                    curr.Resolution = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(dictKMOldToResources[resolution]);
                                } else {
                                    curr.Resolution = resolution;
                                }
                            }

                            size = eachOverlayNode.sizeCode;
                            if ("" != size) {
                                if (dictKMOldToResources.ContainsKey(size)) {
                                    curr.Size = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(dictKMOldToResources[size]);
                                } else {
                                    curr.Size = size;
                                }
                            }

                            RegisteredDate regDate = eachOverlayNode.registeredDate;
                            if (!regDate.Equals(null)) {
                                // Create date, set string
                                string year = regDate.year.ToString();
                                string month = regDate.month.ToString();
                                string day = regDate.day.ToString();
                                // If any part fails to parse, the slot keeps the unregistered date
                                // text.
                                if (int.TryParse(year, out int useyear) && int.TryParse(month, out int usemonth) && int.TryParse(day, out int useday)) {
                                    date = string.Format("{0:0000}/{1:00}/{2:00}", useyear, usemonth, useday);
                                    curr.Date = date;
                                }
                            }
                        }
                    }
                    loadingWindow.Close();
                    return true;
                }
                catch { // Unhandled Exception
                    loadingWindow.Close();
                    return false;
                }
            }
        }

        /// <summary>
        /// Converts a 1-based ID to an index, so ID 1 returns Items[0]. IDs outside 1 to 100 throw
        /// ArgumentOutOfRangeException from the collection indexer.
        /// </summary>
        public MachineOverlay GetOverlayByID(int id) {
            return Items[id - 1];
        }

        /// <summary>
        /// Returns 1 when nothing is selected, otherwise the selected item's index plus one. For
        /// example, a selection at Items[4] gives 5.
        /// </summary>
        public int GetSelectedOverlayID() {
            if (SelectedItem == null) {
                return 1;
            }
            return Items.IndexOf(SelectedItem) + 1;
        }

        /// <summary>
        /// The inverse of GetSelectedOverlayID: ID 5 selects Items[4]. The ID must be between 1 and
        /// 100.
        /// </summary>
        public void SetSelectedOverlay(int id) {
            SelectedItem = Items[(id - 1)];
        }
    }
}
