using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    using VALLANOR.V4DriverCommonLib.Util;

    /// <summary>
    /// KW original size class.
    /// </summary>
    public sealed class ORIGINAL_SIZE
    {
        /// <summary>
        /// A0 KW size name
        /// </summary>
        public static string A0
        {
            // Chosen on every read: the PS path gets the "ns0000:" prefix and all others get
            // "psk:", so the value can change if IsPS changes and must not be cached.
            get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOA0" : "psk:ISOA0"; }
        }

        /// <summary>
        /// A1 KW size name
        /// </summary>
        public static string A1
        {
            // Same per-read prefix rule as A0: "ns0000:ISOA1" when IsPS is true, otherwise
            // "psk:ISOA1".
            get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOA1" : "psk:ISOA1"; }
        }

        /// <summary>
        /// UK Quarto KW size name
        /// </summary>
        public const string UKQUARTO = "ns0000:P8X10";

        /// <summary>
        /// SP Folio KW size name
        /// </summary>
        public const string SP_FOLIO = "ns0000:SPFOLIO";

        /// <summary>
        /// KAI 16 KW size name
        /// </summary>
        public const string KAI16 = "ns0000:KAI16";

        /// <summary>
        /// KAI 32 KW size name
        /// </summary>
        public const string KAI32 = "ns0000:KAI32";

        /// <summary>
        /// KW size name
        /// </summary>
        public const string NAME = "psk:PageMediaSize";

        /// <summary>
        /// A2 KW size
        /// </summary>
        public const string A2 = "psk:ISOA2";

        /// <summary>
        /// A3 KW size
        /// </summary>
        public const string A3 = "psk:ISOA3";

        /// <summary>
        /// A4 KW size
        /// </summary>
        public const string A4 = "psk:ISOA4";

        /// <summary>
        /// A5 KW size
        /// </summary>
        public const string A5 = "psk:ISOA5";

        /// <summary>
        /// A6 KW size
        /// </summary>
        public const string A6 = "psk:ISOA6";

        /// <summary>
        /// JISB4 KW size
        /// </summary>
        public const string JISB4 = "psk:JISB4";

        /// <summary>
        /// JISB5 KW size
        /// </summary>
        public const string JISB5 = "psk:JISB5";

        /// <summary>
        /// JISB6 KW size
        /// </summary>
        public const string JISB6 = "psk:JISB6";

        /// <summary>
        /// P1218 KW size name
        /// </summary>
        public const string P12x18 = "ns0000:P12X18";

        /// <summary>
        /// Tabloid KW size name
        /// </summary>
        public const string TABLOID = "psk:NorthAmericaTabloid";

        /// <summary>
        /// Letter KW size name
        /// </summary>
        public const string LETTER = "psk:NorthAmericaLetter";

        /// <summary>
        /// Legal KW size name
        /// </summary>
        public const string LEGAL = "psk:NorthAmericaLegal";

        /// <summary>
        /// MEXICOLEGAL KW size name
        /// </summary>
        public const string MEXICOLEGAL = "ns0000:MEXICOLEGAL";

        /// <summary>
        /// INDIALEGAL KW size name
        /// </summary>
        public const string INDIALEGAL = "ns0000:INDIALEGAL";

        /// <summary>
        /// Statement KW size name
        /// </summary>
        public const string STATEMENT = "psk:NorthAmericaStatement";

        /// <summary>
        /// Executive KW size name
        /// </summary>
        public const string EXECUTIVE = "psk:NorthAmericaExecutive";

        /// <summary>
        /// ROC 8K KW size name
        /// </summary>
        public const string ROC8K = "ns0000:ROC8K";

        /// <summary>
        /// ROC 16K KW size name
        /// </summary>
        public const string ROCK16K = "ns0000:ROC16K";

        /// <summary>
        /// ROC 16K_184x260 KW size name
        /// </summary>
        public const string ROC16K_184x260 = "ns0000:ROC16K_184x260";

        /// <summary>
        /// ROC 16K_195x270 KW size name
        /// </summary>
        public const string ROC16K_195x270 = "ns0000:ROC16K_195x270";

        /// <summary>
        /// ROC 16K_197x273 KW size name
        /// </summary>
        public const string ROC16K_197x273 = "ns0000:ROC16K_197x273";

        /// <summary>
        /// Envelope B5 KW size name
        /// </summary>
        public const string ENVELOPE_B5 = "psk:ISOB5Envelope";

        /// <summary>
        /// Envelope DL KW size name
        /// </summary>
        public const string ENVELOPE_DL = "psk:ISODLEnvelope";

        /// <summary>
        /// Envelope 9 KW size name
        /// </summary>
        public const string ENVELOPE_9 = "psk:NorthAmericaNumber9Envelope";

        /// <summary>
        /// Envelope Monarch KW size name
        /// </summary>
        public const string ENVELOPE_MONARCH = "psk:NorthAmericaMonarchEnvelope";

        /// <summary>
        /// Envelope C4 KW size name
        /// </summary>
        public const string ENVELOPE_C4 = "psk:ISOC4Envelope";

        /// <summary>
        /// Envelope C5 KW size name
        /// </summary>
        public const string ENVELOPE_C5 = "psk:ISOC5Envelope";

        /// <summary>
        /// Envelope C6 KW size name
        /// </summary>
        public const string ENVELOPE_C6 = "psk:ISOC6Envelope";

        /// <summary>
        /// Envelope Kaku1 KW size name
        /// </summary>
        public const string ENVELOPE_KAKU1 = "ns0000:JapanKaku1Envelope";

        /// <summary>
        /// P8x13 KW size name
        /// </summary>
        public const string P8x13 = "ns0000:P8X13";

        /// <summary>
        /// P8QUATx13 size name
        /// </summary>
        public const string P8QUATx13 = "ns0000:P8QUATX13";

        /// <summary>
        /// P8HALFx13 size name
        /// </summary>
        public const string P8HALFx13 = "ns0000:P8HALFX13";

        /// <summary>
        /// P8HALFx13HALF size name
        /// </summary>
        public const string P8HALFx13HALF = "ns0000:P8HALFX13HALF";

        /// <summary>
        /// P8EIGHTHx13QUAT size name
        /// </summary>
        public const string P8EIGHTHx13QUAT = "ns0000:P8EIGHTHX13QUAT";

        /// <summary>
        /// Folio KW size name
        /// </summary>
        public const string FOLIO = "psk:OtherMetricFolio";

        /// <summary>
        /// 3x5 KW size name
        /// </summary>
        public const string P3X5 = "ns0000:P3X5";

        /// <summary>
        /// P270MM KW size name
        /// </summary>
        public const string P270MM = "ns0000:P270MM";

        /// <summary>
        /// P220MMx330MM size name
        /// </summary>
        public const string P220MMx330MM = "ns0000:P220MMX330MM";

        /// <summary>
        /// Wide A3 KW size name
        /// </summary>
        public const string WIDE_A3 = "ns0000:WIDEA3";

        /// <summary>
        /// Wide A4 KW size name
        /// </summary>
        public const string WIDE_A4 = "ns0000:WIDEA4";

        /// <summary>
        /// Wide A5 KW size name
        /// </summary>
        public const string WIDE_A5 = "ns0000:WIDEA5";

        /// <summary>
        /// Wide B4 KW size name
        /// </summary>
        public const string WIDE_B4 = "ns0000:WIDEB4";

        /// <summary>
        /// Wide B5 KW size name
        /// </summary>
        public const string WIDE_B5 = "ns0000:WIDEB5";

        /// <summary>
        /// Wide 11x17 KW size name
        /// </summary>
        public const string WIDE_11x17 = "ns0000:WIDEP11X17";

        /// <summary>
        /// Wide 8HALFx11 KW size name
        /// </summary>
        public const string WIDE_8HALFx11 = "ns0000:WIDEP8HALFX11";

        /// <summary>
        /// Wide 5HALFx8HALF KW size name
        /// </summary>
        public const string WIDE_5HALFx8HALF = "ns0000:WIDEP5HALFX8HALF";

        /// <summary>
        /// A4 Tab KW size name
        /// </summary>
        public const string A4TAB = "ns0000:FBA4TAB";

        /// <summary>
        /// Letter Tab KW size name
        /// </summary>
        public const string LETTERTAB = "ns0000:FBLETTERTAB";

        /// <summary>
        /// Envelope Chou3 KW size name
        /// </summary>
        public const string ENVELOPE_CHOU3 = "psk:JapanChou3Envelope";

        /// <summary>
        /// Envelope Chou4 KW size name
        /// </summary>
        public const string ENVELOPE_CHOU4 = "psk:JapanChou4Envelope";

        /// <summary>
        /// Envelope Kaku2 KW size name
        /// </summary>
        public const string ENVELOPE_KAKU2 = "psk:JapanKaku2Envelope";

        /// <summary>
        /// Envelope Kaku3 KW size name
        /// </summary>
        public const string ENVELOPE_KAKU3 = "psk:JapanKaku3Envelope";

        /// <summary>
        /// Envelope You3 KW size name
        /// </summary>
        public static string ENVELOPE_YOU3
        {
            // Unlike ENVELOPE_YOU4, which is a fixed "psk:" constant, You3 switches to the
            // "ns0000:" prefix when IsPS is true.
            get { return PrintHelper.GetInstance().IsPS ? "ns0000:JapanYou3Envelope" : "psk:JapanYou3Envelope"; }
        }

        /// <summary>
        /// Envelope You4 KW size name
        /// </summary>
        public const string ENVELOPE_YOU4 = "psk:JapanYou4Envelope";

        /// <summary>
        /// Japanese Hagaki postcard KW size name
        /// </summary>
        public const string JAPANESE_POSTCARD = "ns0000:JAPANESE_POSTCARD";

        /// <summary>
        /// Japanese Hagaki
        /// </summary>
        public static string HAGAKI
        {
            // Kept apart from JAPANESE_POSTCARD, which is always "ns0000:JAPANESE_POSTCARD"; this
            // one varies only in its prefix with IsPS.
            get { return PrintHelper.GetInstance().IsPS ? "ns0000:JapanHagakiPostcard" : "psk:JapanHagakiPostcard"; }
        }

        /// <summary>
        /// 4x6 Postcard KW size name
        /// </summary>
        public static string POSTCARD4x6
        {
            // "ns0000:NorthAmerica4x6" when IsPS is true, else "psk:NorthAmerica4x6"; worked out
            // again on each read.
            get { return PrintHelper.GetInstance().IsPS ? "ns0000:NorthAmerica4x6" : "psk:NorthAmerica4x6"; }
        }

        /// <summary>
        /// Envelope 10 KW size name
        /// </summary>
        public static string ENVELOPE_10
        {
            get
            {
                // A property rather than a const because the prefix depends on IsPS, so this value
                // cannot be used where a compile-time constant is needed, such as in a switch case
                // label.
                return PrintHelper.GetInstance().IsPS
                           ? "ns0000:NorthAmericaNumber10Envelope"
                           : "psk:NorthAmericaNumber10Envelope";
            }
        }

        /// <summary>
        /// B5 ISO KW size name
        /// </summary>
        public const string B5ISO = "ns0000:B5_ISO";

        /// <summary>
        /// GOVT letter KW size name
        /// </summary>
        public const string GOVTLETTER = "ns0000:P8X10HALF";

        /// <summary>
        /// SRA3
        /// </summary>
        public static string SRA3
        {
            // SRA3 follows the same rule: the "ns0000:" prefix when IsPS is true and "psk:"
            // otherwise.
            get { return PrintHelper.GetInstance().IsPS ? "ns0000:ISOSRA3" : "psk:ISOSRA3"; }
        }

        /// <summary>
        /// JISB1
        /// </summary>
        public static string JISB1
        {
            // The JIS B1 to B3 names switch prefix with IsPS, whereas JISB4 to JISB6 are fixed
            // "psk:" constants, so code that compares against them must use the matching form.
            get { return PrintHelper.GetInstance().IsPS ? "ns0000:JISB1" : "psk:JISB1"; }
        }

        /// <summary>
        /// JISB2
        /// </summary>
        public static string JISB2
        {
            // "ns0000:JISB2" when IsPS is true, else "psk:JISB2".
            get { return PrintHelper.GetInstance().IsPS ? "ns0000:JISB2" : "psk:JISB2"; }
        }

        /// <summary>
        /// JISB3
        /// </summary>
        public static string JISB3
        {
            // "ns0000:JISB3" when IsPS is true, else "psk:JISB3".
            get { return PrintHelper.GetInstance().IsPS ? "ns0000:JISB3" : "psk:JISB3"; }
        }

        /// <summary>
        /// Double Hagaki
        /// </summary>
        public static string DOUBLE_POSTCARD
        {
            get
            {
                // The keyword already names the rotated double postcard, so the name only changes
                // its prefix with IsPS and carries no separate orientation setting.
                return PrintHelper.GetInstance().IsPS
                           ? "ns0000:JapanDoubleHagakiPostcardRotated"
                           : "psk:JapanDoubleHagakiPostcardRotated";
            }
        }
    }
}
