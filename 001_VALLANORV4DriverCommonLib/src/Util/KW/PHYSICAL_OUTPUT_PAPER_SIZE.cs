namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// KW PHYSICAL_OUTPUT_PAPERSIZE class.
    /// </summary>
    public sealed class PHYSICAL_OUTPUT_PAPER_SIZE
    {
        /// <summary>
        /// KW PHYSICAL_OUTPUT_PAPERSIZE name
        /// </summary>
        public const string NAME = "PhysicalOutputPaperSize";
    }
}
