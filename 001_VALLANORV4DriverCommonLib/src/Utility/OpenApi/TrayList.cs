/*
 * Pairs a short count with ten inline Tray structs; the marshaled array stays ten entries long.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct TrayList
	{
		public short arraySize;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10, ArraySubType = UnmanagedType.Struct)]
		public Tray[] tray;
	}
}
