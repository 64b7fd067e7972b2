/*
 * Native record with an Id marshaled as a pointer to an ANSI string, then a short count and twenty
 * inline raw pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct ValueList_in_Login
	{
		[MarshalAs(UnmanagedType.LPStr)]
		public string Id;

		public short arraySize;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20, ArraySubType = UnmanagedType.LPArray)]
		public IntPtr[] value;
	}
}
