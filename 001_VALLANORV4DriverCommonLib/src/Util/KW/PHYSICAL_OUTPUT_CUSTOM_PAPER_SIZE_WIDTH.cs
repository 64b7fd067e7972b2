namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// KW PHYSICAL_OUTPUT_CUSTOM_PAPER_SIZE_WIDTH class.
    /// </summary>
    public sealed class PHYSICAL_OUTPUT_CUSTOM_PAPER_SIZE_WIDTH
    {
        /// <summary>
        /// KW PHYSICAL_OUTPUT_CUSTOM_PAPER_SIZE_WIDTH name
        /// </summary>
        public const string NAME = "PhysicalOutputCustomPaperSizeWidth";
    }
}
