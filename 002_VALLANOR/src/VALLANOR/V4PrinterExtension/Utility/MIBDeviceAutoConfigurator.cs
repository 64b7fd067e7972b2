/*
 * Builds a map from driver configuration keys to values by matching device information against
 * JSON tables stored in the driver property bag under "WSDAutoConfig". GetDeviceFeatures sets the
 * shared fields _snmp, _jObject and _sysOptionListName, which the Process methods and
 * GetIndexValuePair then read, so those helpers only work after that setup. Each JSON section is
 * an array of Key/Value objects. The first entry whose Key matches wins. SNMPLibrary wraps queries
 * for one host and resolves it through a DNSQuery that looks the host up at most once.
 */
using VALLANOR.V4DriverCommonLib.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;

namespace VALLANOR.V4PrinterExtension.Utility
{
  class SNMPLibrary
  {
    private DNSQuery _dnsQuery;
        
    public SNMPLibrary(string host)
    {
      _dnsQuery = new DNSQuery(host);
    }

    public string Get(string oid)
    {
      throw new Exception("SharpSNMP no longer supported.");
    }

    /// <summary>
    /// Returns false when the text isn't an integer, leaving val at 0.
    /// </summary>
    public bool GetInt(string oid, out int val)
    {
      return int.TryParse(Get(oid), out val);
    }
        
    public Dictionary<string, string> GetSubTree(string oid)
    {
      throw new Exception("SharpSNMP no longer supported.");
    }

    /// <summary>
    /// Entries whose values don't parse are dropped, and keys are kept as returned; for example
    /// {"a":"5","b":"x"} becomes {"a":5}.
    /// </summary>
    public Dictionary<string, int> GetSubTreeInt(string oid)
    {
      Dictionary<string, string> val = GetSubTree(oid);

      Dictionary<string, int> ret = new Dictionary<string, int>();
      foreach (var keypair in val)
      {
        int num;
        if (int.TryParse(keypair.Value, out num))
        {
          ret[keypair.Key] = num;
        }
      }
      return ret;
    }

    /// <summary>
    /// Resolves the host lazily and caches the outcome; a failed lookup also sets the flag, so it
    /// is never retried.
    /// </summary>
    private class DNSQuery
    {
      internal DNSQuery(string host)
      {
        _host = host;
      }

      private string _host;
      private System.Net.IPAddress[] _ipAddresses;
      private bool _isDNSQueried;

      public System.Net.IPAddress GetIPAddressForHost()
      {
        if (!_isDNSQueried)
        {
          try
          {
            _ipAddresses = System.Net.Dns.GetHostAddresses(_host);
          }
          catch
          {

          }
          _isDNSQueried = true;
        }

        // Null covers both a failed lookup and one that found no addresses; otherwise the first
        // returned address is used.
        if (_ipAddresses == null) { return null; }
        if (_ipAddresses.Length == 0) { return null; }
        return _ipAddresses[0];
      }
    }

  }

  class DeviceOptionIndexMapping
  {
    public string Name { get; set; }
    public int Index { get; set; }
  }
  class DeviceFeatureMapping
  {
    public string Name { get; set; }
    public List<DeviceOptionIndexMapping> OptionMapping{ get; set; }
  }


  class MIBDeviceAutoConfigurator
  {
    //Secure print only SNMP
    public const string kmSecurePrintOnly = "1.3.6.1.4.1.18334.1.1.1.1.6.5.1.1.11.1";
    // List of optional device installed 
    public const string kmSysOptionIndex = "1.3.6.1.4.1.18334.1.1.1.5.6.5.1.1";
    public const string kmSysOptionName = "1.3.6.1.4.1.18334.1.1.1.5.6.5.1.3";
    //Information about the installed Finishers and Punch Boxes
    public const string kmSysFinishingFuncton = "1.3.6.1.4.1.18334.1.1.1.5.6.4.1.3.1";
    //Information about authentication
    public const string kmSysAuthCapAuthType = "1.3.6.1.4.1.18334.1.1.1.5.2.14.1.2.1";
    public const string kmSysAuthCapPublic = "1.3.6.1.4.1.18334.1.1.1.5.2.14.1.4.1";
    public const string kmSysAuthCapTrackType = "1.3.6.1.4.1.18334.1.1.1.5.2.14.1.3.1";
    public const string sysDescr = "1.3.6.1.2.1.1.1.0";
    public const string hrStorageFixedDisk = "1.3.6.1.2.1.25.2.1.4";
    public const string hrStorageIndex = "1.3.6.1.2.1.25.2.3.1.2";
        
    /// <summary>
    /// Per-call state: each GetDeviceFeatures call overwrites these fields, so one instance serves
    /// one lookup at a time.
    /// </summary>
    private string _hostOrIP;
    private SNMPLibrary _snmp;
    private JObject _jObject;
    private Dictionary<string, string> _sysOptionListName;
        
