/*
 * Regular is 0, hole paper is 1 and FAILURE is -1.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_INPUT_MEDIAHOLE
    {
        BDC3_INPUT_MEDIAHOLE_REGULAR,
        BDC3_INPUT_MEDIAHOLE_HOLEPAPER,
        BDC3_INPUT_MEDIAHOLE_FAILURE = -1,
    }
}
