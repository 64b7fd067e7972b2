/*
 * Assigns print-setting names to settings tabs using one private static array of names per tab.
 * GetSettings hands out a tab's array, and GetSettingTabType searches the arrays to find a name's
 * tab. The arrays are shared by every caller, and no name appears in two of them, so searching for
 * any listed name returns the tab whose array holds it.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    public sealed class FEATURES
    {
        /// <summary>
        /// Mixes psk: and ns0000: names with unprefixed ones such as
        /// UserAuthenticationAccountTrack. Lookups use exact, case-sensitive equality, so entries
        /// must match setting names character for character.
        /// </summary>
        private static string[] basicFeatures = new string[]
        {
            "psk:PageOrientation",
            "psk:PageMediaSize",
            "ns0000:PageOutPSize",
            "ns0000:PageScaling",
            "psk:PageInputBin", 
            "psk:PageMediaType",
            "psk:JobCopiesAllDocuments",             
            "psk:DocumentCollate", 
            "ns0000:JobOffset",
            "ns0000:JobHold", 
            "UserAuthenticationAccountTrack"
        };
        private static string[] layoutFeatures = new string[]
        {
            "psk:JobNUpAllDocumentsContiguously",      
            "psk:PagePoster",             
            "ns0000:JobRotate180",             
            "ns0000:JobDelBlkPaper",
            "psk:JobDuplexAllDocumentsContiguously", 
            "psk:DocumentBinding", 
            "ns0000:JobBindShift"
        };
        private static string[] finishingFeatures = new string[]
        {
            "psk:JobStapleAllDocuments",
            "ns0000:JobCStapleFold",
            "psk:JobHolePunch",
            "ns0000:JobFolding",
            "psk:PageOutputBin",
            "ns0000:JobEdgeMatch"            
        };
        private static string[] otherFeatures = new string[]
        {
            "LanguageSetting",
            "About"
        };
        private static string[] coverModeFeatures = new string[]
        {
            "ns0000:JobFCoverMode",
            "ns0000:JobBCoverMode",
            "ns0000:JobPIFront",
            "ns0000:JobPIBack",
            "ns0000:JobOHPInter"
        };
        private static string[] stampFeatures = new string[]
        {
            "ns0000:JobWatermark"
        };
        private static string[] qualityFeatures = new string[]
        {
            "psk:PageOutputColor",
            "psk:PageResolution", 
            "ns0000:JobTonerSave" 
        };

        /// <summary>
        /// Returns the stored array itself, not a copy, so a caller writing into it changes the
        /// list for every later call and for GetSettingTabType. UNKNOWN and any other value return
        /// null.
        /// </summary>
        public static string[] GetSettings(SettingTabType type)
        {
            switch(type)
            {
                case SettingTabType.BASIC: return basicFeatures;
                case SettingTabType.LAYOUT: return layoutFeatures;
                case SettingTabType.FINISHING: return finishingFeatures;
                case SettingTabType.COVERMODE: return coverModeFeatures;
                case SettingTabType.STAMP: return stampFeatures;
                case SettingTabType.QUALITY: return qualityFeatures;
                case SettingTabType.OTHER: return otherFeatures;
                default: return null;
            }
        }

        /// <summary>
        /// Checks the arrays in a fixed order and returns the first tab whose array contains the
        /// name, so a name added to two arrays would resolve to the earlier one. A null or unlisted
        /// name returns UNKNOWN, since no array holds null.
        /// </summary>
        public static SettingTabType GetSettingTabType(string feature)
        {
            if (System.Array.IndexOf<string>(basicFeatures, feature) >= 0)
            {
                return SettingTabType.BASIC;
            }
            if (System.Array.IndexOf<string>(layoutFeatures, feature) >= 0)
            {
                return SettingTabType.LAYOUT;
            }
            if (System.Array.IndexOf<string>(finishingFeatures, feature) >= 0)
            {
                return SettingTabType.FINISHING;
            }
            if (System.Array.IndexOf<string>(coverModeFeatures, feature) >= 0)
            {
                return SettingTabType.COVERMODE;
            }
            if (System.Array.IndexOf<string>(stampFeatures, feature) >= 0)
            {
                return SettingTabType.STAMP;
            }
            if (System.Array.IndexOf<string>(qualityFeatures, feature) >= 0)
            {
                return SettingTabType.QUALITY;
            }
            if (System.Array.IndexOf<string>(otherFeatures, feature) >= 0)
            {
                return SettingTabType.OTHER;
            }

            return SettingTabType.UNKNOWN;
        }
    }
}
