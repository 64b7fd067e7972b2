/*
 * Seven function-availability flags sent to native code in sequential layout.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct SupportFunction
    {
        /// <summary>
        /// Each bool here is marshaled as one byte (I1) rather than the default four-byte Win32
        /// BOOL, so all seven flags take seven bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool copy;

        [MarshalAs(UnmanagedType.I1)]
        public bool print;

        [MarshalAs(UnmanagedType.I1)]
        public bool scan;

        [MarshalAs(UnmanagedType.I1)]
        public bool fax;

        [MarshalAs(UnmanagedType.I1)]
        public bool fax2;

        [MarshalAs(UnmanagedType.I1)]
        public bool sipAdapter;

        [MarshalAs(UnmanagedType.I1)]
        public bool ifax;
    }
}
