/*
 * Tray fill states are numbered 1 to 4, from UNKNOWN to READY.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_INPUT_QUANTITY
    {
        BDC3_INPUT_QUANTITY_UNKNOWN = 1,
        BDC3_INPUT_QUANTITY_EMPTY,
        BDC3_INPUT_QUANTITY_NEAREMPTY,
        BDC3_INPUT_QUANTITY_READY,
    }
}
