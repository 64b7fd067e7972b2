/*
 * 0 is NOTSUPPORTED and 1 is print preparation; the default is NOTSUPPORTED.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_WAKEUP_BEHAVIOR
    {
        BDC3_WAKEUP_BEHAVIOR_NOTSUPPORTED = 0,
        BDC3_WAKEUP_BEHAVIOR_PRINTPREPARATION = 1,
    }
}
