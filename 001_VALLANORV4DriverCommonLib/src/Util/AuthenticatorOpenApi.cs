/*
 * Opens a session with a printer through the native Open API wrapper, logs in with credentials
 * chosen from the device's reported authentication type, and then fetches device resources such as
 * user boxes, overlays, tint blocks, ICC profiles, header/footer and middle-server settings. Every
 * connect or login path runs a configuration check, calls OAPIAccessInit, and stores the returned
 * native handle in _pOpenApiObject, which all later query, logout and access-end calls read. The
 * query methods therefore need a connect or login call first. The Task-returning methods do their
 * work on the caller's thread and return an already completed task, except
 * LoginMFPExternalServerAsync, which uses Task.Run. Failures are caught inside each method and
 * reported as kOAPIOpenAPIErr or false rather than thrown.
 */
using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using Version = VALLANOR.V4DriverCommonLib.Utility.OpenApi.Version;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public class AuthenticatorOpenApi
    {
        /// <summary>
        /// Native session handle from OAPIAccessInit. Each connect or login call overwrites it, and
        /// every query, logout and access-end call uses the value stored last. IntPtr.Zero means no
        /// session has been opened.
        /// </summary>
        private IntPtr _pOpenApiObject = IntPtr.Zero;

        private const String ERR_AUTH_ILLEGAL_ACCOUNT = "AuthIllegalAccount";
        private const String ERR_AUTH_ILLEGAL_PASSWORD = "AuthIllegalPassword";
        private const String ERR_AUTH_NOT_FOUND_TRACK = "AuthNotFoundTrack";
        private const String ERR_AUTH_ILLEGAL_PASSWORD_TRACK = "AuthIllegalPasswordTrack";

        #region Properties
        /// <summary>
        /// PrinterConfig, OpenAPIConfig and UserInfo are read during login. A null OpenAPIConfig or
        /// PrinterConfig makes the connect and login paths throw inside their try blocks, so they
        /// return kOAPIOpenAPIErr.
        /// </summary>
        private PrinterConfiguration _printerConfig = null;
        private OpenAPIConfiguration _openAPIConfig = null;
        private UserCredential _userInfo = null;
        private EnhancedServerControlList _enhancedServerControlList = null;

        /// <summary>
        /// Control list that createCustomSetting turns into the CustomSetting sent with a
        /// middle-server style login. It is separate from the public EnhancedServerControlList
        /// property below, which has its own backing field that login never reads.
        /// </summary>
        private EnhancedServerControlList ControlList { get; set; }

        public PrinterConfiguration PrinterConfig
        {
            get { return _printerConfig; }
            set { _printerConfig = value; }
        }
        public OpenAPIConfiguration OpenAPIConfig
        {
            get { return _openAPIConfig; }
            set { _openAPIConfig = value; }
        }

        public UserCredential UserInfo
        {
            get { return _userInfo; }
            set { _userInfo = value; }
        }

        /// <summary>
        /// Backed by _enhancedServerControlList, not by ControlList. Assigning this property does
        /// not change what login sends; pass the list to the four-argument constructor or to
        /// LoginEnhancedServerAsync for that.
        /// </summary>
        public EnhancedServerControlList EnhancedServerControlList
        {
            get { return _enhancedServerControlList; }
            set { _enhancedServerControlList = value; }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Exposed through AuthKey. It starts as String.Empty and no method shown here assigns it.
        /// </summary>
        private String _authKey = String.Empty;
        #endregion

        // Constructor
        public AuthenticatorOpenApi()
        {
            // PrinterConfig and OpenAPIConfig stay null here. OpenAPIConfig must be assigned
            // before any connect or login, because each of them reads OpenAPIConfig.PrinterIP.
            this.UserInfo = new UserCredential();
            this.ControlList = new EnhancedServerControlList();
        }

        /// <summary>
        /// UserInfo and PrinterConfig stay null. LoginAsync fills both with defaults, but the Sync
        /// login paths do not, so they fail when they dereference PrinterConfig.
        /// </summary>
        public AuthenticatorOpenApi(OpenAPIConfiguration openAPIConfig)
        {
            this.OpenAPIConfig = openAPIConfig;
            ControlList = new EnhancedServerControlList();
        }

        public AuthenticatorOpenApi(PrinterConfiguration printerConfig, OpenAPIConfiguration openAPIConfig, UserCredential userInfo)
        {
            this.PrinterConfig = printerConfig;
            this.OpenAPIConfig = openAPIConfig;
            this.UserInfo = userInfo;
            ControlList = new EnhancedServerControlList();
        }

        /// <summary>
        /// The given list becomes ControlList as it is, so a null list makes createCustomSetting
        /// throw when it is called without isReadCredentialsFromUPB.
        /// </summary>
        public AuthenticatorOpenApi(PrinterConfiguration printerConfig, OpenAPIConfiguration openAPIConfig, UserCredential userInfo, EnhancedServerControlList enhancedServerControList)
        {
            this.PrinterConfig = printerConfig;
            this.OpenAPIConfig = openAPIConfig;
            this.UserInfo = userInfo;
            this.ControlList = enhancedServerControList;
        }

        /// <summary>
        /// Fills in a public user with an empty name and password and a default printer
        /// configuration with authentication mode Disable, but only where those values are still
        /// null. It then defers to GetAuthKeyAsync, which connects and logs in using them.
        /// </summary>
        public Task<OAPIErr> LoginAsync(bool isReadCredentialsFromUPB)
        {     
            if (this.UserInfo == null)
            {            
                this.UserInfo = new UserCredential("", "", "0", "", "", UserTypeEnum.Public);
            }
            if (this.PrinterConfig == null)
            {
                this.PrinterConfig = new PrinterConfiguration(UserAuthenticationMode.Disable, true, false);
            }
            return this.GetAuthKeyAsync(isReadCredentialsFromUPB);

        }
        /// <summary>
        /// Opens a session without logging in. Unlike the login paths, it treats a failed
        /// configuration check as an error and does not query auth capability. Any failure,
        /// including a null OpenAPIConfig, completes the task with kOAPIOpenAPIErr.
        /// </summary>
        public Task<OAPIErr> ConnectAsync()
        {
            var taskSource = new TaskCompletionSource<OAPIErr>();
            try
            {
                OAPIConfiguration confirm = new OAPIConfiguration();
                Version oapiVer = OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
                Version DRVLib_VER = OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;
                String printerName = this.OpenAPIConfig.PrinterIP;
                int secMode = 2;

                /*
                 * Only regular Open API setup is considered here
                 */

                OAPIErr ret = OpenApiDllWrapper.OAPIConfigurationCheck(oapiVer, DRVLib_VER, printerName, ref confirm, secMode, IntPtr.Zero);
                // A failed configuration check stops here, before OAPIAccessInit runs with a
                // confirm structure that the check did not fill.
                if (ret != OAPIErr.kOAPINoErr)
                {
                    throw new Exception();
                }

                // The version, port and SSL flag come from the confirm structure that the
                // configuration check filled in; the printer address is passed as the name.
                this._pOpenApiObject = OpenApiDllWrapper.OAPIAccessInit(confirm.oapiVersion, null, null, printerName, confirm.portNo, confirm.ssl, secMode, IntPtr.Zero);
                if (_pOpenApiObject == IntPtr.Zero)
                {
                    throw new Exception();
                }

                taskSource.TrySetResult(OAPIErr.kOAPINoErr);            
            }
            catch (Exception)
            {
                taskSource.TrySetResult(OAPIErr.kOAPIOpenAPIErr);  
            }
            
            return taskSource.Task; 
        }
        /// <summary>
        /// Same steps as ConnectAsync, returning the code directly instead of through a completed
        /// task.
        /// </summary>
        public OAPIErr ConnectSync()
        {            
            try
            {
                OAPIConfiguration confirm = new OAPIConfiguration();
                Version oapiVer = OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
                Version DRVLib_VER = OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;
                String printerName = this.OpenAPIConfig.PrinterIP;
                int secMode = 2;

                /*
                 * Only regular Open API setup is considered here
                 */

                OAPIErr ret = OpenApiDllWrapper.OAPIConfigurationCheck(oapiVer, DRVLib_VER, printerName, ref confirm, secMode, IntPtr.Zero);
                if (ret != OAPIErr.kOAPINoErr)
                {
                    throw new Exception();
                }

                this._pOpenApiObject = OpenApiDllWrapper.OAPIAccessInit(confirm.oapiVersion, null, null, printerName, confirm.portNo, confirm.ssl, secMode, IntPtr.Zero);
                if (_pOpenApiObject == IntPtr.Zero)
                {
                    throw new Exception();
                }                             

                return OAPIErr.kOAPINoErr;
            }
            catch (Exception)
            {
                return OAPIErr.kOAPIOpenAPIErr;
            }
        }
        /// <summary>
        /// Logs in through GetAuthKeySync and then requests the user box list as an extra round
        /// trip on the new session. The result depends only on the login: a failed box-list call
        /// just fetches error details and the task still completes with kOAPINoErr. The box list
        /// itself is not kept.
        /// </summary>
        public Task<OAPIErr> ConnectAsyncLogin(bool isReadCredentialsFromUPB)
        {
            var taskSource = new TaskCompletionSource<OAPIErr>();

            try
            {
                // Any non-success code from the login is turned into an exception so the catch
                // reports kOAPIOpenAPIErr.
                OAPIErr ret = this.GetAuthKeySync(isReadCredentialsFromUPB);
                if (ret != OAPIErr.kOAPINoErr)
                {
                    throw new Exception();
                }

                // Request for functional user boxes with all attributes, taken as an offset range
                // starting at 1 with length 100 and sorted ascending by number. The same request
                // is built in ConnectSyncLogin, getUserBoxListSync and getUserBoxList.
                BoxListCondition boxListCondition = new BoxListCondition();
                boxListCondition.wellUse = false;
                boxListCondition.obtainCondition.type = ObtainType.kOffsetList;
                boxListCondition.obtainCondition.offsetRange.start = 1;
                boxListCondition.obtainCondition.offsetRange.length = 100;
                boxListCondition.obtainCondition.sortInfo.condition = Condition.kConditionNo;
                boxListCondition.obtainCondition.sortInfo.order = Order.kOrderAscending;
                boxListCondition.boxAttribute = new BoxAttribute();
                boxListCondition.boxAttribute.category = Category.kCategoryFunctional;
                boxListCondition.boxAttribute.type = OAPIType.kTypeUser;
                boxListCondition.boxAttribute.attribute = OAPIAttribute.kAttributeAllAttribute;

                BoxInfoList boxInfoList = new BoxInfoList();
                ret = OpenApiDllWrapper.OAPIGetUserBoxList(this._pOpenApiObject, ref boxListCondition, ref boxInfoList);
                if (ret != OAPIErr.kOAPINoErr)
                {
                    OpenApiDllWrapper.OAPIGetErrorDetails(this._pOpenApiObject);
                }

                taskSource.TrySetResult(OAPIErr.kOAPINoErr);

            }
            catch (Exception)
            {
                taskSource.TrySetResult(OAPIErr.kOAPIOpenAPIErr);
            }

            return taskSource.Task;
        }
        /// <summary>
        /// Synchronous form of ConnectAsyncLogin. It returns kOAPINoErr once the login succeeds,
        /// whatever the box-list call returns.
        /// </summary>
        public OAPIErr ConnectSyncLogin(bool isReadCredentialsFromUPB)
        {
            try
            {
                OAPIErr ret = this.GetAuthKeySync(isReadCredentialsFromUPB);
                if (ret != OAPIErr.kOAPINoErr)
                {
                    throw new Exception();
                }

                BoxListCondition boxListCondition = new BoxListCondition();
                boxListCondition.wellUse = false;
                boxListCondition.obtainCondition.type = ObtainType.kOffsetList;
                boxListCondition.obtainCondition.offsetRange.start = 1;
                boxListCondition.obtainCondition.offsetRange.length = 100;
                boxListCondition.obtainCondition.sortInfo.condition = Condition.kConditionNo;
                boxListCondition.obtainCondition.sortInfo.order = Order.kOrderAscending;
                boxListCondition.boxAttribute = new BoxAttribute();
                boxListCondition.boxAttribute.category = Category.kCategoryFunctional;
                boxListCondition.boxAttribute.type = OAPIType.kTypeUser;
                boxListCondition.boxAttribute.attribute = OAPIAttribute.kAttributeAllAttribute;

                BoxInfoList boxInfoList = new BoxInfoList();
                ret = OpenApiDllWrapper.OAPIGetUserBoxList(this._pOpenApiObject, ref boxListCondition, ref boxInfoList);
                if (ret != OAPIErr.kOAPINoErr)
                {
                    OpenApiDllWrapper.OAPIGetErrorDetails(this._pOpenApiObject);
                }

                return OAPIErr.kOAPINoErr;
               
            }
            catch (Exception)
            {
                return OAPIErr.kOAPIOpenAPIErr;
            }
        }
        /// <summary>
        /// Opens a session and checks auth capability through accessInit, without logging in.
        /// </summary>
        public Task<OAPIErr> AccessInit()
        {
            return this.accessInit();
        }
        /// <summary>
        /// Reads overlay file info, up to an offset range of 100 entries from offset 1. There is no
        /// try block here, so an exception from the native call propagates to the caller instead of
        /// becoming false.
        /// </summary>
        public Task<bool> getOverlayList(ref OverlayList overlayList)
        {
            var taskSource = new TaskCompletionSource<bool>();
            ObtainCondition obtainReq = new ObtainCondition();
            obtainReq.type = ObtainType.kOffsetList;
            obtainReq.offsetRange.start = 1;
            obtainReq.offsetRange.length = 100;
            obtainReq.specifiedNo = 0;
            // The caller's overlayList is replaced by a fresh instance before the call, so earlier
            // contents never survive.
            overlayList = new OverlayList();
            // On an error code the task is completed with false and arraySize is set to 0. The
            // later TrySetResult(true) then has no effect, because the task is already completed.
            if(OAPIErr.kOAPINoErr != OpenApiDllWrapper.OAPIGetFileInfoForDriver(this._pOpenApiObject, "", ref obtainReq, ref overlayList))
            {
                taskSource.TrySetResult(false);
                overlayList.arraySize = 0;
            }
            taskSource.TrySetResult(true);
            return taskSource.Task; 
        }
        /// <summary>
        /// Reads tint block info with an offset range of length 8. An error code gives false but
        /// leaves rBlockList as the native call left it; only an exception also zeroes arraySize.
        /// </summary>
        public Task<bool> getTintBlockList(ref TintBlockList rBlockList)
        {
            var taskSource = new TaskCompletionSource<bool>();
            bool success;
            try
            {
                ObtainCondition obtainReq = new ObtainCondition();
                obtainReq.type = ObtainType.kOffsetList;
                obtainReq.offsetRange.start = 1;
                obtainReq.offsetRange.length = 8;
                obtainReq.specifiedNo = 0;
                if (OAPIErr.kOAPINoErr != OpenApiDllWrapper.OAPIGetFileInfoForDriver(this._pOpenApiObject, "", ref obtainReq, ref rBlockList))
                {
                    success = false;
                }
                else
                {
                    success = true;
                }
            }
            catch
            {
                success = false;
                rBlockList.arraySize = 0;
            }
            taskSource.TrySetResult(success);
            return taskSource.Task;

        }
        /// <summary>
        /// Fills the caller's boxInfoList using the same box-list request as the login paths.
        /// Returns true only when the native call reports kOAPINoErr.
        /// </summary>
        public bool getUserBoxListSync(ref BoxInfoList boxInfoList)
        {
            bool success;
            try
            {
                BoxListCondition boxListCondition = new BoxListCondition();
                boxListCondition.wellUse = false;
                boxListCondition.obtainCondition.type = ObtainType.kOffsetList;
                boxListCondition.obtainCondition.offsetRange.start = 1;
                boxListCondition.obtainCondition.offsetRange.length = 100;
                boxListCondition.obtainCondition.sortInfo.condition = Condition.kConditionNo;
                boxListCondition.obtainCondition.sortInfo.order = Order.kOrderAscending;
                boxListCondition.boxAttribute = new BoxAttribute();
                boxListCondition.boxAttribute.category = Category.kCategoryFunctional;
                boxListCondition.boxAttribute.type = OAPIType.kTypeUser;
                boxListCondition.boxAttribute.attribute = OAPIAttribute.kAttributeAllAttribute;

                
                OAPIErr ret = OpenApiDllWrapper.OAPIGetUserBoxList(this._pOpenApiObject, ref boxListCondition, ref boxInfoList);
                if (ret != OAPIErr.kOAPINoErr)
                {
                    // Error details are fetched but discarded; the caller only sees false.
                    OpenApiDllWrapper.OAPIGetErrorDetails(this._pOpenApiObject);
                    success = false;
                }
                else
                {
                    success = true;
                }
            }
            catch
            {
                success = false;
            }

            return success;
        }
        /// <summary>
        /// Task-returning form of getUserBoxListSync with the same request and outcome. The task is
        /// completed before it is returned.
        /// </summary>
        public Task<bool> getUserBoxList(ref BoxInfoList boxInfoList)
        {
            var taskSource = new TaskCompletionSource<bool>();
            bool success;
            try
            {
                BoxListCondition boxListCondition = new BoxListCondition();
                boxListCondition.wellUse = false;
                boxListCondition.obtainCondition.type = ObtainType.kOffsetList;
                boxListCondition.obtainCondition.offsetRange.start = 1;
                boxListCondition.obtainCondition.offsetRange.length = 100;
                boxListCondition.obtainCondition.sortInfo.condition = Condition.kConditionNo;
                boxListCondition.obtainCondition.sortInfo.order = Order.kOrderAscending;
                boxListCondition.boxAttribute = new BoxAttribute();
                boxListCondition.boxAttribute.category = Category.kCategoryFunctional;
                boxListCondition.boxAttribute.type = OAPIType.kTypeUser;
                boxListCondition.boxAttribute.attribute = OAPIAttribute.kAttributeAllAttribute;
                

                OAPIErr ret = OpenApiDllWrapper.OAPIGetUserBoxList(this._pOpenApiObject, ref boxListCondition, ref boxInfoList);
                if (ret != OAPIErr.kOAPINoErr)
                {
                    OpenApiDllWrapper.OAPIGetErrorDetails(this._pOpenApiObject);
                    success = false;
                }
                else
                {
                    success = true;
                }
            }
            catch
            {
                success = false;
            }
            taskSource.TrySetResult(success);
            return taskSource.Task;
        }
        /// <summary>
        /// Replaces the caller's headerFooter and fills it through
        /// OAPIGetDevicePermanentSettingForDriver with an empty name argument. The result is true
        /// only on kOAPINoErr, and any exception gives false.
        /// </summary>
        public Task<bool> getHeaderFooter(ref HeaderFooter headerFooter)
        {
            var taskSource = new TaskCompletionSource<bool>();
            bool success;
            try
            {
                ObtainCondition obtainReq = new ObtainCondition();
                headerFooter = new HeaderFooter();
                obtainReq.type = ObtainType.kOffsetList;
                obtainReq.offsetRange.start = 1;
                obtainReq.offsetRange.length = 20;
                obtainReq.specifiedNo = 0;
                if (OAPIErr.kOAPINoErr != OpenApiDllWrapper.OAPIGetDevicePermanentSettingForDriver(this._pOpenApiObject, "", ref headerFooter))
                {
                    success = false;
                }
                else
                {
                    success = true;
                }
            }
            catch
            {
                success = false;
            }
            taskSource.TrySetResult(success);
            return taskSource.Task;
        }
        /// <summary>
        /// Replaces the caller's middleServerSetting and fills it through
        /// OAPIGetMiddleServerSetting with the "Ja" argument as written. An error code is turned
        /// into an exception so that the catch sets controlList.arraySize to 0 and completes the
        /// task with false. Callers can therefore rely on an empty control list after failure.
        /// </summary>
        public Task<bool> getMiddleServerSetting(ref MiddleServerSetting middleServerSetting)
        {
            var taskSource = new TaskCompletionSource<bool>();
            try
            {
                ObtainCondition obtainReq = new ObtainCondition();
                middleServerSetting = new MiddleServerSetting();
                obtainReq.type = ObtainType.kOffsetList;
                obtainReq.offsetRange.start = 1;
                obtainReq.offsetRange.length = 100;
                obtainReq.specifiedNo = 0;
                if (OAPIErr.kOAPINoErr != OpenApiDllWrapper.OAPIGetMiddleServerSetting(this._pOpenApiObject, "Ja", ref middleServerSetting))
                {
                    OpenApiDllWrapper.OAPIGetErrorDetails(this._pOpenApiObject);
                    throw new Exception("OAPIGetMiddleServerSetting error");
                }
                taskSource.TrySetResult(true);
            }
            catch
            {               
                middleServerSetting.controlList.arraySize = 0;
                taskSource.TrySetResult(false);
            }
            return taskSource.Task;
        }
        /// <summary>
        /// Synchronous form of getMiddleServerSetting with the same failure handling:
        /// controlList.arraySize is 0 and the result is false.
        /// </summary>
        public bool getMiddleServerSettingSync(ref MiddleServerSetting middleServerSetting)
        {
            bool success;
            try
            {
                ObtainCondition obtainReq = new ObtainCondition();
                middleServerSetting = new MiddleServerSetting();
                obtainReq.type = ObtainType.kOffsetList;
                obtainReq.offsetRange.start = 1;
                obtainReq.offsetRange.length = 100;
                obtainReq.specifiedNo = 0;
                if (OAPIErr.kOAPINoErr != OpenApiDllWrapper.OAPIGetMiddleServerSetting(this._pOpenApiObject, "Ja", ref middleServerSetting))
                {
                    OpenApiDllWrapper.OAPIGetErrorDetails(this._pOpenApiObject);
                    throw new Exception("OAPIGetMiddleServerSetting error");
                }
                success = true;
            }
            catch
            {
                middleServerSetting.controlList.arraySize = 0;
                success = false;
            }

            return success;
        }
        /// <summary>
        /// Always returns a list. It holds up to an offset range of 20 ICC profiles, and arraySize
        /// is set to 0 when the native call reports an error. There is no try block, so exceptions
        /// propagate.
        /// </summary>
        public Task<IccProfileList> getIccProfileList()
        {
            var taskSource = new TaskCompletionSource<IccProfileList>();
            
            ObtainCondition obtainReq = new ObtainCondition();
            IccProfileList iccProfileList = new IccProfileList();

            obtainReq.type = ObtainType.kOffsetList;
            obtainReq.offsetRange.start = 1;
            obtainReq.offsetRange.length = 20;
            obtainReq.specifiedNo = 0;


            if (OAPIErr.kOAPINoErr != OpenApiDllWrapper.OAPIGetFileInfoForDriver(this._pOpenApiObject, "", ref obtainReq, ref iccProfileList))
            {
                iccProfileList.arraySize = 0;
            }
            taskSource.TrySetResult(iccProfileList);
            return taskSource.Task;
        }

        /// <summary>
        /// Login for external server capabilities
        /// </summary>
        public Task<OAPIErr> LoginMFPExternalServerAsync(bool isReadCredentialsFromUPB, bool? bUseServer = null)
        {
            // Task.Run with a delegate returning Task<OAPIErr> unwraps to a Task<OAPIErr>, so the
            // whole connect and login sequence runs on a thread-pool thread. bUseServer only
            // matters when the device reports "DeviceAndExtServer": true forces a custom-setting
            // login, false forces operator credentials, and null defers to the JobUserAuth print
            // setting.
            return Task.Run(() => GetAuthKeyAsync(isReadCredentialsFromUPB, bUseServer));
        }

        /// <summary>
        /// Stores the given list as ControlList before logging in. createCustomSetting then sends
        /// it, unless isReadCredentialsFromUPB makes it rebuild the list from the device's
        /// middle-server setting.
        /// </summary>
        public Task<OAPIErr> LoginEnhancedServerAsync(bool isReadCredentialsFromUPB, EnhancedServerControlList controlList)
        {
            this.ControlList = controlList;
            return GetAuthKeyAsync(isReadCredentialsFromUPB);
        }
        #region Properties

        /// <summary>
        /// Returns _authKey, which starts as String.Empty.
        /// </summary>
        public String AuthKey
        {
            get
            {
                return this._authKey;
            }
        }
        #endregion

        /// <summary>
        /// Maps the credential's user type to the native enum; any value outside User, Public and
        /// DriverUser falls back to kPublic.
        /// </summary>
        private UserType convertUserType(UserTypeEnum eInput)
        {
            switch (eInput)
            {
                case UserTypeEnum.User: return UserType.kUser;
                case UserTypeEnum.Public: return UserType.kPublic;
                case UserTypeEnum.DriverUser: return UserType.kDriverUser;
                default: return UserType.kPublic;
            }

        }

        /// <summary>
        /// Connects and confirms the session answers OAPIGetAuthCapability. The configuration-check
        /// result is ignored here, so OAPIAccessInit runs with whatever the confirm structure
        /// holds. If the capability query fails, the session is ended before the error is reported.
        /// </summary>
        private Task<OAPIErr> accessInit()
        {
            var taskSource = new TaskCompletionSource<OAPIErr>();
            try
            {
                OAPIConfiguration confirm = new OAPIConfiguration();
                Version oapiVer = OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
                Version DRVLib_VER = OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;
                String printerName = this.OpenAPIConfig.PrinterIP;
                int secMode = 2;

                /*
                 * Only regular Open API setup is considered here
                 */

                OpenApiDllWrapper.OAPIConfigurationCheck(oapiVer, DRVLib_VER, printerName, ref confirm, secMode, IntPtr.Zero);

                this._pOpenApiObject = OpenApiDllWrapper.OAPIAccessInit(confirm.oapiVersion, null, null, printerName, confirm.portNo, confirm.ssl, secMode, IntPtr.Zero);
                if (this._pOpenApiObject == IntPtr.Zero)
                {
                    throw new Exception();
                }

                AuthCapability authCapability = new AuthCapability();
                if (OpenApiDllWrapper.OAPIGetAuthCapability(this._pOpenApiObject, ref authCapability) != OAPIErr.kOAPINoErr)
                {
                    OpenApiDllWrapper.OAPIAccessEnd(this._pOpenApiObject);
                    throw new Exception();
                }

                taskSource.TrySetResult(OAPIErr.kOAPINoErr);
            }
            catch (Exception)
            {
                taskSource.TrySetResult(OAPIErr.kOAPIOpenAPIErr);
            }

            return taskSource.Task;
        }

        /// <summary>
        /// Builds full operator credentials with name, password, user type and server index from
        /// UserInfo, and empty track fields. Int16.Parse throws on a non-numeric ServerIndex or on
        /// a value outside the Int16 range, for example "40000". The login callers catch that as
        /// kOAPIOpenAPIErr.
        /// </summary>
        private OperatorInfo createOperatorInfo()
        {
            OperatorInfo opInfo = new OperatorInfo();
            opInfo.directServerName = "";
            opInfo.serverIndex = (short)Int16.Parse(this.UserInfo.ServerIndex);
            opInfo.trackName = "";
            opInfo.trackPassword = "";
            opInfo.userName = this.UserInfo.Username;
            opInfo.password = this.UserInfo.Password;
            opInfo.userType = this.convertUserType(this.UserInfo.UserType);
            return opInfo;
        }

        /// <summary>
        /// Same as createOperatorInfo, but the server index is fixed at 0 instead of parsed from
        /// UserInfo. GetAuthKeySync uses it for "DeviceAndServer" when the JobUserAuth setting is
        /// "ns0000:Device".
        /// </summary>
        private OperatorInfo createOperatorInfoUserOnly()
        {
            OperatorInfo opInfo = new OperatorInfo();
            opInfo.directServerName = "";
            opInfo.serverIndex = 0;
            opInfo.trackName = "";
            opInfo.trackPassword = "";
            opInfo.userName = this.UserInfo.Username;
            opInfo.password = this.UserInfo.Password;
            opInfo.userType = this.convertUserType(this.UserInfo.UserType);
            return opInfo;
        }

        /// <summary>
        /// Builds the CustomSetting passed to OAPILogin for middle-server style authentication.
        /// Each control contributes its Id and one UTF-8 encoded value pointer. The screen Id comes
        /// from ControlList.
        /// </summary>
        private CustomSetting createCustomSetting(bool isReadCredentialsFromUPB)
        {
            // When reading from UPB, ControlList is rebuilt from the device's middle-server
            // setting and its values are filled from the property bag. getMiddleServerSetting
            // completes before it returns, so middleServerSetting is already populated when the
            // generator reads it; on failure its control list is empty.
            if (isReadCredentialsFromUPB)
            {
                MiddleServerSetting middleServerSetting = new MiddleServerSetting(); 
                getMiddleServerSetting(ref middleServerSetting);
                ControlList = EnhancedServerControlGenerator.GenerateEnhancedServerControls(middleServerSetting);
                PrintHelper.GetInstance().SetEnhancedServerSettingControlValuesFromPropertyBag(ControlList);
            }

            CustomSetting customSetting = new CustomSetting();
            customSetting.Id = ControlList.ScreenId;
            // arraySize takes the full control count, but the value array has six slots and only
            // the first six controls are copied. For example, with 4 controls, slots 0 to 3 are
            // filled and slots 4 and 5 stay null.
            customSetting.valueListList.arraySize = (short)ControlList.Count;
            customSetting.valueListList.valueList = new ValueList_in_Login[6];

            int index = 0;

            foreach (EnhancedServerControl control in ControlList)
            {
                if (index == 6)
                {
                    break;
                }
                customSetting.valueListList.valueList[index] = new ValueList_in_Login();
                customSetting.valueListList.valueList[index].Id = control.Id;
                customSetting.valueListList.valueList[index].arraySize = 1;
                // Each value list has 20 pointer slots, but arraySize is 1 and only slot 0 is
                // filled, with the control's setting converted to a UTF-8 native pointer.
                customSetting.valueListList.valueList[index].value = new IntPtr[20];
                string sValue = control.getEnhancedServerControlSetting();
                customSetting.valueListList.valueList[index].value[0] = sValue.convertToUTF8().convertToIntPtr();

                index += 1;
            }

            return customSetting;
        }

        /// <summary>
        /// Full login sequence: configuration check (result ignored), OAPIAccessInit,
        /// auth-capability query, credential selection based on authType and PrinterConfig, then
        /// OAPILogin on the stored handle. A failed capability query ends the session and fails the
        /// login. A failed OAPILogin only fetches error details and leaves the session open. Every
        /// failure completes the task with kOAPIOpenAPIErr.
        /// </summary>
        private Task<OAPIErr> GetAuthKeyAsync(bool isReadCredentialsFromUPB, bool? bUseServer = null)
        {
            TaskCompletionSource<OAPIErr> taskSource = new TaskCompletionSource<OAPIErr>();
            try
            {
                OAPIConfiguration confirm = new OAPIConfiguration();
                Version oapiVer = OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
                Version DRVLib_VER = OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;
                String printerName = this.OpenAPIConfig.PrinterIP;
                int secMode = 2;

                /*
                 * Only regular Open API setup is considered here
                 */

                OpenApiDllWrapper.OAPIConfigurationCheck(oapiVer, DRVLib_VER, printerName, ref confirm, secMode, IntPtr.Zero);

                this._pOpenApiObject = OpenApiDllWrapper.OAPIAccessInit(confirm.oapiVersion, null, null, printerName, confirm.portNo,
                    confirm.ssl, secMode, IntPtr.Zero);
                if (this._pOpenApiObject == IntPtr.Zero)
                {
                    throw new Exception();
                }


                AuthCapability authCapability = new AuthCapability();
                if (OpenApiDllWrapper.OAPIGetAuthCapability(this._pOpenApiObject, ref authCapability) != OAPIErr.kOAPINoErr)
                {
                    OpenApiDllWrapper.OAPIAccessEnd(this._pOpenApiObject);
                    throw new Exception();
                }

                // All of these stay null when LoginAsPublicUser is set, so OAPILogin is then
                // called with no operator info, language code or custom setting.
                OperatorInfo opInfo = null;
                String langCode = null;
                BoxInfoFlag boxInfoFlag = null;
                CustomSetting pCustomSetting = null;
                SSOForBoxInfo sSOForBoxInfo = null;

                // It means not "No Account Track Mode"
                if (!this.PrinterConfig.LoginAsPublicUser)
                {

                    // authType is the string the device reported. "MiddleServer" logs in with
                    // custom settings and language code "En", the device and server types log in
                    // with operator credentials, "None" sends nothing, and any unrecognized type
                    // falls back to operator credentials.
                    switch (authCapability.authType)
                    {
                        case "MiddleServer":
                            langCode = "En";
                            pCustomSetting = createCustomSetting(isReadCredentialsFromUPB);
                            break;
                        case "Device":
                        case "Server":
                        case "DeviceAndServer":
                            opInfo = createOperatorInfo();
                            break;
                        case "DeviceAndExtServer":
                            // Worked cases: bUseServer true gives a custom-setting login;
                            // bUseServer false fails both clauses and gives operator credentials.
                            // With bUseServer null, the JobUserAuth feature's current value
                            // decides: "ns0000:Device" gives operator credentials, and any other
                            // value gives a custom-setting login.
                            if ((bUseServer.HasValue && (bUseServer == true))
                                || (!bUseServer.HasValue && ((Feature)PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobUserAuth"])
                                .GetCurrentValue().ToString() != "ns0000:Device"))
                            {
                                langCode = "En";
                                pCustomSetting = createCustomSetting(isReadCredentialsFromUPB);
                            }
                            else
                            {
                                opInfo = createOperatorInfo();
                            }

                            break;
                        case "None":
                            break;
                        default:
                            opInfo = createOperatorInfo();
                            break;
                    }

                    // Server info is used for account track, even user is not required
                    if ( PrinterConfig.EnableAccountTrack && pCustomSetting == null)
                    {
                        // Account tracking adds track name and password only when no custom
                        // setting was built. If no operator info exists yet, a track-only one is
                        // created with an empty user name and password and the parsed server
                        // index.
                        if (opInfo == null)
                        {
                            opInfo = new OperatorInfo();
                            opInfo.directServerName = "";
                            opInfo.serverIndex = (short)Int16.Parse(this.UserInfo.ServerIndex);
                            opInfo.trackName = this.UserInfo.AccountTrackName;
                            opInfo.trackPassword = this.UserInfo.AccountTrackPassword;
                            opInfo.userName = "";
                            opInfo.password = "";
                            opInfo.userType = this.convertUserType(this.UserInfo.UserType);
                        }
                        else
                        {
                            opInfo.trackName = this.UserInfo.AccountTrackName;
                            opInfo.trackPassword = this.UserInfo.AccountTrackPassword;
                        }

                    }            

                }
                       

                // boxInfoFlag and sSOForBoxInfo are always passed as null.
                OAPIErr ret = OpenApiDllWrapper.OAPILogin(this._pOpenApiObject, opInfo, langCode, pCustomSetting, boxInfoFlag, sSOForBoxInfo);
                if (ret != OAPIErr.kOAPINoErr)
                {
                    // The error detail text becomes the exception message, but the catch below
                    // discards it and reports only kOAPIOpenAPIErr.
                    throw new Exception(OpenApiDllWrapper.OAPIGetErrorDetails(this._pOpenApiObject));
                }

                taskSource.TrySetResult(OAPIErr.kOAPINoErr);
            }

            catch
            {

                taskSource.TrySetResult(OAPIErr.kOAPIOpenAPIErr);

            }
            return taskSource.Task;
        }

        /// <summary>
        /// Synchronous login used by ConnectAsyncLogin and ConnectSyncLogin, with the same steps as
        /// GetAuthKeyAsync but different rules. A failed capability query is treated as authType
        /// "None" instead of failing. "DeviceAndServer" consults the JobUserAuth setting.
        /// Account-track credentials are added even alongside a custom setting. A failed OAPILogin
        /// ends the session before returning kOAPIOpenAPIErr.
        /// </summary>
        private OAPIErr GetAuthKeySync(bool isReadCredentialsFromUPB)
        {
            try
            {
                OAPIConfiguration confirm = new OAPIConfiguration();
                Version oapiVer = OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
                Version DRVLib_VER = OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;
                String printerName = this.OpenAPIConfig.PrinterIP;
                int secMode = 2;

                /*
                 * Only regular Open API setup is considered here
                 */

                OpenApiDllWrapper.OAPIConfigurationCheck(oapiVer, DRVLib_VER, printerName, ref confirm, secMode, IntPtr.Zero);

                this._pOpenApiObject = OpenApiDllWrapper.OAPIAccessInit(confirm.oapiVersion, null, null, printerName, confirm.portNo, confirm.ssl, secMode, IntPtr.Zero);
                if (this._pOpenApiObject == IntPtr.Zero)
                {
                    throw new Exception();
                }

                AuthCapability authCapability = new AuthCapability();
                if (OpenApiDllWrapper.OAPIGetAuthCapability(this._pOpenApiObject, ref authCapability) != OAPIErr.kOAPINoErr)
                {
                    OpenApiDllWrapper.OAPIGetErrorDetails(this._pOpenApiObject);
                    // Forcing "None" makes the switch send no user credentials, so login proceeds
                    // with only account-track info when that is enabled, or with nothing.
                    authCapability.authType = "None";
                }

                OperatorInfo opInfo = null;
                String langCode = null;
                BoxInfoFlag boxInfoFlag = null;
                CustomSetting pCustomSetting = null;
                SSOForBoxInfo sSOForBoxInfo = null;

                // It means not "No Account Track Mode"
                if(!this.PrinterConfig.LoginAsPublicUser)
                {

                    switch (authCapability.authType)
                   {
                        case "MiddleServer":
                            langCode = "En";
                            pCustomSetting = createCustomSetting(isReadCredentialsFromUPB);
                            break;
                        case "DeviceAndExtServer":
                            // There is no bUseServer override here: only the JobUserAuth setting
                            // decides. "ns0000:Device" gives operator credentials, and any other
                            // value gives a custom-setting login with "En".
                            if (((Feature)PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobUserAuth"]).GetCurrentValue().ToString() != "ns0000:Device")
                            {
                                langCode = "En";
                                pCustomSetting = createCustomSetting(isReadCredentialsFromUPB);
                            }
                            else
                            {
                                opInfo = createOperatorInfo();
                            }
                            break;
                        // When JobUserAuth is "ns0000:Device", the operator info uses server index
                        // 0 through createOperatorInfoUserOnly. Any other value parses the index
                        // from UserInfo.
                        case "DeviceAndServer":
                            if (((Feature)PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobUserAuth"]).GetCurrentValue().ToString() != "ns0000:Device")
                            {
                                opInfo = createOperatorInfo();
                           }
                            else
                            {
                                opInfo = createOperatorInfoUserOnly();
                            }
                            break;
                        case "Device":
                        case "Server":
                            opInfo = createOperatorInfo();
                            break;
                        case "None":
                            break;
                        default:
                            opInfo = createOperatorInfo();
                            break;
                   }

                    // Server info is used for account track, even user is not required
                    if (PrinterConfig.EnableAccountTrack)
                    {
                        // Unlike the async path, this runs even when pCustomSetting is set, so a
                        // custom-setting login with account tracking also sends track-only
                        // operator info.
                        if (opInfo == null)
                        {
                            opInfo = new OperatorInfo();
                            opInfo.directServerName = "";
                            opInfo.serverIndex = (short)Int16.Parse(this.UserInfo.ServerIndex);
                            opInfo.trackName = this.UserInfo.AccountTrackName;
                            opInfo.trackPassword = this.UserInfo.AccountTrackPassword;
                            opInfo.userName = "";
                            opInfo.password = "";
                            opInfo.userType = this.convertUserType(this.UserInfo.UserType);
                        }
                        else
                        {
                            opInfo.trackName = this.UserInfo.AccountTrackName;
                            opInfo.trackPassword = this.UserInfo.AccountTrackPassword;
                        }

                    }
                }
                                

                OAPIErr ret = OpenApiDllWrapper.OAPILogin(this._pOpenApiObject, opInfo, langCode, pCustomSetting, boxInfoFlag, sSOForBoxInfo);
                if (ret != OAPIErr.kOAPINoErr)
                {
                    String errorMessage = OpenApiDllWrapper.OAPIGetErrorDetails(this._pOpenApiObject);
                    // The error text is read before OAPIAccessEnd, while the handle is still open;
                    // the exception carrying it is caught below and reduced to kOAPIOpenAPIErr.
                    OpenApiDllWrapper.OAPIAccessEnd(this._pOpenApiObject);

                    throw new Exception(errorMessage);
                }

                return OAPIErr.kOAPINoErr;
            }

            catch
            {
                return OAPIErr.kOAPIOpenAPIErr;
            }
        }

        #region Helper methods
        /// <summary>
        /// Returns the value of the first descendant element with the given name and true. With no
        /// match, value is String.Empty and the result is false.
        /// </summary>
        private Boolean GetFirstDescendantValue(XContainer node, String elementName, out String value)
        {
            foreach (XElement tmpEle in node.Descendants(elementName))
            {
                value = tmpEle.Value;
                return true;
            }
            value = String.Empty;
            return false;
        }

        /// <summary>
        /// Runs synchronously despite its name. Each native call has its own empty catch, so
        /// OAPIAccessEnd still runs when OAPILogout throws and no error reaches the caller.
        /// _pOpenApiObject keeps its value afterwards.
        /// </summary>
        public void LogoutAsync()
        {
            try
            {
                OpenApiDllWrapper.OAPILogout(this._pOpenApiObject);
            }
            catch { }

            try
            {
                OpenApiDllWrapper.OAPIAccessEnd(this._pOpenApiObject);
            }
            catch { }
        }
        #endregion Helper methods
    }
}
