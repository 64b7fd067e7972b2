/*
 * Output bin codes come in groups: 0 for other, 10 to 13 and 21 to 22. Values in between match no
 * member.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_OUTPUT_TYPE
    {
        BDC3_OUTPUT_TYPE_OTHER = 0,
        BDC3_OUTPUT_TYPE_STANDARD = 10,
        BDC3_OUTPUT_TYPE_MAIN = 11,
        BDC3_OUTPUT_TYPE_SUB = 12,
        BDC3_OUTPUT_TYPE_BOOKLET = 13,
        BDC3_OUTPUT_TYPE_STACKBIN = 21,
        BDC3_OUTPUT_TYPE_MAILBIN = 22,
    }
}
