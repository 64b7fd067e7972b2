/*
 * Carries SNMP connection settings to native code in sequential ANSI layout: a version field, the
 * SNMP version, host and port, then SNMPv3 context, security level and name, and the
 * authentication and privacy choices with their passwords.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct BDC3_COMM
    {
        public uint Ver;

        public BDC3_SNMP_VERSION SnmpVersion;

        /// <summary>
        /// ByValTStr keeps strings inline and truncates them, so Host holds at most 63 characters
        /// plus the null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Host;

        public uint Port;

        /// <summary>
        /// Each 256-byte string field likewise keeps at most 255 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ContextName;

        public BDC3_SECURITY_LEVEL SecurityLevel;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string SecurityName;

        public BDC3_AUTHENTICATION Authentication;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string AuthPassword;

        public BDC3_PRIVACY Privacy;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string PrivPassword;
    }
}
