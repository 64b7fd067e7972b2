/*
 * Two values only: 0 for not specified and 1 for second side.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_INPUT_SECONDSIDE
    {
        BDC3_INPUT_SECONDSIDE_NOTSPECIFIED = 0,
        BDC3_INPUT_SECONDSIDE_SECONDSIDE,
    }
}
