/*
 * Paper weight ranges whose codes are not consecutive.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    /// <summary>
    /// Members without a value continue from the previous one: 62_71 is 18, and 92_130 through
    /// 245_300 run from 34 to 38.
    /// </summary>
    public enum BDC3_INPUT_EPN_WEIGHT
    {
        BDC3_INPUT_EPN_WEIGHT40_49,
        BDC3_INPUT_EPN_WEIGHT50_61 = 17,
        BDC3_INPUT_EPN_WEIGHT62_71,
        BDC3_INPUT_EPN_WEIGHT72_91 = 33,
        BDC3_INPUT_EPN_WEIGHT92_130,
        BDC3_INPUT_EPN_WEIGHT131_161,
        BDC3_INPUT_EPN_WEIGHT162_209,
        BDC3_INPUT_EPN_WEIGHT210_244,
        BDC3_INPUT_EPN_WEIGHT245_300,
        BDC3_INPUT_EPN_WEIGHT301_350 = 65,
    }
}
