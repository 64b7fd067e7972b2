using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Globalization;
using System.IO;

namespace VALLANOR.V4DriverCommonLib.Utility.LanguageManager
{
    /// <summary>
    /// Model class for the list of supported languages in the localization library
    /// </summary>
    public class SupportedLanguages
    {
        #region Properties

        /// <summary>
        /// Gets or sets the list of supported CultureInfo models
        /// </summary>
        public List<CultureInfoModel> SupportedCultureInfo { get; set; }

        /// <summary>
        /// Gets or sets the default CultureInfo model
        /// </summary>
        public CultureInfoModel DefaultCultureInfo { get; set; }

        /// <summary>
        /// Gets or sets an dictionary of supported languages based on the translation file
        /// </summary>
        private Dictionary<string,string> _SupportedLanguagesTable { get; set; }
        /// <summary>
        /// The table is loaded on first access and then cached. If the file is missing or
        /// unreadable, the result is an empty table, and that empty table is cached as well.
        /// </summary>
        public Dictionary<string,string> SupportedLanguagesTable
        {
            get
            {
                if (_SupportedLanguagesTable == null)
                {
                    _SupportedLanguagesTable = LoadSupportedLanguages();
                }

                return _SupportedLanguagesTable;
            }
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Loads the supported languages table from TXT based on the DLL filename
        /// and returns string array of the list of locale IDs (in xx-XX format)
        /// </summary>
        /// <returns>string array of supported language LCIDs</returns>
        private Dictionary<string,string> LoadSupportedLanguages()
        {
            string[] lstsupportedlangs = null;
            int i = 0;
            Dictionary<string, string> d;
            try
            {
                // The file name comes from the module name with a "L" and ".dll" argument, plus
                // ".txt". It is looked up next to this assembly.
                string sWorkFilename = PrintHelper.GetInstance().GetModuleFilenameEx("L",".dll")+".txt";                
                lstsupportedlangs = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), sWorkFilename));
            }
            catch
            {
                // Any read failure is swallowed and treated as a file with no entries.
                lstsupportedlangs = new string[] { };
            }

            
            i = 0;

            d = new Dictionary<string, string>();
            if (lstsupportedlangs != null && lstsupportedlangs.Length != 0)
            {
                foreach (string items in lstsupportedlangs)
                {
                    // Lines starting with ';' are comments. Lines without '=' are skipped.
                    // A key that appears twice makes Dictionary.Add throw.
                    if (!items.StartsWith(";") && items.Contains("="))
                    {
                        string[] parts = items.Split('=');
                        d.Add(parts[0].Trim(),parts[1].Trim());                        
                        i++;
                    }
                }
            }

            return d;

        }

        #endregion

        #region Methods
        /// <summary>
        /// Constructor method. Initializes the SupportedCultureInfo List and all class members
        /// </summary>
        public SupportedLanguages()
        {
            // Index 0 is always "auto" and index 1 is always English. Languages found on disk are
            // appended from index 2 onward.
            SupportedCultureInfo = new List<CultureInfoModel>();

            DefaultCultureInfo = new CultureInfoModel();
            DefaultCultureInfo.CultureName = "en";
            DefaultCultureInfo.DisplayName = "English";
            DefaultCultureInfo.LCID = "0009";

            //Auto Language
            SupportedCultureInfo.Add(new CultureInfoModel());
            SupportedCultureInfo[0].CultureName = "auto";
            SupportedCultureInfo[0].DisplayName = "Auto";
            SupportedCultureInfo[0].LCID = "0000";

            //add English
            SupportedCultureInfo.Add(new CultureInfoModel());
            SupportedCultureInfo[1].CultureName = "en";
            SupportedCultureInfo[1].DisplayName = "English";
            SupportedCultureInfo[1].LCID = "0009";

            // cntr tracks the index of the last added entry, so each new entry is written through
            // SupportedCultureInfo[cntr] just after Add.
            int cntr = 1;
            string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string filename = PrintHelper.GetInstance().GetModuleFilenameEx("L",".dll");          
            foreach(KeyValuePair<string,string> d in SupportedLanguagesTable)
            {
                 // Only table entries whose value is exactly "1" are considered.
                 if(d.Value=="1")
                 {
                    string resourceDllName = filename + "_" + d.Key + ".resources" + ".dll";                   

               
                    // A language is listed only if its satellite resources DLL, named
                    // <module>_<key>.resources.dll, exists beside the assembly.
                    if (File.Exists(location.Replace("file:\\", "") + "\\" + resourceDllName))
                    {
                        // GetCultureInfoByIetfLanguageTag throws for an unknown tag, and that
                        // exception is not caught here.
                        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.GetCultureInfoByIetfLanguageTag(d.Key);
                        // This skips cultures that are already listed, such as "en", so every
                        // CultureName stays unique.
                        if (culture != null && !SupportedCultureInfo.Any(item => item.CultureName == culture.ToString()) && !String.IsNullOrEmpty(culture.ToString()))
                        {
                            cntr++;
                            SupportedCultureInfo.Add(new CultureInfoModel());
                            SupportedCultureInfo[cntr].CultureName = culture.ToString();
                            SupportedCultureInfo[cntr].DisplayName = culture.EnglishName;
                            // The LCID is stored as 4 uppercase hex digits. For example, 1033
                            // becomes "0409", which matches the format produced by OSLanguage.
                            SupportedCultureInfo[cntr].LCID = culture.LCID.ToString("X4");
                       }
                    }

                    
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Contains details of a single language supported by the Localization library
    /// </summary>
    public class CultureInfoModel
    {
        /// <summary>
        /// Gets or sets the Culture Name (e.g. xx-XX where xx is language code and XX is country/region code
        /// This should also be the string of the resource DLL name suffix
        /// See list of supported culture strings and LCIDs at http://msdn.microsoft.com/en-us/goglobal/bb895996.aspx
        /// Locale ID in a private language project should be set as en-PR
        /// Special note: since we only have English, use en-US as the CultureName
        /// </summary>
        public string CultureName { get; set; }

        /// <summary>
        /// Gets or sets the hex code Language Identifier (LCID) based on the locale table found at:
        /// http://msdn.microsoft.com/en-us/goglobal/bb964664.aspx
        /// Locale ID in a private language project should be set as 0a00
        /// Special note: since we only have English, use 0009 in all places
        /// </summary>
        public string LCID { get; set; }

        /// <summary>
        /// Gets or sets the display name associated with the Language Identifier (LCID)
        /// from the Windows Locale ID Table http://msdn.microsoft.com/en-us/goglobal/bb964664.aspx
        /// </summary>
        public string DisplayName { get; set; }


        public CultureInfoModel()
        {
            CultureName = "";
            LCID = "";
            DisplayName = "";
        }

        public CultureInfoModel(string languagename, string lcid, string displayname)
        {
            CultureName = languagename; LCID = lcid; DisplayName = displayname;
        }
    }
}
