/*
 * Declares P/Invoke bindings to the native kmbd.dll for device queries, together with the
 * sequential-layout structs those calls fill and ToString helpers that render each struct as
 * indented name/value lines. Most imports take a BDC3_COMM holding the target host and SNMP
 * version and security settings, and getDefaultCommInfo builds one from an existing BDC3_COMM with
 * a new host address. Calls that return several records pass a caller-allocated struct array along
 * with a count and a version, both by reference. Bdc3GetSystem is the one call routed through a
 * managed wrapper, which marshals through an unmanaged buffer and retries when the native call
 * throws.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    /**
     * Provides a .NET wrapper around the functions and structures defined in kmbd.dll (cpp/kmprinter/devicebidi).
     * We use this class to access SNMP functionality provided by the kmprinter device driver.
     */

    public static class KmbdDllWrapper
    {
        #region available openapi versions
        /// <summary>
        /// Each OpenAPI version constant is a sequential index in declaration order, not the
        /// version number itself: BDC3_OAPI_VER_51_1 is 5 and BDC3_OAPI_VER_4_2 is 6, so numeric
        /// comparison does not follow version order. Because they are static readonly rather than
        /// const, they cannot be used as switch case labels or attribute arguments.
        /// </summary>
        public static readonly uint BDC3_OAPI_VER_INVALIDATE = 0;
        public static readonly uint BDC3_OAPI_VER_3_0 = 1;
        public static readonly uint BDC3_OAPI_VER_3_1 = 2;
        public static readonly uint BDC3_OAPI_VER_3_3 = 3;
        public static readonly uint BDC3_OAPI_VER_4_0 = 4;
        public static readonly uint BDC3_OAPI_VER_51_1 = 5;
        public static readonly uint BDC3_OAPI_VER_4_2 = 6;
        public static readonly uint BDC3_OAPI_VER_5_0 = 7;
        public static readonly uint BDC3_OAPI_VER_5_21 = 8;
        public static readonly uint BDC3_OAPI_VER_5_211 = 9;
        public static readonly uint BDC3_OAPI_VER_6_0 = 10;
        public static readonly uint BDC3_OAPI_VER_6_2 = 11;
        public static readonly uint BDC3_OAPI_VER_6_3 = 12;
        #endregion

        /// <summary>
        /// Attempt limit for the Bdc3GetSystem wrapper. The loop stops once this many calls have
        /// thrown, so at most five native calls are made. It is a mutable static shared by every
        /// caller.
        /// </summary>
        static int MAXRETRIES = 5;

        /// <summary>
        /// Every DllImport here names this library, so all entry points resolve from the same
        /// kmbd.dll through the normal Windows DLL search. CharSet.Ansi on each import marshals
        /// string arguments and ByValTStr fields as single-byte ANSI text.
        /// </summary>
        private const string sLibraryName = "kmbd.dll";

        #region IMPORTS
        /// <summary>
        /// Both arguments are passed by reference, so the native side can fill uLibVer and the four
        /// BDC3_LIB_VERSION fields that the caller reads back.
        /// </summary>
        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetLibVersion(
            [In][Out] ref uint uLibVer,
            [In][Out] ref BDC3_LIB_VERSION libVersion
        );

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetCommInfo(ref BDC3_COMM commInfo);

        /// <summary>
        /// The BDC3_COMM, the version and the name struct are all passed by reference, so the
        /// caller receives whatever the native side wrote for the requested info level.
        /// </summary>
        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetDevName(ref BDC3_COMM pbdcComm, UInt32 bdcDevNameInfoLevel, ref UInt32 pbdcDevNameVer, [In][Out] ref BDC3_DEV_NAME pbdcDevName);

        /// <summary>
        /// Array imports share one shape. The caller allocates the struct array and passes pNum and
        /// the version by reference so the native side can update them. [In][Out] makes the
        /// marshaler copy the elements back into the managed array after the call, which it would
        /// not do by default for an array of non-blittable structs.
        /// </summary>
        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetMemoryCapacity(ref BDC3_COMM pbdcComm, ref UInt32 pNum, ref UInt32 pbdcMemoryVer, [In][Out] BDC3_MEMORY[] pbdcMemory);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetFirmwareVersion(ref BDC3_COMM pbdcComm, ref UInt32 pNum, ref UInt32 pbdcFirmwareVer, [In][Out] BDC3_FIRMWARE[] pbdcFirmware);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetOptionInfo(ref BDC3_COMM pbdcComm, ref UInt32 pNum, ref UInt32 pbdcOptionVer, [In][Out] BDC3_OPTION[] pbdcOption);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetInputTrayInfo(ref BDC3_COMM pbdcComm, ref UInt32 pNum, UInt32 bdcInputTrayInfoLevel, ref UInt32 pbdcInputTrayVer, [In][Out] BDC3_INPUT_TRAY[] pbdcInputTray);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetOutputTrayInfo(ref BDC3_COMM pbdcComm, ref UInt32 pNum, ref UInt32 pbdcOutputTrayVer, [In][Out] BDC3_OUTPUT_TRAY[] pbdcOutputTray);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetMediaPathInfo(ref BDC3_COMM pbdcComm, ref UInt32 pbdcMediaPathVer, ref BDC3_MEDIA_PATH pbdcMediaPath);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetFinisherInfo(ref BDC3_COMM pbdcComm, ref UInt32 pNum, ref UInt32 pbdcFinisherVer, [In][Out] BDC3_FINISHER[] pbdcFinisher);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetStatus(ref BDC3_COMM pbdcComm, ref UInt32 pbdcStatusVer, ref BDC3_STATUS pbdcStatus);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetAlert(ref BDC3_COMM pbdcComm, ref UInt32 pbdcAlertVer, ref BDC3_ALERT pbdcAlert);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetJobHistoryList(ref BDC3_COMM pbdcComm, ref UInt32 pNum, ref UInt32 pbdcJobInfoVer, [In][Out] BDC3_JOB_INFO[] pbdcJobInfo);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetEntryPaperName(ref BDC3_COMM pbdcComm, ref UInt32 pNum, ref UInt32 pbdcEntryPaperNameVer, [In][Out] BDC3_ENTRY_PAPER_NAME[] pbdcEntryPaperName);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetEntryCustomPaper(ref BDC3_COMM pbdcComm, ref UInt32 pNum, ref UInt32 pbdcEntryCustomPaperVer, [In][Out] BDC3_ENTRY_CUSTOM_PAPER[] pbdcEntryCustomPaper);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetRenewalInfo(ref BDC3_COMM pbdcComm, ref UInt32 pNum, ref UInt32 pbdcRenewalInfoVer, [In][Out] BDC3_RENEWAL_INFO[] pbdcRenewalInfo);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetOpenAPIConf(ref BDC3_COMM pbdcComm, UInt32 OpenAPIVersion, ref UInt32 pbdcOpenAPIConfVer, [In][Out] ref BDC3_OAPI_CONF pbdcOpenAPIConf);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetAuthCapability(ref BDC3_COMM pbdcComm, ref UInt32 pbdcAuthCapabilityVer, [In][Out] ref BDC3_AUTH_CAPABILITY pbdcAuthCapability);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetOptionalFunction(ref BDC3_COMM pbdcComm, ref UInt32 pNum, ref UInt32 pbdcOptionalFunctionVer, [In][Out] BDC3_OPTIONAL_FUNCTION[] pbdcOptionalFunction);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetEncryptionSetting(ref BDC3_COMM pbdcComm, ref UInt32 pbdcEncryptionSettingVer, ref BDC3_ENCRYPTION_SETTING pbdcEncryptionSetting);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetNetGeneralInfo(ref BDC3_COMM pbdcComm, ref UInt32 pNum, ref UInt32 pbdcNetGeneralInfoVer, [In][Out] BDC3_NET_GENERAL_INFO[] pbdcNetGeneralInfo);

        /// <summary>
        /// Takes only a MAC address string, which is marshaled as an ANSI char pointer; unlike most
        /// imports here, it needs no BDC3_COMM.
        /// </summary>
        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3SendWOL(string lpMacAddress);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetNetWakeup(ref BDC3_COMM pbdcComm, ref UInt32 pbdcNetWakeupVer, ref BDC3_NET_WAKEUP pbdcNetWakeup);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetAuthCapSimpleLoginEnable(ref BDC3_COMM pbdcComm, ref UInt32 pNum, UInt32 bdcAuthCapSimpleLoginEnableInfoLevel, ref UInt32 pbdcAuthCapSimpleLoginEnableVer, [In][Out] BDC3_AUTH_CAP_SIMPLE_LOGIN_ENABLE[] pbdcAuthCapSimpleLoginEnable);

        /// <summary>
        /// Private raw binding that receives an unmanaged buffer instead of a struct, so the public
        /// Bdc3GetSystem overload below can control the marshaling. Both methods share this name,
        /// and only this IntPtr version is the native import.
        /// </summary>
        [DllImport(sLibraryName, CharSet = CharSet.Ansi, EntryPoint = "Bdc3GetSystem")]
        static extern int Bdc3GetSystem(ref BDC3_COMM pbdcComm, UInt32 bdcSystemLevel, ref UInt32 pbdcSystemVer, IntPtr pbdcSystem);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetHrStorage(ref BDC3_COMM pbdcComm, ref UInt32 pNum, UInt32 bdcHrStorageLevel, ref UInt32 pbdcHrStorageVer, [In][Out] BDC3_HR_STORAGE[] pbdcHrStorage);

        /// <summary>
        /// Overload of the import above, bound to the same native Bdc3GetHrStorage entry. The
        /// element type of the caller's array, BDC3_HR_STORAGE or BDC3_HR_STORAGE2, decides which
        /// layout the marshaler copies to and from.
        /// </summary>
        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetHrStorage(ref BDC3_COMM pbdcComm, ref UInt32 pNum, UInt32 bdcHrStorageLevel, ref UInt32 pbdcHrStorageVer, [In][Out] BDC3_HR_STORAGE2[] pbdcHrStorage);
        
        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetHrDiskStorage(ref BDC3_COMM pbdcComm, ref UInt32 pNum, UInt32 bdcHrDiskStorageLevel, ref UInt32 pbdcHrDiskStorageVer, [In][Out] BDC3_HR_DISK_STORAGE[] pbdcHrDiskStorage);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetPrtInput(ref BDC3_COMM pbdcComm, ref UInt32 pNum, UInt32 bdcPrtInputLevel, ref UInt32 pbdcPrtInputVer, [In][Out] BDC3_PRT_INPUT[] pbdcPrtInput);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetPrtMediaPath(ref BDC3_COMM pbdcComm, ref UInt32 pNum, UInt32 bdcPrtMediaPathLevel, ref UInt32 pbdcPrtMediaPathVer, [In][Out] BDC3_PRT_MEDIA_PATH[] pbdcPrtMediaPath);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3GetKmSysOption(ref BDC3_COMM pbdcComm, ref UInt32 pNum, UInt32 bdcKmSysOptionLevel, ref UInt32 pbdcKmSysOptionVer, [In][Out] BDC3_KMSYS_OPTION[] pbdcKmSysOption);

        /// <summary>
        /// The BDCNTFYPRNTPROC delegate becomes a native function pointer, and the marshaler keeps
        /// it alive only for the duration of this call. The caller has to keep the delegate
        /// referenced for as long as native code may invoke it, or the garbage collector can
        /// reclaim it.
        /// </summary>
        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3BeginNotifyPrint(BDCNTFYPRNTPROC lpFunctionProc, int lParam);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3TestCallback(BDCNTFYPRNTPROC lpFunctionProc, int lParam);

        [DllImport(sLibraryName, CharSet = CharSet.Ansi)]
        public static extern int Bdc3EndNotifyPrint();

        #endregion

        /// <summary>
        /// Returns a copy of inputComm with Host replaced by sIpaddress and Ver set to 1. Every
        /// other listed member is copied unchanged, and members not named in the initializer keep
        /// whatever a new BDC3_COMM has. inputComm itself is not changed.
        /// </summary>
        public static BDC3_COMM getDefaultCommInfo(string sIpaddress, BDC3_COMM inputComm)
        {
            return new BDC3_COMM
            {
                Ver = 1,
                SnmpVersion = inputComm.SnmpVersion,
                Host = sIpaddress,
                Port = inputComm.Port,
                ContextName = inputComm.ContextName,
                SecurityLevel = inputComm.SecurityLevel,
                SecurityName = inputComm.SecurityName,
                Authentication = inputComm.Authentication,
                AuthPassword = inputComm.AuthPassword,
                Privacy = inputComm.Privacy,
                PrivPassword = inputComm.PrivPassword
            };
        }

        #region wrappers for calls to bdc3 functions to update version

        #region d
        #region HRDevice
        /// <summary>
        /// On .NET Framework, this attribute lets the bare catch below receive corrupted-state
        /// exceptions, such as access violations raised inside the native call, which would
        /// otherwise bypass it.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static int Bdc3GetSystem(ref BDC3_COMM pbdcComm, UInt32 bdcSystemLevel, ref UInt32 pbdcSystemVer, ref BDC3_SYSTEM pbdcSystem)
        {
            int result = 0;
            // The buffer is sized to the marshaled layout of BDC3_SYSTEM and reused by every
            // attempt. AllocHGlobal does not clear it.
            IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(BDC3_SYSTEM)));
            int retries = 0;
            // Any returned result ends the loop at once through break; only a thrown exception
            // sets result to -1 and counts a retry. With MAXRETRIES at 5, five throws in a row
            // leave result at -1 and end the loop.
            do
            {
                try
                {
                    result = KmbdDllWrapper.Bdc3GetSystem(ref pbdcComm, bdcSystemLevel, ref pbdcSystemVer, buffer);
                }
                catch
                {
                    result = -1;
                    retries++;
                    // In a do-while loop, continue jumps to the while condition, so the retry
                    // count is checked before the next attempt.
                    continue;
                }
                break;
            } while (retries != MAXRETRIES);
            // The buffer is copied into pbdcSystem whether the call returned or every attempt
            // threw, so the ref argument is always overwritten; the buffer is then freed.
            pbdcSystem = (BDC3_SYSTEM)Marshal.PtrToStructure(buffer, typeof(BDC3_SYSTEM));
            Marshal.FreeHGlobal(buffer);
            return result;
        }
        #endregion
        #endregion

        #endregion

        #region MISC

        public static bool IsIPV6Address(string Input)
        {
            // the only thing that identifies IPV6 over IPV4 is the colon ':'
            return Input.Contains(":");
        }
        #endregion
    }

    #region Structure
    /// <summary>
    /// Sequential layout with Ansi strings mirrors the native struct field by field. Every struct
    /// below follows the same rule, so reordering or retyping a field changes what the native side
    /// reads and writes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_LIB_VERSION
    {
        public UInt32 IFMajorVersion;
        public UInt32 IFMinorVersion;
        public UInt32 LibMajorVersion;
        public UInt32 LibMinorVersion;

        /// <summary>
        /// Most ToString overrides here emit two-space-indented "Name: value" lines joined by CRLF,
        /// with no line break after the last field.
        /// </summary>
        public override string ToString()
        {
            return
                "  IFMajorVersion: " + IFMajorVersion.ToString() + "\r\n" +
                "  IFMinorVersion: " + IFMinorVersion.ToString() + "\r\n" +
                "  LibMajorVersion: " + LibMajorVersion.ToString() + "\r\n" +
                "  LibMinorVersion: " + LibMinorVersion.ToString();
        }
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_DEV_NAME
    {
        public UInt32 Ver;
        /// <summary>
        /// ByValTStr embeds a fixed 256-byte ANSI buffer inline. Marshaling keeps a terminating
        /// null, so at most 255 characters of ProductName survive, and at most 63 of
        /// ControllerName.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ProductName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string ControllerName;
        /// <summary>
        /// Holds 256 inline 16-bit elements; ToString passes the whole array to
        /// SnmpUtility.getOidString to render it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U2)]
        public UInt16[] SysOID;
        public override string ToString()
        {
            return
                "  Ver: " + Ver.ToString() + "\r\n" +
                "  ProductName: " + ProductName + "\r\n" +
                "  ControllerName: " + ControllerName + "\r\n" +
                "  SysOID: " + SnmpUtility.getOidString(SysOID);
        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_MEMORY
    {
        public UInt32 Ver;
        public UInt32 Size;
        /// <summary>
        /// Type is an enum field, so it takes the size of the enum's underlying type in the layout,
        /// and ToString prints its member name.
        /// </summary>
        public BDC3_MEMORY_TYPE Type;
        public override string ToString()
        {
            return
                "  Ver: " + Ver.ToString() + "\r\n" +
                "  Size: " + Size.ToString() + "\r\n" +
                "  Type: " + Type.ToString();
        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_FIRMWARE
    {
        public UInt32 Ver;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Code;
        public override string ToString()
        {
            return
                "  Ver: " + Ver.ToString() + "\r\n" +
                "  Name: " + Name + "\r\n" +
                "  Code: " + Code;
        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_OPTION
    {
        public UInt32 Ver;
        public BDC3_OPTION_TYPE OptionType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string OptionName;
        public BDC3_OPTION_STATUS OptionStatus;
        public override string ToString()
        {
            return
                "  Ver: " + Ver.ToString() + "\r\n" +
                "  OptionType: " + OptionType.ToString() + "\r\n" +
                "  OptionName: " + OptionName + "\r\n" +
                "  OptionStatus: " + OptionStatus.ToString();
        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_INPUT_TRAY
    {
        public UInt32 Ver;
        public UInt32 TrayIndex;
        public BDC3_INPUT_TYPE TrayType;
        /// <summary>
        /// PaperSize and PaperQuantity are 16-bit while the fields around them are 32-bit.
        /// Sequential layout pads according to alignment, so their widths must stay as declared to
        /// match the native offsets.
        /// </summary>
        public UInt16 PaperSize;
        public UInt32 MediaType;
        public UInt16 PaperQuantity;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string TrayName;
        public BDC3_INPUT_FEEDDIR FeedDir;
        public BDC3_INPUT_MEDIAWEIGHT MediaWeight;
        public BDC3_INPUT_MEDIACOLOR MediaColor;
        public BDC3_INPUT_MEDIAHOLE MediaHole;
        public BDC3_INPUT_SECONDSIDE SecondSide;
        public override string ToString()
        {

            // PaperQuantity is cast to BDC3_INPUT_QUANTITY only for display. A value that matches
            // a named member prints the name; a value with no matching member prints as its
            // number.
            string sPaperQuantity = ((BDC3_INPUT_QUANTITY)PaperQuantity).ToString();
            return
                "  Ver: " + Ver.ToString() + "\r\n" +
                "  TrayIndex: " + TrayIndex.ToString() + "\r\n" +
                "  TrayType: " + TrayType.ToString() + "\r\n" +
                "  PaperSize: " + PaperSize.ToString() + "\r\n" +
                "  MediaType: " + MediaType.ToString() + "\r\n" +
                "  PaperQuantity: " + sPaperQuantity + "\r\n" +
                "  TrayName: " + TrayName + "\r\n" +
                "  FeedDir: " + FeedDir.ToString() + "\r\n" +
                "  MediaWeight: " + MediaWeight.ToString() + "\r\n" +
                "  MediaColor: " + MediaColor.ToString() + "\r\n" +
                "  MediaHole: " + MediaHole.ToString() + "\r\n" +
                "  SecondSide: " + SecondSide.ToString();
        }
    }


    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_OUTPUT_TRAY
    {
        public UInt32 Ver;
        public UInt32 TrayIndex;
        public BDC3_OUTPUT_TYPE TrayType;
        public BDC3_OUTPUT_REMAINING Remaining;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string TrayName;
        public override string ToString()
        {
            return
                "  Ver: " + Ver.ToString() + "\r\n" +
                "  TrayIndex: " + TrayIndex.ToString() + "\r\n" +
                "  TrayType: " + TrayType.ToString() + "\r\n" +
                "  Remaining: " + Remaining.ToString() + "\r\n" +
                "  TrayName: " + TrayName;
        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_MEDIA_PATH
    {
        public UInt32 Ver;
        /// <summary>
        /// I1 marshals Duplex as a single byte; without it, a bool is marshaled as a 4-byte Win32
        /// BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool Duplex;
        public override string ToString()
        {
            // Duplex becomes 1 or 0 and is cast to BDC3_MEDIAPATH, so an enum name is printed.
            BDC3_MEDIAPATH mediaPath = (BDC3_MEDIAPATH)(Duplex ? 1 : 0);
            return
                "  Ver: " + mediaPath.ToString() + "\r\n" +
                "  Duplex: " + Duplex.ToString();
        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_FINISHER
    {
        public UInt32 Ver;
        public UInt32 FinisherIndex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string FinisherName;
        public BDC3_FIN Functions;
        public override string ToString()
        {
            return
                "  Ver: " + Ver.ToString() + "\r\n" +
                "  FinisherIndex: " + FinisherIndex.ToString() + "\r\n" +
                "  FinisherName: " + FinisherName + "\r\n" +
                "  Functions: " + Functions.ToString();
        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_STATUS
    {
        public UInt32 Ver;
        public BDC3_PRINTER_STATUS PrinterStatus;
        /// <summary>
        /// ScannerStatus uses the same BDC3_PRINTER_STATUS enum type as PrinterStatus.
        /// </summary>
        public BDC3_PRINTER_STATUS ScannerStatus;
        public override string ToString()
        {
            return
                "  Ver: " + Ver.ToString() + "\r\n" +
                "  PrinterStatus: " + PrinterStatus.ToString() + "\r\n" +
                "  ScannerStatus: " + ScannerStatus.ToString();

        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_ALERT
    {
        public UInt32 Ver;
        /// <summary>
        /// Each alert list is a count followed by a fixed 256-element UInt32 array; ToString reads
        /// only the first PrinterAlertNum or ScannerAlertNum entries.
        /// </summary>
        public UInt32 PrinterAlertNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U4)]
        public UInt32[] PrinterAlert;
        public UInt32 ScannerAlertNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U4)]
        public UInt32[] ScannerAlert;
        public override string ToString()
        {

            // Both lists start with a CRLF so their entries print on the lines below the heading;
            // a count of zero leaves only that line break.
            String printerAlert = "\r\n";
            String scannerAlert = "\r\n";

            if (PrinterAlertNum != 0)
            {
                for (UInt32 i = 0; i < PrinterAlertNum; ++i)
                {
                    // Each entry prints as its index and an eight-digit uppercase hex code; for
                    // example, index 0 with value 26 gives "    [0]:0x0000001A".
                    printerAlert += "    [" + i.ToString() + "]:0x" + PrinterAlert[i].ToString("X8") + "\r\n";
                }
            }

            if (ScannerAlertNum != 0)
            {
                for (UInt32 i = 0; i < ScannerAlertNum; ++i)
                {
                    scannerAlert += "    [" + i.ToString() + "]:0x" + ScannerAlert[i].ToString("X8") + "\r\n";
                }
            }

            // Unlike the other structs, this text ends with a CRLF, because the scanner list
            // always finishes with one.
            return
                "  Ver: " + Ver.ToString() + "\r\n" +
                "  PrinterAlertNum: " + PrinterAlertNum.ToString() + "\r\n" +
                "  PrinterAlert: " + printerAlert +
                "  ScannerAlertNum: " + ScannerAlertNum.ToString() + "\r\n" +
                "  ScannerAlert: " + scannerAlert;

        }
    }
    #endregion
}
