/*
 * Property key under which a setting's regular-expression value is stored.
 */
namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    public class KM_CUSTOM_KEYWORDS
    {
        public const string PROP_REGEX_VALUE = "ns0000:RegexValue";        
    }
}
