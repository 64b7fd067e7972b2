namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// PHYSICAL_OUTPUT_CUSTOM_PAPER_SIZE_HEIGHT class.
    /// </summary>
    public sealed class PHYSICAL_OUTPUT_CUSTOM_PAPER_SIZE_HEIGHT
    {
        /// <summary>
        /// KW PHYSICAL_OUTPUT_CUSTOM_PAPER_SIZE_HEIGHT name
        /// </summary>
        public const string NAME = "PhysicalOutputCustomPaperSizeHeight";
    }
}