    public Dictionary<string, string> GetDeviceFeatures(string hostOrIP)
    {
      _hostOrIP = hostOrIP;
      _snmp = new SNMPLibrary(hostOrIP);

      string autoConfigString = PrintHelper.GetInstance().GetDriverPropertyBagString("WSDAutoConfig");

      // Without a configuration table nothing can be matched, so an empty map is returned before
      // any parsing.
      if (autoConfigString == string.Empty)
      {
        return new Dictionary<string, string>();
      }


      _jObject = JObject.Parse(autoConfigString);

      Dictionary<string, string> list = new Dictionary<string, string>();

      // Loaded before the Process steps because GetIndexValuePair and the finisher check below
      // read it.
      _sysOptionListName = _snmp.GetSubTree(kmSysOptionName);

      //list installed feature as default items
      ProcessModel(list);
      // The steps write into one map, and later writes win: Config_Finisher set here may be
      // replaced by the FS535_JS602 rule below.
      ProcessSimpleInstallableFeatures(list);
      ProcessPunchKitAndZFoldPunchUnit(list);
      ProcessAuthentication(list);

      // FS535 with JS602 should have certain installable features
      if (_sysOptionListName.ContainsValue("JS-602") && _sysOptionListName.ContainsValue("FS-535"))
      {
        list["Config_Finisher"] = "FS535_JS602";
      }

      return list;
    }

    private void ProcessAuthentication(Dictionary<string, string> list)
    {

      int authType;
      // The key is written only when the value parses; codes 1, 2, 4, 8 and 16 map to named modes,
      // and any other integer gives "Disable" (e.g. 4 → "ON_MFP", 3 → "Disable").
      if (_snmp.GetInt(kmSysAuthCapAuthType, out authType))
      {
        list["Config_UserAuthentication"] = "Disable";
        switch (authType)
        {
          case 1:
            list["Config_UserAuthentication"] = "Disable";
            break;
          case 2:
            list["Config_UserAuthentication"] = "ON_External_Server";
            break;
          case 4:
            list["Config_UserAuthentication"] = "ON_MFP";
            break;
          case 8:
            list["Config_UserAuthentication"] = "ON_Enhanced_Server";
            break;
          case 16:
            list["Config_UserAuthentication"] = "ON_MFP_External_Server";
            break;
          default:
            list["Config_UserAuthentication"] = "Disable";
            break;
        }
      }
      int authPublic = -1;
      if (_snmp.GetInt(kmSysAuthCapPublic, out authPublic))
      {
        // Only 1 means Allow; any other integer, including 0, gives "Restrict".
        list["Config_PublicUser"] = authPublic == 1 ? "Allow" : "Restrict";
      }

      int authTrack = -1;
      if (_snmp.GetInt(kmSysAuthCapTrackType, out authTrack))
      {
        // The sense is inverted: 1 gives "Disable" and any other value gives "Enable".
        list["Config_AccountTrack"] = authTrack == 1 ? "Disable" : "Enable";
      }
            
      int supportSecurePrintOnly;
      if (_snmp.GetInt(kmSecurePrintOnly, out supportSecurePrintOnly))
      {
        list["Config_SecurityPrintOnly"] = (supportSecurePrintOnly == 1) ? "On" : "Off";
      }
        
    }

    private void ProcessModel(Dictionary<string, string> list)
    {
      string systemDescription = _snmp.Get(sysDescr);
      // The system description must equal a Key exactly, including case; the first matching Value
      // becomes the model.
      var result = from configuration in _jObject["Config_Model"]
                where (string)configuration["Key"] == systemDescription
                select (string)configuration["Value"];

      if (result.Count()>0)
      {
        // The value is stored under "Config_Model".
        list["Config_Model"] = result.FirstOrDefault().ToString();      
      }
    }

    private void ProcessSimpleInstallableFeatures(Dictionary<string, string> list)
    {
      // Each name is both the JSON section read and the output key; a feature with no installed
      // match is left out of the map.
      string[] features = { "Config_Finisher", "Config_PaperSourceUnit", 
                            "Config_PostInserter", "Config_SaddleKit" 
                          };
      foreach (string feature in features)
      {
        string pair = GetIndexValuePair(feature);
        if (pair != string.Empty)
        {
           list[feature] = pair;
        }      
      }
    }

    private void ProcessPunchKitAndZFoldPunchUnit(Dictionary<string, string> list)
    {
      int functionValue;
      // If the finishing function can't be read as an integer, neither punch key is set, even when
      // matching options are installed.
      if (!_snmp.GetInt(kmSysFinishingFuncton, out functionValue))
      {
        return;
      }

      string[] features = { "Config_PunchZFoldUnit", "Config_PunchUnit"};

      foreach (string feature in features)
      {
        string pair = GetIndexValuePair(feature);
        if (pair == string.Empty)
        {
          continue;
        }

        // Bits are tested in priority order and only the first set bit adds a suffix; e.g. 0x60
        // has both 0x40 and 0x20 but gets only "_2on4Hole", and a value with none of these bits
        // keeps the base value unchanged.
        if ((functionValue & 0x00000040) != 0)
        {
          pair = pair + "_2on4Hole";
        }
        else if ((functionValue & 0x00000020) != 0)
        {
          pair = pair + "_2on3Hole";
        }
        else if ((functionValue & 0x00000010) != 0)
        {
          pair = pair + "_2Hole";
        }
        else if ((functionValue & 0x00100000) != 0)
        {
          pair = pair + "_SWE4Hole";
        }
        list[feature] = pair;
      }
    }

    /// <summary>
    /// Returns the Value of the first entry in the feature's section whose Key is one of the
    /// installed option names, so array order decides when several match; returns an empty string
    /// when none match.
    /// </summary>
    private string GetIndexValuePair(string feature)
    {      
      var result = from configuration in _jObject[feature]
                where _sysOptionListName.ContainsValue((string)configuration["Key"])
                select (string)configuration["Value"];

      if (result.Count() > 0)
      {
        return result.FirstOrDefault().ToString();
      }

      return string.Empty;
    }
  }
}
