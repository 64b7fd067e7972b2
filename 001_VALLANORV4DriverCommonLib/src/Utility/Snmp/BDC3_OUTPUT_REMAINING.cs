/*
 * UNKNOWN is 1, EMPTY 2, READY 3 and FULL 5; no member takes 4.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_OUTPUT_REMAINING
    {
        BDC3_OUTPUT_REMAINING_UNKNOWN = 1,
        BDC3_OUTPUT_REMAINING_EMPTY,
        BDC3_OUTPUT_REMAINING_READY,
        BDC3_OUTPUT_REMAINING_FULL = 5,
    }
}
