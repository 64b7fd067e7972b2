/*
 * Media colors use codes 0 to 6 and OTHER at 15.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_INPUT_MEDIACOLOR
    {
        BDC3_INPUT_MEDIACOLOR_NOTSPECIFIED = 0,
        BDC3_INPUT_MEDIACOLOR_WHITE = 1,
        BDC3_INPUT_MEDIACOLOR_TRANSPARENCY = 2,
        BDC3_INPUT_MEDIACOLOR_YELLOW = 3,
        BDC3_INPUT_MEDIACOLOR_PINK = 4,
        BDC3_INPUT_MEDIACOLOR_BLUE = 5,
        BDC3_INPUT_MEDIACOLOR_GREEN = 6,
        BDC3_INPUT_MEDIACOLOR_OTHER = 15,
        /// <summary>
        /// -1 lies outside every color code, so this failure value cannot be mistaken for a color.
        /// </summary>
        BDC3_INPUT_MEDIACOLOR_FAILURE = -1,
    }
}
