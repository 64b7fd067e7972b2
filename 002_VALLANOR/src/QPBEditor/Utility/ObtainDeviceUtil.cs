/*
 * Reads a device's configuration over SNMP, through the KmbdDllWrapper Bdc3 calls, and over the
 * OpenAPI wrapper, then maps the results onto device settings. Most SNMP getters share one shape:
 * they build a BDC3_COMM block with getDefaultCommInfo, call the native function, turn any nonzero
 * status into a bare Exception, and for tables call twice, first with a null buffer to learn the
 * count and then to fill an array of that size. The get*FromDevice matchers compare those results
 * with auto-configuration entries keyed by setting name and return the matching entries or one
 * entry name. UpdateDeviceModel and UpdateDeviceOptions drive the flow: they deserialize the JSON
 * auto-configuration, query the device, and select options in DeviceSettingsCollection. The
 * OpenAPI methods share the static handle _pObject.
 */
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Controls;
using static VALLANOR.V4DriverCommonLib.Utility.OpenApi.OpenApiDllWrapper;
using static VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper;
using System.Windows;
using Version = VALLANOR.V4DriverCommonLib.Utility.OpenApi.Version;

namespace QPBEditor.Utility
{
    /// <summary>
    /// Has no instance state. Its only shared state is the OpenAPI handle _pObject and the custom
    /// paper list, both static, so every caller in the process sees the same values.
    /// </summary>
    public static class ObtainDeviceUtil
    {
        /// <summary>
        /// Handle returned by OAPIAccessInit. GetAuthCapabilityOpenAPI and
        /// getEncryptionSettingsDesktop each overwrite it, use it, and pass it to OAPIAccessEnd on
        /// their normal and checked failure paths. IntPtr.Zero from the init call is treated as
        /// failure.
        /// </summary>
        private static IntPtr _pObject = IntPtr.Zero;

