/*
 * Wraps the cdecl exports of one native library behind the IOpenApi instance methods, and keeps a
 * single native session handle in _pDlObject that most calls pass through. In the shown code the
 * calls run in this order: configurationCheck caches the device configuration on success,
 * accessInit opens the handle using that cached version, port and ssl flag, the queries and
 * login/logout run against the handle, and accessEnd releases it and resets the field to
 * IntPtr.Zero. Most query wrappers follow one pattern: allocate unmanaged memory sized to the
 * managed result type, call the export with a RequestItem fixed by the overload, copy the buffer
 * back into the ref argument on kOAPINoErr, and free the buffer. wakeUpDevice and accessWarmUp
 * call exports that take no handle.
 */
using System;
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    /// <summary>
    /// Each instance holds one handle at a time, and a second accessInit overwrites _pDlObject with
    /// the new handle. The instance methods add no logic beyond the calls, so the native return
    /// code reaches the caller unchanged.
    /// </summary>
    public class OpenApiDllWrapper : IOpenApi
    {
        /// <summary>
        /// This must be a compile-time constant because each DllImport attribute below names the
        /// library through it.
        /// </summary>
        private const string _sLibName = "KOAZ_J_O.dll";

        //非公開フィールド
        private IntPtr _pDlObject = IntPtr.Zero;

        /// <summary>
        /// The static fields this reads are declared further down, but static initialization runs
        /// before any instance exists, so this initializer sees the set values rather than null.
        /// </summary>
        private Version inOAPIVersion = OPENAPI_VERSION_AUTO;
        /// <summary>
        /// This value is sent as inLibVersion on every configurationCheck. Nothing in the class
        /// changes it after construction.
        /// </summary>
        private Version inLibVersion = OPENAPIDRVLIB_VERSION;
        /// <summary>
        /// This is filled only by a successful configurationCheck. Before that it keeps its default
        /// value, and accessInit reads oapiVersion, portNo and ssl from it either way.
        /// </summary>
        private OAPIConfiguration _configuration;
        /// <summary>
        /// This value is passed as the IP flag to OAPIConfigurationCheck and OAPIAccessInit.
        /// wakeUpDevice does not use it and takes its own argument instead.
        /// </summary>
        private int IPFlg = 2;

        /*****
         * static
         *****/
        public static readonly Version OPENAPI_VERSION_AUTO = new Version(1000, 0);
        /// <summary>
        /// This is the library version sent with the configuration check. OPENAPI_VERSION_AUTO
        /// above is the default requested API version.
        /// </summary>
        public static readonly Version OPENAPIDRVLIB_VERSION = new Version(7, 0);


        /********************
         * Win32API
         ********************/

        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern OAPIErr OAPIConfigurationCheck(Version inOAPIVersion, Version inLibVersion, String inIpAddress, ref OAPIConfiguration lpVersionInfo, Int32 IPFlg, IntPtr eAccessType);
        /// <summary>
        /// The handle is returned directly rather than with an OAPIErr code. accessInit treats
        /// IntPtr.Zero as failure.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr OAPIAccessInit(Version inOapiVesion, String inOapiUserName,
          String inOapiPassword, String inIpAddress, UInt16 inPortNo, Boolean inSsl, Int32 iIpFlg, IntPtr eAccessType);
        /// <summary>
        /// The IntPtr this returns is ignored by accessEnd.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr OAPIAccessEnd(IntPtr pDlObject);

        /// <summary>
        /// The result points to an ANSI string. OAPIGetErrorDetails only reads it with
        /// PtrToStringAnsi and never frees it.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr OAPIGetErrorDetail(IntPtr pDlObject);

        /// <summary>
        /// The raw export writes into a caller-supplied buffer. The public overload taking ref
        /// AuthCapability allocates that buffer and copies it back.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetAuthCapability(IntPtr pDlObject, IntPtr pVersionInfo);

        /// <summary>
        /// The raw form fills outInfo as an unmanaged buffer, and the ref MiddleServerSetting
        /// wrapper below provides and reads that buffer.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetMiddleServerSetting(IntPtr inObj, String inLanguage, IntPtr outInfo);
        /// <summary>
        /// Operator data is passed as OperatorInfoInternal, which the public OAPILogin wrapper
        /// builds from an OperatorInfo and cleans up after the call.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPILogin(IntPtr inObj, OperatorInfoInternal inOperatorInfo,
          String inLanguage, CustomSetting inCustomSetting, BoxInfoFlag inBoxInfoFlag, SSOForBoxInfo inSSOForBoxInfo);
        /// <summary>
        /// This returns no code, so logout cannot report a failure.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void OAPILogout(IntPtr inObj);
        /// <summary>
        /// Both structs are marshaled by ref straight through, with no buffer allocation in this
        /// class.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetSingleSignOnInfo(IntPtr inObj, String inServiceName,
          ref InitToken inInitToken, ref SingleSignOnInfo outInfo);

        /// <summary>
        /// The RequestItem chooses what the device returns. The private wrapper below always passes
        /// kReqItemOption.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetDeviceInfo(IntPtr inObj, RequestItem inReqItem, IntPtr outInfo);
        /// <summary>
        /// The wrapper for this export always requests kReqItemSystem and reads the result as
        /// SystemInfo.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetDeviceInfoDetail(IntPtr inObj, RequestItem inReqItem, IntPtr outInfo);
        /// <summary>
        /// One export serves four result types. Each typed wrapper passes the RequestItem that
        /// matches the struct whose size it allocated.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetDevicePermanentSetting(IntPtr inObj, RequestItem inReqItem, IntPtr outInfo);
        /// <summary>
        /// This is public, and the output struct is marshaled by ref directly instead of through an
        /// allocated buffer.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern OAPIErr OAPIGetPrinterEncryptionSetting(IntPtr inObj,
          ref PrinterEncryptionSetting outInfo);

        /// <summary>
        /// The RequestItem and the output layout must agree. Each typed wrapper pairs
        /// kReqItemTintBlock, kReqItemStamp, kReqItemIccProfile or kReqItemOverlay with the
        /// matching list struct.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetFileInfo(IntPtr inObj, RequestItem inReqItem,
          ref ObtainCondition inCondition, IntPtr outInfo);
        /// <summary>
        /// The kind of address is passed by value, and the configuration is filled by ref without
        /// an intermediate buffer.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetAbbrConfiguration(IntPtr inObj,
          AddressKind inAddressKind, ref AbbrConfiguration outInfo);
        /// <summary>
        /// The list is written into pOutInfo, a buffer sized to AbbrList by the wrapper of the same
        /// name.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetAbbr(IntPtr inObj, ref AbbrListCondition inAbbrListCondition,
          IntPtr pOutInfo);


        /// <summary>
        /// This is the driver variant of the permanent-setting query. It also sends a password
        /// string, and the wrapper below uses it only for kReqItemHeaderFooter.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetDevicePermanentSettingForDriver(IntPtr inObj,
          String inDriverUserPassword, RequestItem inReqItem, IntPtr outInfo);

        /// <summary>
        /// This has the same RequestItem and buffer scheme as OAPIGetFileInfo, with the driver
        /// password as an extra argument.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetFileInfoForDriver(IntPtr inObj, String inDriverUserPassword,
          RequestItem inReqItem, ref ObtainCondition inCondition, IntPtr outInfo);

        /// <summary>
        /// This is public and marshals the struct by ref directly, like
        /// OAPIGetPrinterEncryptionSetting.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern OAPIErr OAPIGetPrinterEncryptionSettingForDriver(IntPtr inObj,
          String inDriverUserPassword, ref PrinterEncryptionSetting outInfo);

        /// <summary>
        /// This takes no RequestItem. The wrapper allocates a GammaCorrectionTable-sized buffer for
        /// outInfo.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetGammaCorrectionTableForDriver(IntPtr inObj,
          String inDriverUserPassword, IntPtr outInfo);

        /// <summary>
        /// The same export returns either the current job list or the job history. The wrapper
        /// picks kReqItemJobList or kReqItemJobHistory from the output type.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetJobList(IntPtr inObj, RequestItem inReqItem,
          ref JobListCondition inJobListCondition, IntPtr outInfo);

        /// <summary>
        /// This takes no RequestItem, and the journal list is written into the outInfo buffer.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetJobJournalList(IntPtr inObj, ref JournalListCondition inJournalListCondition, IntPtr outInfo);

        /// <summary>
        /// The instance method getUserBoxList calls this raw form directly, so its caller must
        /// supply a buffer large enough for the result.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern OAPIErr OAPIGetUserBoxList(IntPtr inObj, ref BoxListCondition inBoxListCondition, IntPtr outInfo);

        /// <summary>
        /// This needs only an address and a flag, so it works without configurationCheck or
        /// accessInit.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void OAPIWakeUpDevice(String inIPAddress, Int32 IPFlg);
        
        /// <summary>
        /// This takes no handle and no arguments, and accessWarmUp forwards to it unchanged.
        /// </summary>
        [DllImport(_sLibName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void OAPIAccessWarmUp();


        /********************
         * IOpenApi 実装
         ********************/

        /* OAPIConfigurationCheck */
        public OAPIErr configurationCheck(string inIpAddress, ref OAPIConfiguration configuration)
        {
            // This sends the instance's requested and library versions and its IPFlg, with
            // IntPtr.Zero as the access type.
            OAPIErr errNo = OpenApiDllWrapper.OAPIConfigurationCheck(
                inOAPIVersion, inLibVersion, inIpAddress, ref configuration, this.IPFlg, IntPtr.Zero);
            // The configuration is cached only on success, so a failed check leaves the earlier
            // cached value for accessInit. The caller's struct may still have been written by the
            // native call.
            if (OAPIErr.kOAPINoErr == errNo)
            {
                // 成功
                _configuration = configuration;
            }
            return errNo;
        }

        public OAPIErr accessInit(string inOapiUserName, string inOapiPassword, string inIpAddress)
        {
            // The version, port and SSL flag come from the last successful configurationCheck
            // rather than from the caller. Only the user name, password and address are taken from
            // the arguments.
            _pDlObject = OpenApiDllWrapper.OAPIAccessInit(
                _configuration.oapiVersion, inOapiUserName, inOapiPassword, inIpAddress, _configuration.portNo, _configuration.ssl, IPFlg, IntPtr.Zero);
            // The export returns only a handle, so a zero handle is the sole failure signal. It is
            // reported as kOAPIUnknownErr because no code is available.
            if (IntPtr.Zero == _pDlObject) {
                // 失敗理由分からず
                return OAPIErr.kOAPIUnknownErr;
            }
            return OAPIErr.kOAPINoErr;
        }

        public void accessEnd()
        {
            // The current handle is passed even if it is already IntPtr.Zero.
            OpenApiDllWrapper.OAPIAccessEnd(_pDlObject);
            // Clearing the field makes later calls pass a zero handle instead of one that has
            // already been released.
            _pDlObject = IntPtr.Zero;
        }

        public string getErrorDetails()
        {
            // This delegates to the static wrapper, which turns the native char pointer into a
            // managed string.
            return OpenApiDllWrapper.OAPIGetErrorDetails(_pDlObject);
        }


        public OAPIErr getAuthCapability(ref AuthCapability lpVersionInfo)
        {
            // Because the argument is ref AuthCapability, this binds to the public
            // buffer-allocating wrapper, not to the IntPtr extern.
            return OpenApiDllWrapper.OAPIGetAuthCapability(_pDlObject, ref lpVersionInfo);
        }


        public OAPIErr getMiddleServerSetting(string inLanguage, ref MiddleServerSetting outInfo)
        {
            // This resolves to the ref MiddleServerSetting wrapper, which copies the buffer back
            // even when the call fails.
            return OpenApiDllWrapper.OAPIGetMiddleServerSetting(_pDlObject, inLanguage, ref outInfo);
        }

        public OAPIErr login(OperatorInfo inOperatorInfo, string inLanguage, CustomSetting inCustomSetting, BoxInfoFlag inBoxInfoFlag, SSOForBoxInfo inSSOForBoxInfo)
        {
            // The public OperatorInfo is handed to the static wrapper, which converts it and turns
            // any exception into kOAPIUnknownErr.
            return OpenApiDllWrapper.OAPILogin(_pDlObject, inOperatorInfo, inLanguage, inCustomSetting, inBoxInfoFlag, inSSOForBoxInfo);
        }

        public void logout()
        {
            OpenApiDllWrapper.OAPILogout(_pDlObject);
        }

        public OAPIErr getSingleSignOnInfo(string inServiceName, ref InitToken inInitToken, ref SingleSignOnInfo outInfo)
        {
            // This calls the extern directly, since both structs are already marshaled by ref.
            return OpenApiDllWrapper.OAPIGetSingleSignOnInfo(_pDlObject, inServiceName, ref inInitToken, ref outInfo);
        }


        public OAPIErr getDeviceInfo(ref OptionInfo outInfo)
        {
            // The wrapper copies into outInfo only on kOAPINoErr, so on failure the caller's value
            // is left as it was.
            return OpenApiDllWrapper.OAPIGetDeviceInfo(_pDlObject, ref outInfo);
        }

        public OAPIErr getDeviceInfoDetail(ref SystemInfo outSystem)
        {
            return OpenApiDllWrapper.OAPIGetDeviceInfoDetail(_pDlObject, ref outSystem);
        }

        public OAPIErr getDevicePermanentSetting(ref AuthSetting outSetting)
        {
            // Each getDevicePermanentSetting overload is chosen by the struct type, and that type
            // decides the RequestItem. For example, a ref Security argument leads to
            // kReqItemSecurity.
            return OpenApiDllWrapper.OAPIGetDevicePermanentSetting(_pDlObject, ref outSetting);
        }

        public OAPIErr getDevicePermanentSetting(ref Print print)
        {
            return OpenApiDllWrapper.OAPIGetDevicePermanentSetting(_pDlObject, ref print);
        }

        public OAPIErr getDevicePermanentSetting(ref HeaderFooter headerFooter)
        {
            return OpenApiDllWrapper.OAPIGetDevicePermanentSetting(_pDlObject, ref headerFooter);
        }

        public OAPIErr getDevicePermanentSetting(ref Security security)
        {
            return OpenApiDllWrapper.OAPIGetDevicePermanentSetting(_pDlObject, ref security);
        }

        public OAPIErr getPrinterEncryptionSetting(ref PrinterEncryptionSetting outInfo)
        {
            return OpenApiDllWrapper.OAPIGetPrinterEncryptionSetting(_pDlObject, ref outInfo);
        }


        public OAPIErr getFileInfo(ref ObtainCondition inCondition, ref TintBlockList output)
        {
            // Each getFileInfo overload maps its list type to a RequestItem in the static wrapper.
            // For example, TintBlockList maps to kReqItemTintBlock.
            return OpenApiDllWrapper.OAPIGetFileInfo(_pDlObject, ref inCondition, ref output);
        }

        public OAPIErr getFileInfo(ref ObtainCondition inCondition, ref StampList output)
        {
            return OpenApiDllWrapper.OAPIGetFileInfo(_pDlObject, ref inCondition, ref output);
        }

        public OAPIErr getFileInfo(ref ObtainCondition inCondition, ref IccProfileList output)
        {
            return OpenApiDllWrapper.OAPIGetFileInfo(_pDlObject, ref inCondition, ref output);
        }

        public OAPIErr getFileInfo(ref ObtainCondition inCondition, ref OverlayList output)
        {
            return OpenApiDllWrapper.OAPIGetFileInfo(_pDlObject, ref inCondition, ref output);
        }

        public OAPIErr getAbbrConfiguration(AddressKind inAddressKind, ref AbbrConfiguration outInfo)
        {
            return OpenApiDllWrapper.OAPIGetAbbrConfiguration(_pDlObject, inAddressKind, ref outInfo);
        }

        public OAPIErr getAbbr(ref AbbrListCondition inAbbrListCondition, ref AbbrList pOutInfo)
        {
            return OpenApiDllWrapper.OAPIGetAbbr(_pDlObject, ref inAbbrListCondition, ref pOutInfo);
        }


        public OAPIErr getDevicePermanentSettingForDriver(String inDriverUserPassword, ref HeaderFooter outHeaderFooter)
        {
            // This calls the static HeaderFooter wrapper, which always requests
            // kReqItemHeaderFooter.
            return OAPIGetDevicePermanentSettingForDriver(_pDlObject, inDriverUserPassword, ref outHeaderFooter);
        }

        public OAPIErr getFileInfoForDriver(String inDriverUserPassword, ref ObtainCondition inCondition, ref TintBlockList outInfo)
        {
            // Like getFileInfo, the list type picks the RequestItem, and the password is passed
            // through unchanged.
            return OAPIGetFileInfoForDriver(_pDlObject, inDriverUserPassword, ref inCondition, ref outInfo);
        }

        public OAPIErr getFileInfoForDriver(string inDriverUserPassword, ref ObtainCondition inCondition, ref StampList outInfo)
        {
            return OAPIGetFileInfoForDriver(_pDlObject, inDriverUserPassword, ref inCondition, ref outInfo);
        }

        public OAPIErr getFileInfoForDriver(string inDriverUserPassword, ref ObtainCondition inCondition, ref IccProfileList outInfo)
        {
            return OAPIGetFileInfoForDriver(_pDlObject, inDriverUserPassword, ref inCondition, ref outInfo);
        }

        public OAPIErr getFileInfoForDriver(string inDriverUserPassword, ref ObtainCondition inCondition, ref OverlayList outInfo)
        {
            return OAPIGetFileInfoForDriver(_pDlObject, inDriverUserPassword, ref inCondition, ref outInfo);
        }

        public OAPIErr getPrinterEncryptionSettingForDriver(string inDriverUserPassword, ref PrinterEncryptionSetting outInfo)
        {
            // This calls the extern directly with the struct by ref.
            return OpenApiDllWrapper.OAPIGetPrinterEncryptionSettingForDriver(_pDlObject, inDriverUserPassword, ref outInfo);
        }

        public OAPIErr getGammaCorrectionTableForDriver(string inDriverUserPassword, ref GammaCorrectionTable outInfo)
        {
            return OpenApiDllWrapper.OAPIGetGammaCorrectionTableForDriver(_pDlObject, inDriverUserPassword, ref outInfo);
        }

        public OAPIErr getJobList(ref JobListCondition inJobListCondition, ref JobList outInfo)
        {
            // A JobList output selects kReqItemJobList. The JobHistoryList overload below uses the
            // same export with kReqItemJobHistory.
            return OpenApiDllWrapper.OAPIGetJobList(_pDlObject, ref inJobListCondition, ref outInfo);
        }

        public OAPIErr getJobList(ref JobListCondition inJobListCondition, ref JobHistoryList outInfo)
        {
            return OpenApiDllWrapper.OAPIGetJobList(_pDlObject, ref inJobListCondition, ref outInfo);
        }

        public OAPIErr getJobJournalList(ref JournalListCondition inJournalListCondition, ref JournalList outInfo)
        {
            return OAPIGetJobJournalList(_pDlObject, ref inJournalListCondition, ref outInfo);
        }

        public OAPIErr getUserBoxList(ref BoxListCondition inBoxListCondition, IntPtr outInfo)
        {
            // outInfo is an IntPtr, so this binds to the raw extern and not to the BoxInfoList
            // wrapper. The caller owns and reads the buffer.
            return OAPIGetUserBoxList(_pDlObject, ref inBoxListCondition, outInfo);
        }

        public void wakeUpDevice(string inIPAddress, int IPFlg)
        {
            // The argument IPFlg shadows the field, so the caller's value is sent rather than the
            // instance's value of 2.
            OAPIWakeUpDevice(inIPAddress, IPFlg);
        }

        public void accessWarmUp()
        {
            OAPIAccessWarmUp();
        }


        /********************
         * ラッパーメソッド群
         ********************/

        public static string OAPIGetErrorDetails(IntPtr pDlObject)
        {
            // PtrToStringAnsi returns null for IntPtr.Zero, so a null native result becomes a null
            // string.
            return Marshal.PtrToStringAnsi(OpenApiDllWrapper.OAPIGetErrorDetail(pDlObject));
        }

        public static OAPIErr OAPIGetAuthCapability(IntPtr pDlObject, ref AuthCapability lpVersionInfo)
        {
            // The buffer is sized to the managed layout of AuthCapability, which the native side
            // writes into.
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AuthCapability)));
            OAPIErr ret;
            ret = OAPIGetAuthCapability(pDlObject, outPtr);
            // Unlike most wrappers here, this copy-back runs regardless of ret.
            lpVersionInfo = (AuthCapability)Marshal.PtrToStructure(outPtr, typeof(AuthCapability));
            // The struct has already been copied out, so the buffer can be freed before returning.
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        public static OAPIErr OAPIGetMiddleServerSetting(IntPtr inObj, String inLanguage, ref MiddleServerSetting outInfo)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MiddleServerSetting)));
            OAPIErr ret;
            ret = OAPIGetMiddleServerSetting(inObj, inLanguage, outPtr);
            // This also copies back without checking ret, so on failure outInfo holds whatever is
            // in the buffer.
            outInfo = (MiddleServerSetting)Marshal.PtrToStructure(outPtr, typeof(MiddleServerSetting));
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        public static OAPIErr OAPILogin(IntPtr inObj, OperatorInfo inOperatorInfo, String inLanguage, CustomSetting inCustomSetting, BoxInfoFlag inBoxInfoFlag, SSOForBoxInfo inSSOForBoxInfo)
        {
            OperatorInfoInternal oii;
            // A null OperatorInfo is passed to the export as a null OperatorInfoInternal instead
            // of being converted.
            if (inOperatorInfo != null)
            {
                oii = new OperatorInfoInternal(inOperatorInfo);
            }
            else
            {
                oii = null;
            }
            // Starting from kOAPIUnknownErr means this value is returned if the native call
            // throws.
            OAPIErr ret = OAPIErr.kOAPIUnknownErr;
            try
            {
                ret = OpenApiDllWrapper.OAPILogin(inObj, oii, inLanguage, inCustomSetting, inBoxInfoFlag, inSSOForBoxInfo);
                // Cleanup runs after a normal return here and again in the catch, so the internal
                // copy is cleaned up on both paths.
                if (oii != null)
                    oii.Cleanup();
            }
            catch
            {
                // The exception is not rethrown, so the caller sees only kOAPIUnknownErr.
                if (oii != null)
                    oii.Cleanup();
            }
            return ret;
        }

        private static OAPIErr OAPIGetDeviceInfo(IntPtr inObj, ref OptionInfo outInfo)
        {
            // The buffer size comes from the runtime type of outInfo.
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(outInfo.GetType()));
            OAPIErr ret;
            // The three-argument call with a RequestItem binds to the extern, not to this
            // two-argument wrapper of the same name.
            ret = OAPIGetDeviceInfo(inObj, RequestItem.kReqItemOption, outPtr);
            // On any code other than kOAPINoErr the buffer is not read, so outInfo keeps the
            // caller's value.
            if (OAPIErr.kOAPINoErr == ret)
                outInfo = (OptionInfo)Marshal.PtrToStructure(outPtr, outInfo.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        private static OAPIErr OAPIGetDeviceInfoDetail(IntPtr inObj, ref SystemInfo outSystem)
        {
            int size = Marshal.SizeOf(outSystem.GetType());
            // The allocation uses the SystemInfo type, and the copy-back below uses the same type.
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SystemInfo)));
            OAPIErr ret;
            ret = OAPIGetDeviceInfoDetail(inObj, RequestItem.kReqItemSystem, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                outSystem = (SystemInfo)Marshal.PtrToStructure(outPtr, typeof(SystemInfo));
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        /// <summary>
        /// The caller chooses the RequestItem here. Calls passing ref AuthSetting or the other
        /// struct types cannot bind to this ref Object overload, because a ref argument must match
        /// its parameter type exactly.
        /// </summary>
        private static OAPIErr OAPIGetDevicePermanentSetting(IntPtr inObj, RequestItem eRequestItem, ref Object output)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(output.GetType()));
            OAPIErr ret;
            ret = OAPIGetDevicePermanentSetting(inObj, eRequestItem, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                output = (AuthSetting)Marshal.PtrToStructure(outPtr, output.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        public static OAPIErr OAPIGetDevicePermanentSetting(IntPtr inObj, ref AuthSetting outSetting)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(outSetting.GetType()));
            OAPIErr ret;
            // This requests kReqItemAuthentication, so the buffer layout must be that of
            // AuthSetting.
            ret = OAPIGetDevicePermanentSetting(inObj, RequestItem.kReqItemAuthentication, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                outSetting = (AuthSetting)Marshal.PtrToStructure(outPtr, outSetting.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        public static OAPIErr OAPIGetDevicePermanentSetting(IntPtr inObj, ref Print print)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(print.GetType()));
            OAPIErr ret;
            // kReqItemPrint is paired with a buffer the size of Print.
            ret = OAPIGetDevicePermanentSetting(inObj, RequestItem.kReqItemPrint, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                print = (Print)Marshal.PtrToStructure(outPtr, print.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }
        public static OAPIErr OAPIGetDevicePermanentSetting(IntPtr inObj, ref HeaderFooter headerFooter)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(headerFooter.GetType()));
            OAPIErr ret;
            // The same RequestItem is used by the driver variant further down.
            ret = OAPIGetDevicePermanentSetting(inObj, RequestItem.kReqItemHeaderFooter, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                headerFooter = (HeaderFooter)Marshal.PtrToStructure(outPtr, headerFooter.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        public static OAPIErr OAPIGetDevicePermanentSetting(IntPtr inObj, ref Security security)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(security.GetType()));
            OAPIErr ret;
            // kReqItemSecurity is paired with a Security-sized buffer.
            ret = OAPIGetDevicePermanentSetting(inObj, RequestItem.kReqItemSecurity, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                security = (Security)Marshal.PtrToStructure(outPtr, security.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }


        private static OAPIErr OAPIGetFileInfo(IntPtr inObj, ref ObtainCondition inCondition, ref TintBlockList output)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(output.GetType()));
            OAPIErr ret;
            // The condition is passed by ref to the native side unchanged, and only the output
            // goes through the buffer.
            ret = OAPIGetFileInfo(inObj, RequestItem.kReqItemTintBlock, ref inCondition, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                output = (TintBlockList)Marshal.PtrToStructure(outPtr, output.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        private static OAPIErr OAPIGetFileInfo(IntPtr inObj, ref ObtainCondition inCondition, ref StampList output)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(output.GetType()));
            OAPIErr ret;
            // The stamp list uses kReqItemStamp with a StampList-sized buffer.
            ret = OAPIGetFileInfo(inObj, RequestItem.kReqItemStamp, ref inCondition, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                output = (StampList)Marshal.PtrToStructure(outPtr, output.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        private static OAPIErr OAPIGetFileInfo(IntPtr inObj, ref ObtainCondition inCondition, ref IccProfileList output)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(output.GetType()));
            OAPIErr ret;
            // ICC profiles use kReqItemIccProfile with an IccProfileList-sized buffer.
            ret = OAPIGetFileInfo(inObj, RequestItem.kReqItemIccProfile, ref inCondition, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                output = (IccProfileList)Marshal.PtrToStructure(outPtr, output.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        private static OAPIErr OAPIGetFileInfo(IntPtr inObj, ref ObtainCondition inCondition, ref OverlayList output)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(output.GetType()));
            OAPIErr ret;
            // Overlays use kReqItemOverlay with an OverlayList-sized buffer.
            ret = OAPIGetFileInfo(inObj, RequestItem.kReqItemOverlay, ref inCondition, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                output = (OverlayList)Marshal.PtrToStructure(outPtr, output.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }


        private static OAPIErr OAPIGetAbbr(IntPtr inObj, ref AbbrListCondition inAbbrListCondition, ref AbbrList pOutInfo)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(pOutInfo.GetType()));
            OAPIErr ret;
            // The call resolves to the IntPtr extern because outPtr is an IntPtr rather than a ref
            // AbbrList.
            ret = OAPIGetAbbr(inObj, ref inAbbrListCondition, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                pOutInfo = (AbbrList)Marshal.PtrToStructure(outPtr, pOutInfo.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        public static OAPIErr OAPIGetDevicePermanentSettingForDriver(IntPtr inObj, String inDriverUserPassword, ref HeaderFooter outHeaderFooter)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(outHeaderFooter.GetType()));
            OAPIErr ret;
            // The driver variant sends the password ahead of the RequestItem, with the same
            // copy-on-success rule as the other wrappers.
            ret = OAPIGetDevicePermanentSettingForDriver(inObj, inDriverUserPassword, RequestItem.kReqItemHeaderFooter, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                outHeaderFooter = (HeaderFooter)Marshal.PtrToStructure(outPtr, outHeaderFooter.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        public static OAPIErr OAPIGetFileInfoForDriver(IntPtr inObj, String inDriverUserPassword, ref ObtainCondition inCondition, ref TintBlockList outInfo)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(outInfo.GetType()));
            OAPIErr ret;
            // The RequestItem mapping matches the non-driver OAPIGetFileInfo wrappers.
            ret = OAPIGetFileInfoForDriver(inObj, inDriverUserPassword, RequestItem.kReqItemTintBlock, ref inCondition, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                outInfo = (TintBlockList)Marshal.PtrToStructure(outPtr, outInfo.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        private static OAPIErr OAPIGetFileInfoForDriver(IntPtr inObj, string inDriverUserPassword, ref ObtainCondition inCondition, ref StampList outInfo)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(outInfo.GetType()));
            OAPIErr ret;
            // Stamp lists use kReqItemStamp here too, with the password passed through.
            ret = OAPIGetFileInfoForDriver(inObj, inDriverUserPassword, RequestItem.kReqItemStamp, ref inCondition, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                outInfo = (StampList)Marshal.PtrToStructure(outPtr, outInfo.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        public static OAPIErr OAPIGetFileInfoForDriver(IntPtr inObj, string inDriverUserPassword, ref ObtainCondition inCondition, ref IccProfileList outInfo)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(outInfo.GetType()));
            OAPIErr ret;
            // kReqItemIccProfile is paired with the IccProfileList buffer.
            ret = OAPIGetFileInfoForDriver(inObj, inDriverUserPassword, RequestItem.kReqItemIccProfile, ref inCondition, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                outInfo = (IccProfileList)Marshal.PtrToStructure(outPtr, outInfo.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        public static OAPIErr OAPIGetFileInfoForDriver(IntPtr inObj, string inDriverUserPassword, ref ObtainCondition inCondition, ref OverlayList outInfo)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(outInfo.GetType()));
            OAPIErr ret;
            // kReqItemOverlay is paired with the OverlayList buffer.
            ret = OAPIGetFileInfoForDriver(inObj, inDriverUserPassword, RequestItem.kReqItemOverlay, ref inCondition, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                outInfo = (OverlayList)Marshal.PtrToStructure(outPtr, outInfo.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }


        private static OAPIErr OAPIGetGammaCorrectionTableForDriver(IntPtr inObj, string inDriverUserPassword,ref GammaCorrectionTable outInfo)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(outInfo.GetType()));
            OAPIErr ret;
            // No RequestItem is sent here; the output type is fixed as GammaCorrectionTable.
            ret = OAPIGetGammaCorrectionTableForDriver(inObj, inDriverUserPassword, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                outInfo = (GammaCorrectionTable)Marshal.PtrToStructure(outPtr, outInfo.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        private static OAPIErr OAPIGetJobList(IntPtr inObj, ref JobListCondition inJobListCondition, ref JobList outInfo)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(outInfo.GetType()));
            OAPIErr ret;
            // Job list and job history share this export and differ only in this RequestItem and
            // the struct they are read into.
            ret = OAPIGetJobList(inObj, RequestItem.kReqItemJobList, ref inJobListCondition, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                outInfo = (JobList)Marshal.PtrToStructure(outPtr, outInfo.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        private static OAPIErr OAPIGetJobList(IntPtr inObj, ref JobListCondition inJobListCondition, ref JobHistoryList outInfo)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(outInfo.GetType()));
            OAPIErr ret;
            // kReqItemJobHistory is paired with a JobHistoryList-sized buffer.
            ret = OAPIGetJobList(inObj, RequestItem.kReqItemJobHistory, ref inJobListCondition, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                outInfo = (JobHistoryList)Marshal.PtrToStructure(outPtr, outInfo.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        private static OAPIErr OAPIGetJobJournalList(IntPtr inObj, ref JournalListCondition inJournalListCondition, ref JournalList outInfo)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(outInfo.GetType()));
            OAPIErr ret;
            // The journal export takes only the condition and the buffer.
            ret = OAPIGetJobJournalList(inObj, ref inJournalListCondition, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                outInfo = (JournalList)Marshal.PtrToStructure(outPtr, outInfo.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }

        public static OAPIErr OAPIGetUserBoxList(IntPtr inObj, ref BoxListCondition inBoxListCondition, ref BoxInfoList outInfo)
        {
            IntPtr outPtr = Marshal.AllocHGlobal(Marshal.SizeOf(outInfo.GetType()));
            OAPIErr ret;
            // This is the only wrapper that allocates for the box list. The instance
            // getUserBoxList passes its own IntPtr instead of using it.
            ret = OAPIGetUserBoxList(inObj, ref inBoxListCondition, outPtr);
            if (OAPIErr.kOAPINoErr == ret)
                outInfo = (BoxInfoList)Marshal.PtrToStructure(outPtr, outInfo.GetType());
            Marshal.FreeHGlobal(outPtr);
            return ret;
        }
    }
}
