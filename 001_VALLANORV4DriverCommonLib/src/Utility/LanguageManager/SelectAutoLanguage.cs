using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;

namespace VALLANOR.V4DriverCommonLib.Utility.LanguageManager
{
    /// <summary>
    /// Class for handling of selection a language automatically, using a fallback table
    /// </summary>
    public class SelectAutoLanguage
    {
        #region Properties

        /// <summary>
        /// Private property which stores the list of FallbackLanguageModel class object for the selected language
        /// This list is loaded from a TXT file.
        /// </summary>
        private List<FallbackLanguageModel> FallbackLanguageTable { get; set; }        

        /// <summary>
        /// Member variable for CultureNameAuto property.
        /// </summary>
        private string _culturenameauto = string.Empty;

        /// <summary>
        /// Gets the culturename string for the auto-detect language selection.
        /// This string can then be used to set the program's CurrentUICulture
        /// </summary>
        public string CultureNameAuto
        {
            get
            {
                return _culturenameauto;               
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Constructor method
        /// </summary>
        public SelectAutoLanguage()
        {
            OSLanguage OS = new OSLanguage();

            //Retrieve the execution filename of the driver without the dllpath as string
            //to search for a possibly matching filename.txt on the fallback table text file
            string[] strings;
            try
            {
                // The fallback table is read from <module file name>.txt beside this assembly. Any
                // read failure leaves the table empty, which leaves English as the result.
                string sWorkFilename =  PrintHelper.GetInstance().GetModuleFileName() + ".txt";
                strings = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), sWorkFilename));
            }
            catch
            {
                strings = new string[] { };
            }
            
            int i = 0;

            FallbackLanguageTable = new List<FallbackLanguageModel>();
            if (strings != null && strings.Length != 0)
            {
                foreach (string items in strings)
                {
                    // Lines starting with ';' are comments. Other lines with fewer than four
                    // comma-separated fields are skipped. The fields are not
                    // trimmed.
                    if (!items.StartsWith(";"))
                    {
                        //entry format: LocaleID,LCID,Fallback1,Fallback2
                        string[] parts = items.Split(',');
                        if (parts.Length < 4)
                        {
                            continue;
                        }
                        FallbackLanguageTable.Add(new FallbackLanguageModel());
                        FallbackLanguageTable[i].LocaleID = parts[0];       
                        FallbackLanguageTable[i].LCID = parts[1];
                        FallbackLanguageTable[i].Fallback1 = parts[2];
                        FallbackLanguageTable[i].Fallback2 = parts[3];
                        i++;
                    }
                }
            }
                             
            
            SupportedLanguages SupportedLanguages = new SupportedLanguages();
            var sl = SupportedLanguages.SupportedCultureInfo;

