/*
 * DES is 1 and AES is 2; a zeroed value matches neither.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_PRIVACY
    {
        DES = 1,
        AES,
    }
}
