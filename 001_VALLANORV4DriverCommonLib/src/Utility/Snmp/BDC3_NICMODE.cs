/*
 * Interface modes run from 0 to 4, with 0 as NOTSUPPORTED, so a default value reads as not
 * supported.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_NICMODE
    {
        BDC3_NICMODE_NOTSUPPORTED = 0,
        BDC3_NICMODE_WIREMODE = 1,
        BDC3_NICMODE_WLANACCESSPOINTMODE = 2,
        BDC3_NICMODE_WLANSTATIONMODE = 3,
        BDC3_NICMODE_WAKEUPLIMITEDMODE = 4,
    }
}
