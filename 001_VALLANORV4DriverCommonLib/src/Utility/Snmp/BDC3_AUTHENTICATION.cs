/*
 * SNMP authentication hash choices, numbered from 1, so zero matches none.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_AUTHENTICATION
    {
        MD5 = 1,
        SHA1 = 2,
        SHA224 = 3,
        SHA256 = 4,
        SHA384 = 5,
        SHA512 = 6,
    }
}
