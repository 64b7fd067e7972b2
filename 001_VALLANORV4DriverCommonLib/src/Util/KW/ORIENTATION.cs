namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// KW Orientation class.
    /// </summary>
    public sealed class ORIENTATION
    {
        /// <summary>
        /// KW Orientation name
        /// </summary>
        public const string NAME = "psk:PageOrientation";

        /// <summary>
        /// KW Orientation PORTRAIT
        /// </summary>
        public const string PORTRAIT = "psk:Portrait";

        /// <summary>
        /// KW Orientation LANDSCAPE
        /// </summary>
        public const string LANDSCAPE = "psk:Landscape";

        /// <summary>
        /// KW Orientation REVERSE_LANDSCAPE
        /// </summary>
        public const string REVERSE_LANDSCAPE = "psk:ReverseLandscape";
    }
}
