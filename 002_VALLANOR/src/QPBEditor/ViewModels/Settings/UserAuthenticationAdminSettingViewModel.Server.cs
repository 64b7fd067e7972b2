using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using VALLANOR.V4DriverCommonLib.Utility.Snmp;
using System;
using System.Collections.Generic;

namespace QPBEditor.ViewModels.Settings
{
    /// <summary>
    /// The device's authentication server list, read as ServerSettingsWindowViewModel reads it.
    /// </summary>
    partial class UserAuthenticationAdminSettingViewModel
    {
        /// <summary>
        /// Returns server index to name as reported over SNMP. Returns an empty map when no IP
        /// address is set or the native call returns nonzero.
        /// </summary>
        public Dictionary<short, string> getServerListSnmp()
        {
            Dictionary<short, string> serverList = new Dictionary<short, string>();

            if (string.IsNullOrEmpty(PrintHelper.GetInstance().IPAddress))
            {
                return serverList;
            }

            var comm = KmbdDllWrapper.getDefaultCommInfo(PrintHelper.GetInstance().IPAddress, PrintHelper.GetInstance().SnmpSettings);
            uint arraySize = 1;
            var authCapability = new BDC3_AUTH_CAPABILITY();
            var ret = KmbdDllWrapper.Bdc3GetAuthCapability(ref comm, ref arraySize, ref authCapability);

            if (ret == 0)
            {
                var serverInfoList = authCapability.ServerInfoList.ServerList;
                for (int i = 0; i < authCapability.ServerInfoList.ArraySize; i++)
                {
                    // Add throws on a duplicate index. modifyUserAuthServersOptionName swallows
                    // that, so no names get changed.
                    serverList.Add((short)serverInfoList[i].Index, serverInfoList[i].ServerName);
                }
            }

            return serverList;
        }

        /// <summary>
        /// Returns server index to name from the printer's web API. Throws on any failed step; an
        /// empty map means no IP address was set.
        /// </summary>
        public Dictionary<short, string> getServerListOpenApi()
        {
            Dictionary<short, string> serverList = new Dictionary<short, string>();

            if (string.IsNullOrEmpty(PrintHelper.GetInstance().IPAddress))
            {
                return serverList;
            }

            OAPIConfiguration oapiConfig = new OAPIConfiguration();
            VALLANOR.V4DriverCommonLib.Utility.OpenApi.Version OPENAPI_VERSION = OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
            VALLANOR.V4DriverCommonLib.Utility.OpenApi.Version OPENAPIDRVLIB_VERSION = OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;
            string IPAddress = PrintHelper.GetInstance().IPAddress;
            int flags = 2;
            if ((int)OpenApiDllWrapper.OAPIConfigurationCheck(OPENAPI_VERSION, OPENAPIDRVLIB_VERSION, IPAddress, ref oapiConfig, flags, IntPtr.Zero) != 0)
            {
                throw new Exception();
            }

            string authentication_user_id = null;
            string access_u           = null;
            string IPAddressForApi    = IPAddress;
            IntPtr handle = OpenApiDllWrapper.OAPIAccessInit(oapiConfig.oapiVersion,		// OAPIのバージョン
                                                            authentication_user_id,
                                                            access_u,
                                                            IPAddressForApi,
                                                            oapiConfig.portNo,
                                                            oapiConfig.ssl,
                                                            flags,
                                                            IntPtr.Zero);												// 予約

            if (handle == IntPtr.Zero)
            {
                throw new Exception();
            }

            AuthCapability authCapability = new AuthCapability();
            if ((int)OpenApiDllWrapper.OAPIGetAuthCapability(handle, ref authCapability) != 0)
            {
                // Ends the session before throwing, so a failed capability query does not leave
                // the handle open.
                OpenApiDllWrapper.OAPIAccessEnd(handle);
                throw new Exception();
            }
            // The handle is ended before the result is read, so authCapability must already hold
            // everything the loop below uses.
            OpenApiDllWrapper.OAPIAccessEnd(handle);

            var serverInfoList = authCapability.authenticationServerInfoList.authenticationServerInfo;
            for (int i = 0; i < authCapability.authenticationServerInfoList.arraySize; i++)
            {
                serverList.Add(serverInfoList[i].index, serverInfoList[i].serverName);
            }

            return serverList;
        }

    }
}
