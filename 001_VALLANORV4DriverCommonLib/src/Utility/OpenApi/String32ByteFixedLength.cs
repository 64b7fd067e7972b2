/*
 * Wraps one fixed 32-byte buffer so that arrays of it, as in ValueList, marshal inline.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct String32ByteFixedLength
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] value;
    }
}
