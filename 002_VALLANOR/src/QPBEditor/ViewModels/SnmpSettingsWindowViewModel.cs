/*
 * Backs the SNMP settings dialog. It takes a parent property whose Value holds the SNMP
 * configuration as a JSON object of string keys and string values, turns it into a set of bound
 * printer settings, and writes the edited set back as JSON on Save. The constructor parses the
 * JSON into a dictionary, builds every setting with defaults and the options the SNMP type allows,
 * and overlays the stored values. It then runs the version and security-level handlers so that
 * visibility and enabled states match. Save validates the port, then either the community name or
 * the v3 fields depending on the chosen version, and only when that passes does it update the
 * dictionary, serialize it into the parent and close.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using QPBEditor.Utility;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace QPBEditor.ViewModels
{
    /// <summary>
    /// View model for the SNMP settings window. The parsed dictionary, the eleven settings and the
    /// v3 visibility flag all live on one instance, and Save is the only place that writes the
    /// parent property.
    /// </summary>
    [Obfuscation(Exclude = true)]
    class SnmpSettingsWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// Identifier handed to the base WindowViewModel constructor for this window.
        /// </summary>
        public const string WINDOW_ID = "QPB_SNMP_SETTINGS_WINDOW";

        /// <summary>
        /// Value is read once in the constructor as JSON, and is replaced with the reserialized
        /// dictionary only when Save succeeds.
        /// </summary>
        private Utility.Property _ParentSnmpSettings;

        //SNMP version : 0/1/2/3
        private string _SnmpType;

        // key:value
        private Dictionary<string, string> _SNMPSettings = new Dictionary<string, string>();

        /// <summary>
        /// Backing field for ShowSnmpV3Settings; it changes only through the setter, so bindings
        /// always get a change notification.
        /// </summary>
        private bool _ShowSnmpV3Settings;

        /// <summary>
        /// UDP port setting
        /// </summary>
        public PrinterSetting UdpPortSetting { get; private set; }

        /// <summary>
        /// SNMP version
        /// </summary>
        public PrinterSetting SnmpVersion { get; private set; }

        /// <summary>
        /// Read Community Name
        /// </summary>
        public PrinterSetting ReadCommunityName { get; private set; }

        /// <summary>
        /// Discovery User-Name
        /// </summary>
        public PrinterSetting DiscoveryUserName { get; private set; }

        /// <summary>
        /// Read User-Name
        /// </summary>
        public PrinterSetting ReadUserName { get; private set; }
        
        /// <summary>
        /// Context Name
        /// </summary>
        public PrinterSetting ContextName { get; private set; }
        
        /// <summary>
        /// Security Level
        /// </summary>
        public PrinterSetting SecurityLevel { get; private set; }

        /// <summary>
        /// Authentication Method
        /// </summary>
        public PrinterSetting AuthenticationMethod { get; private set; }

        /// <summary>
        /// Authentication Password
        /// </summary>
        public PrinterSetting AuthPassword { get; private set; }

        /// <summary>
        /// Encryption Algorithm
        /// </summary>
        public PrinterSetting EncryptionAlgorithm { get; private set; }

        /// <summary>
        /// Priv Password
        /// </summary>
        public PrinterSetting PrivPassword { get; private set; }

        /// <summary>
        /// snmpType selects which options are offered. Values other than "Type2" and "Type3" get
        /// only the v1/v2 version choice and the MD5 and SHA1 authentication methods.
        /// </summary>
        public SnmpSettingsWindowViewModel(Utility.Property parent, string snmpType)
            : base(WINDOW_ID)
        {
            _ParentSnmpSettings = parent;
            _SnmpType = snmpType;

            // The value is trimmed first, so whitespace-only content counts as empty and leaves
            // _SNMPSettings as the empty dictionary it was created with.
            string value = parent.Value.Trim();
            if (!value.Equals(string.Empty))
            {
                // Parsing must come before initializeSnmpSettings, because applyQPBValues at the
                // end of that method overlays whatever is left in _SNMPSettings onto the freshly
                // built defaults.
                ParseSnmpSettings(value);
            }

            // The two handler calls below read SnmpVersion and SecurityLevel, so they can only run
            // after this call has created those settings. Passing an empty name works because
            // neither handler uses its argument.
            initializeSnmpSettings();

            //Trigger SettingChange Event to apply default settings
            SnmpVersion_SettingChanged("");
            // Sets the enabled state of the four authentication and privacy fields from the
            // security level, which may have just been loaded from stored values.
            SecurityLevel_SettingChanged("");
        }

        /// <summary>
        /// Create a SNMP setting list based on the SNMP type:
        /// Type1 - V1/V2
        /// Type2 - V1/V2/V3
        /// Type3 - V1/V2/V3 with additional authentication
        /// for authentication modes
        /// </summary>
        private void initializeSnmpSettings()
        {
            // Each setting's name string, such as "PortSetting" or "Version", is also its key in
            // _SNMPSettings. The switch in applyQPBValues and the assignments in Save both match
            // on it, so renaming one means changing all three places.
            CustomValueSetting udpPortSetting = new CustomValueSetting("PortSetting");
            udpPortSetting.DisplayName = UdpPortSettingLabel;
            // The port is validated numerically by validateIntSetting against 1 to 65535, not by
            // validateStringSettingLength. Five characters is the length of the largest port,
            // 65535.
            udpPortSetting.MinLength = 1;
            udpPortSetting.MaxLength = 5;
            udpPortSetting.Value = "161";
            udpPortSetting.Regex = "[\\x30-\\x39]";
            UdpPortSetting = udpPortSetting;

            // One shared pattern from PrintHelper governs every text field below. applyQPBValues
            // also uses each field's Regex to clean stored values through CorrectRegexText.
            string regexText = PrintHelper.GetInstance().SNMPRegex;

            //Default SNMP version option - v1/v2
            Feature versionSetting = new Feature("Version");
            versionSetting.DisplayName = SnmpVersionLabel;
            // Option value "0" is what SnmpVersion_SettingChanged and validateFields treat as the
            // v1/v2 choice.
            versionSetting.AddOption(new Option("0", SnmpVersionLabel_v1v2, null));

            //Add snmp v3 selection
            if (_SnmpType == "Type2" ||
                _SnmpType == "Type3")
            {
                // Option value "1" is the value that SnmpVersion_SettingChanged treats as v3.
                versionSetting.AddOption(new Option("1", SnmpVersionLabel_v3, null));
            }

            // The default stays v1/v2 unless applyQPBValues later applies a stored "Version"
            // value.
            versionSetting.SetCurrentOption("0");
            // Keeps ShowSnmpV3Settings in step with the selected version whenever the user changes
            // it.
            versionSetting.SettingChanged += SnmpVersion_SettingChanged;
            SnmpVersion = versionSetting;

            //Show Community Name Setting in V1MODE
            CustomValueSetting readCommunityName = new CustomValueSetting("CommunityName");
            readCommunityName.DisplayName = ReadCommunityNameLabel;
            readCommunityName.MinLength = 1;
            readCommunityName.MaxLength = 15;
            // This default is kept unless the stored JSON carries a "CommunityName" key.
            readCommunityName.Value = "public";
            readCommunityName.Regex = regexText;
            ReadCommunityName = readCommunityName;

            CustomValueSetting discoveryUserName = new CustomValueSetting("DiscoveryName");
            discoveryUserName.DisplayName = DiscoveryUserNameLabel;
            discoveryUserName.MinLength = 1;
            discoveryUserName.MaxLength = 32;
            discoveryUserName.Value = "public";
            discoveryUserName.Regex = regexText;
            DiscoveryUserName = discoveryUserName;

            //Show V3Mode UI
            CustomValueSetting readUserName = new CustomValueSetting("UserName");
            readUserName.DisplayName = ReadUserNameLabel;
            // Minimum 1, so the V3 validation length check rejects an empty user name.
            readUserName.MinLength = 1;
            readUserName.MaxLength = 32;
            readUserName.Value = "initial";
            readUserName.Regex = regexText;
            ReadUserName = readUserName;

            CustomValueSetting contextName = new CustomValueSetting("ContextName");
            contextName.DisplayName = ContextNameLabel;
            // A minimum of 0 lets an empty context name pass the length check in
            // validateSNMPV1V3Settings, even though it is in the list of names that must not be
            // empty.
            contextName.MinLength = 0;
            contextName.MaxLength = 63;
            contextName.Value = "";
            contextName.Regex = regexText;
            ContextName = contextName;

            //V3 Authentication and Encryption options
            Feature securityLevel = new Feature("SecLevel");
            securityLevel.DisplayName = SecurityLevelLabel;
            // The option values "0", "1" and "2" are exactly the cases switched on in
            // SecurityLevel_SettingChanged.
            securityLevel.AddOption(new Option("0", SecurityLevelLabel_NoAuthNoPriv, null));
            securityLevel.AddOption(new Option("1", SecurityLevelLabel_Auth, null));
            securityLevel.AddOption(new Option("2", SecurityLevelLabel_AuthPriv, null));
            securityLevel.SetCurrentOption("0");
            securityLevel.SettingChanged += SecurityLevel_SettingChanged;
            SecurityLevel = securityLevel;

            Feature authenticationMethod = new Feature("AuthMethod");
            authenticationMethod.DisplayName = AuthenticationMethodLabel;
            authenticationMethod.AddOption(new Option("0", AuthenticationMethodLabel_md5, null));
            authenticationMethod.AddOption(new Option("1", AuthenticationMethodLabel_sha1, null));
            // Only Type3 offers the SHA-2 family, as option values "2" through "5"; other types
            // stop at "0" and "1".
            if (_SnmpType == "Type3")
            {
                authenticationMethod.AddOption(new Option("2", AuthenticationMethodLabel_sha224, null));
                authenticationMethod.AddOption(new Option("3", AuthenticationMethodLabel_sha256, null));
                authenticationMethod.AddOption(new Option("4", AuthenticationMethodLabel_sha384, null));
                authenticationMethod.AddOption(new Option("5", AuthenticationMethodLabel_sha512, null));
            }
            authenticationMethod.SetCurrentOption("0");
            AuthenticationMethod = authenticationMethod;

            CustomValueSetting authPassword = new CustomValueSetting("AuthPass");
            authPassword.DisplayName = AuthPasswordLabel;
            // The 8 to 32 character limit is checked only while this field is enabled. At security
            // level "0" an empty password is saved without an error.
            authPassword.MinLength = 8;
            authPassword.MaxLength = 32;
            authPassword.Value = "";
            authPassword.Regex = regexText;
            AuthPassword = authPassword;

            Feature encryptionAlgorithm = new Feature("EncAlgorithm");
            encryptionAlgorithm.DisplayName = EncryptionAlgorithmLabel;
            encryptionAlgorithm.AddOption(new Option("0", EncryptionAlgorithmLabel_des, null));
            encryptionAlgorithm.AddOption(new Option("1", EncryptionAlgorithmLabel_aes128, null));
            encryptionAlgorithm.SetCurrentOption("0");
            EncryptionAlgorithm = encryptionAlgorithm;

            CustomValueSetting privPassword = new CustomValueSetting("CryptPass");
            privPassword.DisplayName = PrivPasswordLabel;
            privPassword.MinLength = 8;
            privPassword.MaxLength = 32;
            privPassword.Value = "";
            privPassword.Regex = regexText;
            PrivPassword = privPassword;

            // Stored values are applied last so that they replace the defaults set above.
            applyQPBValues();
        }

        private void applyQPBValues()
        {
            // The loop runs over the parsed dictionary rather than over the settings. Keys with no
            // matching case are skipped here, yet they stay in _SNMPSettings and are written back
            // unchanged by Save.
            foreach (KeyValuePair<string, string> setting in _SNMPSettings)
            {
                switch (setting.Key)
                {
                    case "PortSetting":
                        {
                            (UdpPortSetting as CustomValueSetting).SetCurrentValue(setting.Value);
                            break;
                        }
                    case "Version":
                        {
                            (SnmpVersion as Feature).SetCurrentOption(setting.Value);
                            break;
                        }
                    case "CommunityName":
                        {
                            CustomValueSetting readCommunityName = ReadCommunityName as CustomValueSetting;
                            // Text values pass through CorrectRegexText with the field's own
                            // pattern before being set. The port and the three option features
                            // take the stored string as is.
                            readCommunityName.SetCurrentValue(PrintHelper.GetInstance().CorrectRegexText(setting.Value, readCommunityName.Regex));
                            break;
                        }
                    case "DiscoveryName":
                        {
                            
                            CustomValueSetting discoveryUserName = DiscoveryUserName as CustomValueSetting;
                            discoveryUserName.SetCurrentValue(PrintHelper.GetInstance().CorrectRegexText(setting.Value, discoveryUserName.Regex));
                            break;
                        }
                    case "UserName":
                        {
                            CustomValueSetting readUserName = ReadUserName as CustomValueSetting;
                            readUserName.SetCurrentValue(PrintHelper.GetInstance().CorrectRegexText(setting.Value, readUserName.Regex));
                            break;
                        }
                    case "ContextName":
                        {
                            CustomValueSetting contextName = ContextName as CustomValueSetting;
                            contextName.SetCurrentValue(PrintHelper.GetInstance().CorrectRegexText(setting.Value, contextName.Regex));
                            break;
                        }
                    case "SecLevel":
                        {
                            (SecurityLevel as Feature).SetCurrentOption(setting.Value);
                            break;
                        }
                    case "AuthMethod":
                        {
                            (AuthenticationMethod as Feature).SetCurrentOption(setting.Value);
                            break;
                        }
                    case "AuthPass":
                        {
                            CustomValueSetting authPassword = AuthPassword as CustomValueSetting;
                            authPassword.SetCurrentValue(PrintHelper.GetInstance().CorrectRegexText(setting.Value, authPassword.Regex));
                            break;
                        }
                    case "EncAlgorithm":
                        {
                            (EncryptionAlgorithm as Feature).SetCurrentOption(setting.Value);
                            break;
                        }
                    case "CryptPass":
                        {
                            CustomValueSetting privPassword = PrivPassword as CustomValueSetting;
                            privPassword.SetCurrentValue(PrintHelper.GetInstance().CorrectRegexText(setting.Value, privPassword.Regex));
                            break;
                        }
                }
            }
        }

        private void SnmpVersion_SettingChanged(string settingName)
        {

            // Only option value "1" shows the v3 fields; any other value, including the default
            // "0", hides them.
            if ((SnmpVersion.GetCurrentValue() as string) == "1")//v3
            {
                ShowSnmpV3Settings = true;
            }
            else//v1
            {
                ShowSnmpV3Settings = false;
            }
        }

        private void SecurityLevel_SettingChanged(string settingName)
        {
            // Each level enables a superset of the previous one. "1" adds the authentication
            // method and password, and "2" also adds the encryption algorithm and its password.
            // Any other value leaves the enabled states as they were.
            switch (SecurityLevel.GetCurrentValue() as string) //"0"-NoAuthNoPriv; "1"-Auth; "2"-Auth+Priv
            {
                case "0": //NoAuthNoPriv
                    // The enabled flags matter beyond the UI, because validateSNMPV1V3Settings
                    // checks a password's length only when its setting is enabled.
                    AuthenticationMethod.IsEnabled = false;
                    AuthPassword.IsEnabled = false;
                    EncryptionAlgorithm.IsEnabled = false;
                    PrivPassword.IsEnabled = false;
                    break;
                case "1": //Auth
                    AuthenticationMethod.IsEnabled = true;
                    AuthPassword.IsEnabled = true;
                    EncryptionAlgorithm.IsEnabled = false;
                    PrivPassword.IsEnabled = false;
                    break;
                case "2": //Auth + Priv
                    AuthenticationMethod.IsEnabled = true;
                    AuthPassword.IsEnabled = true;
                    EncryptionAlgorithm.IsEnabled = true;
                    PrivPassword.IsEnabled = true;
                    break;
                default:
                    break;
            }
        }

        private void ParseSnmpSettings(string input)
        {
            try
            {
                // Expects a flat JSON object such as {"PortSetting":"161","Version":"0"}. On any
                // exception, for example from malformed text, the dictionary falls back to empty
                // so all defaults are kept.
                _SNMPSettings = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(input);
            }
            catch
            {
                _SNMPSettings = new Dictionary<string, string>();
            }
        }

        private string ReassembleCommunityName()
        {
            // Serializes the whole dictionary, including keys loaded from the parent that this
            // window never edits.
            return Newtonsoft.Json.JsonConvert.SerializeObject(_SNMPSettings);
        }

        private void displayWarningMessage(string messagekey, string titlekey)
        {
            string message = getLocalizationString(messagekey);
            string title = getLocalizationString(titlekey);
            // Both keys are resolved through the localization service before the warning is shown.
            ServiceLocator.Default.GetService<VALLANOR.V4DriverCommonLib.Model.Schema.IMessageHandler>().ShowWarningMessage(message, title);
        }

        private void displayNoInputMessage(List<PrinterSetting> settingList)
        {
            // An empty list shows nothing, so callers can pass their list of failing fields
            // without checking it first.
            if(settingList.Count==0)
            {
                return;
            }

            string fields = "";
            foreach(PrinterSetting setting in settingList)
            {
                // Builds one display name per line. With two fields the text is "A\r\nB\r\n", and
                // the trim below removes the last separator to give "A\r\nB".
                fields += setting.DisplayName + "\r\n";
            }
            fields = fields.TrimEnd(new char[] { '\r', '\n' });
            ServiceLocator.Default.GetService<VALLANOR.V4DriverCommonLib.Model.Schema.IMessageHandler>().ShowInputErrorNoInputMessage(fields);
        }

        private string getLocalizationString(string key)
        {
            return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(key);
        }

        private bool validateIntSetting(PrinterSetting setting, int minValue, int maxValue)
        {
            int value;
            // The current value is read as a string, so a non-string or non-numeric value fails
            // here. int.TryParse accepts surrounding whitespace and a sign, so " 0161" parses to
            // 161.
            if (!int.TryParse(setting.GetCurrentValue() as string, out value))
            {
                return false;
            }
            if (value < minValue || value > maxValue)
            {
                return false;
            }
            // Writes back the canonical form, so "0161" is stored as "161". This runs only when
            // the value is in range, and Save later reads this normalized text.
            setting.SetCurrentValue(value.ToString());
            return true;

        }

        private bool validateStringSettingLength(PrinterSetting setting)
        {
            string text = setting.GetCurrentValue() as string;
            // Assumes a CustomValueSetting, and every caller in this class passes one. Length
            // counts UTF-16 code units, so a 7-character AuthPassword fails the minimum of 8 and a
            // 33-character one fails the maximum of 32.
            CustomValueSetting s = setting as CustomValueSetting;
            int minLength = s.MinLength;
            int maxLength = s.MaxLength;
            int textLength = text.Length;
            if (textLength < minLength || textLength > maxLength)
            {
                return false;
            }
            return true;

        }

        private bool validateFields()
        {
            // The port check runs first for both versions, so a bad port stops validation before
            // any name or password is examined.
            int minUdpPort = 1;
            int maxUdpPort = 65535;

            //UdpPortSetting
            if (!validateIntSetting(UdpPortSetting, minUdpPort, maxUdpPort))
            {
                displayWarningMessage("SNMP_WARNING_INVALID_UDP_MESSAGE", "SNMP_WARNING_INVALID_UDP_TITLE");
                return false;
            }

            // Only "0" takes the v1/v2 path; every other version value is validated as v3.
            if ((SnmpVersion.GetCurrentValue() as string) == "0")//v1/v2
            {
                return validateSNMPV1V2Settings();
            }
            else//v3
            {
                return validateSNMPV1V3Settings();
            }
            
        }

        private bool validateSNMPV1V2Settings()
        {
            // In v1/v2 mode only the community name is checked, against 1 to 15 characters. The v3
            // fields are ignored here even if they hold invalid text.
            if (!validateStringSettingLength(ReadCommunityName))
            {
                displayNoInputMessage(new List<PrinterSetting>() { ReadCommunityName });
                return false;
            }
            return true;
        }

        private bool validateSNMPV1V3Settings()
        {
            //validate not empty entities
            List<PrinterSetting> notEmptyList = new List<PrinterSetting>()
            { DiscoveryUserName, ReadUserName, ContextName};
            List<PrinterSetting> emptyList = new List<PrinterSetting>();

            // All three names are checked before anything is reported, so one message lists every
            // failing field. For example, an empty discovery user name and an empty read user name
            // are shown together.
            foreach (PrinterSetting setting in notEmptyList)
            {
                if (!validateStringSettingLength(setting))
                {
                    emptyList.Add(setting);
                }
            }
            if (emptyList.Count != 0)
            {
                displayNoInputMessage(emptyList);
                return false;
            }

            //validate non-empty entities
            List<PrinterSetting> inputList = new List<PrinterSetting>();
            //Skip the password fields if not enabled
            if (AuthPassword.IsEnabled)
            {
                inputList.Add(AuthPassword);
            }
            if (PrivPassword.IsEnabled)
            {
                inputList.Add(PrivPassword);
            }
            // Unlike the name check, passwords are reported one at a time. Validation stops at the
            // first out-of-range password, so a short auth password hides any problem with the
            // privacy password.
            foreach (PrinterSetting setting in inputList)
            {
                if (!validateStringSettingLength(setting))
                {
                    // The message contains {0} and {1} placeholders, and the setting's minimum and
                    // maximum are passed to the handler alongside it.
                    string message = setting.DisplayName + ": {0} - {1} " + getLocalizationString("LABEL_SNMP_PASSWORD_CHAR_UNITS");
                    CustomValueSetting s = setting as CustomValueSetting;
                    ServiceLocator.Default.GetService<VALLANOR.V4DriverCommonLib.Model.Schema.IMessageHandler>().ShowInputErrorOutOfRangeMessage(message, s.MinLength, s.MaxLength);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Bound by the view to show or hide the v3 fields. It is set from
        /// SnmpVersion_SettingChanged and raises PropertyChanged only when the value actually
        /// changes.
        /// </summary>
        public bool ShowSnmpV3Settings
        {
            get
            {
                return _ShowSnmpV3Settings;
            }
            set
            {
                if (_ShowSnmpV3Settings != value)
                {
                    _ShowSnmpV3Settings = value;
                    OnPropertyChanged("ShowSnmpV3Settings");
                }
            }
        }

        public string SnmpSettingsWindowTitle
        {
            get
            {
                // This getter and the label getters below look the text up on every read rather
                // than caching it.
                return getLocalizationString("LABEL_SNMP_SETTINGS_TITLE");
            }
        }


        public string UdpPortSettingLabel
        {
            get { return getLocalizationString("LABEL_UDP_PORT_SETTING"); }
        }
        public string SnmpVersionLabel
        {
            get { return getLocalizationString("LABEL_SNMP_VERSION"); }
        }
        public string SnmpVersionLabel_v1v2
        {
            get { return getLocalizationString("LABEL_SNMP_VERSION_V1V2"); }
        }
        public string SnmpVersionLabel_v3
        {
            get { return getLocalizationString("LABEL_SNMP_VERSION_V3"); }
        }


        public string ReadCommunityNameLabel
        {
            get { return getLocalizationString("LABEL_SNMP_READ_COMMUNITY_NAME"); }
        }
        public string DiscoveryUserNameLabel
        {
            get { return getLocalizationString("LABEL_SNMP_DISCOVERY_USER_NAME"); }
        }
        public string ReadUserNameLabel
        {
            get { return getLocalizationString("LABEL_SNMP_READ_USER_NAME"); }
        }
        public string ContextNameLabel
        {
            get { return getLocalizationString("LABEL_SNMP_CONTEXT_NAME"); }
        }
        
        public string SecurityLevelLabel
        {
            get { return getLocalizationString("LABEL_SNMP_SECURITY_LEVEL"); }
        }
        public string SecurityLevelLabel_NoAuthNoPriv
        {
            get { return getLocalizationString("LABEL_SNMP_SECURITY_LEVEL_NOAUTHNOPRIV"); }
        }
        public string SecurityLevelLabel_Auth
        {
            get { return getLocalizationString("LABEL_SNMP_SECURITY_LEVEL_AUTH"); }
        }
        public string SecurityLevelLabel_AuthPriv
        {
            get { return getLocalizationString("LABEL_SNMP_SECURITY_LEVEL_AUTHPRIV"); }
        }

        public string AuthenticationMethodLabel
        {
            get { return getLocalizationString("LABEL_SNMP_AUTHENTICATION_METHOD"); }
        }
        public string AuthenticationMethodLabel_md5
        {
            get { return getLocalizationString("LABEL_SNMP_AUTHENTICATION_METHOD_MD5"); }
        }
        public string AuthenticationMethodLabel_sha1
        {
            get { return getLocalizationString("LABEL_SNMP_AUTHENTICATION_METHOD_SHA1"); }
        }
        public string AuthenticationMethodLabel_sha224
        {
            get { return getLocalizationString("LABEL_SNMP_AUTHENTICATION_METHOD_SHA224"); }
        }
        public string AuthenticationMethodLabel_sha256
        {
            get { return getLocalizationString("LABEL_SNMP_AUTHENTICATION_METHOD_SHA256"); }
        }
        public string AuthenticationMethodLabel_sha384
        {
            get { return getLocalizationString("LABEL_SNMP_AUTHENTICATION_METHOD_SHA384"); }
        }
        public string AuthenticationMethodLabel_sha512
        {
            get { return getLocalizationString("LABEL_SNMP_AUTHENTICATION_METHOD_SHA512"); }
        }

        public string AuthPasswordLabel
        {
            get { return getLocalizationString("LABEL_SNMP_AUTH_PASSWORD"); }
        }

        public string EncryptionAlgorithmLabel
        {
            get { return getLocalizationString("LABEL_SNMP_ENCRYPTION_ALGORITHM"); }
        }
        public string EncryptionAlgorithmLabel_des
        {
            get { return getLocalizationString("LABEL_SNMP_ENCRYPTION_ALGORITHM_DES"); }
        }
        public string EncryptionAlgorithmLabel_aes128
        {
            get { return getLocalizationString("LABEL_SNMP_ENCRYPTION_ALGORITHM_AES128"); }
        }

        public string PrivPasswordLabel
        {
            get { return getLocalizationString("LABEL_SNMP_PRIV_PASSWORD"); }
        }

        #region IWindow implementation

        /// <summary>
        /// Save
        /// </summary>
        public override void Save()
        {
            // When validation fails, a message has already been shown. The method returns with the
            // parent untouched and the window still open, so the user can correct the input.
            if (!validateFields())
            {
                return;
            }

            // All eleven fields are written, including the v3 and disabled password fields, so the
            // stored JSON keeps their last values even when v1/v2 is chosen.
            _SNMPSettings["PortSetting"] = UdpPortSetting.GetCurrentValue() as string;
            _SNMPSettings["Version"] = SnmpVersion.GetCurrentValue() as string;
            _SNMPSettings["CommunityName"] = ReadCommunityName.GetCurrentValue() as string;
            _SNMPSettings["DiscoveryName"] = DiscoveryUserName.GetCurrentValue() as string;
            _SNMPSettings["UserName"] = ReadUserName.GetCurrentValue() as string;
            _SNMPSettings["ContextName"] = ContextName.GetCurrentValue() as string;
            _SNMPSettings["SecLevel"] = SecurityLevel.GetCurrentValue() as string;
            _SNMPSettings["AuthMethod"] = AuthenticationMethod.GetCurrentValue() as string;
            _SNMPSettings["AuthPass"] = AuthPassword.GetCurrentValue() as string;
            _SNMPSettings["EncAlgorithm"] = EncryptionAlgorithm.GetCurrentValue() as string;
            _SNMPSettings["CryptPass"] = PrivPassword.GetCurrentValue() as string;

            // The parent is updated before Close, so the window never closes through this path
            // without the new JSON in place.
            _ParentSnmpSettings.Value = ReassembleCommunityName();
            Close();
        }

        /// <summary>
        /// Default
        /// </summary>
        public override void Default()
        {

        }
        #endregion //IWindow implementation
    }
}
