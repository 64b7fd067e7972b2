/*
 * Mirrors native SNMP-related records as sequential layouts so that they can be read from
 * unmanaged memory. The top-level records open with a 32-bit Ver field; BDC3_SERVER_INFO_LIST and
 * BDC3_SERVER_INFO are embedded pieces without one. Fixed arrays and ANSI strings take their full
 * declared size whether filled or not. SnmpUtility.getOidString turns BDC3_SYSTEM.sysObjectID into
 * dotted text by dropping the trailing zero elements.
 */
using System;
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    /// <summary>
    /// The system group; sysObjectID is the OID, one part per element, zero-filled after its end.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_SYSTEM
    {
        public UInt32 Ver;
        /// <summary>
        /// Each part is a 16-bit value, so the block is 512 bytes after the 4-byte Ver, 516 in all.
        /// The dotted text ends at the last nonzero part.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.U2)]
        public UInt16[] sysObjectID;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_AUTH_CAPABILITY
    {
        public UInt32 Ver;
        public BDC3_AUTH_TYPE AuthType;
        public BDC3_PUBLIC_USER PublicUser;
        public BDC3_TRACK_TYPE TrackType;
        public UInt32 MiddleServerRenewalFlag;
        public BDC3_SERVER_INFO_LIST ServerInfoList;
    }

    /// <summary>
    /// Twenty server slots, of which ArraySize are used.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_SERVER_INFO_LIST
    {
        /// <summary>
        /// ArraySize sits at offset 0 and the list at offset 2; each 66-byte entry has 2-byte
        /// alignment, so the list takes 1320 bytes. Only ServerList[0] to ServerList[ArraySize-1]
        /// carry data, and the array read back always has 20 elements.
        /// </summary>
        public UInt16 ArraySize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20, ArraySubType = UnmanagedType.Struct)]
        public BDC3_SERVER_INFO[] ServerList;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_SERVER_INFO
    {
        /// <summary>
        /// A 2-byte Index plus 64 ANSI characters make each entry 66 bytes.
        /// </summary>
        public UInt16 Index;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string ServerName;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_HR_STORAGE2
    {
        public UInt32 Ver;
        /// <summary>
        /// Descr occupies offsets 4 to 68, so Size lands at 68, already 4-byte aligned, for a
        /// 72-byte record.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Descr;
        public UInt32 Size;
    }

    // Rows whose fields nothing in the tree reads: only the version header is laid out.
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_HR_STORAGE { public UInt32 Ver; }
    /// <summary>
    /// Each of these layouts measures 4 bytes, so reading one from a larger native record copies
    /// only its Ver.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_OPTIONAL_FUNCTION { public UInt32 Ver; }
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_ENTRY_PAPER_NAME { public UInt32 Ver; }
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_RENEWAL_INFO { public UInt32 Ver; }
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_JOB_INFO { public UInt32 Ver; }
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_ENTRY_CUSTOM_PAPER { public UInt32 Ver; }
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_OAPI_CONF { public UInt32 Ver; }
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_ENCRYPTION_SETTING { public UInt32 Ver; }
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_NET_GENERAL_INFO { public UInt32 Ver; }
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_NET_WAKEUP { public UInt32 Ver; }
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_AUTH_CAP_SIMPLE_LOGIN_ENABLE { public UInt32 Ver; }
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_HR_DISK_STORAGE { public UInt32 Ver; }
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_PRT_INPUT { public UInt32 Ver; }
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_PRT_MEDIA_PATH { public UInt32 Ver; }
    [StructLayout(LayoutKind.Sequential)] public struct BDC3_KMSYS_OPTION { public UInt32 Ver; }
}
