/*
 * Backs a window that edits the authentication-server choice held in a print settings collection.
 * The constructor first relabels that setting's server options in the caller's collection with
 * server names read from the device, then builds a working copy from that collection. Edits go to
 * the copy through ServerSetting, and Save writes only that one setting back to the caller's
 * collection before closing the window.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.Util;
    using VALLANOR.V4DriverCommonLib.Utility.Snmp;
    using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ServerSettingsWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// Window Id
        /// </summary>
        public const string WINDOW_ID = "SERVER_SETTING_WINDOW";

        /// <summary>
        /// 複製先のオブジェクト
        /// </summary>
        PrintSettingsCollection _copy = null;

        /// <summary>
        /// 複製元のオブジェクト
        /// </summary>
        PrintSettingsCollection _destination = null;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="destination">複製元</param>
        public ServerSettingsWindowViewModel(PrintSettingsCollection destination) : base(WINDOW_ID)
        {
            this.Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_USERAUTH_SERVER_SETTING");
            this._destination = destination;

            // Runs before the copy is built, so _copy is constructed from the collection after its
            // option names have been changed.
            modifyUserAuthServersOptionName();
            this._copy = new PrintSettingsCollection(this._destination);
        }

        /// <summary>
        /// 認証サーバ設定を取得します。
        /// </summary>
        public PrinterSetting ServerSetting
        {
            // Reads from _copy rather than _destination; Save pushes this entry into _destination
            // under the same key.
            get { return this._copy.SettingsList["ns0000:JobCertSrvNum"]; }
        }

        /// <summary>
        /// ウィンドウを保存して閉じます。
        /// </summary>
        public override void Save()
        {
            this._destination.SettingsList["ns0000:JobCertSrvNum"].CopySetting(this.ServerSetting);
            this.Close();
        }

        public Dictionary<short, string> getServerListSnmp()
        {
            Dictionary<short, string> serverList = new Dictionary<short, string>();

            // Without a device address no query is attempted and an empty map is returned, which
            // leaves the existing option names as they are.
            if (string.IsNullOrEmpty(PrintHelper.GetInstance().IPAddress))
            {
                return serverList;
            }

            var comm = KmbdDllWrapper.getDefaultCommInfo(PrintHelper.GetInstance().IPAddress, PrintHelper.GetInstance().SnmpSettings);
            // arraySize goes in as 1 by reference; the loop below takes its server count from
            // authCapability.ServerInfoList.ArraySize instead.
            uint arraySize = 1;
            var authCapability = new BDC3_AUTH_CAPABILITY();
            var ret = KmbdDllWrapper.Bdc3GetAuthCapability(ref comm, ref arraySize, ref authCapability);

            // A non-zero return code leaves the map empty rather than throwing.
            if (ret == 0)
            {
                var serverInfoList = authCapability.ServerInfoList.ServerList;
                for (int i = 0; i < authCapability.ServerInfoList.ArraySize; i++)
                {
                    // Index is narrowed to short; a repeated index would make Add throw, and the
                    // caller's outer catch absorbs that.
                    serverList.Add((short)serverInfoList[i].Index, serverInfoList[i].ServerName);
                }
            }

            return serverList;
        }

        public Dictionary<short, string> getServerListOpenApi()
        {
            Dictionary<short, string> serverList = new Dictionary<short, string>();

            if (string.IsNullOrEmpty(PrintHelper.GetInstance().IPAddress))
            {
                return serverList;
            }

            OAPIConfiguration oapiConfig = new OAPIConfiguration();
            Utility.OpenApi.Version OPENAPI_VERSION = OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
            Utility.OpenApi.Version OPENAPIDRVLIB_VERSION = OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;
            string IPAddress = PrintHelper.GetInstance().IPAddress;
            int flags = 2;
            // Any failure here or further down throws, and the caller turns that into the SNMP
            // fallback.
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
            // The access handle is ended on both the failure path and the success path, because it
            // is not needed once authCapability has been filled.
            if ((int)OpenApiDllWrapper.OAPIGetAuthCapability(handle, ref authCapability) != 0)
            {
                OpenApiDllWrapper.OAPIAccessEnd(handle);
                throw new Exception();
            }
            OpenApiDllWrapper.OAPIAccessEnd(handle);

            var serverInfoList = authCapability.authenticationServerInfoList.authenticationServerInfo;
            for (int i = 0; i < authCapability.authenticationServerInfoList.arraySize; i++)
            {
                // A repeated index would make Add throw; the caller treats that like any other
                // failure and falls back to SNMP.
                serverList.Add(serverInfoList[i].index, serverInfoList[i].serverName);
            }

            return serverList;
        }

        private void modifyUserAuthServersOptionName()
        {
            try
            {
                Dictionary<short, string> serverList = null;
                try { serverList = getServerListOpenApi(); } catch { serverList = null; }

                // The web API is tried first. SNMP is the fallback when it returns nothing or fails.
                if (serverList == null || serverList.Count == 0)
                {
                    serverList = getServerListSnmp();
                }

                Dictionary<string, string> optionNameToDisplyMap = new Dictionary<string, string>();
                foreach (var server in serverList)
                {
                    if (string.IsNullOrEmpty(server.Value))
                    {
                        continue;
                    }
                    var optionName = "";
                    // Builds names such as ns0000:Server03 from key 3 and ns0000:Server12 from key
                    // 12; a three-digit key is not padded further. The display text is the server
                    // name with a leading asterisk.
                    optionName = "ns0000:Server" + server.Key.ToString().PadLeft(2, '0');
                    string displayName = "*" + server.Value;
                    optionNameToDisplyMap.Add(optionName, displayName);
                }
                // With nothing to apply, the option list is left untouched.
                if (optionNameToDisplyMap.Count == 0)
                {
                    return;
                }
                var optionList = (this._destination.SettingsList["ns0000:JobCertSrvNum"] as Feature).OptionList;
                // Options with no matching server keep their current display name. The outer catch
                // drops any failure, including a setting that is not a Feature, so construction
                // still continues.
                foreach (Option option in optionList)
                {
                    string displayName = "";
                    if (optionNameToDisplyMap.TryGetValue(option.OptionName, out displayName))
                    {
                        option.DisplayName = displayName;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
