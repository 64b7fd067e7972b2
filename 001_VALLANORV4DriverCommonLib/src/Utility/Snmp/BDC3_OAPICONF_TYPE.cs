/*
 * Values run from 0 to 3; the default value is NOTSUPPORTED, OFF is 2 and ON is 3.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_OAPICONF_TYPE
    {
        BDC3_OAPICONF_TYPE_NOTSUPPORTED = 0,
        BDC3_OAPICONF_TYPE_ONWITHPASSWORD = 1,
        BDC3_OAPICONF_TYPE_OFF = 2,
        BDC3_OAPICONF_TYPE_ON = 3,
    }
}
