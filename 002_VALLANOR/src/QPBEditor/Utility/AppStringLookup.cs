/*
 * Resolves localized strings by ID from the application's resource table, returning an empty
 * string instead of throwing when lookup or formatting fails.
 */
using VALLANOR.V4DriverCommonLib.Util;
using LocalizationLibraryQPBEdit.Properties;
using System.Resources;
using System.Text;

namespace QPBEditor.Utility
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class AppStringLookup : ILocalizedStringLookup
    {
        ResourceManager resourceManager = new ResourceManager("LocalizationLibraryQPBEdit.Properties.Resources", typeof(Resources).Assembly);           

        public string GetString(string id)
        {
            try
            {
                resourceManager.IgnoreCase = true;
                return resourceManager.GetString(id);
            }
            catch
            {
                return string.Empty;
            }
        }


        public string GetFormattedString(string id, params object[] args)
        {
            try
            {
                // A missing ID gives a null format string, which string.Format rejects with an
                // exception, so the result becomes empty.
                return string.Format(resourceManager.GetString(id), args);
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
