/*
 * Holds two constant string keys: one for the read community name, one for SNMP settings.
 */
namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    public sealed class QPBEDITOR_OBTAIN_SETTINGS
    {
        public const string COMMUNITY_NAME = "ReadCommunityName";
        public const string SNMP_SETTINGS = "SNMPSettings";
    }
}
