/*
 * Enabled is 1 and disabled is 2; a zeroed value matches neither.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_AUTH_CAP_SIMPLE_LOGIN
    {
        BDC3_AUTH_CAP_SIMPLE_LOGIN_ENABLED = 1,
        BDC3_AUTH_CAP_SIMPLE_LOGIN_DISABLED = 2,
    }
}
