/*
 * MAIN is 1 and EXPANDED is 2; a zeroed value matches neither.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_ONBOARDTYPE
    {
        BDC3_ONBOARDTYPE_MAIN = 1,
        BDC3_ONBOARDTYPE_EXPANDED,
    }
}
