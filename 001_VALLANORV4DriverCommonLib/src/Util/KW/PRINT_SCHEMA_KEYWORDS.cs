/*
 * Print Schema names for reading setting properties: property keys such as display name, data type
 * and value bounds, the xsd data-type values, and the three mandatory levels. Values keep their
 * psf:, psk: and xsd: prefixes, so they must be compared against full qualified names.
 */
namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    public class PRINT_SCHEMA_KEYWORDS
    {
        public const string PROP_DISPLAY_NAME = "psk:DisplayName";
        public const string PROP_DATA_TYPE    = "psf:DataType";
        public const string PROP_UNIT_TYPE    = "psf:UnitType";
        public const string PROP_MULTIPLE     = "psf:Multiple";
        public const string PROP_MAX_VALUE    = "psf:MaxValue";
        public const string PROP_MIN_VALUE    = "psf:MinValue";
        public const string PROP_MAX_LENGTH   = "psf:MaxLength";
        public const string PROP_MIN_LENGTH   = "psf:MinLength";
        public const string PROP_DEFAULT_VALUE= "psf:DefaultValue";
        public const string PROP_MANDATORY    = "psf:Mandatory";

        public const string VALUE_DATA_TYPE_INTEGER = "xsd:integer";
        public const string VALUE_DATA_TYPE_STRING = "xsd:string";
        public const string VALUE_DATA_TYPE_QNAME = "xsd:QName";

        public const string MANDATORY_UNCONDITIONAL = "psk:Unconditional";
        public const string MANDATORY_CONDITIONAL = "psk:Conditional";
        public const string MANDATORY_OPTIONAL = "psk:Optional";
    }
}
