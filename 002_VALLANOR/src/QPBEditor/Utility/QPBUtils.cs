/*
 * Loads and looks up print queue settings: PopulatePropertyListViewModel reads each key in
 * CONSTANTS.Keys from PrintHelper's queue property bag into a PropertyListViewModel, typing flags
 * as booleans and decrypting the passphrase, and GetCustomizeSettings picks the current series'
 * editor settings out of one of those properties. The other methods query Windows through
 * PowerShell for the current printer's properties, a printer's port name and that port's registry
 * values, and GetHostNameFromPortPropertiesString extracts the host name from the port values'
 * text form. The collection-returning queries give null on any failure, while the string wrappers
 * over them return an empty string when async and throw when sync.
 */
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Threading.Tasks;

namespace QPBEditor.Utility
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Holds no instance state; all methods are static and share only PrintHelper's singleton for
    /// the printer name, current series and property bag access.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true)]
    internal sealed class QPBUtils
    {
        // ReSharper disable InconsistentNaming
        internal static class CONSTANTS
        // ReSharper restore InconsistentNaming
        {
            /// <summary>
            /// Each constant is a property bag key name; the ones listed in Keys are the names
            /// PopulatePropertyListViewModel passes to PrintHelper's queue property bag getters.
            /// </summary>
            internal const string ENCRYPTION_PASSPHRASE = "encryptionPassphrase";
            internal const string OPTION_ORDER = "OptionOrder";
            internal const string DEFAULTS = "Defaults";
            internal const string CUSTOM_PAPER_TYPES = "CustomPaperTypes";
            internal const string DEFAULT_BUFFER_KEY = "defaultBufferKey";
            internal const string ENCRYPTION_KEY_ID = "encKeyId";
            internal const string FORM_TRAY_TABLE = "FormTrayTable";
            internal const string DEFAULT_PASSWORD = "defaultPassword";
            /// <summary>
            /// Prepended to build the WLAN key names, so WIRELESSLAN is "Config:WirelessLan".
            /// </summary>
            internal const string CONFIG_PREFIX = "Config:";
            internal const string ENCRYPTION_PASSPHRASE_FLAG = "encryptionPassphrase_Flag";

            internal const string WAKEONLAN_FLAG = "WakeOnLanSetting_Flag";
            internal const string WAKEONLAN_MACADDRESS = "WakeOnLanMacAddress";

            // WLAN
            internal const string WIRELESSLAN = CONFIG_PREFIX + "WirelessLan";
            internal const string EXTENDEDNETWORK_OPMODE = CONFIG_PREFIX + "ExtendedNetworkOpMode";
            internal const string EXTENDEDNETWORK_ERPMODE = CONFIG_PREFIX + "ExtendedNetworkErpMode";
            internal const string VERIFY_BEFORE_PRINTING_FLAG = "VerifyBeforePrinting_Flag";
            internal const string POPUP_AUTHENTICATION_DIALOG_FLAG = "PopupAuthenticationDialog_Flag";
            internal const string DO_NOT_ALLOW_CHANGES_TO_USERNAME_FLAG = "DoNotAllowChangesToUsername_Flag";
            internal const string DO_NOT_ALLOW_CHANGES_TO_PASSWORD_FLAG = "DoNotAllowChangesToPassword_Flag";
            internal const string SECURE_PRINT_ONLY_FLAG = "SecurePrintOnly_Flag";
            internal const string SECURE_PRINT_ONLY_ENTER_ID_FLAG = "SecurePrintOnlyEnterId_Flag";
            internal const string PRINT_WITHOUT_PASSWORD_FLAG = "PrintWithoutPassword_Flag";

            // Device Selector
            internal const string DEVICE_SELECTOR_DISPLAY_FLAG = "DeviceSelectorDisplay";

            // Auto Retrieval Settings
            internal const string AUTO_RETRIEVAL_SETTINGS_FLAG = "AutoAcquisition";
            /// <summary>
            /// Both destination flag constants hold the same key, so the PORT test in
            /// PopulatePropertyListViewModel matches the DestCustomize entry that Keys lists under
            /// the ADDRESS name, and that key is read as a boolean.
            /// </summary>
            internal const string DESTINATION_SETTINGS_PORT_FLAG = "DestCustomize";
            internal const string DESTINATION_SETTINGS_ADDRESS_FLAG = "DestCustomize";
            internal const string DESTINATION_SETTINGS_ADDRESS = "DestAddress";

            // Other
            internal const string PASSWORD_ACQUISITION = "PasswordAcquisition";
            internal const string SNMP_SETTINGS = "SNMPSettings";
            internal const string AUTOCONFIG = "AutoConfig";
            internal const string OAPI_FUNCTION_VERSION_MAPPING = "OAPIFunctionVersionMapping";
            internal const string AVAILABLE_OPTION_LIST = "AvailableOptionList";
            internal const string CONFIG_ACCOUNTTRACK = "Config_AccountTrack";
            internal const string CONFIG_DPI1200RENDERINGOP = "Config_Dpi1200RenderingOp";
            internal const string CONFIG_FINISHER = "Config_Finisher";
            internal const string CONFIG_FUNCTIONVERSION = "Config_FunctionVersion";
            internal const string CONFIG_HARDDISK = "Config_HardDisk";
            internal const string CONFIG_MODEL = "Config_Model";
            internal const string CONFIG_PAPERSOURCEUNIT = "Config_PaperSourceUnit";
            internal const string CONFIG_PAPERSOURCEUNITLCT = "Config_PaperSourceUnitLCT";
            internal const string CONFIG_POSTINSERTER = "Config_PostInserter";
            internal const string CONFIG_PUBLICUSER = "Config_PublicUser";
            internal const string CONFIG_PUNCHUNIT = "Config_PunchUnit";
            internal const string CONFIG_PUNCHZFOLDUNIT = "Config_PunchZFoldUnit";
            internal const string CONFIG_SADDLEKIT = "Config_SaddleKit";
            internal const string CONFIG_SECURITYPRINTONLY = "Config_SecurityPrintOnly";
            internal const string CONFIG_USERAUTHENTICATION = "Config_UserAuthentication";
            internal const string DEFAULT_OPTIONLIST = "DefaultOptionList";
            internal const string FLEXPANEL_LAYOUT_PE = "FlexPanelLayoutPE";
            internal const string FLEXPANEL_LAYOUT_WSDA = "FlexPanelLayoutWSDA";
            internal const string INSTALLABLE_OPTION_CST = "InstallableOptionCst";
            internal const string INSTALLABLE_OPTION_LIST = "InstallableOptionList";
            internal const string QPBEDITOR_CUSTOMIZE_SETTINGS = "QPBEditorCustomizeSettings";
            internal const string SHARED_FAVORITE_SETTINGS = "SharedFavoriteSettings";
            internal const string SHARED_FAVORITE_SETTINGS_TOTAL = "SharedFavoriteSettingsTotal";
            internal const string SHARED_WATERMARKS = "SharedWatermarks";
            internal const string CONFIG_SSD = "Config_SSD";
            internal const string ADMIN_CUSTOMIZE = "AdministratorCustomize";
            internal const string ADMIN_CUSTOMIZE_FEATURE_LIST = "Admin_Customize_Feature_List";
            internal const string RENEWAL_INFO = "RenewalInfo";
            internal const string AUTO_SETTINGS_LIST = "AutoSettingsList";
            internal const string PAPER_SETTINGS_PER_TRAY = "PaperSettingsPerTray";

            /// <summary>
            /// Every key here is loaded by PopulatePropertyListViewModel, in this order. Constants
            /// not listed here, such as the WLAN and device selector keys, are never loaded by it.
            /// </summary>
            internal static string[] Keys = new string[] {
            AUTO_RETRIEVAL_SETTINGS_FLAG,
            AUTOCONFIG,
            AVAILABLE_OPTION_LIST,
            CONFIG_ACCOUNTTRACK,
            CONFIG_DPI1200RENDERINGOP,
            CONFIG_FINISHER,
            CONFIG_FUNCTIONVERSION,
            CONFIG_HARDDISK,
            CONFIG_MODEL,
            CONFIG_PAPERSOURCEUNIT,
            CONFIG_PAPERSOURCEUNITLCT,
            CONFIG_POSTINSERTER,
            CONFIG_PUBLICUSER,
            CONFIG_PUNCHUNIT,
            CONFIG_PUNCHZFOLDUNIT,
            CONFIG_SADDLEKIT,
            CONFIG_SECURITYPRINTONLY,
            CONFIG_USERAUTHENTICATION,
            CUSTOM_PAPER_TYPES,
            DEFAULT_OPTIONLIST,
            DEFAULTS,
            DESTINATION_SETTINGS_ADDRESS,
            DESTINATION_SETTINGS_ADDRESS_FLAG,
            DO_NOT_ALLOW_CHANGES_TO_PASSWORD_FLAG,
            DO_NOT_ALLOW_CHANGES_TO_USERNAME_FLAG,
            FLEXPANEL_LAYOUT_PE,
            FLEXPANEL_LAYOUT_WSDA,
            INSTALLABLE_OPTION_CST,
            INSTALLABLE_OPTION_LIST,
            OPTION_ORDER,
            PRINT_WITHOUT_PASSWORD_FLAG,
            QPBEDITOR_CUSTOMIZE_SETTINGS,
            SNMP_SETTINGS,
            SECURE_PRINT_ONLY_FLAG,
            SHARED_FAVORITE_SETTINGS,
            SHARED_FAVORITE_SETTINGS_TOTAL,
            SHARED_WATERMARKS,
            ENCRYPTION_PASSPHRASE,
            ENCRYPTION_PASSPHRASE_FLAG,
            FORM_TRAY_TABLE,
            CONFIG_SSD,
            ADMIN_CUSTOMIZE,
            ADMIN_CUSTOMIZE_FEATURE_LIST,
            RENEWAL_INFO,
            AUTO_SETTINGS_LIST,
            VERIFY_BEFORE_PRINTING_FLAG,
            POPUP_AUTHENTICATION_DIALOG_FLAG,
            WAKEONLAN_FLAG,
            WAKEONLAN_MACADDRESS,
            PAPER_SETTINGS_PER_TRAY,
            OAPI_FUNCTION_VERSION_MAPPING
        };
        }

        /// <summary>
        /// A property whose name appears here gets IsUnicodeSupported set to false;
        /// DEFAULT_BUFFER_KEY and ENCRYPTION_KEY_ID are not in Keys, so during population only the
        /// other three names are affected.
        /// </summary>
        private static string[] asciiOnlyFields = new String[]
        {
            CONSTANTS.ENCRYPTION_PASSPHRASE,
            CONSTANTS.OPTION_ORDER,
            CONSTANTS.DEFAULTS,
            CONSTANTS.DEFAULT_BUFFER_KEY,
            CONSTANTS.ENCRYPTION_KEY_ID
        };

        /// <summary>
        /// A property named here is marked IsEncrypted, and its stored value is decrypted with
        /// EncryptionPInvoke when loaded.
        /// </summary>
        private static string[] encryptedFields = new string[]
        {
            CONSTANTS.ENCRYPTION_PASSPHRASE
        };

        /// <summary>
        /// Read the QPBEditorCustomizeSettings key.
        /// </summary>
        /// <param name="_mainPropertyListViewModel"></param>
        /// <returns></returns>
        public static QPBEditorCustomizeSettings GetCustomizeSettings(PropertyListViewModel _mainPropertyListViewModel)
        {
            // A null view model gives an empty string, which skips parsing and returns default
            // settings.
            string sJSON = _mainPropertyListViewModel == null ? "" : _mainPropertyListViewModel.GetProperty(CONSTANTS.QPBEDITOR_CUSTOMIZE_SETTINGS).Value;
            QPBEditorCustomizeSettings qpbeditorSettings = new QPBEditorCustomizeSettings();

            if (!string.IsNullOrEmpty(sJSON))
            {
                try
                {
                    // The stored JSON is an object keyed by series name, and the entry for
                    // PrintHelper's current series is chosen; for example {"S1":{...},"S2":{...}}
                    // with current series S2 yields the S2 settings.
                    qpbeditorSettings = JsonConvert.DeserializeObject<Dictionary<string, QPBEditorCustomizeSettings>>(sJSON)[PrintHelper.GetInstance().CurrentSeries];
                }
                catch (Exception)
                {
                    // Malformed JSON or a missing series key throws inside the try, and the
                    // default settings object is returned instead.
                    return qpbeditorSettings;
                }
            }
            return qpbeditorSettings;
        }

        /// <summary>
        /// Save the custom paper list to the QPB.
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        public static Task SaveCustomPapersToQPBAsync(List<CustomPaperTypeProperty> properties)
        {
            List<CustomPaperTypeJSON> customPaperTypeJSON = new List<CustomPaperTypeJSON>(); // json
            foreach (CustomPaperTypeProperty item in properties)
            {
                customPaperTypeJSON.Add(new CustomPaperTypeJSON
                {
                    DisplayName = item.CustomPaperName,
                    Type = item.CustomPaperType
                });
            }
            // Replace regular quote with single quote before routing to win32
            String jsonString = JsonConvert.SerializeObject(customPaperTypeJSON).Replace("\"", "'");

            // we don't support this in QPBExtension yet, so throw Exception
            throw new Exception("Not Yet supported");
        }

        /// <summary>
        /// Get the Printer properties from Powershell.
        /// </summary>
        /// <returns></returns>
        internal static Task<Collection<PSObject>> GetPrinterPropertiesAsync()
        {
            // Runs on the thread pool so the caller is not blocked; without a property name,
            // Get-PrinterProperty returns every property of the printer named by PrintHelper.
            return Task.Run<Collection<PSObject>>(() =>
                {
                    try
                    {
                        Collection<PSObject> result;
                        // A new runspace pool is created and opened before the PowerShell instance
                        // is attached, and both are disposed after Invoke, so nothing is reused
                        // between calls.
                        using (RunspacePool runspacePool = RunspaceFactory.CreateRunspacePool())
                        {
                            runspacePool.Open();
                            using (PowerShell powerShell = PowerShell.Create())
                            {
                                powerShell.RunspacePool = runspacePool;
                                powerShell.AddCommand("Get-PrinterProperty")
                                    .AddParameter("PrinterName", PrintHelper.GetInstance().PrinterName);
                                result = powerShell.Invoke();
                            }
                        }
                        return result;
                    }
                    catch
                    {
                        // Any failure, such as a missing printer, becomes a null result, so
                        // callers must check for null.
                        return null;
                    }
                });
        }

        /// <summary>
        /// Get the Printer Port from powershell.
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        internal static Task<Collection<PSObject>> GetPrinterPortAsync(string printerName)
        {
            return Task.Run<Collection<PSObject>>(() =>
            {
                try
                {
                    Collection<PSObject> result;
                    using (RunspacePool runspacePool = RunspaceFactory.CreateRunspacePool())
                    {
                        runspacePool.Open();
                        using (PowerShell powerShell = PowerShell.Create())
                        {
                            powerShell.RunspacePool = runspacePool;

                            // Equivalent to Get-Printer -Name <name> | Select-Object
                            // -ExpandProperty PortName, so each result object is the port name
                            // itself.
                            powerShell.AddCommand("Get-Printer")
                                .AddParameter("Name", printerName)
                                .AddCommand("Select-Object")
                                .AddParameter("ExpandProperty", "PortName");
                            result = powerShell.Invoke();
                        }
                    }
                    return result;
                }
                catch
                {
                    return null;
                }
            });
        }

        /// <summary>
        /// Get the Printer Port from powershell.
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        internal static String GetPrinterPortSync(string printerName)
        {
            // Unlike GetPrinterPortName, a failed or empty lookup throws here instead of returning
            // an empty string; when several ports come back, only the first is used.
            Collection<PSObject> printerPorts = getPrinterPortSync(printerName);
            if (printerPorts != null && printerPorts.Count > 0)
            {
                return printerPorts[0].ToString();
            }
            throw new Exception("GetPrinterPortSync error");
        }

        /// <summary>
        /// (Synchronous) Get the Printer Port From Powershell
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        internal static Collection<PSObject> getPrinterPortSync(string printerName)
        {
            // Same pipeline as GetPrinterPortAsync, but it runs on the calling thread and blocks
            // until PowerShell returns; any exception becomes null.
            try
            {
                Collection<PSObject> result;
                using (RunspacePool runspacePool = RunspaceFactory.CreateRunspacePool())
                {
                    runspacePool.Open();
                    using (PowerShell powerShell = PowerShell.Create())
                    {
                        powerShell.RunspacePool = runspacePool;

                        powerShell.AddCommand("Get-Printer")
                            .AddParameter("Name", printerName)
                            .AddCommand("Select-Object")
                            .AddParameter("ExpandProperty", "PortName");
                        result = powerShell.Invoke();
                    }
                }
                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the printer port properties from powershell.
        /// </summary>
        /// <param name="portName"></param>
        /// <returns></returns>
        internal static Task<Collection<PSObject>> GetPrinterPortPropertiesAsync(string portName)
        {
            return Task.Run<Collection<PSObject>>(() =>
            {
                try
                {
                    Collection<PSObject> result;
                    using (RunspacePool runspacePool = RunspaceFactory.CreateRunspacePool())
                    {
                        runspacePool.Open();
                        using (PowerShell powerShell = PowerShell.Create())
                        {
                            powerShell.RunspacePool = runspacePool;

                            // Reads the values of the Standard TCP/IP port registry key named by
                            // portName; the first result's ToString is the @{Name=value; ...} text
                            // that GetHostNameFromPortPropertiesString parses.
                            powerShell.AddCommand("Get-ItemProperty")
                                .AddParameter("LiteralPath", "HKLM:\\SYSTEM\\CurrentControlSet\\Control\\Print\\Monitors\\Standard TCP/IP Port\\Ports\\" + portName);
                            result = powerShell.Invoke();
                        }
                    }
                    return result;
                }
                catch
                {
                    return null;
                }
            });
        }

        /// <summary>
        /// (Synchronous) Gets the printer port properties from powershell.
        /// </summary>
        /// <param name="portName"></param>
        /// <returns></returns>
        internal static Collection<PSObject> getPrinterPortPropertiesSync(string portName)
        {
            // Blocking counterpart of GetPrinterPortPropertiesAsync; a missing port key or any
            // other failure returns null.
            try
            {
                Collection<PSObject> result;
                using (RunspacePool runspacePool = RunspaceFactory.CreateRunspacePool())
                {
                    runspacePool.Open();
                    using (PowerShell powerShell = PowerShell.Create())
                    {
                        powerShell.RunspacePool = runspacePool;

                        powerShell.AddCommand("Get-ItemProperty")
                            .AddParameter("LiteralPath", "HKLM:\\SYSTEM\\CurrentControlSet\\Control\\Print\\Monitors\\Standard TCP/IP Port\\Ports\\" + portName);
                        result = powerShell.Invoke();
                    }
                }
                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// (Async) Get the Printer port name
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        internal async static Task<String> GetPrinterPortName(string printerName)
        {
            // Awaits the background lookup; a null or empty result gives an empty string, and only
            // the first port name is kept when several are returned.
            Collection<PSObject> printerPortCollection = await GetPrinterPortAsync(printerName);
            string printerPortResult = "";
            if (printerPortCollection != null && printerPortCollection.Count > 0)
            {
                printerPortResult = printerPortCollection[0].ToString();
            }
            return printerPortResult;
        }

        /// <summary>
        /// (Async) Get the printer's port properties
        /// </summary>
        /// <param name="portName"></param>
        /// <returns></returns>
        internal async static Task<String> GetPrinterPortProperties(string portName)
        {
            // A null or empty result gives an empty string; otherwise the text form of the first
            // registry result is returned.
            Collection<PSObject> printerCollection = await GetPrinterPortPropertiesAsync(portName);
            string printerResult = "";
            if (printerCollection != null && printerCollection.Count > 0)
            {
                printerResult = printerCollection[0].ToString();
            }
            return printerResult;
        }

        /// <summary>
        /// (Sync) Get the printer's port properties
        /// </summary>
        /// <param name="portName"></param>
        /// <returns></returns>
        internal static String GetPrinterPortPropertiesSync(string portName)
        {
            // Throws when nothing is found, whereas the async GetPrinterPortProperties returns an
            // empty string.
            Collection<PSObject> printerCollection = getPrinterPortPropertiesSync(portName);
            if (printerCollection != null && printerCollection.Count > 0)
            {
                return printerCollection[0].ToString();
            }
            throw new Exception("Printer Port Properties Not Found");
        }

        /// <summary>
        /// Get a printer property from Powershell.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        internal static Task<Collection<PSObject>> GetPrinterPropertyAsync(string propertyName)
        {
            return Task.Run<Collection<PSObject>>(() =>
                {
                    try
                    {
                        Collection<PSObject> result;
                        using (RunspacePool runspacePool = RunspaceFactory.CreateRunspacePool())
                        {
                            runspacePool.Open();
                            using (PowerShell powerShell = PowerShell.Create())
                            {
                                powerShell.RunspacePool = runspacePool;
                                // Adding PropertyName narrows Get-PrinterProperty to that one
                                // property of PrintHelper's current printer.
                                powerShell.AddCommand("Get-PrinterProperty")
                                    .AddParameter("PrinterName", PrintHelper.GetInstance().PrinterName)
                                    .AddParameter("PropertyName", propertyName);
                                result = powerShell.Invoke();
                            }
                        }
                        return result;
                    }
                    catch
                    {
                        return null;
                    }
                });
        }

        /// <summary>
        /// Get the property string.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        internal async static Task<String> GetPropertyString(string propertyName)
        {
            Collection<PSObject> printerProperties = await GetPrinterPropertyAsync(propertyName);

            // A null collection from a failed query is replaced by an empty one, so the loop is
            // skipped and an empty string is returned.
            foreach (PSObject printerProperty in printerProperties ?? new Collection<PSObject>())
            {
                // Only a result whose PropertyName equals the requested name is used; its Value is
                // cast to string, so a non-string value would throw InvalidCastException.
                string type = printerProperty.Properties["PropertyName"].Value.ToString();
                if (propertyName == type)
                {
                    return (string)printerProperty.Properties["Value"].Value;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Populates the Property list with values from QPB.
        /// </summary>
        /// <returns></returns>
        internal static PropertyListViewModel PopulatePropertyListViewModel()
        {
            // Builds a fresh view model on each call, adding one property per entry in Keys, in
            // Keys order.
            PropertyListViewModel ret = new PropertyListViewModel();
            foreach (string key in CONSTANTS.Keys)
            {
                Property prop = null;
                // A key is boolean when it ends in "_Flag": for "SecurePrintOnly_Flag" (length
                // 20), LastIndexOf returns 15, which equals 20 minus 5, while keys without the
                // suffix return -1 and fail. AutoAcquisition and DestCustomize are made boolean by
                // name.
                if (((key.LastIndexOf("_Flag") == (key.Length - "_Flag".Length))) ||
                    (key == CONSTANTS.AUTO_RETRIEVAL_SETTINGS_FLAG) ||
                    (key == CONSTANTS.DESTINATION_SETTINGS_PORT_FLAG))
                {
                    prop = new BooleanProperty(key);
                }
                else
                {
                    prop = new Property(key);
                }

                // Both name lists are checked before the value is read, because IsEncrypted
                // decides below whether the stored value gets decrypted.
                foreach (string field in asciiOnlyFields)
                {
                    if (field == prop.PropertyName)
                    {
                        prop.IsUnicodeSupported = false;
                    }
                }

                foreach (string field in encryptedFields)
                {
                    if (field == prop.PropertyName)
                    {
                        prop.IsEncrypted = true;
                    }
                }

                // Set the max length to the max supported encryption passphrase length
                if (prop.PropertyName == CONSTANTS.ENCRYPTION_PASSPHRASE)
                {
                    prop.MaxLength = 20;
                }

                string valueString;
                if (prop is BooleanProperty)
                {
                  // Boolean keys are read as integers and stored as decimal text, so 1 becomes
                  // "1"; all other keys are read as strings.
                  valueString = PrintHelper.GetInstance().GetQueuePropertyBagInt(key).ToString();
                }
                else
              {
                  valueString = PrintHelper.GetInstance().GetQueuePropertyBagString(key);
                }
                // Only the passphrase is marked encrypted above, so it alone passes through
                // DecryptString, and every other value is stored as read.
                prop.Value = prop.IsEncrypted ? EncryptionPInvoke.DecryptString(valueString) : valueString;

                // A Wake-on-LAN MAC address stored as a single space is shown as empty.
                if (prop.PropertyName == CONSTANTS.WAKEONLAN_MACADDRESS && prop.Value == " ")
                {
                    prop.Value = "";
                }

                ret.AddProperty(prop);
            }

            return ret;
        }



        // e.g. input:@{HostName="xxx.xxx.xxx.xxx"; LprQueueName="G49000_K1"; RawPortNumber=9100; SNMPCommunityName="public"},
        //     return: xxx.xxx.xxx.xxx
        public static string GetHostNameFromPortPropertiesString(string sInput)
        {
            // Null or empty input returns an empty string without parsing.
            if (string.IsNullOrEmpty(sInput))
                return string.Empty;

            char[] charsToTrim = { '@', '{', '}' };
            // Only leading and trailing '@', '{' and '}' characters are removed, so braces inside
            // values survive.
            string sProcess = sInput.TrimEnd(charsToTrim).TrimStart(charsToTrim);  //trim {} to HostName="xxx.xxx.xxx.xxx"; LprQueueName="G49000_K1"; RawPortNumber=9100; SNMPCommunityName="public"
                                                                                   
            char[] charsToSplit = { ';' };
            string[] splits = sProcess.Split(charsToSplit); // split input string to HostName="xxx.xxx.xxx.xxx";  LprQueueName="G49000_K1"; RawPortNumber=9100; SNMPCommunityName="public"

            char charsEqualToSplit = '=';
            // A HostName piece without '=' makes ss[1] throw IndexOutOfRangeException; that is
            // swallowed and an empty string is returned, the same result as when no HostName piece
            // exists.
            try
            {
                // find the hostname section
                foreach (string item in splits)
                {
                    string[] ss = item.Split(charsEqualToSplit); // split pairs like HostName="xxx.xxx.xxx.xxx" to names and values

                    // The name is trimmed because pieces after a ';' start with a space; the
                    // returned value is not trimmed and is cut off at any further '='.
                    if (ss[0].Trim() == "HostName")
                    {
                        return ss[1];
                    }
                }
            }
            catch                // Ignore exceptions
            {

            }
            return string.Empty;
        }
    }

    
    
    // ReSharper disable CheckNamespace
}
