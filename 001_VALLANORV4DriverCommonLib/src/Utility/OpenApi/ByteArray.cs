/*
 * Wraps a fixed 256-byte buffer so that it marshals inline as a sequential structure for native
 * calls.
 */
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Util.KW;
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ByteArray
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] aElements;
    }
}