        /// <summary>
        /// Reads the SNMP system group for the given address, with inputComm passed to
        /// getDefaultCommInfo as the settings. This method and the next two take the address from
        /// the caller, while the later getters read it from PrintHelper. Any nonzero status from
        /// Bdc3GetSystem becomes a bare Exception, so callers get no status code. UpdateDeviceModel
        /// lets that exception propagate.
        /// </summary>
        public static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_SYSTEM GetSystemGroupInfo(string ipAddress, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM inputComm)
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM bdc3Comm = VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.getDefaultCommInfo(ipAddress, inputComm);
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_SYSTEM bdc3System = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_SYSTEM();
            // The timeout is the largest UInt32 value. The same value is passed in GetHrStorage
            // and getPaperTraySettingsFromDevice.
            uint timeout = 0xffffffff;
            // Index starts at 1 and is passed by ref. Its value after the call is not read.
            UInt32 Index = 1;
            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetSystem(ref bdc3Comm, timeout, ref Index, ref bdc3System) != 0)
            {
                throw new Exception();
            }
            return bdc3System;
        }

        /// <summary>
        /// Reads the renewal table in a single call into a buffer of 100 entries. countMaxIn goes
        /// in as the capacity and, as the code relies on, comes back as the entry count. The array
        /// is then resized to that count. A count of 3 leaves entries 0 to 2, and a count above 100
        /// would grow the array with default entries.
        /// </summary>
        public static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_RENEWAL_INFO[] GetRenewalInfo(string ipAddress, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM inputComm)
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM bdc3Comm = VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.getDefaultCommInfo(ipAddress, inputComm);
            UInt32 countMaxIn = 100;
            UInt32 Index = 1;
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_RENEWAL_INFO[] bdc3Renewal = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_RENEWAL_INFO[countMaxIn];

            // bdc3Comm is passed by ref, so the SnmpVersion tested is the one after the call. When
            // it equals the enum value cast from 3, a zero count is treated as failure. For any
            // other value, a zero count returns an empty array.
            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetRenewalInfo(ref bdc3Comm, ref countMaxIn, ref Index, bdc3Renewal) != 0
                || (bdc3Comm.SnmpVersion == (VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_SNMP_VERSION)3 && countMaxIn == 0))
            {
                throw new Exception();
            }
            Array.Resize(ref bdc3Renewal, (int)countMaxIn);
            return bdc3Renewal;
        }
        /// <summary>
        /// Reads the device name into the BDC3_DEV_NAME struct passed by ref. strMaxIn is passed by
        /// value as 0 and is not read back.
        /// </summary>
        public static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_DEV_NAME GetDeviceName(string ipAddress, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM inputComm)
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM bdc3Comm = VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.getDefaultCommInfo(ipAddress, inputComm);
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_DEV_NAME bdc3DeviceName = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_DEV_NAME();
            UInt32 strMaxIn = 0;
            UInt32 Index = 1;
            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetDevName(ref bdc3Comm, strMaxIn, ref Index, ref bdc3DeviceName) != 0)
            {
                throw new Exception();
            }
            return bdc3DeviceName;
        }

        /// <summary>
        /// Reads the device's option table from the address and SNMP settings held by PrintHelper's
        /// instance. The first Bdc3GetOptionInfo call passes a null buffer and is relied on to
        /// leave the entry count in groupCount. The array is sized from that count, and the second
        /// call fills it. With a count of 0 the second call still runs and must still succeed.
        /// </summary>
        public static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION[] GetOptionInfo()
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM bdc3Comm = VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.getDefaultCommInfo(VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().IPAddress, VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().SnmpSettings);
            UInt32 groupCount = 0;
            // Index is not reset between the two calls, so the second call gets whatever the first
            // call left in it. The same holds in the other two-call getters below.
            UInt32 Index = 1;

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetOptionInfo(ref bdc3Comm, ref groupCount, ref Index, null) != 0)
            {
                throw new Exception();
            }
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION[] bdc3Option = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION[groupCount];

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetOptionInfo(ref bdc3Comm, ref groupCount, ref Index, bdc3Option) != 0)
            {
                throw new Exception();
            }
            return bdc3Option;
        }

        /// <summary>
        /// Uses the same count-then-fill calls as GetOptionInfo, for the optional function table. A
        /// failure in either call throws.
        /// </summary>
        public static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTIONAL_FUNCTION[] GetOptionalFunction()
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM bdc3Comm = VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.getDefaultCommInfo(VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().IPAddress, VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().SnmpSettings);
            UInt32 countMaxIn = 0;
            UInt32 Index = 1;

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetOptionalFunction(ref bdc3Comm, ref countMaxIn, ref Index, null) != 0)
            {
                throw new Exception();
            }
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTIONAL_FUNCTION[] bdc3Option = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTIONAL_FUNCTION[countMaxIn];

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetOptionalFunction(ref bdc3Comm, ref countMaxIn, ref Index, bdc3Option) != 0)
            {
                throw new Exception();
            }
            return bdc3Option;
        }

        /// <summary>
        /// Reads the finisher table with the count-then-fill calls. UpdateDeviceOptions turns the
        /// result into a list. The punch and Z-fold matchers search that list by function bits, and
        /// the getFinisherFromDevice overloads search it by FinisherName.
        /// </summary>
        public static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FINISHER[] GetFinisherInfo()
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM bdc3Comm = VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.getDefaultCommInfo(VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().IPAddress, VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().SnmpSettings);
            UInt32 countMax = 0;
            UInt32 Index = 1;

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetFinisherInfo(ref bdc3Comm, ref countMax, ref Index, null) != 0)
            {
                throw new Exception();
            }
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FINISHER[] bdc3Finisher = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FINISHER[countMax];

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetFinisherInfo(ref bdc3Comm, ref countMax, ref Index, bdc3Finisher) != 0)
            {
                throw new Exception();
            }
            return bdc3Finisher;
        }

        /// <summary>
        /// Reads the memory table with the count-then-fill calls. getMemoryCapacityFromDevice
        /// matches its entries by Type, and getSSDStorageInfoFromMemoryCapacity looks for a nonzero
        /// SSD entry.
        /// </summary>
        public static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_MEMORY[] GetMemoryCapacity()
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM bdc3Comm = VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.getDefaultCommInfo(VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().IPAddress, VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().SnmpSettings);
            UInt32 groupCount = 0;
            UInt32 Index = 1;

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetMemoryCapacity(ref bdc3Comm, ref groupCount, ref Index, null) != 0)
            {
                throw new Exception();
            }
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_MEMORY[] bdc3Memory = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_MEMORY[groupCount];

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetMemoryCapacity(ref bdc3Comm, ref groupCount, ref Index, bdc3Memory) != 0)
            {
                throw new Exception();
            }
            return bdc3Memory;
        }

        /// <summary>
        /// Reads the host-resource storage table in the HR_STORAGE2 layout. version goes in as 2
        /// and is passed by ref, so the reply can change it before the check below. The first call
        /// has a null buffer and leaves the count in countMax.
        /// </summary>
        public static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_HR_STORAGE2[] GetHrStorage()
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM bdc3Comm = VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.getDefaultCommInfo(VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().IPAddress, VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().SnmpSettings);
            UInt32 countMax = 0;
            UInt32 version = 2;    // for HR_STORAGE2
            UInt32 timeout = 0xffffffff;
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_HR_STORAGE2[] bdc3Hrstorage2 = null;

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetHrStorage(ref bdc3Comm, ref countMax, timeout, ref version, bdc3Hrstorage2) != 0)
            {
                throw new Exception();
            }

            // for HR_STORAGE2
            if (version != 2)
            {
                // Rejects a reply in any other layout, because the array allocated below is
                // HR_STORAGE2. An empty table is returned as is, so callers report no storage.
                throw new Exception();
            }
            if (countMax == 0)
            {
                return new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_HR_STORAGE2[0];
            }

            // The array is sized from countMax as returned by the first call. The second call
            // receives the same timeout and the version left by the first call.
            bdc3Hrstorage2 = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_HR_STORAGE2[countMax];

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetHrStorage(ref bdc3Comm, ref countMax, timeout, ref version, bdc3Hrstorage2) != 0)
            {
                throw new Exception();
            }
            return bdc3Hrstorage2;
        }

        /// <summary>
        /// Reads the authentication capability over SNMP. Both the struct's Ver and SnmpMibVersion
        /// are set to 1 before the call. A nonzero status throws, which makes UpdateDeviceOptions
        /// fall back to GetAuthCapabilityOpenAPI.
        /// </summary>
        public static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_CAPABILITY GetAuthCapability()
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM bdc3Comm = VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.getDefaultCommInfo(VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().IPAddress, VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().SnmpSettings);
            UInt32 SnmpMibVersion = 1;
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_CAPABILITY bdc3AuthCapability = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_CAPABILITY();
            bdc3AuthCapability.Ver = 1;

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetAuthCapability(ref bdc3Comm, ref SnmpMibVersion, ref bdc3AuthCapability) != 0)
            {
                throw new Exception();
            }

            return bdc3AuthCapability;
        }

        /// <summary>
        /// Runs the OpenAPI configuration check for the PrintHelper address and returns its ssl
        /// flag. Unlike the other OpenAPI methods, a failed check does not throw but returns false,
        /// so a caller cannot tell "no SSL" from "check failed".
        /// </summary>
        public static Boolean GetSSL()
        {
            OAPIConfiguration Configuration = new OAPIConfiguration();
            Version Version2Check = VALLANOR.V4DriverCommonLib.Utility.OpenApi.OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
            Version DrvLibVersion = VALLANOR.V4DriverCommonLib.Utility.OpenApi.OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;
            string ipAddr = VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().IPAddress;
            int portNo = 2;

            // The configuration check fills Configuration by ref, including the oapiVersion,
            // portNo and ssl values that the access calls below reuse. Any result other than
            // kOAPINoErr stops here.
            if (VALLANOR.V4DriverCommonLib.Utility.OpenApi.OpenApiDllWrapper.OAPIConfigurationCheck(Version2Check, DrvLibVersion, ipAddr, ref Configuration, portNo, IntPtr.Zero) != OAPIErr.kOAPINoErr)
            {
                return false;
            }

            return Configuration.ssl;
        }

        /// <summary>
        /// Reads the authentication capability over OpenAPI and converts it to the SNMP struct, so
        /// callers get the same type from either source. The order is fixed: configuration check,
        /// OAPIAccessInit, OAPIGetAuthCapability, OAPIAccessEnd, then conversion. Each failure
        /// throws a bare Exception.
        /// </summary>
        public static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_CAPABILITY GetAuthCapabilityOpenAPI()
        {
            OAPIConfiguration Configuration = new OAPIConfiguration();
            Version Version2Check = VALLANOR.V4DriverCommonLib.Utility.OpenApi.OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
            Version DrvLibVersion = VALLANOR.V4DriverCommonLib.Utility.OpenApi.OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;
            string ipAddr = VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().IPAddress;
            int portNo = 2;

            if (VALLANOR.V4DriverCommonLib.Utility.OpenApi.OpenApiDllWrapper.OAPIConfigurationCheck(Version2Check, DrvLibVersion, ipAddr, ref Configuration, portNo, IntPtr.Zero) != OAPIErr.kOAPINoErr)
            {
                throw new Exception();
            }

            // Access is opened with both user and password null.
            string user = null;
            string password = null;

            // Takes the version, port and SSL flag from the configuration check. The handle is
            // stored in the static _pObject, which getEncryptionSettingsDesktop also writes.
            _pObject = VALLANOR.V4DriverCommonLib.Utility.OpenApi.OpenApiDllWrapper.OAPIAccessInit(Configuration.oapiVersion, user, password, ipAddr, Configuration.portNo, Configuration.ssl, portNo, IntPtr.Zero);
            if (_pObject == IntPtr.Zero)
            {
                throw new Exception();
            }

            VALLANOR.V4DriverCommonLib.Utility.OpenApi.AuthCapability authCapability = new VALLANOR.V4DriverCommonLib.Utility.OpenApi.AuthCapability();

            // On failure the handle is passed to OAPIAccessEnd before throwing, so this error path
            // also closes access.
            if (VALLANOR.V4DriverCommonLib.Utility.OpenApi.OpenApiDllWrapper.OAPIGetAuthCapability(_pObject, ref authCapability) != OAPIErr.kOAPINoErr)
            {
                VALLANOR.V4DriverCommonLib.Utility.OpenApi.OpenApiDllWrapper.OAPIAccessEnd(_pObject);
                throw new Exception();
            }

            VALLANOR.V4DriverCommonLib.Utility.OpenApi.OpenApiDllWrapper.OAPIAccessEnd(_pObject);
            // Conversion runs after OAPIAccessEnd, so a conversion error is thrown with the handle
            // already released.
            return ConvertToBDC3AuthCapability(authCapability);
        }

        /// <summary>
        /// Extension method that maps the OpenAPI capability onto BDC3_AUTH_CAPABILITY. Each string
        /// field is upper-cased and prefixed to form an enum member name, so an authType of "abc"
        /// is parsed as BDC3_AUTH_TYPE_ABC. A value with no such member throws with the message
        /// "ConvertToBDC3AuthCapability Error".
        /// </summary>
        public static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_CAPABILITY ConvertToBDC3AuthCapability(this VALLANOR.V4DriverCommonLib.Utility.OpenApi.AuthCapability input)
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_CAPABILITY output = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_CAPABILITY();

            // Enum.TryParse writes straight into output's field through out. A null authType makes
            // ToUpper throw NullReferenceException instead of the message below.
            if (!Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_TYPE>("BDC3_AUTH_TYPE_" + input.authType.ToUpper(), out output.AuthType))
            {
                throw new Exception("ConvertToBDC3AuthCapability Error");
            }
            output.MiddleServerRenewalFlag = (uint)input.middleServerRenewalFlag;
            // publicUser goes through ToString before upper-casing, so its string form becomes the
            // member suffix.
            if (!Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_PUBLIC_USER>("BDC3_PUBLIC_USER_" + input.publicUser.ToString().ToUpper(), out output.PublicUser))
            {
                throw new Exception("ConvertToBDC3AuthCapability Error");
            }
            // The server list is converted before TrackType is parsed. An exception from
            // convertServerInfoList propagates unchanged.
            output.ServerInfoList = convertServerInfoList(input.authenticationServerInfoList);
            if (!Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_TRACK_TYPE>("BDC3_TRACK_TYPE_" + input.trackType.ToUpper(), out output.TrackType))
            {
                throw new Exception("ConvertToBDC3AuthCapability Error");
            }
            // The converted result carries Ver 0, while the SNMP request in GetAuthCapability is
            // sent with Ver 1.
            output.Ver = 0;

            return output;
        }

        /// <summary>
        /// Copies the OpenAPI server list into BDC3_SERVER_INFO entries. ArraySize is copied from
        /// arraySize, while ServerList is sized from the actual authenticationServerInfo length, so
        /// the two differ whenever they differ in the input. A null authenticationServerInfo throws
        /// NullReferenceException.
        /// </summary>
        private static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_SERVER_INFO_LIST convertServerInfoList(this VALLANOR.V4DriverCommonLib.Utility.OpenApi.AuthenticationServerInfoList_in_AuthCapability input)
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_SERVER_INFO_LIST output = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_SERVER_INFO_LIST();
            // In an unchecked context the ushort casts keep only the low 16 bits, so an arraySize
            // of 65537 becomes 1. The same applies to each item's index below.
            output.ArraySize = (ushort)input.arraySize;
            output.ServerList = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_SERVER_INFO[input.authenticationServerInfo.Length];
            int index = 0;
            foreach (var item in input.authenticationServerInfo)
            {
                output.ServerList[index] = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_SERVER_INFO();
                output.ServerList[index].Index = (ushort)item.index;
                output.ServerList[index].ServerName = item.serverName;
                index++;
            }

            return output;
        }


        /// <summary>
        /// Returns the desktop query's result unchanged. Null means the settings could not be read.
        /// </summary>
        public static PrinterEncryptionSetting? getEncryptionSettings()
        {
            return getEncryptionSettingsDesktop();
        }

        /// <summary>
        /// Opens OpenAPI access to the PrintHelper address, reads the auth capability, reads the
        /// printer encryption setting for the driver, and closes access. Every failure ends in
        /// null. A failed encryption read closes access and returns null. Every thrown exception,
        /// including the bare ones below, lands in the catch.
        /// </summary>
        public static PrinterEncryptionSetting? getEncryptionSettingsDesktop()
        {

            try
            {
                OAPIConfiguration Configuration = new OAPIConfiguration();

                Version Version2Check = OPENAPI_VERSION_AUTO;
                Version DrvLibVersion = OPENAPIDRVLIB_VERSION;
                string ipAddr = VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().IPAddress;
                int portNo = 2;

                if (OAPIConfigurationCheck(Version2Check, DrvLibVersion, ipAddr, ref Configuration, portNo, IntPtr.Zero) != OAPIErr.kOAPINoErr)
                {
                    throw new Exception();
                }

                string user = null;
                string password = null;

                _pObject = OpenApiDllWrapper.OAPIAccessInit(Configuration.oapiVersion, user, password, ipAddr, Configuration.portNo, Configuration.ssl, portNo, IntPtr.Zero);
                if (_pObject == IntPtr.Zero)
                {
                    throw new Exception();
                }

                VALLANOR.V4DriverCommonLib.Utility.OpenApi.AuthCapability authCapability = new VALLANOR.V4DriverCommonLib.Utility.OpenApi.AuthCapability();

                // The auth capability read acts as a gate. On failure, access is closed and the
                // throw is turned into null by the catch.
                if (OAPIGetAuthCapability(_pObject, ref authCapability) != OAPIErr.kOAPINoErr)
                {
                    OAPIAccessEnd(_pObject);
                    throw new Exception();
                }

                VALLANOR.V4DriverCommonLib.Utility.OpenApi.PrinterEncryptionSetting settings = new VALLANOR.V4DriverCommonLib.Utility.OpenApi.PrinterEncryptionSetting();
                if (OAPIGetPrinterEncryptionSettingForDriver(_pObject, "", ref settings) != OAPIErr.kOAPINoErr)
                {
                    OAPIAccessEnd(_pObject);
                    return null;
                }

                OAPIAccessEnd(_pObject);
                return settings;
            }
            catch
            {
                // The whole body is inside the try, so callers never get an exception from this
                // method, only null.
                return null;
            }
        }

        /// <summary>
        /// Reads the entry paper name table with the count-then-fill calls, using the address and
        /// SNMP settings from PrintHelper. A failure in either call throws.
        /// </summary>
        public static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_ENTRY_PAPER_NAME[] getCustomPaperNameSettingsFromDevice()
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM bdc3Comm = VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.getDefaultCommInfo(VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().IPAddress, VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().SnmpSettings);
            UInt32 groupCount = 0;
            UInt32 Index = 1;

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetEntryPaperName(ref bdc3Comm, ref groupCount, ref Index, null) != 0)
            {
                throw new Exception();
            }
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_ENTRY_PAPER_NAME[] bdc3InputTray = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_ENTRY_PAPER_NAME[groupCount];

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetEntryPaperName(ref bdc3Comm, ref groupCount, ref Index, bdc3InputTray) != 0)
            {
                throw new Exception();
            }
            return bdc3InputTray;
        }

        /// <summary>
        /// Process-wide custom paper list, shared through the static customPaperList property. It
        /// starts as null, so readers must handle null until a list is assigned.
        /// GetCustomDisplayName accepts a null list argument.
        /// </summary>
        static List<CustomPaperTypeJSON> _customPaperList = null;

        public static List<CustomPaperTypeJSON> customPaperList
        {
            get
            {
                return _customPaperList;
            }

            set
            {
                _customPaperList = value;
            }
        }



        /// <summary>
        /// Reads the input tray table with the count-then-fill calls. This call also takes the
        /// maximum-UInt32 timeout, passed by value to both calls.
        /// </summary>
        public static VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_INPUT_TRAY[] getPaperTraySettingsFromDevice()
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_COMM bdc3Comm = VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.getDefaultCommInfo(VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().IPAddress, VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().SnmpSettings);
            UInt32 groupCount = 0;
            UInt32 timeout = 0xffffffff;
            UInt32 Index = 1;

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetInputTrayInfo(ref bdc3Comm, ref groupCount, timeout, ref Index, null) != 0)
            {
                throw new Exception();
            }
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_INPUT_TRAY[] bdc3InputTray = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_INPUT_TRAY[groupCount];

            if (VALLANOR.V4DriverCommonLib.Utility.Snmp.KmbdDllWrapper.Bdc3GetInputTrayInfo(ref bdc3Comm, ref groupCount, timeout, ref Index, bdc3InputTray) != 0)
            {
                throw new Exception();
            }
            return bdc3InputTray;
        }

        /// <summary>
        /// Returns the localized name for a page media type. The lookup key joins the unprefixed
        /// "psk:PageMediaType" and the unprefixed selectedPaperType with an underscore. For custom
        /// types, the list entry's DisplayName replaces the lookup result when the number in the
        /// name picks a valid entry. An empty result from either source falls back to the localized
        /// UNKNOWN key.
        /// </summary>
        public static string GetCustomDisplayName(string selectedPaperType, List<CustomPaperTypeJSON> paperList)
        {
            string customDisplayName = "";
            customDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageMediaType") + "_" + PrintHelper.RemovePrefix(selectedPaperType));

            // The test is a case-sensitive substring match, so only names containing exactly
            // "ns0000:CustomType" take the custom path.
            if (selectedPaperType.Contains("ns0000:CustomType"))
            {
                int index;
                // Every digit in the string is concatenated before parsing. For example,
                // "ns0000:CustomType3" yields "00003", which is 3, so it reads paperList[2].
                // Entries are 1-based; an index outside the list keeps the name found above.
                if (Int32.TryParse(new string(selectedPaperType.Where(c => Char.IsDigit(c)).ToArray()), out index))
                {
                    if (paperList != null && index > 0 && index <= paperList.Count)
                    {
                        customDisplayName = paperList[index - 1].DisplayName;
                    }
                }
            }

            // Covers both an empty lookup result and an empty or null DisplayName taken from the
            // custom list.
            if (string.IsNullOrEmpty(customDisplayName))
            {
                customDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageMediaType") + "_" + PrintHelper.RemovePrefix("UNKNOWN"));
            }

            return customDisplayName;


        }


        /// <summary>
        /// Returns the auto-configuration entries under deviceSettingName whose option is present
        /// on the device. An entry matches when exactly one device option has the parsed OptionType
        /// and its OptionName, so two identical options count as no match. The result keeps config
        /// order, and UpdateDeviceOptions passes it to SetCurrentlySelectedOption.
        /// </summary>
        public static List<AutoConfigItem> getOptionFromDevice(string deviceSettingName, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION[] optionsFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            List<AutoConfigItem> list = new List<AutoConfigItem>();
            // Any exception ends the scan and returns the entries accepted so far. A missing
            // OptionType key leaves Value null, so ToUpper throws and the catch returns the
            // partial list. A null autoConfig or option array ends the same way.
            try
            {
                List<AutoConfigItem> items = new List<AutoConfigItem>();
                // A setting name absent from autoConfig gives an empty list. TryGetValue replaces
                // the placeholder list created above.
                if (autoConfig.TryGetValue(deviceSettingName, out items))
                {
                    foreach (AutoConfigItem autoItem in items)
                    {
                        List<KeyValuePair<String, String>> keyValues = autoItem.KeyValues;
                        KeyValuePair<String, String> OptionType = keyValues.Where(w => w.Key == "OptionType").FirstOrDefault();
                        KeyValuePair<String, String> OptionName = keyValues.Where(z => z.Key == "OptionName").FirstOrDefault();

                        VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE optionInt;
                        // The parse result is ignored. On failure optionInt is the enum's default
                        // value, and the entry is then compared with device options of that
                        // default type.
                        Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out optionInt);
                        var b = true;
                        // A "*" entry depends on order: it is accepted only if an earlier entry in
                        // the same list was accepted. With entries A, * and device option A, both
                        // are returned. With entries *, A, only A is returned.
                        if (OptionName.Value == "*")
                        {
                            b = list.Count() > 0;
                        }
                        else
                        {
                            b = optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == OptionName.Value).Count() == 1;
                        }

                        // For "A|B", every name must be listed by the device. The whole-string
                        // test above is discarded in this case.
                        if (OptionName.Value.Contains("|"))
                        {
                            var optionNames = OptionName.Value.Split('|');
                            b = true;
                            for (var i = 0; i < optionNames.Length; ++i)
                            {
                                var optionName1 = optionNames[i];
                                // Example: device options (T,"A") and (T,"B") accept "A|B". With
                                // only (T,"A"), the term for "B" counts 0 and the entry is
                                // rejected.
                                b = b && optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == optionName1).Count() == 1;
                            }
                        }

                        if (b)
                        {
                            list.Add(autoItem);
                        }
                    }

                }


            }
            catch
            {
            }
            return list;
        }

        /// <summary>
        /// Applies the same rules as getOptionFromDevice: the "*" ordering, the exactly-one count,
        /// and the every-part test for "|". UpdateDeviceOptions uses it only for
        /// Config_PostInserter. Any exception returns the entries accepted so far.
        /// </summary>
        public static List<AutoConfigItem> getPostInserterOptionFromDevice(string deviceSettingName, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION[] optionsFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            List<AutoConfigItem> list = new List<AutoConfigItem>();
            try
            {
                List<AutoConfigItem> items = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out items))
                {
                    foreach (AutoConfigItem autoItem in items)
                    {
                        List<KeyValuePair<String, String>> keyValues = autoItem.KeyValues;
                        KeyValuePair<String, String> OptionType = keyValues.Where(w => w.Key == "OptionType").FirstOrDefault();
                        KeyValuePair<String, String> OptionName = keyValues.Where(z => z.Key == "OptionName").FirstOrDefault();

                        VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE optionInt;
                        Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out optionInt);
                        var b = true;
                        if (OptionName.Value == "*")
                        {
                            b = list.Count() > 0;
                        }
                        else
                        {
                            b = optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == OptionName.Value).Count() == 1;
                        }

                        if (OptionName.Value.Contains("|"))
                        {
                            var optionNames = OptionName.Value.Split('|');
                            b = true;
                            for (var i = 0; i < optionNames.Length; ++i)
                            {
                                var optionName1 = optionNames[i];
                                b = b && optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == optionName1).Count() == 1;
                            }
                        }

                        if (b)
                        {
                            list.Add(autoItem);
                        }
                    }

                }


            }
            catch
            {
            }
            return list;
        }

        /// <summary>
        /// True only when exactly one device finisher has a FinisherName equal to the entry's
        /// OptionName. Zero or several matches give false.
        /// </summary>
        private static bool getFinisher(KeyValuePair<String, String> OptionName, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FINISHER[] optionsFromDevice)
        {
            return optionsFromDevice.Where(m => m.FinisherName == OptionName.Value).Count() == 1;
        }

        /// <summary>
        /// Checks the option table rather than the finisher table: exactly one option with the
        /// parsed OptionType and the whole OptionName. A type that does not parse falls back to the
        /// enum default, as in getOptionFromDevice.
        /// </summary>
        private static bool getFinisherOnly(KeyValuePair<String, String> OptionName, KeyValuePair<String, String> OptionType, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION[] optionsFromDevice)
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE optionInt;
            Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out optionInt);
            return optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == OptionName.Value).Count() == 1;
        }

        /// <summary>
        /// Finisher-table counterpart of the overload above. getFinisherPlusFinisherOption calls it
        /// when the finisher is not listed as an option.
        /// </summary>
        private static bool getFinisherOnly(string finisherName, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FINISHER[] finishersFromDevice)
        {
            return finishersFromDevice.Where(m => m.FinisherName == finisherName).Count() == 1;
        }

        /// <summary>
        /// Decides an entry that names a finisher and an option joined by "+". Two types are parsed
        /// from OptionType, the plain one and the one with "OPTION" appended, so "x" gives
        /// BDC3_OPTION_TYPE_X and BDC3_OPTION_TYPE_XOPTION. The finisher must be present first.
        /// Then the option must appear exactly once under either type, and failing that the whole
        /// unsplit name is tried under the plain type.
        /// </summary>
        private static bool getFinisherPlusFinisherOption(KeyValuePair<String, String> OptionName, KeyValuePair<String, String> OptionType, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION[] optionsFromDevice, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FINISHER[] finishersFromDevice)
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE finisherType;
            string finisherName;
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE finisherOptionType;
            string optionName;

            Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out finisherType);
            Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper() + "OPTION", out finisherOptionType);
            // Only the first two parts are used, so "F+P+Q" gives finisher F and option P. Without
            // "+", the same name is used for both checks.
            if (OptionName.Value.Contains("+"))
            {
                var names = OptionName.Value.Split('+');
                finisherName = names[0];
                optionName = names[1];
                
            }
            else
            {
                finisherName = OptionName.Value;
                optionName = OptionName.Value;
            }

            // The finisher counts as present when it is a single option of the plain type or,
            // failing that, a single finisher in the finisher table.
            var b = optionsFromDevice.Where(m => m.OptionType == finisherType && m.OptionName == finisherName).Count() == 1;

            if (!b)
            {
                b = getFinisherOnly(finisherName, finishersFromDevice);
            }
            
            if (!b)
                return false;

            // Example: with finisher F present and option P listed once under XOPTION, "F+P"
            // returns true. If P is listed under both types, the count is 2 and the method falls
            // to the whole-name test, which needs an option named "F+P".
            if (optionsFromDevice.Where(m => (m.OptionType == finisherOptionType || m.OptionType == finisherType) && m.OptionName == optionName).Count() == 1)
            {
                return true;
            }
            return optionsFromDevice.Where(m => m.OptionType == finisherType && m.OptionName == OptionName.Value).Count() == 1;
        }

        /// <summary>
        /// Fallback for entries whose combined test failed. It is true when exactly one option of
        /// the OptionType+"OPTION" type carries the whole OptionName.
        /// </summary>
        private static bool getFinisherOption(KeyValuePair<String, String> OptionName, KeyValuePair<String, String> OptionType, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION[] optionsFromDevice, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FINISHER[] finishersFromDevice)
        {
            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE finisherType;
            string finisherName = OptionName.Value;
            Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper() + "OPTION", out finisherType);

            return optionsFromDevice.Where(m => m.OptionType == finisherType && m.OptionName == finisherName).Count() == 1;
        }

        /// <summary>
        /// Selects finisher entries using both the option table and the finisher table. Entries
        /// whose Name contains "_" are treated as finisher-plus-option combinations, other entries
        /// as finisher-only options, and "*" entries follow the usual earlier-acceptance rule.
        /// optionItem and finishItem persist across iterations, so what gets added depends on
        /// earlier entries.
        /// </summary>
        public static List<AutoConfigItem> getFinisherFromDevice(string deviceSettingName, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION[] optionsFromDevice, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FINISHER[] finishersFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            List<AutoConfigItem> list = new List<AutoConfigItem>();
            try
            {
                List<AutoConfigItem> items = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out items))
                {
                    // Once a matching "_" entry sets finishItem, every later accepted entry
                    // appends that finishItem instead of itself, including "*" and plain entries.
                    // The same item can therefore appear more than once. Before that, an accepted
                    // plain or "*" entry appends optionItem, which holds the current entry.
                    AutoConfigItem optionItem = null;
                    AutoConfigItem finishItem = null;
                    foreach (AutoConfigItem autoItem in items)
                    {
                        List<KeyValuePair<String, String>> keyValues = autoItem.KeyValues;
                        KeyValuePair<String, String> OptionType = keyValues.Where(w => w.Key == "OptionType").FirstOrDefault();
                        KeyValuePair<String, String> OptionName = keyValues.Where(z => z.Key == "OptionName").FirstOrDefault();

                        
                        var b = true;
                        if (OptionName.Value == "*")
                        {
                            b = list.Count() > 0;
                            optionItem = autoItem;
                        }
                        else if (autoItem.Name.Contains("_"))
                        {
                            // Name, not OptionName, chooses this path. An entry with a null Name
                            // throws at the Contains test above, and the catch returns the list
                            // built so far.
                            b = getFinisherPlusFinisherOption(OptionName, OptionType, optionsFromDevice, finishersFromDevice);

                            if (!b)
                            {
                                b = getFinisherOption(OptionName, OptionType, optionsFromDevice, finishersFromDevice);
                            }

                            if (b)
                            {
                                finishItem = autoItem;
                            }

                        }
                        else
                        {
                             b = getFinisherOnly(OptionName, OptionType, optionsFromDevice);
                             if(b)
                             {
                                 optionItem = autoItem;
                             }
                        }

                        if (b)
                        {
                            if (finishItem == null)
                            {
                                list.Add(optionItem);
                            }
                            else
                            {
                                list.Add(finishItem);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return list;
        }

        /// <summary>
        /// Finisher-table-only selection, used by UpdateDeviceOptions when the combined overload
        /// returns nothing. An entry is kept when exactly one finisher has its OptionName, or when
        /// it is "*" and an earlier entry was kept. OptionType is not read.
        /// </summary>
        public static List<AutoConfigItem> getFinisherFromDevice(string deviceSettingName, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FINISHER[] optionsFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            List<AutoConfigItem> list = new List<AutoConfigItem>();
            try
            {
                List<AutoConfigItem> items = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out items))
                {
                    foreach (AutoConfigItem autoItem in items)
                    {
                        List<KeyValuePair<String, String>> keyValues = autoItem.KeyValues;
                        KeyValuePair<String, String> OptionName = keyValues.Where(z => z.Key == "OptionName").FirstOrDefault();
                        if (getFinisher(OptionName, optionsFromDevice) || (OptionName.Value == "*" && list.Count() > 0))
                        {
                            list.Add(autoItem);
                        }
                    }
                }
            }
            catch
            {
            }
            return list;
        }

        /// <summary>
        /// Selects punch and Z-fold entries. Each entry needs exactly one device option of its type
        /// and name. Entries with a Functions key also need finishers whose function bits, tested
        /// with isBitSet, cover each listed function. Entries without Functions are never removed
        /// by the scoring, because RemoveAll drops only entries whose Functions value is non-null.
        /// </summary>
        public static List<AutoConfigItem> getZFoldOptionFromDevice(string deviceSettingName, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION[] optionsFromDevice, List<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FINISHER> finisherList, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            List<AutoConfigItem> list = new List<AutoConfigItem>();
            // Highest score added so far, where the score is the device option count plus the
            // finisher count. Items scoring lower than an earlier accepted item are skipped. An item
            // with a higher score removes the lower-scoring items added before it.
            int finishCount = 0;
            try
            {
                List<AutoConfigItem> items = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out items))
                {
                    foreach (AutoConfigItem autoItem in items)
                    {
                        List<KeyValuePair<String, String>> keyValues = autoItem.KeyValues;
                        // Entries with no key values are skipped before any parsing, so they never
                        // reach the ToUpper on a null Value.
                        if (keyValues.Count == 0)
                        {
                            continue;
                        }
                        KeyValuePair<String, String> OptionType = keyValues.Where(w => w.Key == "OptionType").FirstOrDefault();
                        KeyValuePair<String, String> OptionName = keyValues.Where(z => z.Key == "OptionName").FirstOrDefault();
                        KeyValuePair<String, String> Functions = keyValues.Where(x => x.Key == "Functions").FirstOrDefault();

                        VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE optionInt;
                        Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out optionInt);
                        var optionFunctionCount = optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == OptionName.Value).Count();

                        // optionFunctionCount is computed before this test, so a "*" entry without
                        // an OptionType key still throws first and ends the scan.
                        if (OptionName.Value == "*" && list.Count() > 0)
                        {
                            list.Add(autoItem);
                            continue;
                        }
                        else if (Functions.Value == null)
                        {
                            // With no Functions key, the default pair's Value is null, so this
                            // branch is taken. It neither reads nor changes finishCount.
                            if (optionFunctionCount == 1)
                            {
                                list.Add(autoItem);
                            }
                            continue;
                        }
                        else if (Functions.Value.Contains("|"))
                        {
                            // Parts are parsed as written, without ToUpper, unlike the
                            // single-function branch. A part that is not a BDC3_FIN member leaves
                            // finisherInt at its default.
                            var functions = Functions.Value.Split('|');
                            var finisherCount = 0;
                            
                            foreach(var op in functions)
                            {
                                VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FIN finisherInt;
                                Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FIN>(op, out finisherInt);
                                // Counts are summed over all parts and compared with the part
                                // count. Example: "A|B" with one finisher having bit A and another
                                // having bit B gives 1 + 1 = 2, which equals the 2 parts, so the
                                // score is 1 + 2 = 3.
                                finisherCount = finisherCount + finisherList.Where(a => PrintHelper.GetInstance().isBitSet((UInt32)a.Functions, (UInt32)finisherInt)).Count();
                            }

                            // With an earlier single-function item accepted at score 2, this item
                            // at score 3 passes, removes the items that have a Functions value,
                            // and raises finishCount to 3. An item whose score equals finishCount
                            // is added alongside the others.
                            if (optionFunctionCount == 1 && finisherCount == functions.Count() && finishCount <= optionFunctionCount + finisherCount)
                            {
                                if (finishCount < optionFunctionCount + finisherCount)
                                {
                                    list.RemoveAll(c => c.KeyValues.Where(k => k.Key == "Functions").FirstOrDefault().Value != null);
                                }
                                finishCount = (optionFunctionCount + finisherCount);
                                list.Add(autoItem);
                            }
                            continue;
                        }
                        else
                        {
                            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FIN finisherInt;
                            Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FIN>(Functions.Value.ToUpper(), out finisherInt);
                            int finisherCount = finisherList.Where(a => PrintHelper.GetInstance().isBitSet((UInt32)a.Functions, (UInt32)finisherInt)).Count();

                            // A single-function item scores 1 + 1 = 2. Once a combined item has
                            // raised finishCount to 3, it is rejected because 3 <= 2 fails.
                            if (optionFunctionCount == 1 && finisherCount == 1 && finishCount <= (optionFunctionCount + finisherCount))
                            {
                                if (finishCount < optionFunctionCount + finisherCount)
                                {
                                    list.RemoveAll(c => c.KeyValues.Where(k => k.Key == "Functions").FirstOrDefault().Value != null);
                                }
                                finishCount = (optionFunctionCount + finisherCount);
                                list.Add(autoItem);
                            }

                            continue;
                        }
                    }

                }


            }
            catch
            {
            }
            return list;
        }

        /// <summary>
        /// Combined punch and Z-fold items take priority. Once one is accepted, the single-function
        /// items before it are removed and those that come later in the list are rejected.
        /// </summary>
        public static List<AutoConfigItem> getPunchUnitOptionFromDevice(string deviceSettingName, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION[] optionsFromDevice, List<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FINISHER> finisherList, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            List<AutoConfigItem> list = new List<AutoConfigItem>();
            try
            {
                List<AutoConfigItem> items = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out items))
                {
                    // Here finishCount is a flag: 0 until a combined item is accepted, then 2.
                    // After that, single-function items and items without functions are rejected.
                    int finishCount = 0;
                    foreach (AutoConfigItem autoItem in items)
                    {
                        List<KeyValuePair<String, String>> keyValues = autoItem.KeyValues;
                        KeyValuePair<String, String> OptionType = keyValues.Where(w => w.Key == "OptionType").FirstOrDefault();
                        KeyValuePair<String, String> OptionName = keyValues.Where(z => z.Key == "OptionName").FirstOrDefault();
                        KeyValuePair<String, String> Functions = keyValues.Where(x => x.Key == "Functions").FirstOrDefault();

                        VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE optionInt;
                        Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_OPTION_TYPE>("BDC3_OPTION_TYPE_" + OptionType.Value.ToUpper(), out optionInt);
                        var optionFunctionCount = optionsFromDevice.Where(m => m.OptionType == optionInt && m.OptionName == OptionName.Value).Count();

                        // This test is not guarded by finishCount, so a "*" entry after a combined
                        // item is still added when the list is non-empty.
                        if (OptionName.Value == "*" && list.Count() > 0)
                        {
                            list.Add(autoItem);
                            continue;
                        }
                        else if (Functions.Value == null)
                        {
                            // An item without functions is decided by the option alone, as a
                            // single-function item.
                            if (optionFunctionCount == 1 && finishCount != 2)
                            {
                                list.Add(autoItem);
                            }
                            continue;
                        }
                        else if (Functions.Value.Contains("|"))
                        {
                            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FIN finisherInt;
                            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FIN finisherInt1;
                            // Only the first two parts are used, and they are parsed as written
                            // without ToUpper. Any further parts are ignored.
                            var functions = Functions.Value.Split('|');
                            Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FIN>(functions[0], out finisherInt);
                            Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FIN>(functions[1], out finisherInt1);

                            int finisherCountPunch = finisherList.Where(a => PrintHelper.GetInstance().isBitSet((UInt32)a.Functions, (UInt32)finisherInt)).Count();

                            int finisherCountZFold = finisherList.Where(a => PrintHelper.GetInstance().isBitSet((UInt32)a.Functions, (UInt32)finisherInt1)).Count();

                            // Each of the two functions must be present in exactly one finisher. A
                            // finisher carrying both bits counts once for each, so one finisher
                            // with both functions passes.
                            if (optionFunctionCount == 1 && finisherCountPunch == 1 && finisherCountZFold == 1)
                            {
                                // Keeps only entries whose Functions contains "|". The ?? "" turns
                                // a missing Functions into "", so entries without functions,
                                // including "*" entries without a Functions key, are removed along
                                // with single-function entries.
                                list.RemoveAll(c => !(c.KeyValues.Where(k => k.Key == "Functions").FirstOrDefault().Value ?? "").Contains("|"));
                                list.Add(autoItem);
                                finishCount = 2;
                            }
                            continue;
                        }
                        else
                        {
                            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FIN finisherInt;
                            Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_FIN>(Functions.Value.ToUpper(), out finisherInt);
                            int finisherCount = finisherList.Where(a => PrintHelper.GetInstance().isBitSet((UInt32)a.Functions, (UInt32)finisherInt)).Count();

                            if (optionFunctionCount == 1 && finisherCount == 1 && finishCount != 2)
                            {
                                list.Add(autoItem);
                            }
                            continue;
                        }
                    }
                }
            }
            catch
            {
            }
            return list;
        }        

        /// <summary>
        /// Maps the device's system object ID onto a model entry name. The ushort array is trimmed
        /// and joined with dots, then compared with each entry's sysOID values, either exactly or
        /// by a trailing-"*" prefix. The last matching entry wins, and "" means no match or an
        /// exception.
        /// </summary>
        public static string getModelNameFromDevice(string deviceSettingName, ushort[] SysOID, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            string modelName = "";
            try
            {
                List<AutoConfigItem> items = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out items))
                {
                    var length = SysOID.Length - 1;

                    while(SysOID[length - 1] == (ushort)0)
                    {
                        length--;
                    }
                    ushort[] sysOID = new ushort[length];
                    Array.Copy(SysOID, sysOID, length);
                    String oidString = String.Join(".", sysOID.Select(x => x.ToString()).ToArray());

                    foreach (AutoConfigItem autoItem in items)
                    {
                        var flag = false;
                        List<KeyValuePair<String, String>> keyValues =
                            autoItem.KeyValues
                            .Where(k => k.Key == "sysOID")
                            .ToList();

                        // Each pair overwrites flag, so only an entry's last sysOID pair decides
                        // it. An entry with no sysOID pair keeps flag false.
                        foreach (KeyValuePair<String, String> pair in keyValues)
                        {
                            if (pair.Value.EndsWith("*"))
                            {
                                int replaceWildCardSubstring = pair.Value.IndexOf("*");
                                int lastIndexOfDot = oidString.LastIndexOf(".");
                                flag = ((pair.Value.Substring(0, replaceWildCardSubstring - 1) == oidString.Substring(0, lastIndexOfDot))) ? true : false;
                            }
                            else
                            {
                                flag = pair.Value == oidString;
                            }
                        }
                        if (flag)
                        {
                            modelName = autoItem.Name;
                        }
                    }
                }
            }
            catch
            {
            }
            return modelName;
        }

        /// <summary>
        /// Returns the Name of the last entry whose AuthType matches the device's. The value is not
        /// upper-cased, unlike PublicUser and TrackType, so it must match the member suffix's case.
        /// A missing key appends null, which leaves only the prefix, so the parse fails instead of
        /// throwing.
        /// </summary>
        public static string getAuthCapabilityFromDevice(string deviceSettingName, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_CAPABILITY authcapabilityFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            string authCapability = "";
            try
            {
                List<AutoConfigItem> items = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out items))
                {
                    foreach (AutoConfigItem autoItem in items)
                    {
                        List<KeyValuePair<String, String>> keyValues = autoItem.KeyValues;
                        KeyValuePair<String, String> bdc3AuthType = keyValues.Where(w => w.Key == "AuthType").FirstOrDefault();

                        VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_TYPE authType;

                        if (Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_TYPE>("BDC3_AUTH_TYPE_" + bdc3AuthType.Value, out authType) && authcapabilityFromDevice.AuthType == authType)
                        {
                            authCapability = autoItem.Name;
                        }
                    }
                }
            }
            catch
            {
            }
            return authCapability;
        }

        /// <summary>
        /// Returns the Name of the last entry whose PublicUser, upper-cased and prefixed, parses to
        /// the device's PublicUser. A missing PublicUser key makes ToUpper throw, and the catch
        /// returns the name found before that entry.
        /// </summary>
        public static string getPublicUserFromDevice(string deviceSettingName, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_CAPABILITY authcapabilityFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            string publicUser = "";
            try
            {
                List<AutoConfigItem> items = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out items))
                {
                    foreach (AutoConfigItem autoItem in items)
                    {
                        List<KeyValuePair<String, String>> keyValues = autoItem.KeyValues;
                        KeyValuePair<String, String> bdc3PublickUser = keyValues.Where(w => w.Key == "PublicUser").FirstOrDefault();

                        VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_PUBLIC_USER publicUserType;

                        if (Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_PUBLIC_USER>("BDC3_PUBLIC_USER_" + bdc3PublickUser.Value.ToUpper(), out publicUserType) && authcapabilityFromDevice.PublicUser == publicUserType)
                        {
                            publicUser = autoItem.Name;
                        }
                    }
                }
            }
            catch
            {
            }
            return publicUser;

        }

        /// <summary>
        /// Same rule for TrackType: the last entry whose value parses to the device's TrackType
        /// wins. A missing key ends the scan through the catch.
        /// </summary>
        public static string getTrackTypeFromDevice(string deviceSettingName, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_CAPABILITY authcapabilityFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            string bdc3TrackType = "";
            try
            {
                List<AutoConfigItem> items = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out items))
                {
                    foreach (AutoConfigItem autoItem in items)
                    {
                        List<KeyValuePair<String, String>> keyValues = autoItem.KeyValues;
                        KeyValuePair<String, String> bdc3AccountTrack = keyValues.Where(w => w.Key == "TrackType").FirstOrDefault();

                        VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_TRACK_TYPE trackType;

                        if (Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_TRACK_TYPE>("BDC3_TRACK_TYPE_" + bdc3AccountTrack.Value.ToUpper(), out trackType) && authcapabilityFromDevice.TrackType == trackType)
                        {
                            bdc3TrackType = autoItem.Name;
                        }
                    }
                }
            }
            catch
            {
            }
            return bdc3TrackType;
        }

        /// <summary>
        /// Returns the Name of the last entry whose Type names a memory type present exactly once
        /// in the device table. A Type that does not parse falls back to the enum default and is
        /// matched against entries of that type.
        /// </summary>
        public static string getMemoryCapacityFromDevice(string deviceSettingName, VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_MEMORY[] memoryFromDevice, Dictionary<string, List<AutoConfigItem>> autoConfig)
        {
            string memCapacityVal = "";

            try
            {

                List<AutoConfigItem> items = new List<AutoConfigItem>();
                if (autoConfig.TryGetValue(deviceSettingName, out items))
                {
                    foreach (AutoConfigItem autoItem in items)
                    {
                        List<KeyValuePair<String, String>> keyValues = autoItem.KeyValues;
                        KeyValuePair<String, String> memoryType = keyValues.Where(w => w.Key == "Type").FirstOrDefault();

                        VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_MEMORY_TYPE memType;
                        Enum.TryParse<VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_MEMORY_TYPE>("BDC3_MEMORY_TYPE_" + memoryType.Value.ToUpper(), out memType);

                        if (memoryFromDevice.Where(m => m.Type == memType).Count() == 1)
                        {
                            memCapacityVal = autoItem.Name;
                        }

                    }

                }


            }
            catch
            {
            }
            return memCapacityVal;
        }

        /// <summary>
        /// Identifies the device model. When the model is one of the installable Config_Model
        /// options, it also registers the model with PrintHelper. It returns the model entry name,
        /// or "Baseline" when no sysOID entry matches, which includes a null or empty
        /// autoConfigProp. A failed SNMP system read throws out of this method, since nothing here
        /// catches it.
        /// </summary>
        public static string UpdateDeviceModel(Property autoConfigProp, Property oapiFunctionVersionProp, string ipAddress = "")
        {
            Dictionary<string, List<AutoConfigItem>> autoConfig = new Dictionary<string, List<AutoConfigItem>>();

            if (autoConfigProp != null && !string.IsNullOrEmpty(autoConfigProp.Value))
            {
                autoConfig = JsonConvert.DeserializeObject<Dictionary<string, List<AutoConfigItem>>>(autoConfigProp.Value);
            }

            // The address comes from the ipAddress parameter, while the SNMP settings come from
            // PrintHelper.
            var systemGroup = GetSystemGroupInfo(ipAddress, PrintHelper.GetInstance().SnmpSettings);
            var deviceValue = getModelNameFromDevice("Config_Model", systemGroup.sysObjectID, autoConfig);
            if (string.IsNullOrEmpty(deviceValue))
            {
                deviceValue = "Baseline";
            }
            var tempDeviceData = DeviceSettingsCollection.GetInstance().SettingsList;

            DeviceOption deviceOption;

            // Both collections must contain Config_Model. Otherwise the model name is still
            // returned but nothing is registered.
            if (tempDeviceData.TryGetValue("Config_Model", out deviceOption) && (DeviceSettingsCollection.GetInstance().InstallableDeviceSettings.ContainsKey("Config_Model")))
            {
                var modelList = DeviceSettingsCollection.GetInstance().InstallableDeviceSettings["Config_Model"].OptionList;

                var newSelectOptionVM = modelList.Where(p => p.Name == deviceValue).FirstOrDefault();
                if (newSelectOptionVM != null)
                {
                    // ReferenceSeries takes precedence over SeriesName when it is set.
                    var seriesName = newSelectOptionVM.ReferenceSeries != null ? newSelectOptionVM.ReferenceSeries : newSelectOptionVM.SeriesName;
                    //Add model for Execute OpenAPI.
                    PrintHelper.GetInstance().QPBEditor_SetModel(newSelectOptionVM.Name, seriesName, newSelectOptionVM.OAPIVersion);
                    
                }
            }

            // Returned even when no installable option has this name, so a caller may receive a
            // name that was not registered.
            return deviceValue;
        }

        /// <summary>
        /// Turns the HR_STORAGE2 table into the option names used by Config_HardDisk and
        /// Config_SSD. A drive counts as present when any entry with a matching Descr has a nonzero
        /// Size. The strings "Installed" and "None" are passed straight to
        /// SetCurrentlySelectedOption. Exceptions from GetHrStorage propagate.
        /// </summary>
        private static void getStorageInfo(out string hddInfo, out string ssdInfo)
        {
            var hr_storage2 = GetHrStorage();

            // A hard disk matches two descriptions, "HDD" and "%disk%", compared exactly and
            // case-sensitively. An SSD matches only "SSD".
            var hddCount = hr_storage2.Where(m => (m.Descr == "HDD" || m.Descr == "%disk%") && m.Size != 0).Count();

            if (hddCount == 0)
            {
                hddInfo = "None";
            }
            else
            {
                hddInfo = "Installed";
            }

            var ssdCount = hr_storage2.Where(m => m.Descr == "SSD" && m.Size != 0).Count();

            if (ssdCount == 0)
            {
                ssdInfo = "None";
            }
            else
            {
                ssdInfo = "Installed";
            }
        }

        /// <summary>
        /// SSD test based on the memory table. It returns "Installed" at the first BDC3_MEM_SSD
        /// entry with a nonzero Size, otherwise "None", and an empty table gives "None".
        /// </summary>
        private static string getSSDStorageInfoFromMemoryCapacity()
        {
            var memoryCapacity = GetMemoryCapacity();

            foreach (var memory in memoryCapacity)
            {
                if (memory.Type == VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_MEMORY_TYPE.BDC3_MEM_SSD && memory.Size != 0)
                {
                    return "Installed";
                }
            }
            return "None";
        }

        /// <summary>
        /// Reads the device once and sets each known device setting from the results. The finisher,
        /// option and storage reads run first and are not caught, so a failed read throws before
        /// any setting changes. The auth capability is tried over SNMP and then OpenAPI; if both
        /// fail, the three auth settings are left unchanged. Each setting is handled in
        /// SettingsList order, with DoConstraints run after every change.
        /// </summary>
        public static void UpdateDeviceOptions(Property autoConfigProp, Property oapiFunctionVersionProp)
        {
            // Constraints are run with logging off.
            bool enableLogging = false;
            Dictionary<string, List<AutoConfigItem>> autoConfig = new Dictionary<string, List<AutoConfigItem>>();

            if (autoConfigProp != null && !string.IsNullOrEmpty(autoConfigProp.Value))
            {
                autoConfig = JsonConvert.DeserializeObject<Dictionary<string, List<AutoConfigItem>>>(autoConfigProp.Value);
            }
            Dictionary<string, string> oapiFunctionVersion = new Dictionary<string, string>();
            if (oapiFunctionVersionProp != null && !string.IsNullOrEmpty(oapiFunctionVersionProp.Value))
            {
                oapiFunctionVersion = JsonConvert.DeserializeObject<Dictionary<string, string>>(oapiFunctionVersionProp.Value);
            }

            // Kept as a list for the punch and Z-fold matchers, and turned back into arrays for
            // the finisher overloads.
            var finishInfo = GetFinisherInfo().ToList();
            var optionInfo = GetOptionInfo();
            string hddInfo;
            string ssdInfo;
            getStorageInfo(out hddInfo, out ssdInfo);

            VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_CAPABILITY authcapability = new VALLANOR.V4DriverCommonLib.Utility.Snmp.BDC3_AUTH_CAPABILITY();
            bool isValidAuthCapability = false;
            // Any SNMP failure, including a nonzero status, moves on to OpenAPI. If both fail,
            // authcapability keeps its default value and isValidAuthCapability stops it from being
            // used.
            try
            {
                authcapability = GetAuthCapability();
                isValidAuthCapability = true;
            }
            catch
            {
                try
                {
                    authcapability = GetAuthCapabilityOpenAPI();
                    isValidAuthCapability = true;
                }
                catch
                {
                    isValidAuthCapability = false;
                }
            }

            string functionVersion = "";
            DeviceSettingsCollection.GetInstance().EnableAllOptions();
            // Settings whose PropertyName matches none of the branches below are left unchanged
            // and get no constraint run of their own.
            foreach (var option in DeviceSettingsCollection.GetInstance().SettingsList.Values)
            {
                if (option.PropertyName == "Config_FunctionVersion")
                {
                    // An empty functionVersion selects "Version1_0". A non-empty one is looked up
                    // in oapiFunctionVersion, and the option is left unchanged when the key is
                    // absent.
                    if (!string.IsNullOrEmpty(functionVersion))
                    {
                        if (oapiFunctionVersion.ContainsKey(functionVersion))
                        {
                            option.SetCurrentlySelectedOption(oapiFunctionVersion[functionVersion]);
                        }
                    }
                    else
                    {
                        option.SetCurrentlySelectedOption("Version1_0");
                    }

                    DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    continue;
                }

                if (option.PropertyName == "Config_PaperSourceUnit")
                {
                    List<AutoConfigItem> optionList = getOptionFromDevice("Config_PaperSourceUnit", optionInfo, autoConfig);
                    // The matched entries are applied with false as the second argument, and
                    // "None" is set afterwards when nothing matched. The option-table settings
                    // below use the same pair of steps.
                    option.SetCurrentlySelectedOption(optionList, false);
                    if (optionList.Count == 0)
                    {
                        option.SetCurrentlySelectedOption("None");
                    }
                    DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    continue;
                }

                if (option.PropertyName == "Config_PaperSourceUnitLCT")
                {
                    List<AutoConfigItem> optionList = getOptionFromDevice("Config_PaperSourceUnitLCT", optionInfo, autoConfig);
                    option.SetCurrentlySelectedOption(optionList, false);
                    if (optionList.Count == 0)
                    {
                        option.SetCurrentlySelectedOption("None");
                    }
                    DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    continue;
                }

                if (option.PropertyName == "Config_Finisher")
                {
                    // The combined option-and-finisher match runs first. Only when it finds
                    // nothing is the finisher-table-only overload tried, so a device that reports
                    // its finisher only in the finisher table still gets a selection.
                    List<AutoConfigItem> optionList = getFinisherFromDevice("Config_Finisher", optionInfo, finishInfo.ToArray(), autoConfig);
                    if(optionList.Count == 0)
                    {
                        optionList = getFinisherFromDevice("Config_Finisher", finishInfo.ToArray(), autoConfig);
                    }
                    
                    option.SetCurrentlySelectedOption(optionList, false);                    
                    if (optionList.Count == 0)
                    {
                        option.SetCurrentlySelectedOption("None");
                    }

                    DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    continue;
                }

                if (option.PropertyName == "Config_PunchUnit")
                {
                    // Punch and Z-fold use different rules. Punch entries lose their
                    // single-function alternatives once a combined item matches, while Z-fold
                    // entries are ranked by the option count plus the finisher count.
                    List<AutoConfigItem> optionList = getPunchUnitOptionFromDevice("Config_PunchUnit", optionInfo, finishInfo, autoConfig);
                    option.SetCurrentlySelectedOption(optionList, false);
                    if (optionList.Count == 0)
                    {
                        option.SetCurrentlySelectedOption("None");
                    }
                    DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    continue;
                }

                if (option.PropertyName == "Config_PunchZFoldUnit")
                {
                    List<AutoConfigItem> optionList = getZFoldOptionFromDevice("Config_PunchZFoldUnit", optionInfo, finishInfo, autoConfig);
                    option.SetCurrentlySelectedOption(optionList, false);
                    if (optionList.Count == 0)
                    {
                        option.SetCurrentlySelectedOption("None");
                    }
                    DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    continue;
                }

                if (option.PropertyName == "Config_PostInserter")
                {
                    List<AutoConfigItem> optionList = getPostInserterOptionFromDevice("Config_PostInserter", optionInfo, autoConfig);
                    option.SetCurrentlySelectedOption(optionList, false);
                    if (optionList.Count == 0)
                    {
                        option.SetCurrentlySelectedOption("None");
                    }
                    DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    continue;
                }

                if (option.PropertyName == "Config_SaddleKit")
                {
                    List<AutoConfigItem> optionList = getOptionFromDevice("Config_SaddleKit", optionInfo, autoConfig);
                    option.SetCurrentlySelectedOption(optionList, false);
                    if (optionList.Count == 0)
                    {
                        option.SetCurrentlySelectedOption("None");
                    }
                    DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    continue;
                }

                if (option.PropertyName == "Config_SecurityPrintOnly")
                {
                    List<AutoConfigItem> optionList = getOptionFromDevice("Config_SecurityPrintOnly", optionInfo, autoConfig);
                    option.SetCurrentlySelectedOption(optionList, false);
                    if (optionList.Count == 0)
                    {
                        // Security print falls back to "Off" rather than "None" when no entry
                        // matches.
                        option.SetCurrentlySelectedOption("Off");
                    }
                    DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    continue;
                }
                if (option.PropertyName == "Config_Dpi1200RenderingOp")
                {
                    List<AutoConfigItem> optionList = getOptionFromDevice("Config_Dpi1200RenderingOp", optionInfo, autoConfig);
                    option.SetCurrentlySelectedOption(optionList, false);
                    if (optionList.Count == 0)
                    {
                        option.SetCurrentlySelectedOption("None");
                    }
                    DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    continue;
                }

                if (option.PropertyName == "Config_PublicUser")
                {
                    // The auth settings are skipped entirely when neither source gave a
                    // capability. Otherwise the matched entry name is set first, and "Allow"
                    // replaces it only when that name is empty.
                    if (isValidAuthCapability)
                    {
                        var optionList = getPublicUserFromDevice("Config_PublicUser", authcapability, autoConfig);
                        option.SetCurrentlySelectedOption(optionList);
                        if (string.IsNullOrEmpty(optionList))
                        {
                            option.SetCurrentlySelectedOption("Allow");
                        }
                        DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    }
                    continue;
                }

                if (option.PropertyName == "Config_UserAuthentication")
                {
                    if (isValidAuthCapability)
                    {
                        // Falls back to "Disable" when no AuthType entry matches.
                        var optionList = getAuthCapabilityFromDevice("Config_UserAuthentication", authcapability, autoConfig);
                        option.SetCurrentlySelectedOption(optionList);

                        if (string.IsNullOrEmpty(optionList))
                        {
                            option.SetCurrentlySelectedOption("Disable");
                        }
                        DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    }
                    continue;
                }

                if (option.PropertyName == "Config_AccountTrack")
                {
                    if (isValidAuthCapability)
                    {
                        // Follows the same pattern as the other auth settings, with "Disable" as
                        // the default.
                        var optionList = getTrackTypeFromDevice("Config_AccountTrack", authcapability, autoConfig);
                        option.SetCurrentlySelectedOption(optionList);
                        if (string.IsNullOrEmpty(optionList))
                        {
                            option.SetCurrentlySelectedOption("Disable");
                        }
                        DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    }
                    continue;
                }

                if(option.PropertyName == "Config_HardDisk")
                {
                    // The storage settings take the strings computed by getStorageInfo before the
                    // loop, so storage is read once per update.
                    var optionSelected = hddInfo;
                    option.SetCurrentlySelectedOption(optionSelected);
                    DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    continue;
                }

                if (option.PropertyName == "Config_SSD")
                {
                    var optionSelected = ssdInfo;
                    option.SetCurrentlySelectedOption(optionSelected);
                    DeviceSettingsCollection.GetInstance().DoConstraints(null, enableLogging);
                    continue;
                }

            }
        }


    }
}
