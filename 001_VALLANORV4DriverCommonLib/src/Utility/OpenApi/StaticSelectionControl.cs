/*
 * Sequential ANSI struct for native interop that holds a fixed 32-byte value buffer, a list-type
 * byte and an embedded selection list.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct StaticSelectionControl
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] value;

        public byte listType;

        public SelectionList selectionList;
    }
}
