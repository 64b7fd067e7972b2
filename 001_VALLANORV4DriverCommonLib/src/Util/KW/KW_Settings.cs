/*
 * Defines the string keys used to read and write print-ticket settings, in prefix:name form, with
 * one class per setting, plus two unit-conversion factors and one helper that turns a numeric
 * paper-size code into a localized display name. In most classes NAME holds the setting's key and
 * the other members hold the values it can take. Many values such as "ns0000:On" or "ns0000:Off"
 * repeat across classes, so a value only has meaning when it is paired with its class's NAME.
 * Getter properties call PrintHelper.GetInstance() and read IsPS each time they are used to choose
 * between two spellings, while const members never change. Classes whose names start with INBOX_
 * hold a second, differently spelled set of keys for settings that also appear without that
 * prefix.
 */
using System.Windows;
using System;
using System.Drawing.Printing;
using VALLANOR.PrinterExtensionLibrary;
using Microsoft.Win32;
using System.Management;
#pragma warning disable CS1591

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// Paper sizes for the output-size setting. Each getter reads PrintHelper.GetInstance().IsPS on
    /// every access, so these members are not compile-time constants. They cannot be used as switch
    /// case labels or attribute arguments, and a copy stored earlier does not follow later changes
    /// to IsPS.
    /// </summary>
    public sealed class OUTPUT_PAPER_SIZE
    {
        /// <summary>
        /// Only the prefix changes between modes; the part after the colon is the same for every
        /// getter in this class. For example, A0 gives "ns0000:ISOA0" when IsPS is true and
        /// "psk:ISOA0" when it is false.
        /// </summary>
        public static string A0 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOA0" : "psk:ISOA0"; } }
        public static string A1 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOA1" : "psk:ISOA1"; } }
        public static string A3 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOA3" : "psk:ISOA3"; } }
        public static string A4 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOA4" : "psk:ISOA4"; } }
        public static string A5 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOA5" : "psk:ISOA5"; } }
        public static string A6 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOA6" : "psk:ISOA6"; } }
        public static string JISB1 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JISB1" : "psk:JISB1"; } }
        public static string JISB2 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JISB2" : "psk:JISB2"; } }
        public static string JISB3 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JISB3" : "psk:JISB3"; } }
        public static string JISB4 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JISB4" : "psk:JISB4"; } }
        public static string JISB5 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JISB5" : "psk:JISB5"; } }
        public static string JISB6 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JISB6" : "psk:JISB6"; } }
        public static string TABLOID { get { return PrintHelper.GetInstance().IsPS ? "ns0000:NorthAmericaTabloid" : "psk:NorthAmericaTabloid"; } }
        public static string LETTER { get { return PrintHelper.GetInstance().IsPS ? "ns0000:NorthAmericaLetter" : "psk:NorthAmericaLetter"; } }
        public static string LEGAL { get { return PrintHelper.GetInstance().IsPS ? "ns0000:NorthAmericaLegal" : "psk:NorthAmericaLegal"; } }
        public static string STATEMENT { get { return PrintHelper.GetInstance().IsPS ? "ns0000:NorthAmericaStatement" : "psk:NorthAmericaStatement"; } }
        public static string EXECUTIVE { get { return PrintHelper.GetInstance().IsPS ? "ns0000:NorthAmericaExecutive" : "psk:NorthAmericaExecutive"; } }
        public static string HAGAKI { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JapanHagakiPostcard" : "psk:JapanHagakiPostcard"; } }
        public static string POSTCARD4x6 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:NorthAmerica4x6" : "psk:NorthAmerica4x6"; } }

        public static string ENVELOPE_10 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:NorthAmericaNumber10Envelope" : "psk:NorthAmericaNumber10Envelope"; } }
        public static string ENVELOPE_B5 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOB5Envelope" : "psk:ISOB5Envelope"; } }
        public static string ENVELOPE_DL { get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISODLEnvelope" : "psk:ISODLEnvelope"; } }
        public static string ENVELOPE_MONARCH { get { return PrintHelper.GetInstance().IsPS ? "ns0000:NorthAmericaMonarchEnvelope" : "psk:NorthAmericaMonarchEnvelope"; } }
        public static string ENVELOPE_C4 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOC4Envelope" : "psk:ISOC4Envelope"; } }
        public static string ENVELOPE_C5 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOC5Envelope" : "psk:ISOC5Envelope"; } }
        public static string ENVELOPE_C6 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOC6Envelope" : "psk:ISOC6Envelope"; } }
        public static string ENVELOPE_YOU3 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JapanYou3Envelope" : "psk:JapanYou3Envelope"; } }
        public static string ENVELOPE_YOU4 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JapanYou4Envelope" : "psk:JapanYou4Envelope"; } }
        public static string ENVELOPE_CHOU3 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JapanChou3Envelope" : "psk:JapanChou3Envelope"; } }
        public static string ENVELOPE_CHOU4 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JapanChou4Envelope" : "psk:JapanChou4Envelope"; } }
        /// <summary>
        /// Because ENVELOPE_KAKU1 is a const, it keeps the ns0000 spelling in both modes, while its
        /// neighbours KAKU2 and KAKU3 switch to psk when IsPS is false.
        /// </summary>
        public const string ENVELOPE_KAKU1 = "ns0000:JapanKaku1Envelope";
        public static string ENVELOPE_KAKU2 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JapanKaku2Envelope" : "psk:JapanKaku2Envelope"; } }
        public static string ENVELOPE_KAKU3 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JapanKaku3Envelope" : "psk:JapanKaku3Envelope"; } }
        
        public static string SRA3 { get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOSRA3" : "psk:ISOSRA3"; } }
        public static string DOUBLE_POSTCARD { get { return PrintHelper.GetInstance().IsPS ? "ns0000:JapanDoubleHagakiPostcardRotated" : "psk:JapanDoubleHagakiPostcardRotated"; } }

        /// <summary>
        /// Every member from here to the end of the class is const and returns the same string
        /// whatever IsPS says.
        /// </summary>
        public const string UKQUARTO = "ns0000:P8X10";
        public const string SP_FOLIO = "ns0000:SPFOLIO";
        public const string KAI16 = "ns0000:KAI16";
        public const string KAI32 = "ns0000:KAI32";

        /// <summary>
        /// These three are keys and choices for the output-size setting, not sizes.
        /// NEAREST_PAPER_SIZE has the same string as CUSTOM_SIZE_OUT.NEAREST_PAPER_SIZE, so a
        /// comparison against either one matches.
        /// </summary>
        public const string NAME = "ns0000:PageOutPSize";
        public const string USE_PAPER_SIZE = "ns0000:UsePaperSize";
        public const string NEAREST_PAPER_SIZE = "ns0000:NearestPaperSize";

        public const string P12x18 = "ns0000:P12x18";
        public const string ROC8K = "ns0000:ROC8K";
        public const string ROCK16K = "ns0000:ROC16K";

        public const string P8x13 = "ns0000:P8X13";
        public const string P8QUATx13 = "ns0000:P8QUATX13";
        public const string P8HALFx13 = "ns0000:P8HALFX13";
        public const string P8HALFx13HALF = "ns0000:P8HALFX13HALF";
        public const string P8EIGHTHx13QUAT = "ns0000:P8EIGHTHX13QUAT";
        public const string P220MMx330MM = "ns0000:P220MMX330MM";
        public const string WIDE_A3 = "ns0000:WIDEA3";
        public const string WIDE_A4 = "ns0000:WIDEA4";
        public const string WIDE_A5 = "ns0000:WIDEA5";
        public const string WIDE_B4 = "ns0000:WIDEB4";
        public const string WIDE_B5 = "ns0000:WIDEB5";
        public const string WIDE_11x17 = "ns0000:WIDEP11X17";
        public const string WIDE_8HALFx11 = "ns0000:WIDEP8HALFX11";
        public const string WIDE_5HALFx8HALF = "ns0000:WIDEP5HALFX8HALF";
        
        public const string A4TAB = "ns0000:FBA4TAB";
        public const string LETTERTAB = "ns0000:FBLETTERTAB";
        /// <summary>
        /// A2 is a const with the psk prefix, so unlike the switching A0 to A6 getters it never
        /// becomes ns0000.
        /// </summary>
        public const string A2 = "psk:ISOA2";
        public const string B5ISO = "ns0000:B5_ISO";
        public const string GOVTLETTER = "ns0000:P8X10HALF";

        /// <summary>
        /// This is a separate string from PAPER_SETTINGS.UNKNOWN, which has no prefix.
        /// </summary>
        public const string UNKNOWN = "ns0000:UNKNOWN";
    }

    /// <summary>
    /// Keys for a custom input size. NAME, WIDTH and LENGTH keep the psk prefix in both modes and
    /// change the part after the colon instead. For example, WIDTH is "psk:PageMediaSizePSWidth"
    /// when IsPS is true and "psk:PageMediaSizeMediaSizeWidth" otherwise. UNIT is a getter, but it
    /// always returns the same string.
    /// </summary>
    public class CUSTOM_SIZE_IN
    {
        public static string NAME { get { return PrintHelper.GetInstance().IsPS ? "psk:PSCustomMediaSize" : "psk:CustomMediaSize"; } }
        public static string WIDTH { get { return PrintHelper.GetInstance().IsPS ? "psk:PageMediaSizePSWidth" : "psk:PageMediaSizeMediaSizeWidth"; } }
        public static string LENGTH { get { return PrintHelper.GetInstance().IsPS ? "psk:PageMediaSizePSHeight" : "psk:PageMediaSizeMediaSizeHeight"; } }
        public static string UNIT { get { return "ns0000:PageOrgPSizeU"; } }
    }

    /// <summary>
    /// Keys for a custom output size, all with the ns0000 prefix. UNIT differs from
    /// CUSTOM_SIZE_IN.UNIT only by Out instead of Org in its name, so take care not to swap the
    /// two.
    /// </summary>
    public class CUSTOM_SIZE_OUT
    {
        public const string NAME = "ns0000:UserPaper";
        public const string NEAREST_PAPER_SIZE = "ns0000:NearestPaperSize";
        public const string WIDTH = "ns0000:PageOutPSizeW";
        public const string LENGTH = "ns0000:PageOutPSizeH";
        public static string UNIT { get { return "ns0000:PageOutPSizeU";} }      
    }

    /// <summary>
    /// MM and INCH are the unit values; the two doubles convert lengths between units.
    /// </summary>
    public class UNIT_ELEM
    {
        public const string MM = "ns0000:MM";
        public const string INCH = "ns0000:Inch";

        /// <summary>
        /// Multiply inches by FACTOR to get millimetres, and divide millimetres by it to get
        /// inches. For example, 8.5 in × 25.4 = 215.9 mm, and 297 mm / 25.4 ≈ 11.69 in.
        /// </summary>
        public const double FACTOR = 25.4; //Since 1 inch = 25.4 mm
        /// <summary>
        /// The float literal 1000f is widened to double. 1000 can be held exactly as a float, so
        /// the constant is exactly 1000.0. Dividing a length in microns by it gives millimetres:
        /// 210000 / 1000 = 210 mm.
        /// </summary>
        public const double MICRONS_TO_MM = 1000f; 
    }

    /// <summary>
    /// Width and height keys of a media size. They use the psk prefix and do not depend on IsPS.
    /// </summary>
    public sealed class PAPER_SIZE_PROPERTIES
    {
        public const string WIDTH = "psk:MediaSizeWidth";
        public const string HEIGHT = "psk:MediaSizeHeight";
    }

    /// <summary>
    /// Chooses automatic or manual scaling. The scale amount has its own key, SCALING_SCALE.NAME.
    /// </summary>
    public sealed class ZOOM
    {
        public const string NAME = "ns0000:PageScaling";
        public const string AUTO = "ns0000:Auto";
        public const string MANUAL = "ns0000:Manual";
    }

    public sealed class SCALING_SCALE
    {
        public const string NAME = "ns0000:PageScalingVal";
    }

    /// <summary>
    /// Input tray values under the psk:PageInputBin key. The tray names are in upper case, while
    /// INBOX_INPUT_TRAY spells them in mixed case ("ns0000:TRAY1" versus "ns0000:Tray1"). An
    /// ordinal string comparison treats those as different values.
    /// </summary>
    public sealed class INPUT_TRAY 
    {
        public const string NAME = "psk:PageInputBin";
        public const string AUTO_SELECT = "psk:AutoSelect";
        public const string TRAY1 = "ns0000:TRAY1";
        public const string TRAY2 = "ns0000:TRAY2";
        public const string TRAY3 = "ns0000:TRAY3";
        public const string TRAY4 = "ns0000:TRAY4";
        public const string TRAYLCT = "ns0000:TRAYLCT";
        public const string MANUAL_FEED = "psk:MANUAL";

        /// <summary>
        /// Returns the localized display name for a numeric paper-size code given as a string. 0
        /// looks up "JobPaperSettingsName_UNKNOWN" and 1 looks up "JobPaperSettingsName_OTHER". Any
        /// other number goes to PaperSettingsManager.GetInstance().GetInputSizeFromMIB. The text
        /// after the first colon of that result is appended to "PageMediaSize_" to build the lookup
        /// key; a result of "psk:ISOA4", for example, gives the key "PageMediaSize_ISOA4". Every
        /// branch resolves its key through the ILocalizedStringLookup from ServiceLocator.Default.
        /// </summary>
        public static string mapPaperSize(string InputSize)
        {
            // Convert.ToInt16(string) returns 0 for null, so null takes the UNKNOWN branch.
            // Non-numeric text throws FormatException, and values outside -32768 to 32767 throw
            // OverflowException; both exceptions go to the caller. The text is parsed with the
            // current culture and can be parsed up to three times per call. If the mapped size
            // contains no colon, Split(':')[1] throws IndexOutOfRangeException.
            if (Convert.ToInt16(InputSize) == 0)
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_UNKNOWN");
            else if (Convert.ToInt16(InputSize) == 1)
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_OTHER");
            else
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("psk:PageMediaSize".Split(':')[1] + "_" + PaperSettingsManager.GetInstance().GetInputSizeFromMIB(Convert.ToInt16(InputSize)).Split(':')[1]);
        }
    }

    /// <summary>
    /// A second tray value set under psk:JobInputBin, including P variants for each numbered tray.
    /// Its strings do not match INPUT_TRAY's: "ns0000:LCT" versus "ns0000:TRAYLCT", and
    /// "psk:ManualFeed" versus "psk:MANUAL". Values from one set will not match values from the
    /// other.
    /// </summary>
    public sealed class INBOX_INPUT_TRAY
    {
        public const string NAME = "psk:JobInputBin";
        public const string AUTO_SELECT = "psk:AutoSelect";
        public const string TRAY1 = "ns0000:Tray1";
        public const string TRAY1P = "ns0000:Tray1P";
        public const string TRAY2 = "ns0000:Tray2";
        public const string TRAY2P = "ns0000:Tray2P";
        public const string TRAY3 = "ns0000:Tray3";
        public const string TRAY3P = "ns0000:Tray3P";
        public const string TRAY4 = "ns0000:Tray4";
        public const string TRAY4P = "ns0000:Tray4P";
        public const string TRAYLCT = "ns0000:LCT";
        public const string TRAY1MANUAL = "ns0000:Tray1Manual";
        public const string MANUAL_FEED = "psk:ManualFeed";
    }

    /// <summary>
    /// PLAIN returns "psk:Plain" in both branches, so its value does not depend on IsPS, although
    /// each read still calls PrintHelper.GetInstance(). It is a different string from
    /// PAPER_SETTINGS.PLAIN, which is "ns0000:Plain".
    /// </summary>
    public sealed class MEDIA_TYPE
    {
        public const string NAME = "psk:PageMediaType";
        public static string PLAIN { get { return PrintHelper.GetInstance().IsPS ? "psk:Plain" : "psk:Plain"; } }
        public const string DEFAULT = "ns0000:DEFAULT";
        /// <summary>
        /// Each *_2ND value is its base value with PREPRINTED_2ND appended. For example, THICK1 +
        /// "_2nd" gives "ns0000:Thick1_2nd", which equals THICK1_2ND.
        /// </summary>
        public const string PLAIN_2ND = "ns0000:Plain_2nd";

        public const string SPECIAL = "ns0000:Special";
        public const string ENVELOPE = "ns0000:Envelope";
        public const string LETTERHEAD = "ns0000:Letterhead";
        public const string SINGLESIDEDONLY = "ns0000:SingleSidedOnly";
        public const string THICK1 = "ns0000:Thick1";
        public const string THICK1_2ND = "ns0000:Thick1_2nd";
        public const string THICK1PLUS = "ns0000:Thick1Plus";
        public const string THICK1PLUS_2ND = "ns0000:Thick1Plus_2nd";
        public const string THICK2 = "ns0000:Thick2";
        public const string THICK2_2ND = "ns0000:Thick2_2nd";
        public const string THICK3 = "ns0000:Thick3";
        public const string THICK3_2ND = "ns0000:Thick3_2nd";
        public const string THICK4 = "ns0000:Thick4";
        public const string THICK4_2ND = "ns0000:Thick4_2nd";
        public const string THIN1 = "ns0000:Thin1";
        public const string THIN1_2ND = "ns0000:Thin1_2nd";
        public const string COLOR = "ns0000:Color";
        public const string TRANSPARENCY = "ns0000:Transparency";
        public const string TAB = "ns0000:Tab";
        public const string RECYCLED = "ns0000:Recycled";
        public const string RECYCLED_2ND = "ns0000:Recycled_2nd";
        public const string USER1_PLAIN = "ns0000:User1_Plain";
        public const string USER1_PLAIN_2ND = "ns0000:User1_Plain_2nd";
        public const string USER2_PLAIN = "ns0000:User2_Plain";
        public const string USER2_PLAIN_2ND = "ns0000:User2_Plain_2nd";
        public const string USER3_THICK1 = "ns0000:User3_Thick1";
        public const string USER3_THICK1_2ND = "ns0000:User3_Thick1_2nd";
        public const string USER4_THICK1PLUS = "ns0000:User4_Thick1Plus";
        public const string USER4_THICK1PLUS_2ND = "ns0000:User4_Thick1Plus_2nd";
        public const string USER5_THICK2 = "ns0000:User5_Thick2";
        public const string USER5_THICK2_2ND = "ns0000:User5_Thick2_2nd";
        public const string USER6_THICK3 = "ns0000:User6_Thick3";
        public const string USER6_THICK3_2ND = "ns0000:User6_Thick3_2nd";
        public const string UNDEFINED = "ns0000:Undefined";
        /// <summary>
        /// These two are bare suffixes with no prefix. They only become part of a qualified value
        /// when appended to one, as the *_2ND members above show.
        /// </summary>
        public const string PREPRINTED_2ND = "_2nd";
        public const string PREPRINTED = "_Preprinted";
        /// <summary>
        /// QPB_CUSTOMPAPERNAME and QPB_CUSTOMPAPERTYPE are keys without a prefix, unlike the media
        /// type values.
        /// </summary>
        public const string QPB_CUSTOMPAPERNAME = "QPB_CustomPaperTypeName";
        public const string QPB_CUSTOMPAPERTYPE = "QPB_CustomPaperTypeType";

        /// <summary>
        /// Both option constants hold the same string, so a test against either one matches the
        /// same value. CUSTOMPAPERNAME_DISPLAYNAME has no prefix.
        /// </summary>
        public const string USERCUSTOMPAPER_OPTION = "ns0000:CustomType";
        public const string CUSTOMPAPER_OPTION = "ns0000:CustomType";
        public const string CUSTOMPAPERNAME_DISPLAYNAME = "UserCustomType";
        }

    /// <summary>
    /// Job output methods under the "ns0000:JobHold" key. NORMAL_PRINT and SECURITY_PRINT are the
    /// generic "ns0000:Off" and "ns0000:On" strings that many other classes also use. Compare them
    /// only when the key is also JobHold.
    /// </summary>
    public sealed class OUTPUT_METHOD
    {
        public const string NAME = "ns0000:JobHold";
        public const string NORMAL_PRINT = "ns0000:Off";
        public const string STORE_JOB = "ns0000:StoreJob";
        public const string PRINT_AND_HOLD = "ns0000:PrintHold";
        public const string SECURITY_PRINT = "ns0000:On";
        public const string PROOF_PRINT = "ns0000:KMProof";
        public const string ID_AND_PRINT = "ns0000:KMCrtStore";
        public const string STORE_IN_BOX = "ns0000:Store";
        public const string STORE_AND_PRINT = "ns0000:StorePrint";

        /// <summary>
        /// These upper-case values are separate strings from the ones above. For example,
        /// PROOF_PRINT_SMFP is "ns0000:PROOF" while PROOF_PRINT is "ns0000:KMProof".
        /// </summary>
        public const string SECURITY_PRINT_SMFP = "ns0000:ON_SECURE";
        public const string SECURITY_PRINT_ENCRYPT = "ns0000:ON_SECURE_ENCRYPT";
        public const string STORE_AND_PRINT_SMFP = "ns0000:ON_STORE";
        public const string PROOF_PRINT_SMFP = "ns0000:PROOF";
    }

    /// <summary>
    /// Private or public box type for held jobs, with ns0000 values.
    /// </summary>
    public sealed class BOX_HOLD_TYPE
    {
        public const string NAME = "ns0000:JobBoxType";
        public const string PRIVATE = "ns0000:Private";
        public const string PUBLIC = "ns0000:Public";
    }

    /// <summary>
    /// Four authentication choices under "ns0000:JobUserAuth". NONE is the same string as
    /// INBOX_OFFSET.NONE.
    /// </summary>
    public sealed class MFP_AUTHENTICATION
    {
        public const string NAME = "ns0000:JobUserAuth";
        public const string NONE = "ns0000:None";
        public const string ENHANCED = "ns0000:EnhSvr";
        public const string EXTERNAL = "ns0000:ExtSvr";
        public const string DEVICE = "ns0000:Device";
    }

    /// <summary>
    /// NAME has no prefix here and in ABOUT below, unlike the ns0000 and psk keys used elsewhere.
    /// </summary>
    public sealed class LANGUAGE_SETTING
    {
        public const string NAME = "LanguageSetting";
    }

    public sealed class ABOUT
    {
        public const string NAME = "About";
    }

    /// <summary>
    /// OFF shares the string "ns0000:Off" with many other classes.
    /// </summary>
    public sealed class IMPROVE_PRINT_OUT
    {
        public const string NAME = "ns0000:JobImprovePrintOut";
        public const string OFF = "ns0000:Off";
        public const string REDUCE_CURL = "ns0000:ReduceCurl";
        public const string TONER_FIXING = "ns0000:TonerFixing";
    }

    public sealed class ECOMODE
    {
        public const string NAME = "ns0000:JobEcoSetting";
        public const string OFF = "ns0000:Off";
        public const string ON = "ns0000:On";
    }

    /// <summary>
    /// Only the key for the copy count is held here; there are no option values.
    /// </summary>
    public sealed class COPIES
    {
        public const string NAME = "psk:JobCopiesAllDocuments";
    }

    /// <summary>
    /// Both collate values use the psk prefix, while OFFSET below uses ns0000.
    /// </summary>
    public sealed class COLLATE
    {
        public const string NAME = "psk:DocumentCollate";
        public const string ON = "psk:Collated";
        public const string OFF = "psk:Uncollated";        
    }

    public sealed class OFFSET
    {
        public const string NAME = "ns0000:JobOffset";
        public const string ON = "ns0000:On";
        public const string OFF = "ns0000:Off";        
    }

    /// <summary>
    /// Has two pairs of on/off spellings plus NONE. ON and TRUE are different strings, so a test
    /// against one does not match a value set with the other.
    /// </summary>
    public sealed class INBOX_OFFSET
    {
        public const string NAME = "ns0000:DocumentOffset";
        public const string NONE = "ns0000:None";
        public const string ON = "ns0000:On";
        public const string OFF = "ns0000:Off";
        public const string TRUE = "ns0000:True";
        public const string FALSE = "ns0000:False";
    }

    /// <summary>
    /// USERNAME_DEFAULT is a key of its own, not a value of NAME.
    /// </summary>
    public sealed class USER_SETTINGS
    {
        public const string NAME = "ns0000:JobUserSetDisplayName";
        public const string USERNAME_DEFAULT = "ns0000:JobUserSettingsUserNameDefault";
        public const string ON = "ns0000:On";
    }

    /// <summary>
    /// AUTO is the same string as ZOOM.AUTO. CUSTOM_VALUE is a separate key that holds the text,
    /// not a choice for NAME.
    /// </summary>
    public sealed class JOB_NAME
    {
        public const string NAME = "ns0000:JobJobNameMode";
        public const string AUTO = "ns0000:Auto";
        public const string CUSTOM = "ns0000:Custom";
        public const string CUSTOM_VALUE = "ns0000:JobJobNameTextRef";
    }

    /// <summary>
    /// NAME has no prefix. TITLE is "ns0000:Title1", the same string used in the two
    /// server-settings classes below.
    /// </summary>
    public sealed class USER_AUTHENTICATION_ACCOUNT_TRACK
    {
        public const string NAME = "UserAuthenticationAccountTrack";
        public const string TITLE = "ns0000:Title1";
        public const string USER_AUTHENTICATION = "ns0000:UserAuthenticationTitle1";
        public const string ACCOUNT_TRACK = "ns0000:AccountTrackTitle1";
    }

    public sealed class SINGLE_SIGN_ON
    {
        public const string NAME = "ns0000:JobSingleSignOn";
        public const string OFF = "ns0000:Off";
        public const string ON = "ns0000:On";
    }

    public sealed class USER_AUTHENTICATION_ENHANCED_SERVER_SETTINGS
    {
        public const string NAME = "ns0000:JobUserAuthenticationEnhancedServerSettings";
        public const string TITLE = "ns0000:Title1";
    }

    public sealed class USER_AUTHENTICATION_SERVER_SETTINGS
    {
        public const string NAME = "ns0000:JobUserAuthenticationServerSettingDisplayName";
        public const string TITLE = "ns0000:Title1";
        public const string BUTTON = "ns0000:Button1";
    }

    public sealed class USER_AUTH_BTN
    {
        public const string NAME = "ns0000:JobUserAuthDisplayName";
    }

    /// <summary>
    /// SERVER01 is the only server number value defined here.
    /// </summary>
    public sealed class USER_AUTH_SERVER_NUMBER
    {
        public const string NAME = "ns0000:JobCertSrvNum"; 
        public const string SERVER01 = "ns0000:Server01";
    }

    public sealed class ACCT_TRACK_BTN
    {
        public const string NAME = "ns0000:JobAccountTrackDisplayName";
    }

    /// <summary>
    /// ID, PASSWORD and SMFP_PASSWORD are three distinct ns0000 keys. TITLE, ID_RANGE and
    /// PASSWORD_RANGE have no prefix.
    /// </summary>
    public class SECURE_PRINT
    {
        public const string NAME = "SecurePrint";
        public const string ID = "ns0000:JobKMJobID";
        public const string PASSWORD = "ns0000:JobHoldKey";
        public const string SMFP_PASSWORD = "ns0000:JobHOLDPASS";
        public const string TITLE = "JobUserSetDisplayName_SecurePrintTitle1";
        public const string ID_RANGE = "JobUserSetDisplayName_SecurePrintIDRange1";
        public const string PASSWORD_RANGE = "JobUserSetDisplayName_SecurePrintPasswordRange1";
    }

    public class SECURE_PRINT_HIDE_PASSWORD 
    {
        /// <summary>
        /// The hide-password setting has the usual Off and On values.
        /// </summary>
        public const string NAME = "ns0000:JobHidePassword";
        public const string OFF = "ns0000:Off";
        public const string ON = "ns0000:On";
    }

    
    /// <summary>
    /// Follows the same layout as SECURE_PRINT: two ns0000 value keys and three unprefixed title
    /// and range keys.
    /// </summary>
    public class SAVE_IN_USER_BOX
    {
        public const string NAME = "SaveInUserBox";
        public const string FILE_NAME = "ns0000:JobBoxFName";
        public const string BOX_NUMBER = "ns0000:JobBoxNum";
        public const string TITLE = "JobUserSetDisplayName_BoxSaveTitle1";
        public const string FILE_NAME_RANGE = "JobUserSetDisplayName_BoxSaveFileRange1";
        public const string BOX_NUMBER_RANGE = "JobUserSetDisplayName_BoxSaveBoxNumRange1";
    }

    /// <summary>
    /// Account-track name and password keys. These are separate from the USER_AUTHENTICATION keys
    /// below.
    /// </summary>
    public class ACCOUNT_TRACK
    {
        public const string NAME = "ns0000:JobSectName";
        public const string PASSWORD = "ns0000:JobSectKey2";        
    }

    /// <summary>
    /// ON and OFF repeat the generic strings used elsewhere. AUTHENTICATION_USER_NAME_DEFAULT is a
    /// separate key.
    /// </summary>
    public class USER_AUTHENTICATION
    {
        public const string NAME = "ns0000:JobKMUsername";
        public const string PASSWORD = "ns0000:JobKMUserkey2";    
        public const string AUTHENTICATION_USER_NAME_DEFAULT = "ns0000:JobAuthUName";
        public const string ON = "ns0000:On";
        public const string OFF = "ns0000:Off";
    }

    public class ENHANCED_AUTHENTICATION
    {
        public const string SETTING_KEY = "ns0000:JobEnhancedServerSettingKey";
    }    

    /// <summary>
    /// BIN0000 to BIN0005 map to Tray1, Tray2, Tray3, Tray4, LCT and ManualFeed in that order,
    /// although they are declared from the highest number down. SEF, LEF and UNKNOWN have no
    /// prefix.
    /// </summary>
    public class PAPER_SETTINGS
    {
        public const string NAME = "PaperSettingsPerTray";
        public const string BIN0005_MEDIA_TYPE = "ns0000:JobInputBinManualFeed_MediaType";
        public const string BIN0004_MEDIA_TYPE = "ns0000:JobInputBinLCT_MediaType";
        public const string BIN0003_MEDIA_TYPE = "ns0000:JobInputBinTray4_MediaType";
        public const string BIN0002_MEDIA_TYPE = "ns0000:JobInputBinTray3_MediaType";
        public const string BIN0001_MEDIA_TYPE = "ns0000:JobInputBinTray2_MediaType";
        public const string BIN0000_MEDIA_TYPE = "ns0000:JobInputBinTray1_MediaType";
        public const string SEF = "SEF";
        public const string LEF = "LEF";
        public const string UNKNOWN = "UNKNOWN";
        public const string PLAIN = "ns0000:Plain";
    }

    /// <summary>
    /// Each N-up value ends with the page count after an underscore: _2IN1 is "ns0000:_2" and
    /// _16IN1 is "ns0000:_16". NONE is "ns0000:_1".
    /// </summary>
    public sealed class COMBINATION
    {
        public const string NAME = "psk:JobNUpAllDocumentsContiguously";
        public const string NONE = "ns0000:_1";
        public const string _2IN1 = "ns0000:_2";
        public const string _4IN1 = "ns0000:_4";
        public const string _6IN1 = "ns0000:_6";
        public const string _9IN1 = "ns0000:_9";
        public const string _16IN1 = "ns0000:_16";

        /// <summary>
        /// PAGES_PER_SHEET, PRESENTATION_DIRECTION and NUP_BORDER are keys; the three NUP_BORDER_*
        /// members are values for the NUP_BORDER key.
        /// </summary>
        public const string PAGES_PER_SHEET = "psk:PagesPerSheet";
        public const string PRESENTATION_DIRECTION = "psk:PresentationDirection";
        public const string NUP_BORDER = "ns0000:JobNupBorder";        
        public const string NUP_BORDER_OFF = "ns0000:Off";
        public const string NUP_BORDER_FRAME = "ns0000:Frame";
        public const string NUP_BORDER_LINE = "ns0000:Line";        
    }

    /// <summary>
    /// Reuses the COMBINATION value strings but counts sheets per page. POSTER22 is 2×2 = 4
    /// ("ns0000:_4"), POSTER33 is 9 and POSTER44 is 16. The same string therefore means different
    /// things under the two keys.
    /// </summary>
    public sealed class POSTER
    {
        public const string NAME = "psk:PagePoster";
        public const string SHEETS_PER_PAGE = "psk:SheetsPerPage";
        public const string NONE = "ns0000:_1";        
        public const string POSTER22 = "ns0000:_4";
        public const string POSTER33 = "ns0000:_9";
        public const string POSTER44 = "ns0000:_16";
        public const string MARGINLINE = "ns0000:PagePostMargin";
        public const string OFF = "ns0000:Off";
        public const string ON = "ns0000:On";
    }

    /// <summary>
    /// Has no NAME; COMBINATION.PRESENTATION_DIRECTION is its key. The values form two groups: four
    /// single-direction ns0000 values and four two-part psk values.
    /// </summary>
    public sealed class PRESENTATION_DIRECTION
    {
        public const string LEFT_TO_RIGHT = "ns0000:LeftToRight";
        public const string RIGHT_TO_LEFT = "ns0000:RightToLeft";
        public const string TOP_TO_BOTTOM = "ns0000:TopToBottom";
        public const string BOTTOM_TO_TOP = "ns0000:BottomToTop";

        public const string RIGHT_BOTTOM = "psk:RightBottom";
        public const string BOTTOM_RIGHT = "psk:BottomRight";
        public const string LEFT_BOTTOM = "psk:LeftBottom";
        public const string BOTTOM_LEFT = "psk:BottomLeft";
    }

    /// <summary>
    /// Same strings as COMBINATION.NUP_BORDER_OFF, NUP_BORDER_FRAME and NUP_BORDER_LINE, so values
    /// from either class match.
    /// </summary>
    public sealed class BORDER
    {
        public const string OFF = "ns0000:Off";
        public const string FRAME = "ns0000:Frame";
        public const string LINE = "ns0000:Line";
    }

    public sealed class ROTATE_180
    {
        public const string NAME = "ns0000:JobRotate180";
        public const string OFF = "ns0000:Off";
        public const string ON = "ns0000:On";
    }

    public sealed class SKIP_BLANK_PAGE
    {
        public const string NAME = "ns0000:JobDelBlkPaper";
        public const string OFF = "ns0000:Off";
        public const string ON = "ns0000:On";
    }

    public sealed class CHAPTER
    {
        public const string NAME = "ns0000:JobChapterMode";
        public const string OFF = "ns0000:Off";
        public const string ON = "ns0000:On";
        public const string PAGE_NUMBER = "ns0000:JobChapter";
    }

    

    /// <summary>
    /// The "on" value here is "ns0000:Bl4in1", not the generic On, so a test against "ns0000:On"
    /// will not detect it.
    /// </summary>
    public sealed class BOOKLET
    {
        public const string NAME = "ns0000:JobLayout";
        public const string OFF = "ns0000:Off";
        public const string ON = "ns0000:Bl4in1";
    }

    /// <summary>
    /// A separate booklet key from BOOKLET. BINDING_TYPE and BORDER are further keys; LEFT, RIGHT,
    /// TOP and BOTTOM are values for BINDING_TYPE.
    /// </summary>
    public sealed class BOOKLET_DRIVER
    {
        public const string NAME = "ns0000:JobBooklet";
        public const string OFF = "ns0000:Off";
        public const string ON = "ns0000:On";
        public const string BINDING_TYPE = "ns0000:PageBlType";
        public const string LEFT = "ns0000:LeftBind";
        public const string RIGHT ="ns0000:RightBind";
        public const string TOP = "ns0000:TopBind";
        public const string BOTTOM = "ns0000:BottomBind";
        public const string BORDER = "ns0000:PageBlBorder";
    }

    /// <summary>
    /// Duplex values use psk keywords. INBOX_PRINT_TYPE below has different ns0000 strings for the
    /// same three choices.
    /// </summary>
    public sealed class PRINT_TYPE
    {
        public const string NAME = "psk:JobDuplexAllDocumentsContiguously";
        public const string SIMPLEX = "psk:OneSided";
        public const string DUPLEX_LONG = "psk:TwoSidedLongEdge";
        public const string DUPLEX_SHORT = "psk:TwoSidedShortEdge";
    }

    public sealed class INBOX_PRINT_TYPE
    {
        public const string NAME = "ns0000:DocumentKMDuplex";
        public const string SIMPLEX = "ns0000:_1Sided";
        public const string DUPLEX_LONG = "ns0000:_2Sided";
        public const string DUPLEX_SHORT = "ns0000:DuplexTumble";
    }

    /// <summary>
    /// AUTO uses ns0000 while the three sides use psk. INBOX_BINDING_EDGE has identical values and
    /// differs only in the prefix of NAME.
    /// </summary>
    public sealed class BINDING_EDGE
    {
        public const string NAME = "psk:DocumentBinding";
        public const string AUTO = "ns0000:AUTO";
        public const string LEFT = "psk:BindLeft";
        public const string RIGHT = "psk:BindRight";
        public const string TOP = "psk:BindTop";        
    }

    public sealed class INBOX_BINDING_EDGE
    {
        public const string NAME = "ns0000:DocumentBinding";
        public const string AUTO = "ns0000:AUTO";
        public const string LEFT = "psk:BindLeft";
        public const string RIGHT = "psk:BindRight";
        public const string TOP = "psk:BindTop";        
    }

    /// <summary>
    /// All three strings are plain words with no prefix.
    /// </summary>
    public sealed class BINDING_EDGE_LENGTH
    {
        public const string NAME = "BindingLength";
        public const string SHORT = "Short";
        public const string LONG = "Long";
    }    
}
#pragma warning restore CS1591
