/*
 * Name of the PnP server defaults entry.
 */
namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    public sealed class QPB
    {
        public const string PNP_SERVER_DEFAULTS = "PnPServerDefaults";
    }
}
