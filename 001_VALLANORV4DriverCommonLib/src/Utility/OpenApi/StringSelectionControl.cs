/*
 * Lays out a 256-byte value buffer, a list-type byte, an embedded ListButton, then three byte
 * settings; field order fixes the native layout.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct StringSelectionControl
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] value;

        public byte listType;

        public ListButton listButton;

        public byte keyBoardType;

        public byte min;

        public byte max;
    }
}
