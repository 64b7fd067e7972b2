/*
 * Holds one fixed 256-byte buffer that is marshaled inline in sequential layout.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct TextControl
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
		public byte[] value;
	}
}
