/*
 * Byte count followed by twenty inline 32-byte entries, so the value area is always 20 × 32 = 640
 * bytes.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct ValueList
	{
		public byte arraySize;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20, ArraySubType = UnmanagedType.Struct)]
		public String32ByteFixedLength[] value;
	}
}
