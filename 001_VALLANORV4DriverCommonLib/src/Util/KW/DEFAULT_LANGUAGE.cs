/*
 * Culture name, display name and LCID for the automatic choice and for English; each LCID is kept
 * as a four-character string.
 */
namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    public sealed class DEFAULT_LANGUAGE
    {
        public const string AUTO_CultureName = "auto";
        public const string AUTO_DisplayName = "Auto";
        public const string AUTO_LCID = "0000";
        public const string ENGLISH_CultureName = "en";
        public const string ENGLISH_DisplayName = "English";
        public const string ENGLISH_LCID = "0009";
    }
}