            // English is set first so it remains the result whenever no step below finds a
            // supported language.
            _culturenameauto = SupportedLanguages.DefaultCultureInfo.CultureName;

                        
            if (FallbackLanguageTable.Count != 0)
            {
                //search first for an exact match with the entire LocaleID which is based from OSLanguage retrieval.
                //Example: for OS language, zh-SG, LocaleID=0x1004;  
                //fallback table contains an entry for 0x1004, which will match this one            
                FallbackLanguageModel MatchingEntry =
                  FallbackLanguageTable.FirstOrDefault(entry => entry.LocaleID == OS.LCID.ToString());


                if (MatchingEntry == null)
                {
                    //if there's still no matching entry, try to match the LCID part only
                    //this time searching for exact match of the LCID part of the LocaleID
                    //with any LocaleID in the file that matches the LCID part (when not LCID=0x0000)

                    //Example: for OS language, es-US, LocaleID=0x540a;
                    //fallback table contains 0x080a, while it doesn't have 0x540a.
                    //This should match the fallback table entry with Locale ID of the OS language                   
                    //The LCID part is the OS language's base form, "04" and its last two digits.
                    MatchingEntry = FallbackLanguageTable.FirstOrDefault(
                     entry => entry.LCID != "0000" && entry.LCID == "04" + OS.LCID.ToString().Substring(2, 2));


                    if (MatchingEntry == null)
                    {
                        //if we still don't have a match, this time, search fallback table for an LCID=0x0000
                        //and with matching base language part
                        //Example: for OS language, pt-PH, LocaleID=0x3416;
                        //fallback table does not contain match for entire LocaleID (0x3416)
                        //nor for LCID part (0x0416)
                        //return matching entry for base language (0x0000, pt-BR)

                        List<FallbackLanguageModel> MatchingEntries2 = FallbackLanguageTable.FindAll(entry => entry.LCID == "0000" && entry.LocaleID.Substring(2, 2) == OS.LCID.ToString().Substring(2, 2));
                        if (MatchingEntries2.Count == 1)
                        {
                            MatchingEntry = MatchingEntries2[0];
                        }
                        else if(MatchingEntries2.Count > 1)
                        {
                            // When several base-language rows share those digits, the row whose
                            // first two digits also match the OS is preferred. Otherwise the first
                            // such row in file order is used.
                            MatchingEntry = MatchingEntries2.FirstOrDefault(entry => entry.LCID == "0000" && entry.LocaleID.Substring(0, 2) == OS.LCID.ToString().Substring(0, 2));
                            if (MatchingEntry == null)
                            {
                                MatchingEntry = MatchingEntries2[0];
                            }
                        }
                    }
                }

                                
                if (MatchingEntry != null)
                {
#region SEARCH PRIMARY ENTRY
                    //matching entry found
                    
                    string PrimaryFallbackLCID = MatchingEntry.LocaleID;

                    var SupportedCultureInfo = sl;

                    // The table's LocaleID is compared with the supported-language LCID strings,
                    // such as "0409", so both must use the same 4-digit uppercase hex form.
                    CultureInfoModel MatchedFinalCultureInfo = SupportedCultureInfo.FirstOrDefault(entry => entry.LCID == PrimaryFallbackLCID);
                    if (MatchedFinalCultureInfo != null)
                    {
                        _culturenameauto = MatchedFinalCultureInfo.CultureName;
                        return;
                    }
#endregion
#region SEARCH SECONDARY ENTRY
                    //no matched entries in supported languages tables for primary fallback locale ID
                    //try secondary fallback locale ID (scenario for British PH)
                    
                    string SecondaryFallbackLocaleID = MatchingEntry.Fallback1;

                    MatchedFinalCultureInfo = SupportedCultureInfo.FirstOrDefault(entry => entry.LCID == SecondaryFallbackLocaleID && entry.LCID == SecondaryFallbackLocaleID);
                    if (MatchedFinalCultureInfo != null)
                    {
                        _culturenameauto = MatchedFinalCultureInfo.CultureName;
                        return;
                    }
#endregion
#region SEARCH TERTIARY ENTRY
                    
                    // Fallback2 is tried only when neither the primary LocaleID nor Fallback1 is
                    // installed. If none of them matches, the English default stays.
                    string TertiaryFallbackLocaleID = MatchingEntry.Fallback2;

                    MatchedFinalCultureInfo = SupportedCultureInfo.FirstOrDefault(entry => entry.LCID == TertiaryFallbackLocaleID && entry.LCID == TertiaryFallbackLocaleID);
                    if (MatchedFinalCultureInfo != null)
                    {
                        _culturenameauto = MatchedFinalCultureInfo.CultureName;
                        return;
                    }
#endregion
                }

                //no exact match for supported languages of locale id in fallback locale id

            }
            
            
                
                        
        }
        #endregion


    }

    /// <summary>
    /// Model for the language returned by Windows' Culture manager CultureInfo.CurrentCulture
    /// </summary>
    public class OSLanguage
    {
        /// <summary>
        /// Gets or sets the LCID property.
        /// </summary>
        public string LCID { get; set; }
        public string LCID_US { get; set; }
        public OSLanguage()
        {
            try
            {
                // Formatted as uppercase hex padded to 4 digits. For example, LCID 1033 becomes
                // "0409", and 0x1004 becomes "1004".
                LCID =               System.Globalization.CultureInfo.CurrentUICulture.LCID.ToString("X").PadLeft(4, '0');
                LCID_US=             System.Globalization.CultureInfo.CurrentCulture.LCID.ToString("X").PadLeft(4, '0');  
            }
            catch
            {
                // If reading the culture fails, "0000" is used for both values.
                LCID = "0000";
                LCID_US = "0000";
            }
        }

        public bool IsAmericanLocale()
        {
            // This is true only for the CurrentCulture LCIDs 0x0409 and 0x1009, and it compares
            // the string formatted above.
            return (LCID_US == "0409" || LCID_US == "1009");
        }

        /// <summary>
        /// Gets or sets the string version of the Locale Id for the windows defined language of the user
        /// obtained from CultureInfo.CurrentCulture. This is used by the localization library to find matching
        /// language using a fallback language text file
        /// </summary>
        public string LocaleString { get; set; }

    }

    /// <summary>
    /// Model for an entry on the Fallback language text file.
    /// The Model corresponds to a single entry on this file, which has 4 fields separated by comma.
    /// </summary>
    public class FallbackLanguageModel
    {
        ///<summary>Gets or sets the LocaleID property, which is the first value of an entry on the fallback table.
        ///The format should containt a string which will represent the hex number format of the LocaleID value
        ///in the range of (0x)0000 - 0xFFFF.
        ///</summary>
        public string LocaleID { get; set; }

        ///<summary>Gets or sets the LCID property, which is the 2nd value of an entry in the fallback table.
        ///The format should containt a string which will represent the hex number format of the LCID part above
        ///in the range of (0x)0000 - 0xFFFF.
        ///</summary>
        public string LCID { get; set; }

        ///<summary>Gets or sets the LocaleID of the 1st fallback language for a windows language selected.
        /// This value will be used as search string for CultureInfo/Supported languages of our localization lib,
        /// if the exact match of OS LCID and the matching table LocaleID or LCID is not found.
        /// If set to 0, no 1st fallback language is available.
        ///</summary>
        public string Fallback1 { get; set; }

        ///<summary>Gets or sets the LocaleID of the 2nd fallback language for a windows language selected.
        /// This value will be used as search string for CultureInfo/Supported languages of our localization lib,
        /// when the LocaleID search of Fallback1 is not found.
        /// If set to 0, no 2nd fallback language is available.
        ///</summary>
        public string Fallback2 { get; set; }

        /// <summary>
        /// Constructor for default Model values
        /// </summary>
        public FallbackLanguageModel()
        {
            LocaleID = "";
            LCID = "";            
            Fallback1 = "";
            Fallback2 = "";
        }
        /// <summary>
        /// Constructor for defnition of initial model values.
        /// </summary>
        /// <param name="name">Not used yet.</param>
        /// <param name="dispname">Obsolete.</param>
        /// <param name="localeid">Sets the LocaleID property.</param>
        /// <param name="lcid">Sets the LCID property.</param>
        /// <param name="fallback1">Sets the Fallback1 property.</param>
        /// <param name="fallback2">Sets the Fallback2 property.</param>
        public FallbackLanguageModel(string name,string dispname,string localeid, string lcid, string fallback1, string fallback2)
        {
            LocaleID = localeid;
            LCID = lcid;            
            Fallback1 = fallback1;
            Fallback2 = fallback2;
        }

    }
}
