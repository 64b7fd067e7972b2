/*
 * Sends a "\Printer" Bidi query to a print queue, turns the XML reply into a name/value
 * dictionary, and uses those values to choose settings for installable device options, which are
 * written back to the queue's property bag. ParseBidiResultStringToDict also updates the static
 * PORT_TYPE as a side effect, so PORT_TYPE should be read only after a reply has been parsed. The
 * model classes at the end parse condition text into groups of conditions.
 * ProcessInstallableOption checks a parsed reply against those groups and passes the chosen value
 * to SetPrinterProperty. GetUSBAutoConfigConditions separately reads a driver property bag string
 * into USB option descriptions.
 */
using System.Xml.Linq;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.PrinterExtensionLibrary.Types;
using System.Windows.Threading;
using System;
using System.IO;
using System.Xml;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using System.Collections.Generic;
using System.Linq;

namespace VALLANOR.V4DriverCommonLib.Util
{
    // This class is the utility for sending, receiving, and parsing BIDI queries
    public static class BidiUtil
    {
        /// <summary>
        /// Static, so one value is shared by every caller; SendBidiQuery overwrites it with the
        /// queue name on each call.
        /// </summary>
        private static string _printerName;

        public static string PrinterName
        {
            get { return _printerName; }
            set { _printerName = value; }
        }

        private static DispatcherTimer SendBidiQueryTimer;
        /// <summary>
        /// Starts as TCPIP. Within this class only ParseBidiResultStringToDict changes it, to USB
        /// or WSD, and nothing here sets it back to TCPIP, so the result of an earlier parse stays
        /// in place.
        /// </summary>
        public static BidiPortType PORT_TYPE = BidiPortType.TCPIP;
        public static int SEND_BIDI_QUERY_TIMEOUT_SECONDS = 1;

        public static void SendBidiQuery(PrinterExtensionEventArgs eventArgs)
        {
            PrinterName = eventArgs.Queue.Name;

            // subscribe to get notified of response received
            eventArgs.Queue.OnBidiResponseReceived += new System.EventHandler<PrinterQueueEventArgs>(SendBidiQueryResponseReceiver);
            eventArgs.Queue.SendBidiQuery(@"\Printer");

            // Each call replaces the field with a new timer. A DispatcherTimer ticks on the
            // dispatcher of the thread that creates it, so that thread needs a running dispatcher.
            SendBidiQueryTimer = new DispatcherTimer();
            SendBidiQueryTimer.Interval = TimeSpan.FromSeconds(1);
            SendBidiQueryTimer.Tick += SendBidiQueryTimer_Tick;
            SendBidiQueryTimer.Start();
        }

        private static void SendBidiQueryTimer_Tick(object sender, EventArgs e)
        {
        }

        private static void SendBidiQueryResponseReceiver(object sender, PrinterQueueEventArgs e)
        {
        }

        // This parses the response XML send back from the printer to a Dictionary of <string, string>
        public static Dictionary<string, string> ParseBidiResultStringToDict(string input)
        {
            // A new dictionary is returned on every call. It stays empty for null or empty input
            // and for a USB reply.
            Dictionary<string, string> returnDict = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(input))
            {
                string xml = input;
                // DTDs are ignored and no resolver is set, so entity references in the reply are
                // not fetched from outside.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                XDocument doc;
                using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
                {
                    // Malformed XML makes Load throw an XmlException, which is not caught here and
                    // reaches the caller.
                    doc = XDocument.Load(reader);
                }

                // Sample BIDI response XML snippet: <Schema detail="r" name="\Report.Device:Reply"><Value>OK</Value></Schema>
                
                IEnumerable<XElement> _schemaElements = doc.Descendants("Schema");

                // First check if this is USB
                IEnumerable<XElement> usbElements = _schemaElements.Where(element =>
                    (string)element.Attribute("name") == @"\Printer.Configuration.USBConfiguration:Value");

                // The USB check reads the name attribute of each Schema element, in any attribute
                // order. On a match the dictionary stays empty and the caller
                // gets no values.
                if (usbElements.Any())
                {
                    PORT_TYPE = BidiPortType.USB;
                }
                else
                {
                    // go through each <Schema> ... for now data will be display format <Schema name="BIDI_Schema_Name">BIDI_Value</Schema>

                    foreach (XElement element in _schemaElements)
                    {
                        // Each Schema element needs at least one child element, and only the first
                        // child's text is kept. One without a name attribute is skipped. A name
                        // that appears twice makes Add throw ArgumentException.
                        if (element.Attribute("name") == null)
                            continue;
                        string key = element.Attribute("name").Value; //Get the BIDI Schema....
                        // Value joins all the text under the first child, so `<Value>OK</Value>`
                        // yields "OK".
                        string schemaValue = element.Elements().Select(bidiValue => bidiValue).First().Value;

                        returnDict.Add(key, schemaValue);
                    }

                    string valFriendlyName = "";

                    // Only the key's presence decides WSD; the value that is read out is not
                    // checked.
                    if (returnDict.TryGetValue(@"\Printer.DeviceInfo:FriendlyName", out valFriendlyName))
                    {
                        PORT_TYPE = BidiPortType.WSD; // only WSD returns FriendlyName
                    }
                }

            }

