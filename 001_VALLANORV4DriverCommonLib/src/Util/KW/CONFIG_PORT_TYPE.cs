/*
 * Key of the port-type configuration value and its two recognised values, WSD and Other.
 */
namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    public sealed class CONFIG_PORT_TYPE
    {
        public const string NAME = "Config_PortType";
        public const string WSD = "WSD";
        public const string OTHER = "Other";
    }
}
