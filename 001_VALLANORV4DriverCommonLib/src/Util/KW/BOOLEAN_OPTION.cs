using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// KW Boolean option class.
    /// </summary>
    public sealed class BOOLEAN_OPTION
    {
        /// <summary>
        /// KW Boolean option OFF
        /// </summary>
        public const string OFF = "ns0000:Off";

        /// <summary>
        /// KW Boolean option ON
        /// </summary>
        public const string ON = "ns0000:On";
    }
}
