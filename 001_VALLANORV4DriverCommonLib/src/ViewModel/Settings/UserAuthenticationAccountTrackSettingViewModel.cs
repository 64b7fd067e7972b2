/*
 * Drives the user authentication and account tracking button. Invoke shows and enables the button
 * when the device reports either feature as anything other than "Disable", and keeps IsEnabled
 * tied to whether any box-hold option is visible. Running the command opens a bidi wait window and
 * checks the port, then fetches enhanced-server controls through OpenAPI and builds a map of
 * server names, trying OpenAPI first and SNMP second, on worker threads. Any failure falls back to
 * null or empty results, and the wait window closes on both paths. A window view model is then
 * built from this instance and pushed unless it reports a loading error. getMiddleServerSetting
 * fills _middleServerResult and _bGetMiddleServerResult, which GetControlsList reads right after.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4DriverCommonLib.Utility.Snmp;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class UserAuthenticationAccountTrackSettingViewModel : SettingViewModel
    {
        private const string SMALL_MFP = "smallmfp";

        /// <summary>
        /// Set from PrintHelper.IsPortIPValid after the port check and forced to false when the
        /// fetch fails; all four public fields here are filled before the window view model is
        /// created from this instance.
        /// </summary>
        public bool IsEnableVerifyButton = false;
        /// <summary>
        /// Stays null when the device has no IP address, the bidi port is invalid, the middle
        /// server read fails or anything throws; it is left untouched for authentication modes
        /// outside the four enhanced-server modes.
        /// </summary>
        public EnhancedServerControlList ControlList = null;
        /// <summary>
        /// Holds the raw queue property value, read again in the catch so it is set even when the
        /// fetch fails.
        /// </summary>
        public string DeviceOptionUserAuth = null;
        /// <summary>
        /// Maps keys such as "ns0000:Server03" to server names with a leading "*"; it is empty when
        /// the server setting isn't available or on error.
        /// </summary>
        public Dictionary<string, string> ServerDictionary = null;

        /// <summary>
        /// Filled by ref in getMiddleServerSetting; on failure only its control list size is reset
        /// to 0, and its other contents stay as they were.
        /// </summary>
        private MiddleServerSetting _middleServerResult = new MiddleServerSetting();
        /// <summary>
        /// True only after a successful OpenAPI connect and middle server read; GetControlsList
        /// returns null while it is false.
        /// </summary>
        private bool _bGetMiddleServerResult = false;
        /// <summary>
        /// True when authentication or account tracking is not "Disable"; updateIsEnabled ANDs it
        /// with option visibility.
        /// </summary>
        private bool _deviceOptionEnabled = false;

        public PrinterSetting BoxHoldTypeSetting
        {
            get; set;
        }

        /// <summary>
        /// Looked up again on every access; its IsAvailable decides whether server names are
        /// fetched at all.
        /// </summary>
        private PrinterSetting ServerSetting
        {
            get
            {
                return PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList[
                    "ns0000:JobCertSrvNum"];
            }
        }

        private DelegateCommand _openUserAuthenticationAccountTrackWindow;

        public PrinterSetting TooltipSetting { get; set;}

        /// <summary>
        ///  Constructor.
        /// </summary>
        public UserAuthenticationAccountTrackSettingViewModel()
        {
            // A standalone dummy setting whose tooltip starts out hidden.
            TooltipSetting = new DummyPrinterSetting("<TooltipSetting>");
            TooltipSetting.IsTooltipVisible = false;
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        /// <summary>
        /// Initializes the ViewModel
        /// </summary>
        private void InitViewModel()
        {
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(
                "LABEL_USER_AUTH_ACCT_TRACK_ELLIP");

            PrintHelper ph = PrintHelper.GetInstance();
            // Any value other than "Disable" counts as on, including null or empty, because only
            // inequality with "Disable" is tested.
            var authOption = ph.GetDeviceSettingValue("Config_UserAuthentication") != "Disable";
            var accountOption = ph.GetDeviceSettingValue("Config_AccountTrack") != "Disable";
            _deviceOptionEnabled = authOption || accountOption;
            // A first value only; updateIsEnabled below can turn it off again once option
            // visibility is known.
            IsEnabled = _deviceOptionEnabled;

            this.BoxHoldTypeSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobBoxType"];
            // Must run after _deviceOptionEnabled is computed from the device options, because it
            // ANDs the option-visibility result with that value.
            updateIsEnabled();
            // The handler recomputes IsEnabled whenever the box type setting's IsVisible property
            // changes.
            this.BoxHoldTypeSetting.PropertyChanged += new PropertyChangedEventHandler(BoxHoldTypeSettingPropertyChanged);

            // Visibility depends only on the device options and not on the box-hold options, so
            // the button can be shown but disabled.
            this.IsVisible = authOption || accountOption;
            this.ControlId = "UserAuthenticationAccountTrack";
        }

        private void BoxHoldTypeSettingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is cast to Feature, so the event source must be a Feature; only IsVisible
            // changes on the box type setting trigger a recompute.
            if (((Feature)sender).Name == "ns0000:JobBoxType" && e.PropertyName == "IsVisible")
            {
                updateIsEnabled();
            }
        }

        private void updateIsEnabled()
        {
            var eVisible = false;
            // The loop stops at the first visible option. If there are no options, or none are
            // visible, eVisible stays false and the button is disabled even when the device
            // options are on.
            foreach (var item in ((Feature)this.BoxHoldTypeSetting).OptionList)
            {
                if (item.IsVisible)
                {
                    eVisible = true;
                    break;
                }
            }
            // The flag combines the result computed from the device options in InitViewModel with
            // the option visibility.
            IsEnabled = _deviceOptionEnabled && eVisible;
        }

        public ICommand OpenUserAuthenticationAccountTrackWindow
        {
            get
            {
                // The command is created once on first read, so every later read returns the same
                // instance.
                if (_openUserAuthenticationAccountTrackWindow == null)
                {
                    _openUserAuthenticationAccountTrackWindow = new DelegateCommand((o) => openUserAuthenticationAccountTrackWindow());
                }
                return _openUserAuthenticationAccountTrackWindow;
            }
        }

        private async void openUserAuthenticationAccountTrackWindow()
        {
            // The wait window opens before any device query and is closed after the try/catch,
            // whether or not the queries succeeded.
            PrintHelper.GetInstance().LoadBidiWindow(null);
            try
            {
                // This call updates IsPortIPValid, which is read on the next line, so the await
                // must finish first.
                await PrintHelper.GetInstance().SetIsPortIPValid();
                this.IsEnableVerifyButton = PrintHelper.GetInstance().IsPortIPValid;

                this.DeviceOptionUserAuth = PrintHelper.GetInstance().GetQueuePropertyBagString("Config_UserAuthentication");

                // Only these four modes query enhanced-server controls; in other modes ControlList
                // keeps whatever value it already had.
                if (this.DeviceOptionUserAuth == "ON_Enhanced_Server"
                    || this.DeviceOptionUserAuth == "ON_MFP_Enhanced_Server"
                    || this.DeviceOptionUserAuth == "DeviceAndExtServer"
                    || this.DeviceOptionUserAuth == "MiddleServer")
                {
                    this.ControlList = await getControlsListAsync();
                }

                if (ServerSetting.IsAvailable)
                {
                    this.ServerDictionary = await modifyUserAuthServersOptionNameAsync();
               }
                else
                {
                    this.ServerDictionary = new Dictionary<string, string>();
                }
            }
            catch
            {
                // On failure the mode is read again and the other results are reset, so the window
                // can still open with empty server data.
                this.DeviceOptionUserAuth = PrintHelper.GetInstance().GetQueuePropertyBagString("Config_UserAuthentication");
                this.IsEnableVerifyButton = false;
                this.ControlList = null;
                this.ServerDictionary = new Dictionary<string, string>();
            }

            PrintHelper.GetInstance().CloseBidiWindow(null);

            //Deal BCGPUI Can not Refresh when setting back to User Settings Page.
            //Wait for BCGPUI broadcast finish after CloseBidiWindow.
            await Task.Run(() => System.Threading.Thread.Sleep(50));

            // The window view model is built from this instance after the fields above are filled,
            // and it is pushed onto the window stack only when it reports no loading error.
            var vm = WindowViewModelFactory.GetWindowViewModel(this, "UserAuth", null)
                        as UserAuthenticationAccountTrackWindowViewModel;
            if (!vm.IsLoadingError)
            {
                WindowViewModelStackController.Current.Push(vm, true);
            }
        }

        private Task<EnhancedServerControlList> getControlsListAsync()
        {
            // Wraps the blocking device query in a worker task so the awaiting caller isn't
            // blocked.
            return Task.Run(() => { return GetControlsList(); });
        }

        private EnhancedServerControlList GetControlsList()
        {
            // Without an IP address the device is not contacted and no controls are built.
            if (string.IsNullOrEmpty(PrintHelper.GetInstance().IPAddress))
            {
                return null;
            }

            try
            {
                // When the bidi port is invalid the flag is cleared, so results left over from an
                // earlier run can't produce controls.
                if (PrintHelper.GetInstance().IsValidBidiPort())
                {
                    getMiddleServerSetting();
                }
                else
                {
                    _bGetMiddleServerResult = false;
                }

                if (!_bGetMiddleServerResult)
                {
                    return null;
                }

                // Runs only after a successful middle server read into the shared result.
                return EnhancedServerControlGenerator.GenerateEnhancedServerControls(_middleServerResult);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Steps run in order: get the OpenAPI configuration for the IP address, load the printer
        /// configuration and user credentials, connect, read the middle server setting by ref into
        /// the shared field, then log out. A null configuration, a failed connect or any exception
        /// sets the array size to 0 and the flag to false.
        /// </summary>
        public void getMiddleServerSetting()
        {
            try
            {
                OpenAPIConfiguration bidiConfig = ServiceProvider.Default.GetService<IOpenAPI>().GetOpenAPIConfigurationSync(PrintHelper.GetInstance().IPAddress);
                if (bidiConfig == null)
                {
                    _middleServerResult.controlList.arraySize = 0;
                    _bGetMiddleServerResult = false;
                    return;
                }

                PrinterConfiguration PrinterConfig = PrintHelper.GetInstance().getPrinterConfiguration();
                UserCredential UserCredentials = PrintHelper.GetInstance().getUserCredentials();

                AuthenticatorOpenApi OapiAuthenticator = new AuthenticatorOpenApi(PrinterConfig, bidiConfig, UserCredentials);
                if (OapiAuthenticator.ConnectSync() != OAPIErr.kOAPINoErr)
                {
                    _middleServerResult.controlList.arraySize = 0;
                    _bGetMiddleServerResult = false;
                    return;
                }

                _bGetMiddleServerResult = OapiAuthenticator.getMiddleServerSettingSync(ref _middleServerResult);
                // Logout is started without awaiting; the result and flag are already stored by
                // this point.
                OapiAuthenticator.LogoutAsync();
            }
            catch
            {
                _middleServerResult.controlList.arraySize = 0;
                _bGetMiddleServerResult = false;
            }
        }

        private Task<Dictionary<string, string>> modifyUserAuthServersOptionNameAsync()
        {
            return Task.Run(() => { return modifyUserAuthServersOptionName(); });
        }

        private Dictionary<string, string> modifyUserAuthServersOptionName()
        {
            try
            {
                // OpenAPI is tried first and SNMP is used when it returns no servers or fails.
                Dictionary<short, string> serverList = null;
                // The inner catch turns any OpenAPI exception into null so that the SNMP path runs
                // instead.
                try { serverList = getServerListOpenApi(); } catch { serverList = null; }
                if (serverList == null || serverList.Count == 0)
                {
                    serverList = getServerListSnmp();
                }
                Dictionary<string, string> serverDictionaryResult = new Dictionary<string, string>();

                // If the SNMP path also throws, the outer catch returns an empty dictionary.
                foreach (var serverItem in serverList)
                {
                    // Entries with empty or null names are skipped.
                    if (!string.IsNullOrEmpty(serverItem.Value))
                    {
                        // Pads the index to two digits: 3 becomes "ns0000:Server03", while 12
                        // stays "ns0000:Server12".
                        string serverNameOptionKey = "ns0000:Server" + serverItem.Key.ToString().PadLeft(2, '0');
                        string serverDisplayNameWithFlgChar = "*" + serverItem.Value;

                        // Add throws on a duplicate key, and the outer catch then returns an empty
                        // result.
                        serverDictionaryResult.Add(serverNameOptionKey, serverDisplayNameWithFlgChar);
                    }
                }
                return serverDictionaryResult;
            }
            catch
            {
                return new Dictionary<string, string>();
            }
        }

        public Dictionary<short, string> getServerListSnmp()
        {
            Dictionary<short, string> serverList = new Dictionary<short, string>();

            if (string.IsNullOrEmpty(PrintHelper.GetInstance().IPAddress))
            {
                return serverList;
            }

            BDC3_COMM commInfo = KmbdDllWrapper.getDefaultCommInfo(PrintHelper.GetInstance().IPAddress, PrintHelper.GetInstance().SnmpSettings);
            uint snmpBufferSizeBytes = 1;
            BDC3_AUTH_CAPABILITY authCapability = new BDC3_AUTH_CAPABILITY();
            // A return of 0 counts as success; any other result leaves the list empty without
            // throwing.
            if (KmbdDllWrapper.Bdc3GetAuthCapability(ref commInfo, ref snmpBufferSizeBytes, ref authCapability) == 0)
            {
                BDC3_SERVER_INFO[] list = authCapability.ServerInfoList.ServerList;
                // The device-reported ArraySize bounds the loop, and each index is narrowed to
                // short.
                for (int i = 0; i < authCapability.ServerInfoList.ArraySize; i++)
                {
                    serverList.Add((short)list[i].Index, list[i].ServerName);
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

            OAPIConfiguration oapiConfiguration = new OAPIConfiguration();
            Version agentVersion = OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
            Version openApiVersion = OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;
            string ipAddress = PrintHelper.GetInstance().IPAddress;
            int chs = 2;
            // Unlike the SNMP path, each failure here throws, which makes the caller fall back to
            // SNMP.
            if (OpenApiDllWrapper.OAPIConfigurationCheck(agentVersion, openApiVersion, ipAddress, ref oapiConfiguration, chs, System.IntPtr.Zero)!= 0)
            {
                throw new System.Exception();
            }

            string printerUsername = null;
            string printerPassword = null;
            // Access is opened with a null user name and password.
            System.IntPtr accessHandle = OpenApiDllWrapper.OAPIAccessInit(oapiConfiguration.oapiVersion, printerUsername, printerPassword, ipAddress, oapiConfiguration.portNo, oapiConfiguration.ssl, chs, System.IntPtr.Zero);

            if (accessHandle == System.IntPtr.Zero)
            {
                throw new System.Exception();
            }

            AuthCapability authCapability = new AuthCapability();
            if (OpenApiDllWrapper.OAPIGetAuthCapability(accessHandle, ref authCapability) != 0)
            {
                // The access handle is ended on the failure path and again on the success path
                // before the list is built.
                OpenApiDllWrapper.OAPIAccessEnd(accessHandle);
                throw new System.Exception();
            }
            OpenApiDllWrapper.OAPIAccessEnd(accessHandle);

            AuthenticationServerInfo_in_AuthCapability[] list = authCapability.authenticationServerInfoList.authenticationServerInfo;
            // Add throws on a duplicate index, and the caller's inner catch then switches to SNMP.
            for (int i = 0; i < authCapability.authenticationServerInfoList.arraySize; i++)
            {
                serverList.Add(list[i].index, list[i].serverName);
            }

            return serverList;
        }
    }
}
