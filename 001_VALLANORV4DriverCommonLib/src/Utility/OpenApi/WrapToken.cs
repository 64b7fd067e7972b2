/*
 * Token text is copied into an inline 24000-byte ANSI buffer, so at most 23999 characters fit
 * before the terminating null.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct WrapToken
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24000)]
		public string tokenData;
	}
}
