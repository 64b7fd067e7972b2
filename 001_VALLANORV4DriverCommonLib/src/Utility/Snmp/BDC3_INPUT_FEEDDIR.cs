/*
 * Feed directions numbered 0 to 3, from OTHER at 0 to SEF at 3.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_INPUT_FEEDDIR
    {
        BDC3_INPUT_FEEDDIR_OTHER = 0,
        BDC3_INPUT_FEEDDIR_UNKNOWN,
        BDC3_INPUT_FEEDDIR_LEF,
        BDC3_INPUT_FEEDDIR_SEF,
    }
}
