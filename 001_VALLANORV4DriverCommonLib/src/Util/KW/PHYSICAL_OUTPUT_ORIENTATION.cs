namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// KW PHYSICAL_OUTPUT_ORIENTATION class.
    /// </summary>
    public sealed class PHYSICAL_OUTPUT_ORIENTATION
    {
        /// <summary>
        /// KW PHYSICAL_OUTPUT_ORIENTATION name
        /// </summary>
        public const string NAME = "PhysicalOutputOrientation";

        /// <summary>
        /// KW PHYSICAL_OUTPUT_ORIENTATION PORTRAIT
        /// </summary>
        public const string PORTRAIT = "Portrait";

        /// <summary>
        /// KW PHYSICAL_OUTPUT_ORIENTATION LANDSCAPE
        /// </summary>
        public const string LANDSCAPE = "Landscape";
    }
}
