/*
 * Groups stamp, numbering, date, page, watermark, tint-block, overlay and header/footer settings
 * in one sequential struct; field order sets the native layout.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct TextPrintInfo
	{
		public Stamp stamp;

		public Numbering numbering;

		public DateStamp dateStamp;

		public PageStamp pageStamp;

		public Watermark watermark;

		public TintBlockWatermark tintBlockWatermark;

		public Overlay overlay;

		public HeaderFooterStamp headerFooterStamp;
	}
}
