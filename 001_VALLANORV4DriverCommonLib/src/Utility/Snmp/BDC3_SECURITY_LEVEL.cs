/*
 * SNMPv3 security levels from 1 to 3, from no authentication up to authentication with privacy.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_SECURITY_LEVEL
    {
        NO_AUTH_NO_PRIV = 1,
        AUTH_NO_PRIV,
        AUTH_PRIV,
    }
}
