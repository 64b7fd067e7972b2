/*
 * Codes are ordinals from 0 to 12 and do not match the digits in each name. INVALIDATE is 0, so a
 * default value reads as that.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_OAPI_VER
    {
        BDC3_OAPI_VER_INVALIDATE = 0,
        BDC3_OAPI_VER_3_0 = 1,
        BDC3_OAPI_VER_3_1 = 2,
        BDC3_OAPI_VER_3_3 = 3,
        BDC3_OAPI_VER_4_0 = 4,
        BDC3_OAPI_VER_51_1 = 5,
        BDC3_OAPI_VER_4_2 = 6,
        BDC3_OAPI_VER_5_0 = 7,
        BDC3_OAPI_VER_5_21 = 8,
        BDC3_OAPI_VER_5_211 = 9,
        BDC3_OAPI_VER_6_0 = 10,
        BDC3_OAPI_VER_6_2 = 11,
        BDC3_OAPI_VER_6_3 = 12,
    }
}
