/*
 * Input tray kinds numbered from 1, each member one above the previous, so MMANUAL is 9 and zero
 * matches none.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_INPUT_TYPE
    {
        BDC3_INPUT_TYPE_OTHER = 1,
        BDC3_INPUT_TYPE_UNKNOWN,
        BDC3_INPUT_TYPE_FIXED,
        BDC3_INPUT_TYPE_UNIVERSAL,
        BDC3_INPUT_TYPE_MULTIPURPOSE,
        BDC3_INPUT_TYPE_LCTIN,
        BDC3_INPUT_TYPE_LCTEX,
        BDC3_INPUT_TYPE_SMANUAL,
        BDC3_INPUT_TYPE_MMANUAL,
    }
}
