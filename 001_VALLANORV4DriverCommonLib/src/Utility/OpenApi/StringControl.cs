/*
 * Sequential struct marshaled to native memory: a 256-byte inline value buffer followed by four
 * single-byte display, keyboard, min and max settings.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct StringControl
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] value;

        public byte displayType;

        public byte keyBoardType;

        public byte min;

        public byte max;
    }
}
