/*
 * TRUE is 1 and FALSE is 2, so these are not 0/1 boolean values.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_PUBLIC_USER
    {
        BDC3_PUBLIC_USER_TRUE = 1,
        BDC3_PUBLIC_USER_FALSE,
    }
}
