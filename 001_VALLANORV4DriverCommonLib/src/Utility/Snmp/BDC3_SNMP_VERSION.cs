/*
 * V1 is 1, V2 is 2 and V3 is 3, matching each version digit.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_SNMP_VERSION
    {
        BDC3_SNMP_V1 = 1,
        BDC3_SNMP_V2,
        BDC3_SNMP_V3,
    }
}