            return returnDict;
        }

        public static List<InstallableDeviceOptionUSB> GetUSBAutoConfigConditions()
        {
            List<InstallableDeviceOptionUSB> usbOptions = new List<InstallableDeviceOptionUSB>();

            // Only '\n' splits lines, and empty lines are dropped; a trailing '\r' is removed by
            // the Trim calls below. Lines are read in pairs: a header "--Left=Right" and then a
            // value line "a=1,b=2". For example, "--Color=ColorProp\nA=1,B=2\nEND" gives one entry
            // whose values are {A:1, B:2}.
            string[] tokens = PrintHelper.GetInstance().GetDriverPropertyBagString("USBAutoConfig").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < tokens.Length; i += 2)
            {
                int j = i;
                string line = tokens[j].Trim();

                // END is tested before the partner line is read, so END may sit on a header slot.
                // Without END, the string needs an even number of lines, or tokens[j + 1] is out
                // of range.
                if (line.Equals("END"))
                {
                    break;
                }

                string line2 = tokens[j + 1].Trim();

                // A header shorter than two characters makes Substring throw. A header without
                // "--" stops parsing, and the entries already built are kept.
                if (!line.Substring(0, 2).Equals("--"))
                {
                    break;
                }

                // "--Color=ColorProp" splits into ["Color", "ColorProp"]. A header with no '='
                // leaves lineTokens[1] out of range.
                string[] lineTokens = line.Substring(2).Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                string optionName = lineTokens[0];
                string propertyName = lineTokens[1];

                string[] line2Tokens = line2.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                Dictionary<string, string> valueList = new Dictionary<string, string>();

                for (int k = 0; k < line2Tokens.Length; k++)
                {
                    string[] curTokens = line2Tokens[k].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    // Each value pair needs a '='. A key that repeats within one line makes Add
                    // throw.
                    valueList.Add(curTokens[0], curTokens[1]);
                }

                // The constructor's first parameter is usbPropertyName, so the header's left side
                // becomes USBPropertyName and its right side becomes DeviceOptionName.
                usbOptions.Add(new InstallableDeviceOptionUSB(optionName, propertyName, valueList));
            }

