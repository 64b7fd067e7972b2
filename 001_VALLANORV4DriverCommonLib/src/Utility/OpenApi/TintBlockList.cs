/*
 * Pairs a short count with a fixed inline array of tint block entries.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct TintBlockList
    {
        public short arraySize;

        /// <summary>
        /// Always marshaled as eight inline structs, whatever arraySize holds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.Struct)]
        public TintBlock_in_TintBlockList[] tintBlock;
    }
}
