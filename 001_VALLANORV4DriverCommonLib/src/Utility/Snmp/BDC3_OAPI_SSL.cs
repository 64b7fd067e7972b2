/*
 * 0 is NOTSUPPORTED, 1 is enable and 2 is disable; the default is NOTSUPPORTED.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_OAPI_SSL
    {
        BDC3_OAPI_SSL_NOTSUPPORTED = 0,
        BDC3_OAPI_SSL_ENABLE = 1,
        BDC3_OAPI_SSL_DISABLE = 2,
    }
}
