/*
 * Builds a map of Config_* setting names to values for a device by combining values read through
 * SNMPLibrary with a JSON lookup table from the print helper's WSDAutoConfig property bag entry.
 * GetDeviceFeatures keeps the wrapper, parsed table and the device's option-name subtree in
 * fields, then runs the Process steps in order, each adding entries to one dictionary. In the
 * table, each Config_* key holds an array of objects with Key and Value, and a match yields the
 * Value of the first matching object. A later write to the same key replaces an earlier one.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using VALLANOR.V4DriverCommonLib.Util;

namespace QPBEditor.Utility
{
    class SNMPLibrary
    {
        private class DNSQuery
        {
            private string _host = null;

            IPAddress[] _ipAddresses = null;
            bool _isDNSQueried = false;

            internal DNSQuery(string host)
            {
                _host = host;
            }

            public IPAddress GetIPAddressForHost()
            {
                if (_isDNSQueried == false)
                {
                    try
                    {
                        _ipAddresses = Dns.GetHostAddresses(this._host);
                    }
                    catch
                    { }
                    _isDNSQueried = true;
                }
                if (_ipAddresses == null)
                {
                    return null;
                }
                else if (_ipAddresses.Length == 0)
                {
                    return null;
                }
                return _ipAddresses[0];
            }
        }

        public SNMPLibrary(string host)
        {
        }

        public string Get(string oid)
        {
            throw new Exception("SharpSNMP no longer supported.");
        }

        /// <summary>
        /// Returns false instead of throwing when the text from Get is not an integer; val is then
        /// 0, as TryParse sets it.
        /// </summary>
        public Boolean GetInt(string oid, out int val)
        {
            return int.TryParse(Get(oid), out val);
        }

        public Dictionary<string, string> GetSubTree(string oid)
        {
            throw new Exception("SharpSNMP no longer supported.");
        }

        public Dictionary<string, int> GetSubTreeInt(string oid)
        {
            Dictionary<string, string> strdict = GetSubTree(oid);

            Dictionary<string, int> intdict = new Dictionary<string, int>();

            foreach (var kp in strdict)
            {
                int intvalue;
                if (int.TryParse(kp.Value, out intvalue))
                {
                    intdict[kp.Key] = intvalue;
                }
            }
            return intdict;
        }
    }

    class DeviceOptionIndexMapping
    {
        public String Name { get; set; }
        public int Index { get; set; }
    }

    class DeviceFeatureMapping
    {
        public String Name { get; set; }
        public List<DeviceOptionIndexMapping> OptionMapping { get; set; }
    }
    class MIBDeviceAutoConfigurator
    {
        public const string kmSecurePrintOnly = "1.3.6.1.4.1.18334.1.1.1.1.6.5.1.1.11.1";

        public const string kmSysOptionIndex = "1.3.6.1.4.1.18334.1.1.1.5.6.5.1.1";
        public const string kmSysOptionName = "1.3.6.1.4.1.18334.1.1.1.5.6.5.1.3";
        public const string kmSysFinishingFuncton = "1.3.6.1.4.1.18334.1.1.1.5.6.4.1.3.1";
        public const string kmSysAuthCapAuthType = "1.3.6.1.4.1.18334.1.1.1.5.2.14.1.2.1";
        public const string kmSysAuthCapPublic = "1.3.6.1.4.1.18334.1.1.1.5.2.14.1.4.1";
        public const string kmSysAuthCapTrackType = "1.3.6.1.4.1.18334.1.1.1.5.2.14.1.3.1";
        public const string sysDescr = "1.3.6.1.2.1.1.1.0";
        public const string hrStorageFixedDisk = "1.3.6.1.2.1.25.2.1.4";
        public const string hrStorageIndex = "1.3.6.1.2.1.25.2.3.1.2";

        String _hostOrIP;
        SNMPLibrary _snmp;
        JObject _jObject;

        public Dictionary<string, string> GetDeviceFeatures(String hostOrIP)
        {
            _hostOrIP = hostOrIP;
            _snmp = new SNMPLibrary(hostOrIP);
            var json = PrintHelper.GetInstance().GetPropertyBagString("WSDAutoConfig");
            // An empty table returns an empty dictionary before any device read.
            if (json == string.Empty)
            {
                return new Dictionary<string, string>();
            }
            _jObject = JObject.Parse(json);

            Dictionary<string, string> feature = new Dictionary<string, string>();

            // Loaded before the Process steps because GetIndexValuePair and the final finisher
            // check read this field.
            _sysOptionListName = _snmp.GetSubTree(kmSysOptionName);

            ProcessModel(feature);
            ProcessSimpleInstallableFeatures(feature);
            ProcessPunchKitAndZFoldPunchUnit(feature);
            ProcessAuthentication(feature);

            // Runs last so it overrides any Config_Finisher from the table: both names must appear
            // among the option values, in any order.
            if (_sysOptionListName.ContainsValue("JS-602") && _sysOptionListName.ContainsValue("FS-535"))
            {
                feature["Config_Finisher"] = "FS535_JS602";
            }

            return feature;
        }

        void ProcessAuthentication(Dictionary<string, string> list)
        {
            int authType;
            if (_snmp.GetInt(kmSysAuthCapAuthType, out authType))
            {
                // Default written first, so a code outside the cases still yields Disable. Exact
                // values only: a combined code such as 6 (4 plus 2) hits default and stays
                // Disable.
                list["Config_UserAuthentication"] = "Disable";

                switch (authType)
                {
                    case 1: //Department Code
                        list["Config_UserAuthentication"] = "Disable";
                        break;
                    case 2: //User Code
                        list["Config_UserAuthentication"] = "ON_External_Server";
                        break;
                    case 4: //Enhanced User Code
                        list["Config_UserAuthentication"] = "ON_MFP";
                        break;
                    case 8: //Enhanced User Code (Device Management)
                        list["Config_UserAuthentication"] = "ON_Enhanced_Server";
                        break;
                    case 16: //Enhanced User Code w/External Server
                        list["Config_UserAuthentication"] = "ON_MFP_External_Server";
                        break;
                    default:
                        break;
                }
            }

            // Each of these three keys is written only when its read parses as an integer; 1
            // selects the first string, any other integer the second.
            int publicUser = -1;
            if (_snmp.GetInt(kmSysAuthCapPublic, out publicUser))
            {
                list["Config_PublicUser"] = (publicUser == 1) ? "Allow" : "Restrict";
            }

            int hasCodeTrack = -1;
            if (_snmp.GetInt(kmSysAuthCapTrackType, out hasCodeTrack))
            {
                list["Config_AccountTrack"] = (hasCodeTrack == 1) ? "Disable" : "Enable";
            }

            int securePrintOnly = -1;
            if (_snmp.GetInt(kmSecurePrintOnly, out securePrintOnly))
            {
                list["Config_SecurityPrintOnly"] = (securePrintOnly == 1) ? "On" : "Off";
            }
        }

        void ProcessModel(Dictionary<string, string> list)
        {
            String systemDescription = _snmp.Get(sysDescr);

            // Key must equal the device description text exactly, case-sensitive; no matching
            // entry leaves Config_Model unset.
            var modelItem = from configuration in _jObject["Config_Model"]
                            where (string)configuration["Key"] == systemDescription
                            select (string)configuration["Value"];
            if (modelItem.Count() > 0)
            {
                // The value is stored under "Config_Model". Only the first
                // matching entry is used.
                list["Config_Model"] = modelItem.FirstOrDefault().ToString();
            }
        }

        void ProcessSimpleInstallableFeatures(Dictionary<string, string> list)
        {
            // Only non-empty lookups are written, so a feature with no matching option name is
            // left out of the result rather than set to empty.
            foreach (var feature in new string[] { "Config_Finisher", "Config_PaperSourceUnit", "Config_PostInserter", "Config_SaddleKit" })
            {
                var value = GetIndexValuePair(feature);
                if (value != string.Empty)
                {
                    list[feature] = value;
                }
            }
        }

        void ProcessPunchKitAndZFoldPunchUnit(Dictionary<string, string> list)
        {
            int args;
            // Without a readable finishing value neither punch key is written, even if the table
            // matches.
            if (!_snmp.GetInt(kmSysFinishingFuncton, out args)) { return; }

            foreach (string feature in new string[] { "Config_PunchZFoldUnit", "Config_PunchUnit" })
            {
                StringBuilder sb = new StringBuilder(GetIndexValuePair(feature));
                if (sb.Length > 0)
                {
                    // Bits are tested in this order and only the first set one adds a suffix; none
                    // set leaves the table value as is. Example: base X with value 0x30 has 0x40
                    // clear and 0x20 set, giving X_2on3Hole.
                    if ((args & 0x00000040) != 0)
                        sb.Append("_2on4Hole");
                    else if ((args & 0x00000020) != 0)
                        sb.Append("_2on3Hole");
                    else if ((args & 0x00000010) != 0)
                        sb.Append("_2Hole");
                    else if ((args & 0x00100000) != 0)
                        sb.Append("_SWE4Hole");

                    list[feature] = sb.ToString();
                }
            }
        }

        /// <summary>
        /// Values of the option-name subtree; filled by GetDeviceFeatures and shared with
        /// GetIndexValuePair and the finisher check.
        /// </summary>
        Dictionary<string, string> _sysOptionListName;

        /// <summary>
        /// Returns the Value of the first table entry, in JSON order, whose Key equals any value in
        /// the option-name subtree, or empty when none does. Example: entries A→1 then B→2, with
        /// the device listing B and A, gives 1.
        /// </summary>
        string GetIndexValuePair(string feature)
        {
            var featureValue = from configuration in _jObject[feature]
                               where _sysOptionListName.ContainsValue((string)configuration["Key"])
                               select (string)configuration["Value"];
            if (featureValue.Count() > 0)
            {
                return featureValue.FirstOrDefault().ToString();
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
