/*
 * Reads a printer's state over SNMP through KmbdDllWrapper, and reads authentication and
 * encryption data over an Open API session through OpenApiDllWrapper. It then matches what the
 * device reports against auto-configuration items to pick a value for each device setting.
 * UpdateDeviceOptions drives the flow: it parses the auto-config and available-option JSON, pulls
 * system, finisher, option, storage and authentication data, and hands them to the
 * get...FromDevice matchers one setting key at a time. Most SNMP readers query twice, once to
 * learn the row count and once to fill a table of that size. The Open API methods share the static
 * handle _pObject, opening it after a configuration check and ending it before they return or
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALLANOR.V4DriverCommonLib.Utility.Snmp;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using Newtonsoft.Json;

namespace VALLANOR.V4PrinterExtension.Utility
{
    /// <summary>
    /// A static class, so the only state it keeps between calls is the static session handle below,
    /// and every method is called without an instance.
    /// </summary>
    public static class ObtainDeviceUtil
    {
        /// <summary>
        /// Handle returned by OAPIAccessInit. GetAuthCapabilityOpenAPI and
        /// getEncryptionSettingsDesktop both store their session handle here and read it back for
        /// each later call in that session, so every call to either method overwrites whatever
        /// handle the field held before. A zero value means the session could not be opened.
        /// </summary>
        private static IntPtr _pObject;

        /// <summary>
        /// Get the device information that was derived from the System group of SNMP
        /// </summary>
        public static BDC3_SYSTEM GetSystemGroupInfo(string ipAddress, BDC3_COMM inputComm)
        {
            // getDefaultCommInfo builds the communication block from the address and the caller's
            // SNMP settings. comm is then passed by ref to the native call, so the block built
            // here is what the query runs with.
            BDC3_COMM comm = KmbdDllWrapper.getDefaultCommInfo(ipAddress, inputComm);
            BDC3_SYSTEM system = new BDC3_SYSTEM();
            // uint.MaxValue goes to Bdc3GetSystem as its timeout argument. version starts at 1 and
            // is passed by ref, so the native side is free to change it.
            uint timeOut = uint.MaxValue;
            uint version = 1;

            // The native call fills system through the ref argument and reports success as 0. Any
            // other code becomes a bare Exception with no message, so the exception carries no
            // return code and the caller learns only that this query failed.
            int ret = KmbdDllWrapper.Bdc3GetSystem(ref comm, timeOut, ref version, ref system);
            
            if (ret != 0)
            {
                throw new Exception();
            }

            return system;
        }

        /// <summary>
        /// Get the device information that was derived from the Kmdevice-name of SNMP
        /// </summary>
        public static BDC3_DEV_NAME GetDeviceName(string ipAddress, BDC3_COMM inputComm)
        {
            BDC3_COMM comm = KmbdDllWrapper.getDefaultCommInfo(ipAddress, inputComm);
            BDC3_DEV_NAME name = new BDC3_DEV_NAME();
            // Same shape as GetSystemGroupInfo, except that 0 is passed as the timeout argument.
            // name is filled through ref, and a nonzero return becomes a message-less Exception.
            uint timeOut = 0;
            uint version = 1;

            int ret = KmbdDllWrapper.Bdc3GetDevName(ref comm, timeOut, ref version, ref name);
            if (ret != 0)
            {
                throw new Exception();
            }

            return name;
        }

        /// <summary>
        /// Get the device information that was derived from the Kmoption-info of SNMP
        /// </summary>
        public static BDC3_OPTION[] GetOptionInfo()
        {
            // Unlike the two readers above, the address and SNMP settings come from the
            // PrintHelper singleton rather than from parameters. The device queried is therefore
            // whichever one PrintHelper currently points at.
            BDC3_COMM comm = KmbdDllWrapper.getDefaultCommInfo(PrintHelper.GetInstance().IPAddress, PrintHelper.GetInstance().SnmpSettings);
            uint count = 0;
            uint version = 1;

            // First pass: a null table asks only for the row count, which comes back through
            // count. A failure here throws before any array is built.
            int ret = KmbdDllWrapper.Bdc3GetOptionInfo(ref comm, ref count, ref version, null);
            if(ret != 0){
                throw new Exception();
            }
            // The array is sized from the first pass's count. With a count of 0 the array is
            // empty, and the second call still runs with it.
            BDC3_OPTION[] optionTable = new BDC3_OPTION[count];
            // Second pass fills the array allocated from the first count. The array is returned at
            // its allocated length, whatever count holds after this call.
            ret = KmbdDllWrapper.Bdc3GetOptionInfo(ref comm, ref count, ref version, optionTable);

            if (ret != 0)
            {
                throw new Exception();
            }
            return optionTable;
        }

        /// <summary>
        /// Get the device information that was derived from the Kmoption-info of SNMP
        /// </summary>
        public static BDC3_OPTIONAL_FUNCTION[] GetOptionalFunction()
        {
            // Same two-pass, count-then-fill pattern as GetOptionInfo, here for the
            // optional-function table, with the same message-less Exception on any nonzero return.
            BDC3_COMM comm = KmbdDllWrapper.getDefaultCommInfo(PrintHelper.GetInstance().IPAddress, PrintHelper.GetInstance().SnmpSettings);
            uint count = 0;
            uint version = 1;

            int ret = KmbdDllWrapper.Bdc3GetOptionalFunction(ref comm, ref count, ref version, null);
            if(ret != 0){
                throw new Exception();
            }
            BDC3_OPTIONAL_FUNCTION[] functionTable = new BDC3_OPTIONAL_FUNCTION[count];
            ret = KmbdDllWrapper.Bdc3GetOptionalFunction(ref comm, ref count, ref version, functionTable);

            if (ret != 0)
            {
                throw new Exception();
            }
            return functionTable;
        }

        /// <summary>
        /// Get the device information that was derived from the Kmfinisher-info of SNMP
        /// </summary>
        public static BDC3_FINISHER[] GetFinisherInfo()
        {
            // Two-pass read of the finisher table. UpdateDeviceOptions turns the result into a
            // list, and the finisher, punch and Z-fold matchers test its FinisherName and
            // Functions fields.
            BDC3_COMM comm = KmbdDllWrapper.getDefaultCommInfo(PrintHelper.GetInstance().IPAddress, PrintHelper.GetInstance().SnmpSettings);
            uint count = 0;
            uint version = 1;

            int ret = KmbdDllWrapper.Bdc3GetFinisherInfo(ref comm, ref count, ref version, null);
            if (ret != 0)
            {
                throw new Exception();
            }
            BDC3_FINISHER[] finisherTable = new BDC3_FINISHER[count];
            ret = KmbdDllWrapper.Bdc3GetFinisherInfo(ref comm, ref count, ref version, finisherTable);
            if (ret != 0)
            {
                throw new Exception();
            }
            return finisherTable;
        }

        /// <summary>
        /// Get the device information that was derived from the Kmmemory-capacity of SNMP
        /// </summary>
        public static BDC3_MEMORY[] GetMemoryCapacity()
        {
            // Two-pass read of the memory table, which getMemoryCapacityFromDevice later searches
            // by Type.
            BDC3_COMM comm = KmbdDllWrapper.getDefaultCommInfo(PrintHelper.GetInstance().IPAddress, PrintHelper.GetInstance().SnmpSettings);
            uint count = 0;
            uint version = 1;

            int ret = KmbdDllWrapper.Bdc3GetMemoryCapacity(ref comm, ref count, ref version, null);
            if (ret != 0)
            {
                throw new Exception();
            }
            BDC3_MEMORY[] memoryTable = new BDC3_MEMORY[count];
            ret = KmbdDllWrapper.Bdc3GetMemoryCapacity(ref comm, ref count, ref version, memoryTable);
            if (ret != 0)
            {
                throw new Exception();
            }
            return memoryTable;
        }

        /// <summary>
        /// Get the device information that was derived from the Kmhr-strage of SNMP
        /// </summary>
        public static BDC3_HR_STORAGE2[] GetHrStorage()
        {
            // Unlike the other table readers, version starts at 2 and a timeout argument of
            // uint.MaxValue is added. The version value that comes back from the first call is
            // checked below before any array is allocated.
            BDC3_COMM comm = KmbdDllWrapper.getDefaultCommInfo(PrintHelper.GetInstance().IPAddress, PrintHelper.GetInstance().SnmpSettings);
            uint count = 0;
            uint version = 2;
            uint timeout = uint.MaxValue;
            BDC3_HR_STORAGE2[] hrStorageTable = null;

            // First pass with the still-null table, so only count and version come back.
            int ret = KmbdDllWrapper.Bdc3GetHrStorage(ref comm, ref count, timeout, ref version, hrStorageTable);
            if (ret != 0)
            {
                throw new Exception();
            }

            // Any reply whose version is not 2 is rejected. An empty table is returned as is, so
            // getStorageInfo reports "None" when the device lists no storage.
            if (version != 2)
            {
                throw new Exception();
            }
            if (count == 0)
            {
                return new BDC3_HR_STORAGE2[0];
            }

            // Second pass into an array of exactly count rows. A nonzero return here throws, just
            // as on the first pass.
            hrStorageTable = new BDC3_HR_STORAGE2[count];
            ret = KmbdDllWrapper.Bdc3GetHrStorage(ref comm, ref count, timeout, ref version, hrStorageTable);

            if (ret != 0)
            {
                throw new Exception();
            }
            return hrStorageTable;
        }

        /// <summary>
        /// Get the device information that was derived from the Kmauth-capability of SNMP
        /// </summary>
        public static BDC3_AUTH_CAPABILITY GetAuthCapability()
        {
            // Reads the authentication capability over SNMP. UpdateDeviceOptions tries this first
            // and falls back to GetAuthCapabilityOpenAPI only if it throws.
            BDC3_COMM comm = KmbdDllWrapper.getDefaultCommInfo(PrintHelper.GetInstance().IPAddress, PrintHelper.GetInstance().SnmpSettings);
            uint version = 1;
            var authCapability = new BDC3_AUTH_CAPABILITY();

            // The struct's own Ver field is set to 1 before the call, in addition to the separate
            // version argument. Both reach the native side by ref.
            authCapability.Ver = 1;
            int ret = KmbdDllWrapper.Bdc3GetAuthCapability(ref comm, ref version, ref authCapability);
            if (ret != 0)
            {
                throw new Exception();
            }
            return authCapability;
        }

        /// <summary>
        /// Get the device information from the CGI using open api
        /// </summary>
        public static BDC3_AUTH_CAPABILITY GetAuthCapabilityOpenAPI()
        {
            // Fetches the same authentication data as GetAuthCapability, but over the Open API.
            // The reply is converted to the SNMP struct shape, so the matchers below accept either
            // source.
            OAPIConfiguration config = new OAPIConfiguration();
            VALLANOR.V4DriverCommonLib.Utility.OpenApi.Version oapiVersion = OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
            VALLANOR.V4DriverCommonLib.Utility.OpenApi.Version drvlibVersion = OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;
            string ipAddress = PrintHelper.GetInstance().IPAddress;
            int deviceModel = 2;
            // The configuration check comes first because it fills config, and config's
            // oapiVersion, portNo and ssl fields are the inputs to OAPIAccessInit below. Any
            // result other than kOAPINoErr throws before a session is opened.
            OAPIErr errInfo = OpenApiDllWrapper.OAPIConfigurationCheck(oapiVersion, drvlibVersion, ipAddress, ref config, deviceModel, (IntPtr)0);
            if (errInfo != OAPIErr.kOAPINoErr)
            {
                throw new Exception();
            }

            string proxyAddress = null;
            string proxyPort = null;
            // Opens the session with a null proxy address and port and stores the handle in the
            // shared field. A zero handle means no session exists, so the method throws without
            // calling OAPIAccessEnd.
            _pObject = OpenApiDllWrapper.OAPIAccessInit(config.oapiVersion, proxyAddress, proxyPort, ipAddress, config.portNo, config.ssl, deviceModel, (IntPtr)0);
            if (_pObject == (IntPtr)0)
            {
                throw new Exception();
            }

            AuthCapability authcapability = new AuthCapability();
            // Fills authcapability through ref. On failure the session is ended before the throw,
            // so an opened handle is closed on both the failure and success paths.
            errInfo = OpenApiDllWrapper.OAPIGetAuthCapability(_pObject, ref authcapability);
            if (errInfo != OAPIErr.kOAPINoErr)
            {
                OpenApiDllWrapper.OAPIAccessEnd(_pObject);
                throw new Exception();
            }
            // The session is ended before conversion, so if ConvertToBDC3AuthCapability throws,
            // the handle is already closed.
            OpenApiDllWrapper.OAPIAccessEnd(_pObject);
            return ConvertToBDC3AuthCapability(authcapability);
        }

      
        /// <summary>
        /// Extension on AuthCapability that maps its text fields onto enum members by building each
        /// member's name from a fixed prefix plus the upper-cased device text. For example, an
        /// authType of "abc" is looked up as BDC3_AUTH_TYPE_ABC. Text with no matching member
        /// throws, so the whole Open API read fails rather than yielding a partly filled struct.
        /// </summary>
        public static BDC3_AUTH_CAPABILITY ConvertToBDC3AuthCapability(this AuthCapability input){
            BDC3_AUTH_CAPABILITY auth_capability = new BDC3_AUTH_CAPABILITY();

            if(Enum.TryParse<BDC3_AUTH_TYPE>("BDC3_AUTH_TYPE_"+input.authType.ToUpper(), out auth_capability.AuthType) == false){
                throw new Exception("ConvertToBDC3AuthCapability Error");
            }
                
            auth_capability.MiddleServerRenewalFlag = (UInt32)input.middleServerRenewalFlag;
            
            // publicUser goes through ToString before upper-casing, so its own text form decides
            // which member name is looked up.
            if(Enum.TryParse<BDC3_PUBLIC_USER>("BDC3_PUBLIC_USER_"+input.publicUser.ToString().ToUpper(), out auth_capability.PublicUser)==false){
                throw new Exception("ConvertToBDC3AuthCapability Error");
            }
            
            // Converted through convertServerInfoList. A null server list, or a null server array
            // inside it, makes that helper throw a NullReferenceException out of this method.
            auth_capability.ServerInfoList = convertServerInfoList(input.authenticationServerInfoList);

            if(Enum.TryParse<BDC3_TRACK_TYPE>("BDC3_TRACK_TYPE_"+input.trackType.ToUpper(), out auth_capability.TrackType)==false){
                throw new Exception("ConvertToBDC3AuthCapability Error");
            }
            
            // Ver is set to 0 on the converted struct, unlike the 1 that GetAuthCapability sets
            // before its native call.
            auth_capability.Ver = 0;
            
            return auth_capability;
        }
        
        /// <summary>
        /// Copies each server's index and name into a new array sized from the source array's
        /// length. ArraySize is copied from the source's arraySize field rather than recomputed
        /// from the array. The count and indexes are narrowed to ushort in an unchecked cast, so a
        /// value of 70000 would become 4464.
        /// </summary>
        private static BDC3_SERVER_INFO_LIST convertServerInfoList(this AuthenticationServerInfoList_in_AuthCapability input){
            BDC3_SERVER_INFO_LIST list = new BDC3_SERVER_INFO_LIST();
            list.ArraySize = (ushort)input.arraySize;
            list.ServerList = new BDC3_SERVER_INFO[input.authenticationServerInfo.Length];
            int count = 0;
            foreach(AuthenticationServerInfo_in_AuthCapability serverInfo in input.authenticationServerInfo){
                list.ServerList[count] = new BDC3_SERVER_INFO();
                list.ServerList[count].Index = (ushort)serverInfo.index;
                list.ServerList[count].ServerName = serverInfo.serverName;
                count++;
            }
            return list;
        }
        
        /// <summary>
        /// Public entry point for the encryption settings; it delegates to
        /// getEncryptionSettingsDesktop.
        /// </summary>
        public static PrinterEncryptionSetting getEncryptionSettings(){
            return getEncryptionSettingsDesktop();
        }
        
        /// <summary>
        /// Reads the printer encryption settings over one Open API session in this order:
        /// configuration check, open, auth-capability query, login, encryption query, then logout
        /// and end. Every failure after the session opens ends the session before throwing, and
        /// after a successful login a failure also logs out first.
        /// </summary>
        public static PrinterEncryptionSetting getEncryptionSettingsDesktop(){
            OAPIConfiguration config = new OAPIConfiguration();
            VALLANOR.V4DriverCommonLib.Utility.OpenApi.Version oapiVersion = OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
            VALLANOR.V4DriverCommonLib.Utility.OpenApi.Version drvlibVersion = OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;
            string ipAddress = PrintHelper.GetInstance().IPAddress;
            int deviceModel = 2;
            OpenApiDllWrapper.OAPIConfigurationCheck(oapiVersion, drvlibVersion, ipAddress, ref config, deviceModel, (IntPtr)0);

            string proxyAddress = null;
            string proxyPort = null;
            _pObject = OpenApiDllWrapper.OAPIAccessInit(config.oapiVersion, proxyAddress, proxyPort, ipAddress, config.portNo, config.ssl, deviceModel, (IntPtr)0);
            if (_pObject == (IntPtr)0)
            {
                throw new Exception();
            }

            AuthCapability authcapability = new AuthCapability();
            // The auth-capability query has to succeed before login is attempted. A failure ends
            // the session and throws.
            OAPIErr errInfo = OpenApiDllWrapper.OAPIGetAuthCapability(_pObject, ref authcapability);
            if (errInfo != OAPIErr.kOAPINoErr)
            {
                OpenApiDllWrapper.OAPIAccessEnd(_pObject);
                throw new Exception();
            }

            OperatorInfo operatorInfo = null;
            string autoLogoutId = null;
            BoxInfoFlag boxInfoFlag = null;
            CustomSetting customSetting = null;
            SSOForBoxInfo ssoForBoxInfo = null;
            // Login is made with null for each of its five trailing arguments. A result other than
            // kOAPINoErr ends the session without a logout, since no login took place.
            OAPIErr ret = OpenApiDllWrapper.OAPILogin(_pObject, operatorInfo, autoLogoutId, customSetting, boxInfoFlag, ssoForBoxInfo);
            if (ret != OAPIErr.kOAPINoErr)
            {
                OpenApiDllWrapper.OAPIAccessEnd(_pObject);
                throw new Exception();
            }

            PrinterEncryptionSetting printerInfo = new PrinterEncryptionSetting(); 
            // printerInfo is filled through ref and returned only after logout and session end.
            ret = OpenApiDllWrapper.OAPIGetPrinterEncryptionSetting(_pObject, ref printerInfo);
            if (ret != OAPIErr.kOAPINoErr)
            {
                // Logout comes before OAPIAccessEnd here and on the success path below, undoing
                // login and then open in reverse order.
                OpenApiDllWrapper.OAPILogout(_pObject);
                OpenApiDllWrapper.OAPIAccessEnd(_pObject);
                throw new Exception();
            }

            OpenApiDllWrapper.OAPILogout(_pObject);
            OpenApiDllWrapper.OAPIAccessEnd(_pObject);

            return printerInfo;
       }
       
        /// <summary>
        /// Get the paper name settings from the device using the snmp api
        /// </summary>
        public static BDC3_ENTRY_PAPER_NAME[] getCustomPaperNameSettingsFromDevice()
        {
            // Two-pass read of the paper-name entries using the same count-then-fill pattern and
            // message-less exceptions as the other table readers.
            BDC3_COMM comm = KmbdDllWrapper.getDefaultCommInfo(PrintHelper.GetInstance().IPAddress, PrintHelper.GetInstance().SnmpSettings);
            uint count = 0;
            uint version = 1;

            int ret = KmbdDllWrapper.Bdc3GetEntryPaperName(ref comm, ref count, ref version, null);
            if (ret != 0)
            {
                throw new Exception();
            }
            BDC3_ENTRY_PAPER_NAME[] entryPaperNameTable = new BDC3_ENTRY_PAPER_NAME[count];
            ret = KmbdDllWrapper.Bdc3GetEntryPaperName(ref comm, ref count, ref version, entryPaperNameTable);
            if (ret != 0)
            {
                throw new Exception();
            }
            return entryPaperNameTable;
        }

        /// <summary>
        /// Get the tray settings from the device using the snmp api
        /// </summary>
        public static BDC3_INPUT_TRAY[] getPaperTraySettingsFromDevice()
        {
            BDC3_COMM comm = KmbdDllWrapper.getDefaultCommInfo(PrintHelper.GetInstance().IPAddress, PrintHelper.GetInstance().SnmpSettings);
            uint count = 0;
            // uint.MaxValue is passed as paperOutputTray, and the same value goes to both passes
            // of Bdc3GetInputTrayInfo.
            uint paperOutputTray = uint.MaxValue;
            uint version = 1;

            int ret = KmbdDllWrapper.Bdc3GetInputTrayInfo(ref comm, ref count, paperOutputTray, ref version, null);
            if (ret != 0)
            {
                throw new Exception();
            }
            BDC3_INPUT_TRAY[] inputTrayInfoTable = new BDC3_INPUT_TRAY[count];
            ret = KmbdDllWrapper.Bdc3GetInputTrayInfo(ref comm, ref count, paperOutputTray, ref version, inputTrayInfoTable);
            if (ret != 0)
            {
                throw new Exception();
            }
            return inputTrayInfoTable;
        }

        /// <summary>
        /// Changes the device options based on the options that are obtained from the IOT.
        /// </summary>
        /// <param name="deviceSettingName">Parameter that contains the options that need to be changed.</param>
        /// <param name="optionsFromDevice">Options from the device</param>
        public static List<AutoConfigItem> getOptionFromDevice(string deviceSettingName, BDC3_OPTION[] optionsFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            // Returns, in config order, each item under deviceSettingName whose option the device
            // reports. A setting name absent from autoConfig gives an empty list. Any exception,
            // such as one from a missing OptionType or OptionName key, ends the scan and returns
            // the items gathered so far.
            List<AutoConfigItem> itemsToChange = new List<AutoConfigItem>();
            try
            {
                //Compare the SNMP obtained values with the values;
                List<AutoConfigItem> configItems = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out configItems))
                {
                    foreach (AutoConfigItem configItem in configItems)
                    {
                        BDC3_OPTION_TYPE optionInt;
                        List<KeyValuePair<string, string>> kvp = configItem.KeyValues;
                        // FirstOrDefault on a KeyValuePair list yields a pair with a null Key and
                        // Value when the key is missing, so the ToUpper and Contains calls below
                        // throw for such an item.
                        KeyValuePair<string, string> OptionType = kvp.Where(w => w.Key == "OptionType").FirstOrDefault();
                        KeyValuePair<string, string> OptionName = kvp.Where(z => z.Key == "OptionName").FirstOrDefault();
                        // The parse result is ignored. If the text names no BDC3_OPTION_TYPE
                        // member, optionInt keeps the enum's zero value and the comparison below
                        // uses it.
                        Enum.TryParse<BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out optionInt);
                        bool isItemMatched = true;
                        // Count() == 1 requires exactly one matching device row. A device that
                        // lists the same type and name twice does not match.
                        isItemMatched = optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == OptionName.Value).Count() == 1;
                        // For a name like "A|B", every part is tested, and every part must be
                        // listed. With "A|B" where the device lists only A, the item is not added.
                        if (OptionName.Value.Contains("|"))
                        {
                            string[] finishers = OptionName.Value.Split('|');
                            // For names containing '|', the whole-name result above is discarded,
                            // because the loop restarts from true.
                            isItemMatched = true;
                            for (int i = 0; i < finishers.Length; i++)
                            {
                                string optionName1 = finishers[i];
                                isItemMatched = isItemMatched && optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == optionName1).Count() == 1;
                            }
                        }
                        if (isItemMatched)
                        {
                            itemsToChange.Add(configItem);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
            }
            return itemsToChange;
        }

        /// <summary>
        /// Changes the device options based on the options that are obtained from the IOT.
        /// </summary>
        /// <param name="deviceSettingName">Parameter that contains the options that need to be changed.</param>
        /// <param name="optionsFromDevice">Options from the device</param>
        public static List<AutoConfigItem> getPostInserterOptionFromDevice(string deviceSettingName, BDC3_OPTION[] optionsFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            // Same matching as getOptionFromDevice, used for Config_PostInserter: the option type
            // and name must match exactly one device row, and every part of a '|' name must be
            // listed. Exceptions are swallowed and the partial list is returned.
            List<AutoConfigItem> itemsToChange = new List<AutoConfigItem>();
            try
            {
                //Compare the SNMP obtained values with the values;
                List<AutoConfigItem> configItems = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out configItems))
                {
                    foreach (AutoConfigItem configItem in configItems)
                    {
                        BDC3_OPTION_TYPE optionInt;
                        List<KeyValuePair<string, string>> kvp = configItem.KeyValues;
                        KeyValuePair<string, string> OptionType = kvp.Where(w => w.Key == "OptionType").FirstOrDefault();
                        KeyValuePair<string, string> OptionName = kvp.Where(z => z.Key == "OptionName").FirstOrDefault();
                        // As in getOptionFromDevice, a failed parse leaves optionInt at the enum's
                        // zero value and the search goes on with it.
                        Enum.TryParse<BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out optionInt);
                        bool isItemMatched = true;
                        isItemMatched = optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == OptionName.Value).Count() == 1;
                        // With "|" names, every part must be listed by the device.
                        if (OptionName.Value.Contains("|"))
                        {
                            string[] finishers = OptionName.Value.Split('|');
                            isItemMatched = true;
                            for (int i = 0; i < finishers.Length; i++)
                            {
                                string optionName1 = finishers[i];
                                isItemMatched = isItemMatched && optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == optionName1).Count() == 1;
                            }
                        }
                        if (isItemMatched)
                        {
                            itemsToChange.Add(configItem);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
            }
            return itemsToChange;
        }


        /// <summary>
        /// True when exactly one finisher row carries this FinisherName. Zero or two rows both give
        /// false.
        /// </summary>
        private static bool getFinisher(KeyValuePair<string, string> OptionName, BDC3_FINISHER[] optionsFromDevice)
        {
            return optionsFromDevice.Where(m => m.FinisherName == OptionName.Value).Count() == 1;
        }

        /// <summary>
        /// Finisher-only test for items whose name has no underscore: exactly one option row must
        /// have the parsed type and the given name.
        /// </summary>
        private static bool getFinisherOnly(KeyValuePair<string, string> OptionName, KeyValuePair<string, string> OptionType, BDC3_OPTION[] optionsFromDevice)
        {
            BDC3_OPTION_TYPE optionInt;
            Enum.TryParse<BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out optionInt);
            return optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == OptionName.Value).Count() == 1;
        }

        /// <summary>
        /// Overload that checks a bare name against the finisher table.
        /// getFinisherPlusFinisherOption uses it as a second chance for the finisher part.
        /// </summary>
        private static bool getFinisherOnly(string finisherName, BDC3_FINISHER[] finishersFromDevice)
        {
            return finishersFromDevice.Where(m => m.FinisherName == finisherName).Count() == 1;
        }


        /// <summary>
        /// Tests an item naming a finisher plus an option. A name "F+O" splits into finisher F and
        /// option O, and any parts after a second '+' are ignored; without a '+', both parts are
        /// the whole name. The finisher part must appear exactly once as an option row of
        /// finisherType, or else exactly once in the finisher table. The option part then matches
        /// if exactly one row of either finisherType or finisherOptionType has that name. Failing
        /// that, the whole original name under finisherType decides.
        /// </summary>
        private static bool getFinisherPlusFinisherOption(KeyValuePair<string, string> OptionName, KeyValuePair<string, string> OptionType, BDC3_OPTION[] optionsFromDevice, BDC3_FINISHER[] finishersFromDevice)
        {
            BDC3_OPTION_TYPE finisherType;
            BDC3_OPTION_TYPE finisherOptionType;
            Enum.TryParse<BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out finisherType);
            // finisherOptionType is built from the same type text with OPTION appended, so an
            // OptionType of "x" is looked up as BDC3_OPTION_TYPE_XOPTION. As elsewhere, a failed
            // parse leaves the zero value.
            Enum.TryParse<BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper()+"OPTION", out finisherOptionType);
            string finisherName;
            string optionName;
            bool hasMatch;
            if(OptionName.Value.Contains("+")){
                string[] finisherAndOptions = OptionName.Value.Split('+');
                finisherName = finisherAndOptions[0];
                optionName = finisherAndOptions[1];
            }else{
                finisherName = OptionName.Value;
                optionName = OptionName.Value;
            }
            
            hasMatch = optionsFromDevice.Where(m => m.OptionType == finisherType && m.OptionName == finisherName).Count() == 1;
            if(!hasMatch){
                hasMatch = getFinisherOnly(finisherName, finishersFromDevice);
            }
            if (!hasMatch)
            {
                return false;
            }

            if(optionsFromDevice.Where(m => (m.OptionType == finisherOptionType || m.OptionType==finisherType) && m.OptionName == optionName).Count() == 1){
                return true;
            }

            // Last chance: the unsplit name, with its '+' kept, as a single option row of
            // finisherType.
            return optionsFromDevice.Where(m => m.OptionType == finisherType  && m.OptionName == OptionName.Value).Count() == 1;
        }

        /// <summary>
        /// Option-only test: the whole name must appear exactly once under the type text with
        /// OPTION appended.
        /// </summary>
        private static bool getFinisherOption(KeyValuePair<string, string> OptionName, KeyValuePair<string, string> OptionType, BDC3_OPTION[] optionsFromDevice, BDC3_FINISHER[] finishersFromDevice)
        {
            BDC3_OPTION_TYPE finisherType;
            Enum.TryParse<BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper() + "OPTION", out finisherType);
            string finisherName = OptionName.Value;
            return optionsFromDevice.Where(m => m.OptionType == finisherType && m.OptionName == finisherName).Count() == 1;
        }


        /// <summary>
        /// Changes the device option finisher based on the options that are obtained from the IOT.
        /// </summary>
        /// <param name="deviceSettingName">Parameter that contains the option finisher that need to be changed.</param>
        /// <param name="optionsFromDevice">Options from the device</param>
        public static List<AutoConfigItem> getFinisherFromDevice(string deviceSettingName, BDC3_OPTION[] optionsFromDevice, BDC3_FINISHER[] finishersFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            // Two kinds of item share Config_Finisher. Names containing '_' are
            // finisher-plus-option combinations, tried first with getFinisherPlusFinisherOption
            // and then with getFinisherOption. Other names are plain finishers, tested with
            // getFinisherOnly against the option table. UpdateDeviceOptions falls back to the
            // finisher-table overload when this returns nothing.
            List<AutoConfigItem> itemsToChange = new List<AutoConfigItem>();
            try
            {
                //Compare the SNMP obtained values with the values;
                List<AutoConfigItem> configItems = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out configItems))
                {
                    // These two hold the most recent matched item of each kind across the whole
                    // loop, not just the current iteration.
                    AutoConfigItem isMatchedFinisher = null;
                    AutoConfigItem isMatchedFinisherOption = null;
                    foreach (AutoConfigItem configItem in configItems)
                    {
                        List<KeyValuePair<string, string>> kvp = configItem.KeyValues;
                        KeyValuePair<string, string> OptionType = kvp.Where(w => w.Key == "OptionType").FirstOrDefault();
                        KeyValuePair<string, string> OptionName = kvp.Where(z => z.Key == "OptionName").FirstOrDefault();
                        bool isItemMatched = true;
                        if (configItem.Name.Contains("_"))
                        {
                            isItemMatched = getFinisherPlusFinisherOption(OptionName, OptionType, optionsFromDevice, finishersFromDevice);
                            if(!isItemMatched){
                                isItemMatched = getFinisherOption(OptionName, OptionType, optionsFromDevice, finishersFromDevice);
                            }
                            if (isItemMatched)
                            {
                                isMatchedFinisherOption = configItem; 
                            }
                        }
                        else {
                            isItemMatched = getFinisherOnly(OptionName, OptionType, optionsFromDevice);
                            if (isItemMatched)
                            {
                                isMatchedFinisher = configItem;
                            }
                        }

                        // The item added is the latest matched combination item if any combination
                        // has matched so far, and otherwise the latest matched plain item. Once a
                        // combination has matched, each later match adds that combination entry
                        // rather than the current item.
                        if (isItemMatched)
                        {
                            if(isMatchedFinisherOption == null){
                                itemsToChange.Add(isMatchedFinisher);
                            }else{
                                itemsToChange.Add(isMatchedFinisherOption);
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
            }
            return itemsToChange;
        }

         /// <summary>
        /// Changes the device option finisher based on the options that are obtained from the IOT.
        /// </summary>
        /// <param name="deviceSettingName">Parameter that contains the option finisher that need to be changed.</param>
        /// <param name="optionsFromDevice">Options from the device</param>
        public static List<AutoConfigItem> getFinisherFromDevice(string deviceSettingName, BDC3_FINISHER[] optionsFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            // Used by UpdateDeviceOptions when the option-table matcher finds nothing. It keeps
            // each item whose OptionName appears exactly once as a FinisherName in the finisher
            // table, in config order.
            List<AutoConfigItem> itemsToChange = new List<AutoConfigItem>();
            try
            {
                //Compare the SNMP obtained values with the values;
                List<AutoConfigItem> configItems = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out configItems))
                {
                    foreach (AutoConfigItem configItem in configItems)
                    {
                        List<KeyValuePair<string, string>> kvp = configItem.KeyValues;
                        KeyValuePair<string, string> OptionName = kvp.Where(z => z.Key == "OptionName").FirstOrDefault();
                        if (getFinisher(OptionName, optionsFromDevice))
                        {
                            itemsToChange.Add(configItem);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
            }
            return itemsToChange;
        }

        /// <summary>
        /// Changes the device options based on the options that are obtained from the IOT.
        /// </summary>
        /// <param name="deviceSettingName">Parameter that contains the options that need to be changed.</param>
        /// <param name="optionsFromDevice">Options from the device</param>
        public static string getFinisherOptionFromDevice(string deviceSettingName, BDC3_OPTION[] optionsFromDevice, List<BDC3_FINISHER> finisherList, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            // Returns the name of the last item whose option is listed once and whose functions
            // are all present in the finisher list, or "" when none qualifies. Unlike the
            // list-returning matchers, an exception here returns its message with the selection so
            // far appended.
            string selectedOption = "";
            try
            {
                //Compare the SNMP obtained values with the values;
                List<AutoConfigItem> configItems = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out configItems))
                {
                    foreach (AutoConfigItem configItem in configItems)
                    {
                        BDC3_OPTION_TYPE optionInt;
                        BDC3_FIN finisherInt;
                        List<KeyValuePair<string, string>> kvp = configItem.KeyValues;
                        KeyValuePair<string, string> OptionType = kvp.Where(w => w.Key == "OptionType").FirstOrDefault();
                        KeyValuePair<string, string> OptionName = kvp.Where(z => z.Key == "OptionName").FirstOrDefault();
                        KeyValuePair<string, string> Functions = kvp.Where(x => x.Key == "Functions").FirstOrDefault();
                        
                        Enum.TryParse<BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out optionInt);
                        // Counts the device option rows with the parsed type and the item's name.
                        // Both branches below require exactly 1.
                        var numMatchedFinisherOption = optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == OptionName.Value).Count();

                        if (Functions.Value.Contains("|"))
                        {
                            string[] funcList = Functions.Value.Split('|');
                            var funcMatched = 0;
                            foreach (string func in funcList)
                            {
                                Enum.TryParse<BDC3_FIN>(func, out finisherInt);
                                // For "A|B", funcMatched totals, per function, the finishers whose
                                // Functions bits include that flag, and the item qualifies when
                                // the total equals the part count. The parts are parsed as
                                // written, without ToUpper. Example: one finisher carrying both
                                // flags gives 1+1=2, which equals the two parts, so the item
                                // matches.
                                funcMatched += finisherList.Where(a => PrintHelper.GetInstance().isBitSet((uint)a.Functions, (uint)finisherInt)).Count();
                            }
                            if (numMatchedFinisherOption == 1 && funcMatched == funcList.Count())
                            {
                                selectedOption = configItem.Name;
                            }
                        }
                        else
                        {
                            Enum.TryParse<BDC3_FIN>(Functions.Value.ToUpper(), out finisherInt);
                            // A single function is upper-cased before parsing and compared with
                            // ==. A finisher therefore matches only when its Functions value
                            // equals that one flag exactly, not when it merely includes it.
                            int funcMatched = finisherList.Where(a => a.Functions == finisherInt).Count();
                            if (numMatchedFinisherOption == 1 && funcMatched == 1)
                            {
                                selectedOption = configItem.Name;
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                // An item lacking a Functions entry, for instance, throws on Contains and lands
                // here. The returned string is then the message text followed by any name chosen
                // before the failure.
                return ex.Message+selectedOption;
            }
            return selectedOption;
        }

        /// <summary>
        /// Changes the device options based on the options that are obtained from the IOT.
        /// </summary>
        /// <param name="deviceSettingName">Parameter that contains the options that need to be changed.</param>
        /// <param name="optionsFromDevice">Options from the device</param>
        public static List<AutoConfigItem> getZFoldOptionFromDevice(string deviceSettingName, BDC3_OPTION[] optionsFromDevice, List<BDC3_FINISHER> finisherList, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            // Collects the Config_PunchZFoldUnit items the device supports, preferring those that
            // match the most functions. Items with an empty key-value list are skipped, items
            // without Functions are added on the option match alone, and the others go through the
            // scoring below.
            List<AutoConfigItem> listMatchedConfig = new List<AutoConfigItem>();
            // This running maximum only lets an item in if its score is at least the best seen so
            // far. When a higher score is found, earlier lower-scoring items are removed, so only
            // the best-scoring items remain. For example, a single-function item scores 1+1=2 and a
            // two-function item scores 1+2=3. After the 3, a later 2 is rejected, and an earlier 2
            // is removed.
            int maxNumberParams = 0;
            try
            {
                //Compare the SNMP obtained values with the values;
                List<AutoConfigItem> configItems = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out configItems))
                {
                    foreach (AutoConfigItem configItem in configItems)
                    {
                        List<KeyValuePair<string, string>> kvp = configItem.KeyValues;
                        // An item with no key-value pairs is skipped, so the lookups below do not
                        // throw on it.
                        if(kvp.Count() != 0){
                            BDC3_OPTION_TYPE optionInt;
                            BDC3_FIN finisherInt;
                            KeyValuePair<string, string> OptionType = kvp.Where(w => w.Key == "OptionType").FirstOrDefault();
                            KeyValuePair<string, string> OptionName = kvp.Where(z => z.Key == "OptionName").FirstOrDefault();
                            KeyValuePair<string, string> Functions = kvp.Where(x => x.Key == "Functions").FirstOrDefault();
                            
                            Enum.TryParse<BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out optionInt);
                            var numMatchedFinisherOption = optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == OptionName.Value).Count();
                            
                            // A Functions-less item is added whenever its option matches. The
                            // RemoveAll calls below drop only items that have Functions, so such
                            // an item stays in the result whatever the scores.
                            if(Functions.Value == null){
                                if(numMatchedFinisherOption == 1){
                                    listMatchedConfig.Add(configItem);
                                }
                                continue;
                            }
                            
                            if (Functions.Value.Contains("|"))
                            {
                                string[] funcList = Functions.Value.Split('|');
                                var funcMatched = 0;
                                foreach(string func in funcList){
                                    Enum.TryParse<BDC3_FIN>(func, out finisherInt);
                                    // This is a bit test through PrintHelper.isBitSet, so a
                                    // finisher counts when its Functions value includes the flag
                                    // among others. Two finishers carrying the same flag add 2.
                                    funcMatched += finisherList.Where(a => PrintHelper.GetInstance().isBitSet((uint)a.Functions, (uint)finisherInt)).Count();
                                }
                                if(numMatchedFinisherOption == 1 && funcMatched == funcList.Count() && maxNumberParams <= (numMatchedFinisherOption+funcMatched)){
                                    if(maxNumberParams < (numMatchedFinisherOption+funcMatched)){
                                        listMatchedConfig.RemoveAll(c => c.KeyValues.Where(k => k.Key == "Functions").FirstOrDefault().Value != null);
                                    }
                                    maxNumberParams = numMatchedFinisherOption+funcMatched;
                                    listMatchedConfig.Add(configItem);
                                }
                            }
                            else
                            {
                                Enum.TryParse<BDC3_FIN>(Functions.Value.ToUpper(), out finisherInt);
                                // Same bit test for a single function, this time after
                                // upper-casing the text. One finisher with the flag gives a score
                                // of 1+1=2.
                                int funcMatched = finisherList.Where(a => PrintHelper.GetInstance().isBitSet((uint)a.Functions, (uint)finisherInt)).Count();
                                if (numMatchedFinisherOption == 1 && funcMatched == 1 && maxNumberParams <= (numMatchedFinisherOption+funcMatched))
                                {
                                    if(maxNumberParams < (numMatchedFinisherOption+funcMatched)){
                                        listMatchedConfig.RemoveAll(c => c.KeyValues.Where(k => k.Key == "Functions").FirstOrDefault().Value != null);
                                    }
                                    maxNumberParams = numMatchedFinisherOption+funcMatched;
                                    listMatchedConfig.Add(configItem);
                                }
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
            }
            return listMatchedConfig;
        }

        /// <summary>
        /// Changes the device option punch unit based on the options that are obtained from the IOT.
        /// </summary>
        /// <param name="deviceSettingName">Parameter that contains the option punch uit that need to be changed.</param>
        /// <param name="optionsFromDevice">Options from the device</param>
        public static List<AutoConfigItem> getPunchUnitOptionFromDevice(string deviceSettingName, BDC3_OPTION[] optionsFromDevice, List<BDC3_FINISHER> finisherList, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            // Items under Config_PunchUnit are kept when their option appears once and each of
            // their one or two functions appears on exactly one finisher. A matched two-function
            // item clears every item without '|' from the list and sets doubleParam. After that,
            // single-function and function-less items are no longer added.
            List<AutoConfigItem> listMatchedConfig = new List<AutoConfigItem>();
            try
            {
                //Compare the SNMP obtained values with the values;
                List<AutoConfigItem> configItems = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out configItems))
                {
                    // doubleParam is 0 until a two-function item matches and 2 afterwards. It
                    // never goes back to 0 within a call.
                    int doubleParam = 0;
                    foreach (AutoConfigItem configItem in configItems)
                    {
                        BDC3_OPTION_TYPE optionInt;
                        BDC3_FIN finisherInt;
                        List<KeyValuePair<string, string>> kvp = configItem.KeyValues;
                        KeyValuePair<string, string> OptionType = kvp.Where(w => w.Key == "OptionType").FirstOrDefault();
                        KeyValuePair<string, string> OptionName = kvp.Where(z => z.Key == "OptionName").FirstOrDefault();
                        KeyValuePair<string, string> Functions = kvp.Where(x => x.Key == "Functions").FirstOrDefault();
                        
                        Enum.TryParse<BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out optionInt);
                        var numMatchedFinisherOption = optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == OptionName.Value).Count();

                        // An item without functions is decided by the option alone, as a
                        // single-function item.
                        if (Functions.Value == null)
                        {
                            if (numMatchedFinisherOption == 1 && doubleParam != 2)
                            {
                                listMatchedConfig.Add(configItem);
                            }
                        }
                        else if (Functions.Value.Contains("|"))
                        {
                            string[] funcList = Functions.Value.Split('|');
                            // Only the first two parts are parsed, so in "A|B|C" the C is not
                            // checked. The parts are parsed as written, without upper-casing.
                            Enum.TryParse<BDC3_FIN>(funcList[0], out finisherInt);
                            BDC3_FIN finisherInt1;
                            Enum.TryParse<BDC3_FIN>(funcList[1], out finisherInt1);
                            int funcMatched = finisherList.Where(a => PrintHelper.GetInstance().isBitSet((uint)a.Functions, (uint)finisherInt)).Count();
                            int funcMatched1 = finisherList.Where(a => PrintHelper.GetInstance().isBitSet((uint)a.Functions, (uint)finisherInt1)).Count();
                            if (numMatchedFinisherOption == 1 && funcMatched == 1 && funcMatched1 == 1)
                            {
                                // Items whose Functions is null count as having no '|' because of
                                // the ?? "", so both function-less and single-function items are
                                // removed. Earlier two-function items remain alongside the new
                                // one.
                                listMatchedConfig.RemoveAll(c => !(c.KeyValues.Where(k => k.Key == "Functions").FirstOrDefault().Value ?? "").Contains("|"));
                                listMatchedConfig.Add(configItem);
                                doubleParam=2;
                            }
                        }
                        else
                        {
                            // A single function is upper-cased first. The match needs exactly one
                            // finisher with that bit set, and no two-function item matched
                            // earlier.
                            Enum.TryParse<BDC3_FIN>(Functions.Value.ToUpper(), out finisherInt);
                            int funcMatched = finisherList.Where(a => PrintHelper.GetInstance().isBitSet((uint)a.Functions, (uint)finisherInt)).Count();
                            if (numMatchedFinisherOption == 1 && funcMatched == 1 && doubleParam != 2)
                            {
                                listMatchedConfig.Add(configItem);
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
            }
            return listMatchedConfig;
        }

        /// <summary>
        /// Changes the device options based on the options that are obtained from the IOT.
        /// </summary>
        /// <param name="deviceSettingName">Parameter that contains the options that need to be changed.</param>
        /// <param name="optionsFromDevice">Options from the device</param>
        public static string getFinisherOptionFromDevice(string deviceSettingName, BDC3_OPTION[] optionsFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            // Picks the name of the last item whose option appears exactly once on the device, and
            // the decision rests only on that option match. An item without Functions throws on
            // Contains, and the empty catch returns the choice made so far.
            string selectedOption = "";
            try
            {
                //Compare the SNMP obtained values with the values;
                List<AutoConfigItem> configItems = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out configItems))
                {
                    foreach (AutoConfigItem configItem in configItems)
                    {
                        BDC3_OPTION_TYPE optionInt;
                        List<KeyValuePair<string, string>> kvp = configItem.KeyValues;
                        KeyValuePair<string, string> OptionType = kvp.Where(w => w.Key == "OptionType").FirstOrDefault();
                        KeyValuePair<string, string> OptionName = kvp.Where(z => z.Key == "OptionName").FirstOrDefault();
                        KeyValuePair<string, string> Functions = kvp.Where(x => x.Key == "Functions").FirstOrDefault();
                        BDC3_FIN finisherInt;
                        Enum.TryParse<BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out optionInt);
                        var numMatchedFinisherOption = optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == OptionName.Value).Count();
                        if (Functions.Value.Contains("|"))
                        {
                            string[] funcList = Functions.Value.Split('|');
                            Enum.TryParse<BDC3_FIN>(funcList[0], out finisherInt);
                            BDC3_FIN finisherInt1;
                            Enum.TryParse<BDC3_FIN>(funcList[1], out finisherInt1);
                            if (numMatchedFinisherOption == 1)
                            {
                                selectedOption = configItem.Name;
                            }
                        }
                        else
                        {
                            Enum.TryParse<BDC3_FIN>(Functions.Value.ToUpper(), out finisherInt);
                            if (numMatchedFinisherOption == 1)
                            {
                                selectedOption = configItem.Name;
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
            }
            return selectedOption;
        }

        /// <summary>
        /// Changes the device options based on the options that are obtained from the IOT.
        /// </summary>
        /// <param name="deviceSettingName">Parameter that contains the options that need to be changed.</param>
        /// <param name="optionsFromDevice">Options from the device</param>
        public static string getModelNameFromDevice(string deviceSettingName, ushort[] SysOID, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            // Turns the device's sysObjectID into dotted text and returns the name of the last
            // Config_Model item whose sysOID entry matches it, either exactly or by a trailing
            // '*'. Returns "" when nothing matches or when any step throws.
            string modelName = "";
            try
            {
                List<AutoConfigItem> configItems = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out configItems))
                {
                    int sysObjectIdCount = SysOID.Length - 1;
                    while(SysOID[sysObjectIdCount-1]==0){
                        sysObjectIdCount--;
                    }
                    ushort[] finalSysObjectId = new ushort[sysObjectIdCount];
                    Array.Copy(SysOID, finalSysObjectId, sysObjectIdCount);
                    string finalSysOID = string.Join(".", finalSysObjectId.Select(x => x.ToString()).ToArray());


                    //The below code is not an elegent solution, but it provides the code the flexibilty to addd new models without changing the code.
                    foreach (AutoConfigItem configItem in configItems)
                    {
                        bool isItemMatched = false;

                        // When an item has several sysOID entries, each one overwrites
                        // isItemMatched, so only the last entry's result counts for that item.
                        foreach (KeyValuePair<string, string> kvp in configItem.KeyValues.Where(k => k.Key == "sysOID"))
                        {
                            if (kvp.Value.EndsWith("*"))
                            {
                                int indexOfStar = kvp.Value.IndexOf("*");
                                int indexToRemoveTill = finalSysOID.LastIndexOf(".");
                                isItemMatched = kvp.Value.Substring(0, indexOfStar - 1) == finalSysOID.Substring(0, indexToRemoveTill);
                            }
                            else
                            {
                                isItemMatched = kvp.Value == finalSysOID;
                            }
                        }
                        // A later matching item overwrites an earlier one, so the last match in
                        // config order wins.
                        if (isItemMatched)
                        {
                            modelName = configItem.Name;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return modelName;

        }

        /// <summary>
        /// Changes the device options based on the options that are obtained from the IOT.
        /// </summary>
        /// <param name="deviceSettingName">Parameter that contains the options that need to be changed.</param>
        /// <param name="authcapabiilityFromDevice">Options from the device</param>
        public static string getAuthCapabilityFromDevice(string deviceSettingName, BDC3_AUTH_CAPABILITY authcapabilityFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            // Returns the name of the last item whose AuthType text, appended to BDC3_AUTH_TYPE_,
            // parses to the device's AuthType. An unparsable value is skipped, not treated as the
            // zero member.
            string selectedOption = "";
            try
            {
                List<AutoConfigItem> configItems = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out configItems))
                {
                    //The below code is not an elegent solution, but it provides the code the flexibilty to addd new models without changing the code.
                    foreach (AutoConfigItem configItem in configItems)
                    {
                        KeyValuePair<string, string> AuthType = configItem.KeyValues.Where(w => w.Key == "AuthType").FirstOrDefault();
                        BDC3_AUTH_TYPE item;
                        // Enum.TryParse is case-sensitive and the text is not upper-cased here, so
                        // the config value must match the member suffix's case exactly. The
                        // public-user and track-type matchers upper-case first.
                        if(Enum.TryParse<BDC3_AUTH_TYPE>("BDC3_AUTH_TYPE_"+AuthType.Value, out item) && authcapabilityFromDevice.AuthType == item){
                            selectedOption = configItem.Name; 
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return selectedOption;

        }


        /// <summary>
        /// Changes the device options based on the options that are obtained from the IOT.
        /// </summary>
        /// <param name="deviceSettingName">Parameter that contains the options that need to be changed.</param>
        /// <param name="publicUserFromDevice">Options from the device</param>
        public static string getPublicUserFromDevice(string deviceSettingName, BDC3_AUTH_CAPABILITY authcapabilityFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            // Same pattern for PublicUser, with the config text upper-cased first. A missing
            // PublicUser key throws on ToUpper, and the empty catch returns what was chosen so
            // far.
            string selectedOption = "";
            try
            {
                List<AutoConfigItem> configItems = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out configItems))
                {
                    foreach (AutoConfigItem configItem in configItems)
                    {
                        KeyValuePair<string, string> publicUser = configItem.KeyValues.Where(w => w.Key == "PublicUser").FirstOrDefault();
                        BDC3_PUBLIC_USER item;
                        if(Enum.TryParse<BDC3_PUBLIC_USER>("BDC3_PUBLIC_USER_"+publicUser.Value.ToUpper(), out item) && authcapabilityFromDevice.PublicUser == item){
                            selectedOption = configItem.Name; 
                        }
                    }
                }

            }
            catch (Exception ex)
            {
            }
            return selectedOption;
        }


        /// <summary>
        /// Changes the device options based on the options that are obtained from the IOT.
        /// </summary>
        /// <param name="deviceSettingName">Parameter that contains the options that need to be changed.</param>
        /// <param name="trackTypeFromDevice">Options from the device</param>
        public static string getTrackTypeFromDevice(string deviceSettingName, BDC3_AUTH_CAPABILITY authcapabilityFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            // Same pattern for TrackType: an upper-cased, parsable value equal to the device's
            // TrackType selects the item, and the last such item wins.
            string selectedOption = "";
            try
            {
                List<AutoConfigItem> configItems = new List<AutoConfigItem>();

                //Compare the SNMP obtained values with the values;
                if (autoConfig.TryGetValue(deviceSettingName, out configItems))
                {
                    foreach (AutoConfigItem configItem in configItems)
                    {
                        KeyValuePair<string, string> trackType = configItem.KeyValues.Where(w => w.Key == "TrackType").FirstOrDefault();
                        BDC3_TRACK_TYPE item;
                        if(Enum.TryParse<BDC3_TRACK_TYPE>("BDC3_TRACK_TYPE_"+trackType.Value.ToUpper(), out item) && authcapabilityFromDevice.TrackType == item){
                            selectedOption = configItem.Name; 
                        }
                    }
                }

            }
            catch (Exception ex)
            {
            }
            return selectedOption;
        }

        /// <summary>
        /// Changes the device options based on the options that are obtained from the IOT.
        /// </summary>
        /// <param name="deviceSettingName">Parameter that contains the options that need to be changed.</param>
        /// <param name="memoryCapcacityFromDevice">Options from the device</param>
        public static string getMemoryCapacityFromDevice(string deviceSettingName, BDC3_MEMORY[] memoryFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            // Returns the name of the last item whose Type names a memory type listed exactly once
            // by the device. A device that reports two rows of the same type matches no item of
            // that type.
            string selectedOption = "";
            try
            {
                List<AutoConfigItem> configItems = new List<AutoConfigItem>();

                //Compare the SNMP obtained values with the values;
                if (autoConfig.TryGetValue(deviceSettingName, out configItems))
                {
                    foreach (AutoConfigItem configItem in configItems)
                    {
                        BDC3_MEMORY_TYPE memType;
                        KeyValuePair<string, string> typeAttribute = configItem.KeyValues.Where(w => w.Key == "Type").FirstOrDefault();
                        // A failed parse leaves memType at the enum's zero value, and the device
                        // rows are then searched for that value.
                        Enum.TryParse<BDC3_MEMORY_TYPE>("BDC3_MEMORY_TYPE_" + typeAttribute.Value.ToUpper(), out memType);
                        if (memoryFromDevice.Where(m => m.Type == memType).Count() == 1)
                        {
                            selectedOption = configItem.Name;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
            }
            return selectedOption;

        }

        /// <summary>
        /// Walks the matched items in order and returns the first whose Name is among the setting's
        /// available options. If none is, it falls back to the first available option. An empty
        /// available list throws here, and UpdateDeviceOptions' outer catch then ends the whole
        /// update.
        /// </summary>
        private static string GetCurrentlySelectedOption(List<AutoConfigItem> autoConfigItems, List<string> availableOptions)
        {
            string selectedOption = null;
            foreach (var configItem in autoConfigItems)
            {
                selectedOption = availableOptions.Where(o => o == configItem.Name).FirstOrDefault();
                if (selectedOption != null)
                {
                    return selectedOption;
                }
            }
            // Also reached when nothing matched at all. Callers then overwrite this result with
            // their own default, such as "None".
            return availableOptions[0];
        }

        /// <summary>
        /// Gets the hard drive and ssd information from HRStorage.
        /// </summary>
        /// <param name="hddInfo">Parameter that will contain the hard drive information.</param>
        /// <param name="ssdInfo">Parameter that will contain the ssd information.</param>
        private static void getStorageInfo(out string hddInfo, out string ssdInfo)
        {
            // Exceptions from GetHrStorage are not caught here and pass to the caller.
            var hrStrorageInfo = GetHrStorage();
            // A disk counts when its description is exactly "HDD" or "%disk%" and its size is
            // nonzero. The comparison is literal, so "%disk%" is not treated as a pattern, and
            // zero-size rows are ignored.
            int hddCount = hrStrorageInfo.Where(m => (m.Descr == "HDD" || m.Descr == "%disk%") && m.Size != 0).Count();
            hddInfo = hddCount == 0 ? "None" : "Installed";
            int ssdCount = hrStrorageInfo.Where(m => m.Descr == "SSD" && m.Size != 0).Count();
            ssdInfo = ssdCount == 0 ? "None" : "Installed";
        }

        /// <summary>
        /// Update the device and device setting options based on what the device reports...
        /// </summary>
        public static Dictionary<string, string> UpdateDeviceOptions(string autoConfigJSON, Dictionary<string, List<OptionListItemViewModel>> DeviceSettings)
        {
            // Builds a map from each setting key to the option name the device supports, walking
            // the keys of DeviceSettings. Any exception outside the inner authentication try ends
            // the walk, and the keys filled so far are returned.
            Dictionary<string, string> currentSelectedSettings = new Dictionary<string, string>();
            try
            {
                Dictionary<string, List<AutoConfigItem>>
                autoConfig = new Dictionary<string, List<AutoConfigItem>>();
                // A null or empty JSON leaves autoConfig empty. The matchers then find no items,
                // and the settings that use them get their fallback values.
                if (!string.IsNullOrEmpty(autoConfigJSON))
                {
                    autoConfig = JsonConvert.DeserializeObject<Dictionary<string, List<AutoConfigItem>>>(autoConfigJSON);
                }
                // The queue property bag string is parsed as model name → setting key → allowed
                // option names. It narrows the options once the model is known.
                string availableOptionsString = PrintHelper.GetInstance().GetQueuePropertyBagString("AvailableOptionList");
                Dictionary<string, Dictionary<string, List<string>>> availableOptions = new Dictionary<string, Dictionary<string, List<string>>>();

                if (!string.IsNullOrEmpty(availableOptionsString))
                {
                    availableOptions = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, List<string>>>>(availableOptionsString);
                }
                // These device reads, and the storage read below, all happen before the loop. If
                // any of them throws, the outer catch returns an empty map.
                BDC3_SYSTEM sysInfo = ObtainDeviceUtil.GetSystemGroupInfo(PrintHelper.GetInstance().IPAddress, PrintHelper.GetInstance().SnmpSettings);
                List<BDC3_FINISHER> finisherList = ObtainDeviceUtil.GetFinisherInfo().ToList();
                BDC3_OPTION[] deviceOptions = ObtainDeviceUtil.GetOptionInfo();

                string hddInfo;
                string ssdInfo;
                getStorageInfo(out hddInfo, out ssdInfo);

                BDC3_AUTH_CAPABILITY authCapabilityInfo = new BDC3_AUTH_CAPABILITY();
                bool supportsAuthInfo = false;
                
                // Authentication data is optional. SNMP is tried first and the Open API second;
                // when both throw, supportsAuthInfo stays false and the three authentication keys
                // are left out of the result entirely.
                try
                {
                    authCapabilityInfo = ObtainDeviceUtil.GetAuthCapability();
                    supportsAuthInfo = true;
                }
                catch (Exception ex)
                {
                    try
                    {
                        authCapabilityInfo = ObtainDeviceUtil.GetAuthCapabilityOpenAPI();
                        supportsAuthInfo = true;
                    }
                    catch (Exception openApiException)
                    {
                        supportsAuthInfo = false;
                    }
                }

                // Null until the Config_Model key is handled, yet every option key below indexes
                // it. The walk therefore relies on DeviceSettings yielding Config_Model before
                // those keys; otherwise the first such index throws and the outer catch returns
                // what was filled.
                Dictionary<string, List<string>> deviceSettingAvailableOptions = null;
                foreach (string key in DeviceSettings.Keys)
                {
                    // Config_Model is resolved from sysObjectID rather than from the option table.
                    // It also sets the available options that the keys after it read.
                    if (key == "Config_Model")
                    {
                        string currentlySelectedOption = ObtainDeviceUtil.getModelNameFromDevice("Config_Model", sysInfo.sysObjectID, autoConfig);
                        currentSelectedSettings[key] = currentlySelectedOption;
                        // A model that is not matched ("") or not in availableOptions keeps all
                        // the options of each setting, as the editor's list does for a series it
                        // lacks.
                        deviceSettingAvailableOptions = availableOptions.ContainsKey(currentlySelectedOption) ? availableOptions[currentlySelectedOption] : DeviceSettings.ToDictionary(s => s.Key, s => s.Value.Select(o => o.Name).ToList());
                    }
                    else if (key == "Config_PaperSourceUnit")
                    {
                        List<AutoConfigItem> AutoConfigItemsMatched = ObtainDeviceUtil.getOptionFromDevice("Config_PaperSourceUnit", deviceOptions, autoConfig);
                        // Indexing by key throws KeyNotFoundException if the model's available
                        // options lack this setting, and that ends the whole walk through the
                        // outer catch.
                        currentSelectedSettings[key] = GetCurrentlySelectedOption(AutoConfigItemsMatched, deviceSettingAvailableOptions[key]);
                        // An empty match list replaces the fallback choice from
                        // GetCurrentlySelectedOption with "None".
                        if (AutoConfigItemsMatched.Count == 0)
                        {
                            currentSelectedSettings[key] = "None";
                        }
                    }
                    else if (key == "Config_PaperSourceUnitLCT")
                    {
                        List<AutoConfigItem> AutoConfigItemsMatched = ObtainDeviceUtil.getOptionFromDevice("Config_PaperSourceUnitLCT", deviceOptions, autoConfig);
                        currentSelectedSettings[key] = GetCurrentlySelectedOption(AutoConfigItemsMatched, deviceSettingAvailableOptions[key]);
                        if (AutoConfigItemsMatched.Count == 0)
                        {
                            currentSelectedSettings[key] = "None";
                        }
                    }
                    else if (key == "Config_Finisher")
                    {
                        // The option-table matcher runs first. Only when it finds nothing does the
                        // finisher-table overload get a turn.
                        List<AutoConfigItem> AutoConfigItemsMatched = ObtainDeviceUtil.getFinisherFromDevice("Config_Finisher", deviceOptions, finisherList.ToArray(), autoConfig);
                        if (AutoConfigItemsMatched.Count == 0)
                        {
                            // This overload tests only FinisherName in the finisher table and uses
                            // no option types.
                            AutoConfigItemsMatched = ObtainDeviceUtil.getFinisherFromDevice("Config_Finisher", finisherList.ToArray(), autoConfig);
                        }
                        currentSelectedSettings[key] = GetCurrentlySelectedOption(AutoConfigItemsMatched, deviceSettingAvailableOptions[key]);
                        if (AutoConfigItemsMatched.Count == 0)
                        {
                            currentSelectedSettings[key] = "None";
                        }
                    }
                    else if (key == "Config_PunchUnit")
                    {
                        // The punch matcher also takes finisherList, whose Functions bits decide
                        // the function checks.
                        List<AutoConfigItem> AutoConfigItemsMatched = ObtainDeviceUtil.getPunchUnitOptionFromDevice("Config_PunchUnit", deviceOptions, finisherList, autoConfig);
                        currentSelectedSettings[key] = GetCurrentlySelectedOption(AutoConfigItemsMatched, deviceSettingAvailableOptions[key]);
                        if (AutoConfigItemsMatched.Count == 0)
                        {
                            currentSelectedSettings[key] = "None";
                        }
                    }
                    else if (key == "Config_PunchZFoldUnit")
                    {
                        List<AutoConfigItem> AutoConfigItemsMatched = ObtainDeviceUtil.getZFoldOptionFromDevice("Config_PunchZFoldUnit", deviceOptions, finisherList, autoConfig);
                        currentSelectedSettings[key] = GetCurrentlySelectedOption(AutoConfigItemsMatched, deviceSettingAvailableOptions[key]);
                        if (AutoConfigItemsMatched.Count == 0)
                        {
                            currentSelectedSettings[key] = "None";
                        }
                    }
                    else if (key == "Config_PostInserter")
                    {
                        List<AutoConfigItem> AutoConfigItemsMatched = ObtainDeviceUtil.getPostInserterOptionFromDevice("Config_PostInserter", deviceOptions, autoConfig);
                        currentSelectedSettings[key] = GetCurrentlySelectedOption(AutoConfigItemsMatched, deviceSettingAvailableOptions[key]);
                        if (AutoConfigItemsMatched.Count == 0)
                        {
                            currentSelectedSettings[key] = "None";
                        }
                    }
                    else if (key == "Config_SaddleKit")
                    {
                        List<AutoConfigItem> AutoConfigItemsMatched = ObtainDeviceUtil.getOptionFromDevice("Config_SaddleKit", deviceOptions, autoConfig);
                        currentSelectedSettings[key] = GetCurrentlySelectedOption(AutoConfigItemsMatched, deviceSettingAvailableOptions[key]);
                        if (AutoConfigItemsMatched.Count == 0)
                        {
                            currentSelectedSettings[key] = "None";
                        }
                    }
                    else if (key == "Config_SecurityPrintOnly")
                    {
                        List<AutoConfigItem> AutoConfigItemsMatched = ObtainDeviceUtil.getOptionFromDevice("Config_SecurityPrintOnly", deviceOptions, autoConfig);
                        currentSelectedSettings[key] = GetCurrentlySelectedOption(AutoConfigItemsMatched, deviceSettingAvailableOptions[key]);
                        if (AutoConfigItemsMatched.Count == 0)
                        {
                            // Security-print-only falls back to "Off" rather than "None" when
                            // nothing matches.
                            currentSelectedSettings[key] = "Off";
                        }
                    }
                    else if (key == "Config_Dpi1200RenderingOp")
                    {
                        List<AutoConfigItem> AutoConfigItemsMatched = ObtainDeviceUtil.getOptionFromDevice("Config_Dpi1200RenderingOp", deviceOptions, autoConfig);
                        currentSelectedSettings[key] = GetCurrentlySelectedOption(AutoConfigItemsMatched, deviceSettingAvailableOptions[key]);
                        if (AutoConfigItemsMatched.Count == 0)
                        {
                            currentSelectedSettings[key] = "None";
                        }
                    }
                    else if (key == "Config_PublicUser")
                    {
                        // Without authentication data the key is not written at all, so callers
                        // see no entry rather than a default.
                        if (supportsAuthInfo)
                        {
                            string publicUser = ObtainDeviceUtil.getPublicUserFromDevice("Config_PublicUser", authCapabilityInfo, autoConfig);
                            currentSelectedSettings[key] = publicUser;
                            if (string.IsNullOrEmpty(publicUser))
                            {
                                // An empty result, meaning no item matched the device's
                                // public-user value, becomes "Allow". User authentication and
                                // account tracking fall back to "Disable" instead.
                                currentSelectedSettings[key] = "Allow";
                            }
                        }
                    }
                    else if (key == "Config_UserAuthentication")
                    {
                        if (supportsAuthInfo)
                        {
                            string userAuth = ObtainDeviceUtil.getAuthCapabilityFromDevice("Config_UserAuthentication", authCapabilityInfo, autoConfig);
                            currentSelectedSettings[key] = userAuth;
                            if (string.IsNullOrEmpty(userAuth))
                            {
                                currentSelectedSettings[key] = "Disable";
                            }
                        }
                    }
                    else if (key == "Config_AccountTrack")
                    {
                        if (supportsAuthInfo)
                        {
                            string accountTrack = ObtainDeviceUtil.getTrackTypeFromDevice("Config_AccountTrack", authCapabilityInfo, autoConfig);
                            currentSelectedSettings[key] = accountTrack;
                            if (string.IsNullOrEmpty(accountTrack))
                            {
                                currentSelectedSettings[key] = "Disable";
                            }
                        }
                    }
                    else if (key == "Config_HardDisk")
                    {
                        // The storage keys copy the "Installed" or "None" text computed by
                        // getStorageInfo before the loop. They are not checked against the
                        // available options.
                        string hddSelectedOption = hddInfo;
                        currentSelectedSettings[key] = hddSelectedOption;
                    }
                    else if (key == "Config_SSD")
                    {
                        string ssdSelectedOption = ssdInfo;
                        currentSelectedSettings[key] = ssdSelectedOption;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // Keys of DeviceSettings that match none of the branches above get no entry in the
            // returned map.
            return currentSelectedSettings;
        }
    }
}
