/*
 * Option statuses are numbered 1 to 3; a zeroed value matches no member.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_OPTION_STATUS
    {
        BDC3_OPTION_STATUS_NOTPRESENT = 1,
        BDC3_OPTION_STATUS_AVAILABLE,
        BDC3_OPTION_STATUS_DISABLE,
    }
}
