using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>
    /// The one door to the print system for the whole program: the print ticket and capabilities of the
    /// printer, the user, queue and driver property bags, and what the driver data says about the printer.
    /// The start makes it from the print system's context (MakePrintHelper); the device-settings editor
    /// makes it again for the printer it edits (QPBEditor_MakePrintHelper).
    /// No field holds a WPF type, so the class loads where WPF does not.
    /// </summary>
    public partial class PrintHelper
    {
        private static PrintHelper _instance;

        private IPrinterExtensionContext _context;
        private XDocument _ticketDocument;
        private XDocument _capabilitiesDocument;
        // User property bag values written by the program and not yet handed to the print system.
        private Dictionary<string, string> _upbCache = new Dictionary<string, string>();
        // Driver data already parsed into objects, by property name.
        private Dictionary<string, object> _driverObjects = new Dictionary<string, object>();
        // Device settings read from the editor's settings file; they come before the queue bag.
        private Dictionary<string, string> _populatedProperties = new Dictionary<string, string>();
        private Custom _customSettingsJSON;
        private Dictionary<string, FeatureJSON> _customPropertiesFeatures;
        private Dictionary<string, Paraminit> _customPropertiesParameters;
        private string _currentModel;
        private SeriesClass _seriesInfo;
        private string _userLanguage;

        /// <summary>The helper the start made; before that a helper with no printer.</summary>
        public static PrintHelper GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PrintHelper(null);
            }
            return _instance;
        }

        /// <summary>Makes the helper for the printer of the print system's context (the printing preferences).</summary>
        public static PrintHelper MakePrintHelper(IPrinterExtensionContext context)
        {
            _instance = new PrintHelper(context);
            _instance.PrinterName = context.Queue.Name;
            _instance.PortAddress = _instance.GetQueuePropertyBagString("PortName");
            _instance.IPAddress = _instance.ParseIPAddress(_instance.PortAddress);
            _instance.ReadQPBEditorInitFile();
            return _instance;
        }

        /// <summary>Makes the helper again for the printer and port the device-settings editor works on.</summary>
        public static void QPBEditor_MakePrintHelper(string printerName, string portName, IPrinterExtensionContext context)
        {
            PrintHelper previous = _instance;
            _instance = new PrintHelper(context);
            _instance.PrinterName = printerName;
            _instance.PortAddress = portName;
            _instance.IPAddress = _instance.ParseIPAddress(portName);
            _instance.IsQPBEditor = true;
            if (previous != null)
            {
                _instance.QpbEditorInitSettings = previous.QpbEditorInitSettings;
                _instance._mainWindow = previous._mainWindow;
            }
        }

        private PrintHelper(IPrinterExtensionContext context)
        {
            _context = context;
            PrinterName = string.Empty;
            PortAddress = string.Empty;
            IPAddress = string.Empty;
        }

        #region Names

        /// <summary>"psk:PageMediaSize" gives "PageMediaSize"; a name without prefix stays as it is.</summary>
        public static string RemovePrefix(string name)
        {
            if (name == null)
                return null;
            int colon = name.IndexOf(':');
            return colon < 0 ? name : name.Substring(colon + 1);
        }

        /// <summary>"ns0000:JobWmFont" gives "WmFont": the prefix and a leading Job, Page or Document go.</summary>
        public static string RemoveJobPageDocument(string name)
        {
            string bare = RemovePrefix(name);
            foreach (string scope in new[] { "Job", "Page", "Document" })
            {
                if (bare.StartsWith(scope, StringComparison.Ordinal))
                    return bare.Substring(scope.Length);
            }
            return bare;
        }

        #endregion

        #region Ticket and capabilities

        public IPrintSchemaTicket Ticket
        {
            get { return _context == null ? null : _context.Ticket; }
        }

        public IPrintSchemaCapabilities Capabilities
        {
            get { return Ticket == null ? null : Ticket.GetCapabilities(); }
        }

        /// <summary>The print ticket as the program changes it; Save writes it back into Ticket.</summary>
        public XDocument TicketDocument
        {
            get
            {
                if (_ticketDocument == null && Ticket != null)
                {
                    using (Stream stream = Ticket.GetReadStream())
                    {
                        _ticketDocument = XDocument.Load(stream);
                    }
                }
                return _ticketDocument;
            }
        }

        public XDocument capabilitiesDocument
        {
            get
            {
                if (_capabilitiesDocument == null && Capabilities != null)
                {
                    using (Stream stream = Capabilities.GetReadStream())
                    {
                        _capabilitiesDocument = XDocument.Load(stream);
                    }
                }
                return _capabilitiesDocument;
            }
        }

        private static XElement FindNamed(XContainer parent, XName elementName, string name)
        {
            if (parent == null)
                return null;
            return parent.Elements(elementName).FirstOrDefault(e => (string)e.Attribute("name") == name);
        }

        private XElement TicketFeature(string featureName, bool create)
        {
            XElement feature = FindNamed(TicketDocument.Root, PrintSchemaNamespaceHelper.PSF_FEATURE, featureName);
            if (feature == null && create)
            {
                feature = new XElement(PrintSchemaNamespaceHelper.PSF_FEATURE, new XAttribute("name", featureName));
                TicketDocument.Root.Add(feature);
            }
            return feature;
        }

        /// <summary>
        /// The driver default: a parameter's default value (the custom table's, else the capabilities'),
        /// a feature's default option (the custom table's, else the first option the capabilities list).
        /// </summary>
        public string GetDefault(string name)
        {
            Paraminit param;
            if (CustomPropertiesParameters.TryGetValue(name, out param))
                return param.@default == null ? null : param.@default.ToString();
            FeatureJSON custom;
            if (CustomPropertiesFeatures.TryGetValue(name, out custom))
                return custom.@default;
            if (capabilitiesDocument == null)
                return null;

            XElement def = FindNamed(capabilitiesDocument.Root, PrintSchemaNamespaceHelper.PSF_PARAMETERDEF, name);
            if (def != null)
            {
                XElement value = FindNamed(def, PrintSchemaNamespaceHelper.PSF_PROPERTY, KW.PRINT_SCHEMA_KEYWORDS.PROP_DEFAULT_VALUE);
                return value == null ? null : value.Element(PrintSchemaNamespaceHelper.PSF_VALUE).Value;
            }
            XElement feature = FindNamed(capabilitiesDocument.Root, PrintSchemaNamespaceHelper.PSF_FEATURE, name);
            if (feature == null)
                return null;
            XElement first = feature.Elements(PrintSchemaNamespaceHelper.PSF_OPTION).FirstOrDefault();
            return first == null ? null : (string)first.Attribute("name");
        }

        /// <summary>The option the ticket selects for the feature; the default when the ticket has none.</summary>
        public string GetSelectedOption(string featureName)
        {
            XElement feature = TicketDocument == null ? null : TicketFeature(featureName, false);
            XElement option = feature == null ? null : feature.Element(PrintSchemaNamespaceHelper.PSF_OPTION);
            if (option != null)
                return (string)option.Attribute("name");

            FeatureJSON custom;
            if (CustomPropertiesFeatures.TryGetValue(featureName, out custom))
            {
                string stored = GetCustomPropertyValue(featureName, "features");
                if (stored != null)
                    return "ns0000:" + stored;
            }
            return GetDefault(featureName);
        }

        /// <summary>Selects the option for the feature in the ticket.</summary>
        public void SetFeatureSelectedOption(string featureName, string optionName)
        {
            XElement feature = TicketFeature(featureName, true);
            feature.Elements(PrintSchemaNamespaceHelper.PSF_OPTION).Remove();
            feature.Add(new XElement(PrintSchemaNamespaceHelper.PSF_OPTION, new XAttribute("name", optionName)));
        }

        /// <summary>Selects the option of a sub-feature that the ticket nests in its parent feature.</summary>
        public void SetSubFeatureSelectedOption(string parentFeatureName, string subFeatureName, string optionName)
        {
            XElement parent = TicketFeature(parentFeatureName, true);
            XElement sub = FindNamed(parent, PrintSchemaNamespaceHelper.PSF_FEATURE, subFeatureName);
            if (sub == null)
            {
                sub = new XElement(PrintSchemaNamespaceHelper.PSF_FEATURE, new XAttribute("name", subFeatureName));
                parent.Add(sub);
            }
            sub.Elements(PrintSchemaNamespaceHelper.PSF_OPTION).Remove();
            sub.Add(new XElement(PrintSchemaNamespaceHelper.PSF_OPTION, new XAttribute("name", optionName)));
        }

        /// <summary>Sets a scored property of the feature's selected option, e.g. psk:PagesPerSheet of N-up.</summary>
        public void SetScoredPropertyInFeature(string featureName, string propertyName, string value)
        {
            XElement feature = TicketFeature(featureName, true);
            XElement option = feature.Element(PrintSchemaNamespaceHelper.PSF_OPTION);
            if (option == null)
            {
                option = new XElement(PrintSchemaNamespaceHelper.PSF_OPTION);
                feature.Add(option);
            }
            XElement scored = FindNamed(option, PrintSchemaNamespaceHelper.PSF_SCOREDPROPERTY, propertyName);
            if (scored == null)
            {
                scored = new XElement(PrintSchemaNamespaceHelper.PSF_SCOREDPROPERTY, new XAttribute("name", propertyName));
                option.Add(scored);
            }
            int number;
            scored.RemoveNodes();
            scored.Add(new XElement(PrintSchemaNamespaceHelper.PSF_VALUE,
                new XAttribute(PrintSchemaNamespaceHelper.XSI_TYPE, int.TryParse(value, out number) ? "xsd:integer" : "xsd:string"), value));
        }

        /// <summary>The ticket's value of the parameter, or null when the ticket does not set it.</summary>
        public string GetParameterInitValueString(string name)
        {
            XElement init = TicketDocument == null ? null : FindNamed(TicketDocument.Root, PrintSchemaNamespaceHelper.PSF_PARAMETERINIT, name);
            XElement value = init == null ? null : init.Element(PrintSchemaNamespaceHelper.PSF_VALUE);
            return value == null ? null : value.Value;
        }

        /// <summary>Sets the parameter in the ticket, typed as xsdType (for example "xsd:string").</summary>
        public void SetParameterInitValue(string name, string value, string xsdType)
        {
            XElement init = FindNamed(TicketDocument.Root, PrintSchemaNamespaceHelper.PSF_PARAMETERINIT, name);
            if (init == null)
            {
                init = new XElement(PrintSchemaNamespaceHelper.PSF_PARAMETERINIT, new XAttribute("name", name));
                TicketDocument.Root.Add(init);
            }
            init.RemoveNodes();
            init.Add(new XElement(PrintSchemaNamespaceHelper.PSF_VALUE, new XAttribute(PrintSchemaNamespaceHelper.XSI_TYPE, xsdType), value));
        }

        public void RemoveParameterInit(string name)
        {
            XElement init = FindNamed(TicketDocument.Root, PrintSchemaNamespaceHelper.PSF_PARAMETERINIT, name);
            if (init != null)
                init.Remove();
        }

        /// <summary>
        /// The value of a parameter as the ticket holds it: among the driver's custom properties (stored
        /// without prefix), else as a parameter of its own, else the default.
        /// </summary>
        public string GetCustomParamInitValue(string name)
        {
            string stored = GetCustomPropertyValue(name, "paraminits");
            if (stored != null)
                return stored;
            string value = GetParameterInitValueString(name);
            return value ?? GetDefault(name);
        }

        /// <summary>
        /// Reads one entry of the custom-properties JSON that Save puts into the ticket under
        /// "ns0000:{scope}VALLANOR{scope}CustomProperties" (whole, or in numbered pieces 000, 001, ...).
        /// </summary>
        private string GetCustomPropertyValue(string name, string group)
        {
            if (TicketDocument == null)
                return null;
            string bare = RemovePrefix(name);
            string scope = bare.StartsWith("Page", StringComparison.Ordinal) ? "Page" : "Job";
            string initName = "ns0000:" + scope + "VALLANOR" + scope + "CustomProperties";
            // From the second save on, the pieces hold the newer value; the whole entry stays behind.
            var pieces = TicketDocument.Root.Elements(PrintSchemaNamespaceHelper.PSF_PARAMETERINIT)
                .Where(x => ((string)x.Attribute("name")).StartsWith(initName, StringComparison.Ordinal) && (string)x.Attribute("name") != initName)
                .OrderBy(x => (string)x.Attribute("name"), StringComparer.Ordinal)
                .Select(x => x.Element(PrintSchemaNamespaceHelper.PSF_VALUE).Value).ToList();
            string json = pieces.Count > 0 ? string.Concat(pieces) : GetParameterInitValueString(initName);
            if (json == null)
                return null;
            JToken value = JObject.Parse(json).SelectToken(group + "." + bare.Substring(scope.Length));
            return value == null ? null : value.ToString();
        }

        /// <summary>The driver's order of the feature's options; empty when it gives none.</summary>
        public List<string> GetOptionOrder(string featureName)
        {
            var orders = GetDriverPropertyBagObject("OptionOrder") as Dictionary<string, List<string>>;
            if (orders == null)
            {
                string json = GetDriverPropertyBagString("OptionOrder");
                orders = string.IsNullOrEmpty(json) ? new Dictionary<string, List<string>>() : JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(json);
                SetDriverPropertyBagObject("OptionOrder", orders);
            }
            List<string> order;
            return orders.TryGetValue(featureName, out order) ? order : new List<string>();
        }

        /// <summary>Width and height in microns of a paper size of the capabilities; 0 when it has none.</summary>
        public void GetPaperSize(string paperSize, out int width, out int height)
        {
            int.TryParse(GetScoredPropertyInFeature("psk:PageMediaSize", paperSize, "psk:MediaSizeWidth"), out width);
            int.TryParse(GetScoredPropertyInFeature("psk:PageMediaSize", paperSize, "psk:MediaSizeHeight"), out height);
        }

        /// <summary>
        /// The value of a scored property of one of the feature's options in the capabilities, e.g.
        /// psk:MediaSizeWidth of a paper size; null when the capabilities lack it.
        /// </summary>
        public string GetScoredPropertyInFeature(string featureName, string optionName, string propertyName)
        {
            XElement feature = capabilitiesDocument == null ? null : FindNamed(capabilitiesDocument.Root, PrintSchemaNamespaceHelper.PSF_FEATURE, featureName);
            if (feature == null || optionName == null)
                return null;
            XElement option = feature.Elements(PrintSchemaNamespaceHelper.PSF_OPTION)
                .FirstOrDefault(o => (string)o.Attribute("name") == optionName || RemovePrefix((string)o.Attribute("name")) == RemovePrefix(optionName));
            XElement scored = option == null ? null : FindNamed(option, PrintSchemaNamespaceHelper.PSF_SCOREDPROPERTY, propertyName);
            return scored == null ? null : scored.Element(PrintSchemaNamespaceHelper.PSF_VALUE).Value;
        }

        /// <summary>
        /// Hands the changed ticket back to the print system's ticket (it is validated and committed from
        /// there) and the user property bag values written since the last save to the user bag.
        /// </summary>
        public void Save()
        {
            if (Ticket != null && _ticketDocument != null)
            {
                using (Stream stream = Ticket.GetWriteStream())
                {
                    _ticketDocument.Save(stream);
                }
            }
            if (_context != null && _context.UserProperties != null)
            {
                foreach (KeyValuePair<string, string> entry in _upbCache)
                {
                    _context.UserProperties.SetString(entry.Key, entry.Value);
                }
            }
            _upbCache.Clear();
        }

        /// <summary>Set while a save writes the ticket; the commit's completion clears it.</summary>
        public bool IsPTWriteOngoing { get; set; }

        /// <summary>Set when the watermark dialog was closed with OK; saving then writes the watermark lists.</summary>
        public bool IsWatermarkOKClicked { get; set; }

        /// <summary>While false, a setting does not open its follow-up dialog by itself (the output method's ID and box dialogs).</summary>
        public bool IsEnableInitializationPopup { get; set; } = true;

        #endregion

        #region Custom properties of the driver

        /// <summary>The driver's own job and page settings ("CustomProperties" of the driver data).</summary>
        public Custom CustomSettingsJSON
        {
            get
            {
                LoadCustomProperties();
                return _customSettingsJSON;
            }
        }

        /// <summary>The driver's own features, by full name ("ns0000:Job..." / "ns0000:Page...").</summary>
        public Dictionary<string, FeatureJSON> CustomPropertiesFeatures
        {
            get
            {
                LoadCustomProperties();
                return _customPropertiesFeatures;
            }
        }

        /// <summary>The driver's own parameters, by full name.</summary>
        public Dictionary<string, Paraminit> CustomPropertiesParameters
        {
            get
            {
                LoadCustomProperties();
                return _customPropertiesParameters;
            }
        }

        private void LoadCustomProperties()
        {
            if (_customPropertiesFeatures != null)
                return;
            _customPropertiesFeatures = new Dictionary<string, FeatureJSON>();
            _customPropertiesParameters = new Dictionary<string, Paraminit>();
            string json = GetDriverPropertyBagString("CustomProperties");
            if (string.IsNullOrEmpty(json))
                return;
            RootObject root = JsonConvert.DeserializeObject<RootObject>(json);
            _customSettingsJSON = root.custom;
            if (root.custom == null)
                return;
            AddCustomGroup("Job", root.custom.Job);
            AddCustomGroup("Page", root.custom.Page);
        }

        private void AddCustomGroup(string scope, SettingsGroup group)
        {
            if (group == null)
                return;
            foreach (FeatureJSON feature in group.features ?? new List<FeatureJSON>())
                _customPropertiesFeatures["ns0000:" + scope + feature.name] = feature;
            foreach (Paraminit param in group.paraminits ?? new List<Paraminit>())
                _customPropertiesParameters["ns0000:" + scope + param.name] = param;
        }

        #endregion

        #region Property bags

        private static string ReadString(IPrinterPropertyBag bag, string key)
        {
            if (bag == null)
                return string.Empty;
            try
            {
                return bag.GetString(key) ?? string.Empty;
            }
            catch (Exception)
            {
                // The bag has no such property.
                return string.Empty;
            }
        }

        private IPrinterPropertyBag QueueBag
        {
            get { return _context == null || _context.Queue == null ? null : _context.Queue.GetProperties(); }
        }

        private IPrinterPropertyBag UserBag
        {
            get { return _context == null ? null : _context.UserProperties; }
        }

        private IPrinterPropertyBag DriverBag
        {
            get { return _context == null ? null : _context.DriverProperties; }
        }

        public IPrinterQueue GetQueue()
        {
            return _context == null ? null : _context.Queue;
        }

        public string GetUserPropertyBagString(string key)
        {
            return GetUserPropertyBagString(key, false, false);
        }

        /// <summary>
        /// A value of the user bag: the one written since the last save unless IsReadFromDriver asks for
        /// what the print system holds. Favorites are kept compressed.
        /// </summary>
        public string GetUserPropertyBagString(string key, bool IsForFavoriteSettings, bool IsReadFromDriver)
        {
            string value;
            if (IsReadFromDriver || !_upbCache.TryGetValue(key, out value))
                value = ReadString(UserBag, key);
            if (IsForFavoriteSettings && !string.IsNullOrEmpty(value))
                value = StringCompressor.UnZip(value);
            return value;
        }

        public void SetUserPropertyBagString(string key, string value)
        {
            SetUserPropertyBagString(key, value, false, false);
        }

        /// <summary>
        /// Writes a user bag value; it reaches the print system at Save, or at once with IsSendToDriver.
        /// Favorites are kept compressed.
        /// </summary>
        public void SetUserPropertyBagString(string key, string value, bool IsForFavoriteSettings, bool IsSendToDriver)
        {
            if (IsForFavoriteSettings && !string.IsNullOrEmpty(value))
                value = StringCompressor.Zip(value);
            _upbCache[key] = value;
            if (IsSendToDriver && UserBag != null)
                UserBag.SetString(key, value);
        }

        /// <summary>A list kept in the user bag as JSON; null when the bag has none (never saved).</summary>
        public List<string> GetUserPropertyBagList(string key, bool IsForFavoriteSettings, bool IsReadFromDriver)
        {
            string json = GetUserPropertyBagString(key, IsForFavoriteSettings, IsReadFromDriver);
            if (string.IsNullOrEmpty(json))
                return null;
            return JsonConvert.DeserializeObject<List<string>>(json) ?? new List<string>();
        }

        public void SetUserPropertyBagList(string key, IEnumerable<string> values, bool IsForFavoriteSettings, bool IsSendToDriver)
        {
            SetUserPropertyBagString(key, JsonConvert.SerializeObject(values == null ? new List<string>() : values.ToList()), IsForFavoriteSettings, IsSendToDriver);
        }

        public void SetUserPropertyBagInt(string key, int value)
        {
            SetUserPropertyBagString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>A user bag value kept by the program for this session (and handed over at Save).</summary>
        public string GetUPBStringInCache(string key)
        {
            return GetUserPropertyBagString(key, false, false);
        }

        public void SetUPBStringInCache(string key, string value)
        {
            _upbCache[key] = value;
        }

        public string GetQueuePropertyBagString(string key)
        {
            string value;
            if (_populatedProperties.TryGetValue(key, out value))
                return value ?? string.Empty;
            return ReadString(QueueBag, key);
        }

        public void SetQueuePropertyBagString(string key, string value)
        {
            _populatedProperties.Remove(key);
            if (QueueBag != null)
                QueueBag.SetString(key, value);
        }

        /// <summary>0 when the queue bag has no such number.</summary>
        public int GetQueuePropertyBagInt(string key)
        {
            string populated;
            int number;
            if (_populatedProperties.TryGetValue(key, out populated))
                return int.TryParse(populated, out number) ? number : 0;
            if (QueueBag == null)
                return 0;
            try
            {
                return QueueBag.GetInt32(key);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public void SetQueuePropertyBagInt(string key, int value)
        {
            _populatedProperties.Remove(key);
            if (QueueBag != null)
                QueueBag.SetInt32(key, value);
        }

        public string GetDriverPropertyBagString(string key)
        {
            return ReadString(DriverBag, key);
        }

        /// <summary>A driver property the driver keeps as a stream, read as text; empty when there is none.</summary>
        public string GetDriverPropertyBagStream(string key)
        {
            if (DriverBag == null)
                return string.Empty;
            try
            {
                using (var reader = new StreamReader(DriverBag.GetReadStream(key), Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>Driver data a caller has parsed and kept for this session; null before it did.</summary>
        public object GetDriverPropertyBagObject(string key)
        {
            object value;
            return _driverObjects.TryGetValue(key, out value) ? value : null;
        }

        public void SetDriverPropertyBagObject(string key, object value)
        {
            _driverObjects[key] = value;
        }

        /// <summary>A value of the driver data (as GetDriverPropertyBagString).</summary>
        public string GetPropertyBagString(string key)
        {
            return GetDriverPropertyBagString(key);
        }

        /// <summary>Driver data of the form {"name": ["value", ...]}; empty for no data.</summary>
        public Dictionary<string, List<string>> DeserializeDictionary_StringList_String(string json)
        {
            if (string.IsNullOrEmpty(json))
                return new Dictionary<string, List<string>>();
            return JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(json);
        }

        /// <summary>
        /// Fills the enhanced server's login controls with the values the user saved: a JSON object of
        /// control id and value in the user bag.
        /// </summary>
        public void SetEnhancedServerSettingControlValuesFromPropertyBag(EnhancedServerControlList controls)
        {
            string json = GetUserPropertyBagString(KW.ENHANCED_AUTHENTICATION.SETTING_KEY);
            if (string.IsNullOrEmpty(json))
                return;
            Dictionary<string, string> values = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            foreach (EnhancedServerControl control in controls)
            {
                string value;
                if (control.Id == null || !values.TryGetValue(control.Id, out value))
                    continue;
                EnhancedServerStaticSelectionControl selection = control as EnhancedServerStaticSelectionControl;
                if (selection != null)
                {
                    selection.Value = selection.SelectionList.FirstOrDefault(item => item.Id == value) ?? selection.Value;
                    continue;
                }
                System.Reflection.PropertyInfo valueProperty = control.GetType().GetProperty("Value", typeof(string));
                if (valueProperty != null && valueProperty.CanWrite)
                    valueProperty.SetValue(control, value);
            }
        }

        /// <summary>The driver's preset favorites, {"DefaultFS0": favorite, ...}; empty for no data.</summary>
        public Dictionary<string, Model.JSON.JSONFavSetting> DeserializeJSONFavSetting(string json)
        {
            if (string.IsNullOrEmpty(json))
                return new Dictionary<string, Model.JSON.JSONFavSetting>();
            return JsonConvert.DeserializeObject<Dictionary<string, Model.JSON.JSONFavSetting>>(json);
        }

        /// <summary>Device settings read from the editor's settings file; queue bag reads see them first.</summary>
        public void PopulateProperties(Dictionary<string, string> properties)
        {
            _populatedProperties = new Dictionary<string, string>(properties);
        }

        /// <summary>
        /// A value converted for the ticket: encrypted (as hex) when the setting is encrypted, else hex
        /// text for strings, else unchanged.
        /// </summary>
        public string ConvertString(string value, bool IsEncrypted, bool isString)
        {
            if (IsEncrypted)
                return EncryptionPInvoke.EncryptString(value);
            if (isString)
                return StringEncodingUtils.ConvertStringToHexString(value);
            return value;
        }

        #endregion

        #region Printer, driver and device

        public string PrinterName { get; private set; }

        /// <summary>The printer's port (the queue's PortName, or what the editor was made with).</summary>
        public string PortAddress { get; private set; }

        /// <summary>The device's address, taken from the port unless the editor sets another.</summary>
        public string IPAddress { get; set; }

        /// <summary>
        /// The host part of a port: "IP_10.0.0.5" and "10.0.0.5:9100" give "10.0.0.5", "http://host:80/x"
        /// gives "host".
        /// </summary>
        public string ParseIPAddress(string port)
        {
            if (string.IsNullOrEmpty(port))
                return string.Empty;
            string address = port.Trim();
            if (address.StartsWith("IP_", StringComparison.OrdinalIgnoreCase))
                address = address.Substring(3);
            Uri uri;
            if (address.Contains("://") && Uri.TryCreate(address, UriKind.Absolute, out uri))
                return uri.Host;
            // An IPv4 address or host name with a port number; IPv6 addresses hold several colons.
            if (address.Count(c => c == ':') == 1)
                address = address.Substring(0, address.IndexOf(':'));
            return address;
        }

        /// <summary>Whether the device answers at the port's address: set by SetIsPortIPValid.</summary>
        public bool IsPortIPValid { get; private set; }

        /// <summary>The port names a device address, so the device can be asked (SNMP, OpenAPI).</summary>
        public bool IsValidBidiPort()
        {
            return !string.IsNullOrEmpty(IPAddress);
        }

        /// <summary>Checks that the port's address is an IP address or a host name that resolves.</summary>
        public async Task SetIsPortIPValid()
        {
            System.Net.IPAddress address;
            if (!IsValidBidiPort())
                IsPortIPValid = false;
            else if (System.Net.IPAddress.TryParse(IPAddress, out address))
                IsPortIPValid = true;
            else
            {
                try
                {
                    IsPortIPValid = (await System.Net.Dns.GetHostAddressesAsync(IPAddress)).Length > 0;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    IsPortIPValid = false;
                }
            }
        }

        public Task<string> QueryDriverProperty_async(string printerName, string propertyName)
        {
            return Task.Run(() =>
            {
                IPrinterQueue queue = GetQueue();
                if (queue == null || queue.Name != printerName)
                    return string.Empty;
                return ReadString(queue.GetProperties(), propertyName);
            });
        }

        public bool IsPrinterShared
        {
            get
            {
                if (QueueBag == null)
                    return false;
                try
                {
                    return QueueBag.GetBool("Shared");
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>The model the queue is set to ("Config_Model"), or the one the editor chose.</summary>
        public string CurrentModel
        {
            get { return _currentModel ?? GetQueuePropertyBagString("Config_Model"); }
        }

        /// <summary>The driver's entry ("SeriesList") for the current model; null for a model it does not list.</summary>
        public SeriesClass SeriesInfo
        {
            get
            {
                if (_seriesInfo == null || _seriesInfo.Name != CurrentModel)
                {
                    string json = GetDriverPropertyBagString("SeriesList");
                    List<SeriesClass> series = string.IsNullOrEmpty(json) ? new List<SeriesClass>() : JsonConvert.DeserializeObject<List<SeriesClass>>(json);
                    _seriesInfo = series.FirstOrDefault(s => s.Name == CurrentModel);
                }
                return _seriesInfo;
            }
        }

        public string CurrentSeries
        {
            get { return SeriesInfo == null ? string.Empty : SeriesInfo.SeriesName; }
        }

        public PrinterType CurrentPrinterType
        {
            get { return SeriesInfo == null ? PrinterType.Color : SeriesInfo.PrinterType; }
        }

        /// <summary>The model the device-settings editor chose (or detected) for the queue.</summary>
        public void QPBEditor_SetModel(string model, string series, string oapiVersion)
        {
            _currentModel = model;
            SeriesClass known = SeriesInfo;
            _seriesInfo = known ?? new SeriesClass { Name = model, SeriesName = series };
            _seriesInfo.SeriesName = series;
        }

        /// <summary>The printer description language the driver speaks ("PDL" of the driver data).</summary>
        public bool IsPS
        {
            get { return GetDriverPropertyBagString("PDL") == "PS"; }
        }

        public bool IsPCL
        {
            get { return GetDriverPropertyBagString("PDL") == "PCL"; }
        }

        public bool IsXPS
        {
            get { return GetDriverPropertyBagString("PDL") == "XPS"; }
        }

        public DriverType GetDriverType()
        {
            int type;
            return int.TryParse(GetDriverPropertyBagString("DriverType"), out type) ? (DriverType)type : DriverType.NON_INBOX;
        }

        /// <summary>True when value has every bit of mask set.</summary>
        public bool isBitSet(UInt32 value, UInt32 mask)
        {
            return (value & mask) == mask;
        }

        public bool IsKMorMicrosoftInboxDriver()
        {
            return GetDriverType() > 0;
        }

        /// <summary>A value of the driver data, e.g. "DriverName" or "DriverVersion".</summary>
        public string GetDriverInfo(string name)
        {
            return GetDriverPropertyBagString(name);
        }

        /// <summary>The driver's module ("DriverModule" of the driver data, else this library) without path or extension.</summary>
        public string GetModuleFileName()
        {
            string module = GetDriverPropertyBagString("DriverModule");
            if (string.IsNullOrEmpty(module))
                module = typeof(PrintHelper).Assembly.Location;
            return Path.GetFileNameWithoutExtension(module);
        }

        /// <summary>The name of a module that goes with the driver's: "VALLANOR" with suffix "L" gives "VALLANORL"; extension is dropped where the name carries it.</summary>
        public string GetModuleFilenameEx(string suffix, string extension)
        {
            string module = GetModuleFileName();
            if (!string.IsNullOrEmpty(extension) && module.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                module = module.Substring(0, module.Length - extension.Length);
            return module + suffix;
        }

        /// <summary>A device setting of the queue (its "Config_..." entries).</summary>
        public string GetDeviceSettingValue(string name)
        {
            return GetQueuePropertyBagString(name);
        }

        /// <summary>How the device authenticates users, from the queue's device settings.</summary>
        public PrinterConfiguration getPrinterConfiguration()
        {
            UserAuthenticationMode mode;
            if (!Enum.TryParse(GetDeviceSettingValue("Config_UserAuthentication"), out mode))
                mode = UserAuthenticationMode.Disable;
            bool accountTrack = GetDeviceSettingValue("Config_AccountTrack") == "Enable";
            bool publicUser = GetDeviceSettingValue("Config_PublicUser") == "Enable";
            return new PrinterConfiguration(mode, publicUser, accountTrack);
        }

        /// <summary>What the device-settings editor may change for the current series ("QPBEditorCustomizeSettings").</summary>
        public QPBEditorCustomizeSettings GetCustomizeSettings()
        {
            string json = GetDriverPropertyBagString("QPBEditorCustomizeSettings");
            QPBEditorCustomizeSettings settings = null;
            if (!string.IsNullOrEmpty(json))
            {
                var bySeries = JsonConvert.DeserializeObject<Dictionary<string, QPBEditorCustomizeSettings>>(json);
                bySeries.TryGetValue(CurrentSeries, out settings);
            }
            return settings ?? new QPBEditorCustomizeSettings();
        }

        #endregion
    }
}
