/*
 * Option kinds run from 1 to 10 in sequence, OTHER through TPM. FUNCTION then jumps to 1000, so
 * numeric range checks must allow for the gap.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_OPTION_TYPE
    {
        BDC3_OPTION_TYPE_OTHER = 1,
        BDC3_OPTION_TYPE_UNKNOWN,
        BDC3_OPTION_TYPE_INPUTTRAY,
        BDC3_OPTION_TYPE_DRAWERBASE,
        BDC3_OPTION_TYPE_FINISHER,
        BDC3_OPTION_TYPE_FINISHEROPTION,
        BDC3_OPTION_TYPE_DUPLEX,
        BDC3_OPTION_TYPE_ADF,
        BDC3_OPTION_TYPE_ACCELERATORPRINT,
        BDC3_OPTION_TYPE_TPM,
        BDC3_OPTION_TYPE_FUNCTION = 1000,
    }
}
