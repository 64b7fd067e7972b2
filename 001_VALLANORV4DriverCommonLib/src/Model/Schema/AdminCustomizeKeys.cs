/*
 * String constants for key and mode names; USE_WINDOWS_LOGIN_ID carries the ns0000 prefix that
 * equality expressions add to bare names.
 */
namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public sealed class AdminCustomizeKeys
    {
        public const string MODE = "Mode";
        public const string MODE_LOCK = "Lock";
        public const string MODE_DEFAULT = "Default";

        public const string VALUE = "Value";

        public const string USE_WINDOWS_LOGIN_ID = "ns0000:UseWindowsLoginID";
    }

}