            return usbOptions;
        }

        public static void SetInstallableOptionToDefault(InstallableDeviceOption installableOption, PrinterExtensionEventArgs eventArgs = null)
        {
            // Writes the option's DefaultOption under its Name without looking at any Bidi data.
            // DefaultOption is null unless SetDefault was called.
            string currentName = installableOption.Name;
            string currentValue = installableOption.DefaultOption;

            SetPrinterProperty(currentName, currentValue, eventArgs);
        }

        public static void ProcessInstallableOption(InstallableDeviceOption installableOptionParam, Dictionary<string, string> elements, PrinterExtensionEventArgs eventArgs = null)
        {

            // Groups are tried in list order, and every condition in a group must match (AND). The
            // first group that matches completely supplies Result; if none matches, DefaultOption
            // is used. A group with no conditions never runs the inner loop, so it is never
            // chosen.
            InstallableDeviceOption inst = installableOptionParam;

            string currentName = inst.Name;
            string currentValue = inst.DefaultOption;

            // This flag is set once a whole group has matched, and both loops test it so that both
            // are left.
            bool breakOuter = false;

            for (int w = 0; w < inst.ConditionGroups.Count; w++)
            {
                if (breakOuter)
                {
                    break;
                }

                InstallableDeviceOptionConditionGroup grp = inst.ConditionGroups[w];

                for (int j = 0; j < grp.Conditions.Count; j++)
                {
                    if (breakOuter)
                    {
                        break;
                    }

                    InstallableDeviceOptionCondition cond = grp.Conditions[j];
                    // A condition name is mapped through PropertyDict to a Bidi key. A name that
                    // was never added with AddProperty throws KeyNotFoundException. A key missing
                    // from the reply becomes an empty string.
                    string attributeValue = elements.ContainsKey(inst.PropertyDict[cond.Name]) ? elements[inst.PropertyDict[cond.Name]] : string.Empty;

                    if (!cond.MatchesAcceptableValues(attributeValue))
                    {
                        // This leaves only the inner loop, so evaluation moves on to the next
                        // group.
                        break;
                    }

                    if (j == grp.Conditions.Count - 1) // we evaluated the last condition in the current group
                    {
                        currentValue = grp.Result;
                        breakOuter = true;
                    }
                }
            }

            // The value is written even when it is the unchanged default.
            SetPrinterProperty(currentName, currentValue, eventArgs);
        }

        public static void SetPrinterProperty(string propertyName, string propertyValue, PrinterExtensionEventArgs eventArgs = null)
        {
            eventArgs.Queue.GetProperties().SetString(propertyName, propertyValue);
        }
    }

    #region USB AUTO CONFIGURE 

    // is composed of a USB property name, a device option name, and a Dictionary <string(value), string(value)>
    public class InstallableDeviceOptionUSB
    {
        private string deviceOptionName;
        private string usbPropertyName;
        private Dictionary<string, string> valueList;

        public InstallableDeviceOptionUSB(string usbPropertyName, string deviceOptionName, Dictionary<string, string> valueList)
        {
            this.deviceOptionName = deviceOptionName;
            this.usbPropertyName = usbPropertyName;
            // A null list is replaced with an empty one, so ValueList is never null.
            this.valueList = valueList == null ? new Dictionary<string, string>() : valueList;
        }

        public Dictionary<string, string> ValueList
        {
            get { return valueList; }
        }

        public string DeviceOptionName
        {
            get { return deviceOptionName; }
        }

        public string USBPropertyName
        {
            get { return usbPropertyName; }
        }
    }

    #endregion

    #region Model Classes
    /// <summary>
    /// Holds an option's name, a map from condition names to Bidi schema keys, an ordered list of
    /// condition groups and a default value for ProcessInstallableOption.
    /// </summary>
    public class InstallableDeviceOption
    {
        private string name;
        private Dictionary<string, string> propertyDict;
        private List<InstallableDeviceOptionConditionGroup> conditionGroups;
        private string defaultOption;

        public InstallableDeviceOption(string name)
        {
            this.name = name;
            this.propertyDict = new Dictionary<string, string>();
            this.conditionGroups = new List<InstallableDeviceOptionConditionGroup>();
        }

        public void SetDefault(string _defaultOption)
        {
            this.defaultOption = _defaultOption;
        }

        public void AddProperty(string key, string value)
        {
            // Keys are trimmed and values are not. This matches
            // InstallableDeviceOptionCondition.Name, which is also trimmed. A repeated key throws
            // ArgumentException.
            propertyDict.Add(key.Trim(), value);
        }

        public void AddConditionGroup(string conditionsPart, string resultPart)
        {
            conditionGroups.Add(new InstallableDeviceOptionConditionGroup(conditionsPart, resultPart));
        }

        public string Name
        {
            get { return name; }
        }

        public Dictionary<string, string> PropertyDict
        {
            get { return propertyDict; }
        }

        public List<InstallableDeviceOptionConditionGroup> ConditionGroups
        {
            get { return conditionGroups; }
        }

        public string DefaultOption
        {
            get { return defaultOption; }
        }

    }
    public class InstallableDeviceOptionConditionGroup
    {
        private string result;

        private List<InstallableDeviceOptionCondition> conditions;

        public InstallableDeviceOptionConditionGroup(string conditionsPart, string resultPart)
        {
            this.result = resultPart;
            this.conditions = new List<InstallableDeviceOptionCondition>();

            // Only the whole string is trimmed. In "ACTIVEBIT=0&3, Tray=A" the second name keeps
            // its leading space until Name trims it, and values are never trimmed. A token without
            // a value after '=' leaves sTokens[1] out of range.
            string[] tokens = conditionsPart.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var item in tokens)
            {
                string[] sTokens = item.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

                conditions.Add(new InstallableDeviceOptionCondition(sTokens[0],
                    sTokens[1].Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries).ToList()));

            }
        }

        public List<InstallableDeviceOptionCondition> Conditions
        {
            get { return conditions; }
        }

        public string Result
        {
            get { return result; }
        }
    }
    public class InstallableDeviceOptionCondition
    {
        private string name;
        private List<string> acceptableValues;

        public InstallableDeviceOptionCondition(string name, List<string> acceptableValues)
        {
            this.name = name;
            this.acceptableValues = acceptableValues;
        }

        public string Name
        {
            // Returns the name trimmed; the stored field keeps any spaces.
            get { return name.Trim(); }
        }

        public List<string> AcceptableValues
        {
            get { return acceptableValues; }
        }

        public bool MatchesAcceptableValues(string currentValue)
        {
            // if it's an active bit, we need to do some special operation with converting the currentValue to binary and getting the active bits...
            if (name.Trim().Equals("ACTIVEBIT"))
            {
                if (currentValue == string.Empty) // a missing value has no active bits
                {
                    return false;
                }

                // Parses the value as decimal; non-numeric text throws FormatException. For
                // example, "10" becomes "1010". A negative number gives its 32-character
                // two's-complement form.
                char[] binary = Convert.ToString(Convert.ToInt32(currentValue, 10), 2).ToCharArray();

                // go through all the active bit values we need to check for
                for (int i = 0; i < acceptableValues.Count; i++)
                {
                    // Acceptable values are bit positions, with 0 as the least significant bit.
                    // For "1010" and position 1, index = 3 - 1 = 2 and binary[2] is '1', so it
                    // passes. Position 2 gives index 1, which is '0', so it fails. Position 4
                    // gives index -1, which also fails.
                    int index = binary.Length-1 - int.Parse(acceptableValues[i]); /// need to reverse direction and get the index we need to value

                    if (index < 0) // out of bounds for this, it's false then if that index number doesn't exist
                    {
                        return false;
                    }

                    if(binary[index].Equals('0'))
                    {
                        return false;
                    }

                }

                // True when every listed bit is set, and also when the list is empty and the value
                // is non-empty.
                return true;

            }

            // else this is just a normal check
            return AcceptableValues.Contains(currentValue);
        }
    }
    #endregion

}
