/*
 * Locale keys for US and Canadian English, and the key of the user-language property.
 */
namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    public sealed class LOCALE
    {
        public const string ENGLISH_US = "English_United_States";
        public const string ENGLISH_CANADA = "English_Canadian";
        public const string UPB_NAME = "UserLanguage";
    }
}
