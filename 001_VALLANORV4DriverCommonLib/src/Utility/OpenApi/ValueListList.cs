/*
 * Short count followed by six inline ValueList_in_Login structs; the marshaled array always has
 * six slots.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct ValueListList
	{
		public short arraySize;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6, ArraySubType = UnmanagedType.Struct)]
		public ValueList_in_Login[] valueList;
	}
}
