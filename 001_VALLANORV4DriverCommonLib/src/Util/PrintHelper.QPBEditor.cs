using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using VALLANOR.V4DriverCommonLib.Utility.Snmp;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>
    /// The device-settings editor's part of the helper: how the device is asked over SNMP, the
    /// text rules of the SNMP fields, and the forms the editor writes to the queue property bag.
    /// </summary>
    public partial class PrintHelper
    {
        /// <summary>
        /// How SNMP requests reach the device (version, port, community or user, security). A field,
        /// so that callers set its parts in place (SnmpSettings.Port = 161). The device's address
        /// is put in for each request (KmbdDllWrapper.getDefaultCommInfo).
        /// </summary>
        public BDC3_COMM SnmpSettings = new BDC3_COMM { Ver = 1, SnmpVersion = BDC3_SNMP_VERSION.BDC3_SNMP_V1, Port = 161, SecurityName = "public", SecurityLevel = BDC3_SECURITY_LEVEL.NO_AUTH_NO_PRIV };

        /// <summary>
        /// One character that the SNMP names and passwords may hold: printable ASCII.
        /// </summary>
        public string SNMPRegex
        {
            get { return "[\\x20-\\x7E]"; }
        }

        /// <summary>
        /// Renewal information of the device's groups gathered in this session; SaveRenewalInfo
        /// writes it to the queue property bag when an entry is updated.
        /// </summary>
        public List<QPBRenewalInfo> RenewalInfo { get; set; }

        /// <summary>
        /// Reads the SNMPSettings JSON (keys of KW.QPBEDITOR_SNMP_SETTINGS). Version "1" is SNMP v3
        /// with user, context, security level, authentication and privacy; any other version is
        /// v1/v2 with the community name. Missing or malformed values keep the defaults (v1, port
        /// 161, "public").
        /// </summary>
        public BDC3_COMM ParseSnmpSettings(string json)
        {
            BDC3_COMM comm = new BDC3_COMM { Ver = 1, SnmpVersion = BDC3_SNMP_VERSION.BDC3_SNMP_V1, Port = 161, SecurityName = "public", SecurityLevel = BDC3_SECURITY_LEVEL.NO_AUTH_NO_PRIV };
            Dictionary<string, string> settings = null;
            try
            {
                settings = string.IsNullOrWhiteSpace(json) ? null : JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            }
            catch (Exception)
            {
                settings = null;
            }
            if (settings == null)
                return comm;

            string value;
            uint port;
            if (settings.TryGetValue(KW.QPBEDITOR_SNMP_SETTINGS.UDP_PORT_SETTING, out value) && uint.TryParse(value, out port))
                comm.Port = port;

            if (settings.TryGetValue(KW.QPBEDITOR_SNMP_SETTINGS.VERSION.NAME, out value) && value == KW.QPBEDITOR_SNMP_SETTINGS.VERSION.V3)
            {
                comm.SnmpVersion = BDC3_SNMP_VERSION.BDC3_SNMP_V3;
                comm.SecurityName = settings.TryGetValue(KW.QPBEDITOR_SNMP_SETTINGS.READ_USER_NAME, out value) ? value : string.Empty;
                comm.ContextName = settings.TryGetValue(KW.QPBEDITOR_SNMP_SETTINGS.CONTEXT_NAME, out value) ? value : string.Empty;
                int number;
                // The stored levels and methods count from 0, the library's from 1.
                if (settings.TryGetValue(KW.QPBEDITOR_SNMP_SETTINGS.SECURITY_LEVEL.NAME, out value) && int.TryParse(value, out number))
                    comm.SecurityLevel = (BDC3_SECURITY_LEVEL)(number + 1);
                if (settings.TryGetValue(KW.QPBEDITOR_SNMP_SETTINGS.AUTHENTICATION_METHOD.NAME, out value) && int.TryParse(value, out number))
                    comm.Authentication = (BDC3_AUTHENTICATION)(number + 1);
                if (settings.TryGetValue(KW.QPBEDITOR_SNMP_SETTINGS.ENCRYPTION_ALGORITHM.NAME, out value) && int.TryParse(value, out number))
                    comm.Privacy = (BDC3_PRIVACY)(number + 1);
                comm.AuthPassword = settings.TryGetValue(KW.QPBEDITOR_SNMP_SETTINGS.AUTH_PASSWORD, out value) ? value : string.Empty;
                comm.PrivPassword = settings.TryGetValue(KW.QPBEDITOR_SNMP_SETTINGS.PRIV_PASSWORD, out value) ? value : string.Empty;
            }
            else if (settings.TryGetValue(KW.QPBEDITOR_SNMP_SETTINGS.READ_COMMUNITY_NAME, out value) && !string.IsNullOrEmpty(value))
            {
                comm.SecurityName = value;
            }
            return comm;
        }

        /// <summary>
        /// The text with the characters that the one-character pattern does not allow left out;
        /// null gives an empty text.
        /// </summary>
        public string CorrectRegexText(string text, string regex)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            if (string.IsNullOrEmpty(regex))
                return text;
            Regex allowed = new Regex("^" + regex + "$");
            StringBuilder corrected = new StringBuilder();
            foreach (char c in text)
            {
                if (allowed.IsMatch(c.ToString()))
                    corrected.Append(c);
            }
            return corrected.ToString();
        }

        /// <summary>
        /// The installable-option setting a constraint line names: "Finisher" and "Config_Finisher"
        /// both give "Config_Finisher".
        /// </summary>
        public string GetFullSettingName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.StartsWith("Config_", StringComparison.Ordinal))
                return name;
            return "Config_" + name;
        }

        /// <summary>
        /// JSON as the queue property bag keeps it for PowerShell: with single instead of double
        /// quotes (readers turn them back, as DevicePaperSettingsCollection does).
        /// </summary>
        public string reassembleJsonStringForPowerShell(string json)
        {
            if (json == null)
                return null;
            return json.Replace("\"", "'");
        }

        /// <summary>
        /// Writes the updated renewal information to the queue property bag ("RenewalInfo"); with
        /// none updated nothing is written.
        /// </summary>
        public void SaveRenewalInfo()
        {
            if (RenewalInfo == null || !RenewalInfo.Any(r => r.Updated))
                return;
            SetQueuePropertyBagString("RenewalInfo", JsonConvert.SerializeObject(RenewalInfo));
        }
    }
}
