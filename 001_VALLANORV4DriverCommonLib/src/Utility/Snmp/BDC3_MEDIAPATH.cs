/*
 * Simplex is 0 and duplex is 1, so the default value is simplex.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_MEDIAPATH
    {
        BDC3_MEDIAPATH_SIMPLEX,
        BDC3_MEDIAPATH_DUPLEX,
    }
}
