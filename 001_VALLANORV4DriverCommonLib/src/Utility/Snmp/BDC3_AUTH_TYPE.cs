/*
 * Authentication types, each a distinct bit from 0x1 up to 0x8000 for unidentified, so a mask such
 * as SERVER | DEVICE (0x6) stays decodable.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_AUTH_TYPE
    {
        BDC3_AUTH_TYPE_NONE = 0x1,
        BDC3_AUTH_TYPE_SERVER = 0x2,
        BDC3_AUTH_TYPE_DEVICE = 0x4,
        BDC3_AUTH_TYPE_MIDDLESERVER = 0x8,
        BDC3_AUTH_TYPE_DEVICEANDSERVER = 0x10,
        BDC3_AUTH_TYPE_DEVICEANDEXTSERVER = 0x20,
        BDC3_AUTH_TYPE_UNIDENTIFIED = 0x8000,
    }
}
