using System.Collections.Generic;
using System.Xml.Linq;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>
    /// Class encpasulating all performances about XML namespaces we may use when
    /// dealing with choices/collections.
    /// </summary>
    public static class PrintSchemaNamespaceHelper
    {
        public const string DEVMODE_NAMESPACE = "http://schemas.printvendor.example/windows/printing/printschema/Devmode";
        public const string DEVMODE_PS_INBOX_NAMESPACE = "http://www.printvendor.example/printschema/2006";
        public const string DEVICE_NAMESPACE = "http://schemas.printvendor.example/windows/printing/printschema/Emperor";
        public const string PSF_NAMESPACE = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework";
        public const string PSK_NAMESPACE = "http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords";
        public const string PRIVATE_MS_DOC_WRITER_NAMESPACE = "http://schemas.microsoft.com/windows/2006/06/printing/printschemakeywords/microsoftxpsdocumentwriter";
        public const string PRIVATE_MS_XPS_NAMESPACE = "http://schemas.microsoft.com/windows/2006/06/printing/printschemakeywords/MSxpsXPS";
        public const string PRIVATE_MS_PCL_NAMESPACE = "http://schemas.microsoft.com/windows/2006/06/printing/printschemakeywords/MSxpsPCL6";
        public const string PRIVATE_MS_PS_NAMESPACE = "http://schemas.microsoft.com/windows/2006/06/printing/printschemakeywords/MSxpsPS";
        public const string XSI_NAMESPACE = "http://www.w3.org/2001/XMLSchema-instance";
        public const string XSD_NAMESPACE = "http://www.w3.org/2001/XMLSchema";

        // These namespaces might change... Take care then !
        public static XName PSF_PARAMETERINIT = (XNamespace)PSF_NAMESPACE + "ParameterInit";
        public static XName PSF_VALUE = (XNamespace)PSF_NAMESPACE + "Value";
        public static XName PSF_FEATURE = (XNamespace)PSF_NAMESPACE + "Feature";
        public static XName PSF_OPTION = (XNamespace)PSF_NAMESPACE + "Option";
        public static XName PSF_PROPERTY = (XNamespace)PSF_NAMESPACE + "Property";
        public static XName PSF_PARAMETERREF = (XNamespace)PSF_NAMESPACE + "ParameterRef";
        public static XName PSF_PARAMETERDEF = (XNamespace)PSF_NAMESPACE + "ParameterDef";
        public static XName PSF_SCOREDPROPERTY = (XNamespace)PSF_NAMESPACE + "ScoredProperty";
        public static XName XSI_TYPE = (XNamespace)XSI_NAMESPACE + "type";

        /// <summary>
        /// Fixed prefix map. Prefixes for the ns0000 namespaces are left out because they depend on
        /// the driver type and are handled separately.
        /// </summary>
        static PrintSchemaNamespaceHelper()
        {
            dict = new Dictionary<string, string>();
            dict["psf"] = PSF_NAMESPACE;
            dict["xsi"] = XSI_NAMESPACE;
            dict["xsd"] = XSD_NAMESPACE;
            dict["km"] = DEVICE_NAMESPACE;
            dict["psk"] = PSK_NAMESPACE;
        }

        private static Dictionary<string, string> dict;

        /// <summary>
        /// Gets the prefix correspond to the URI.
        /// Be careful, the use of this method is more complicated since it may return "ns0000"
        /// which is not intended to belong to any uri in the dictionary
        /// </summary>
        /// <param name="uri">The uri</param>
        /// <returns>The prefix (may be "ns0000")</returns>
        public static string GetPrefix(string uri)
        {
            // Checked before the map, so every driver-specific private namespace maps to the one
            // shared prefix "ns0000".
            if (IsNs0000(uri)) return "ns0000";
            foreach (KeyValuePair<string, string> pair in dict)
                if (pair.Value == uri) return pair.Key;
            // An unknown URI gives an empty string rather than an exception, so callers must check
            // for it.
            return string.Empty;
        }

        /// <summary>
        /// Tells whether an URI belongs to the ns0000 namespace or not
        /// </summary>
        /// <param name="uri">The uri</param>
        /// <returns>True if the uri is one of the  0000 namespaces</returns>
        public static bool IsNs0000(string uri)
        {
            if (uri == PrintSchemaNamespaceHelper.DEVMODE_PS_INBOX_NAMESPACE || uri == PrintSchemaNamespaceHelper.PRIVATE_MS_DOC_WRITER_NAMESPACE
              || uri == PrintSchemaNamespaceHelper.PRIVATE_MS_XPS_NAMESPACE || uri == PrintSchemaNamespaceHelper.PRIVATE_MS_PCL_NAMESPACE
              || uri == PrintSchemaNamespaceHelper.PRIVATE_MS_PS_NAMESPACE || uri == PrintSchemaNamespaceHelper.DEVMODE_NAMESPACE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the ns0000 namespace depending on the driver type
        /// </summary>
        /// <returns>One of the ns0000 namespace depending also on the driver type</returns>
        public static string GetNS0000Namespace()
        {
            DriverType driverType = PrintHelper.GetInstance().GetDriverType();
            if (driverType == DriverType.KM_PS_INBOX)
            {
                return PrintSchemaNamespaceHelper.DEVMODE_PS_INBOX_NAMESPACE;
            }
            else if (driverType == DriverType.MICROSOFT_XPS_DOCUMENT_WRITER_INBOX) 
            {
                return PrintSchemaNamespaceHelper.PRIVATE_MS_DOC_WRITER_NAMESPACE;
            }
            else if (driverType == DriverType.MICROSOFT_XPS_INBOX) 
            {
                return PrintSchemaNamespaceHelper.PRIVATE_MS_XPS_NAMESPACE;
            }
            else if (driverType == DriverType.MICROSOFT_PCL_INBOX) 
            {
                return PrintSchemaNamespaceHelper.PRIVATE_MS_PCL_NAMESPACE;
            }
            else if (driverType == DriverType.MICROSOFT_PS_INBOX) 
            {
                return PrintSchemaNamespaceHelper.PRIVATE_MS_PS_NAMESPACE;
            }
            else
            {
                return PrintSchemaNamespaceHelper.DEVMODE_NAMESPACE;
            }
        }

        /// <summary>
        /// Gets the namespace corresponding to the prefix
        /// </summary>
        /// <param name="prefix">The prefix</param>
        /// <returns>The associated namespace</returns>
        public static string GetNamespace(string prefix)
        {
            if (prefix == "ns0000") return GetNS0000Namespace();
            // Throws KeyNotFoundException for a prefix not in the map. Only "ns0000" is resolved
            // through the driver type.
            return dict[prefix];
        }
    }
}
