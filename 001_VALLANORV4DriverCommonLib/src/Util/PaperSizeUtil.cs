/*
 * Builds the display text shown for a paper-size option in the print settings UI. For options
 * listed in a static table, it returns the option's display name followed by a localized
 * dimensions string, chosen per printer series. For RTL layouts it reorders the two dimensions and
 * forces the parentheses' direction. For custom sizes, it reads width, length and unit settings
 * from the current print settings and lets a decimal model format each value. It also rounds
 * decimals up at a chosen number of places, and checks whether the custom input size equals the
 * printer output size. All state is read from PrintSettingsManager and PrintHelper singletons at
 * call time, except for the table, which is fixed when the class is first used.
 */
namespace VALLANOR.V4DriverCommonLib.Util
{
    #region References

    using System;
    using System.Collections.Generic;
    using System.Text;
    using VALLANOR.PrinterExtensionLibrary;
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
    #endregion

    /// <summary>
    /// Stateless apart from the lookup table below, so every method reads the live print settings
    /// on each call and the helper needs no setup call first.
    /// </summary>
    public static class PaperSizeUtil
    {
        #region Member Variables

        /// <summary>
        /// Outer key is an option name with its prefix removed by PrintHelper.RemovePrefix, which
        /// is the same transform GetPaperDetailedString applies before looking up. Inner key is a
        /// printer series name, or "Baseline" as the fallback every entry carries. Each value is
        /// fetched from the localized string lookup once, during static initialization, so
        /// ILocalizedStringLookup must be resolvable from ServiceLocator.Default before this class
        /// is first touched, and later lookups return whatever text was fetched then. If two outer
        /// keys come out equal after RemovePrefix, the Dictionary initializer throws and the type
        /// fails to initialize. The per-series entries currently hold the same resource key as
        /// their Baseline.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> PAGE_DIMENSIONS =
                new Dictionary<string, Dictionary<string, string>>()
        {
            {
                PrintHelper.RemovePrefix(KW.ORIGINAL_SIZE.A0),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_841x1189mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix(KW.ORIGINAL_SIZE.A1),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_594x841mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:ISOA2"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_420x594mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:ISOA3"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_297x420mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:ISOA4"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_210x297mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:ISOA5"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_148x210mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:ISOA6"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_105x148mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix(KW.ORIGINAL_SIZE.JISB1),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_728x1030mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix(KW.ORIGINAL_SIZE.JISB2),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_515x728mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix(KW.ORIGINAL_SIZE.JISB3),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_364x515mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:JISB4"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_257x364mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:JISB5"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_182x257mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:B5_ISO"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_176x250mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:JISB6"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_128x182mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:P12X18"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_3048x4572mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:NorthAmericaTabloid"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2794x4318mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:NorthAmericaLegal"),
                new Dictionary<string, string>
                {
                    {
                        "C754Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2159x3556mm")
                    },
                    {
                        "367Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2159x3556mm")
                    },
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2159x3556mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:MEXICOLEGAL"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_216x340mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:INDIALEGAL"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_215x345mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:NorthAmericaLetter"),
                new Dictionary<string, string>
                {
                    {
                        "C754Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2159x2794mm")
                    },
                    { 
                        "367Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2159x2794mm") 
                    },
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2159x2794mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:NorthAmericaExecutive"),
                new Dictionary<string, string>
                {
                    { 
                        "C754Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_1842x2667mm") 
                    },
                    {
                        "367Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_1842x2667mm")
                    },
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_1842x2667mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:NorthAmericaStatement"),
                new Dictionary<string, string>
                {
                    {
                        "C754Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_1397x2159mm")
                    },
                    {
                        "367Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_1397x2159mm")
                    },
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_1397x2159mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:ROC8K"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_270x390mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:ROC16K"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_195x270mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:ROC16K_184x260"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_184x260mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:ROC16K_195x270"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_195x270mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:ROC16K_197x273"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_197x273mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix(KW.ORIGINAL_SIZE.HAGAKI),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_100x148mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix(KW.ORIGINAL_SIZE.DOUBLE_POSTCARD),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_148x200mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix(KW.ORIGINAL_SIZE.POSTCARD4x6),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_1016x1524mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:NorthAmericaNumber9Envelope"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_984x2254mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix(KW.ORIGINAL_SIZE.ENVELOPE_10),
                new Dictionary<string, string>
                {
                    { "C754Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_1048x2413mm") },
                    {
                        "367Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_1048x2413mm")
                    },
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_1048x2413mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:ISODLEnvelope"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_110x220mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:ISOB5Envelope"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_176x250mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:NorthAmericaMonarchEnvelope"),
                new Dictionary<string, string>
                {
                    { 
                        "C754Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_984x1905mm")
                    },
                    {
                        "367Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_984x1905mm")
                    },
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_984x1905mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:ISOC4Envelope"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_229x324mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:ISOC5Envelope"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_162x229mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:ISOC6Envelope"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_114x162mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix(KW.ORIGINAL_SIZE.ENVELOPE_YOU3),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_98x148mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:JapanYou4Envelope"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_105x235mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:JapanChou3Envelope"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_120x235mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:JapanChou4Envelope"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_90x205mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:JapanKaku1Envelope"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_270x382mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:JapanKaku2Envelope"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_240x332mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:JapanKaku3Envelope"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_216x277mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:P8X13"),
                new Dictionary<string, string>
                {
                    {
                        "C754Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2032x3302mm")
                    },
                    {
                        "367Series", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2032x3302mm")
                    },
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2032x3302mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:P8QUATX13"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2096x3302mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:P8HALFX13"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2159x3302mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:P8HALFX13HALF"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2159x3429mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:P8EIGHTHX13QUAT"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2064x3366mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:P8X10"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2032x254mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:P8X10HALF"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2032x2667mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("psk:OtherMetricFolio"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2159x3302mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:SPFOLIO"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2159x3223mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:P3X5"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_76x127mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:P270MM"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_210x270mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:P220MMX330MM"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_220x330mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:KAI16"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_185x260mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:KAI32"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_130x185mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:WIDEA3"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_3021x4251mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:WIDEA4"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2151x3021mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:WIDEA5"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_1531x2151mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:WIDEB4"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2621x3691mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:WIDEB5"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_1871x2621mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:WIDEP11X17"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2845x4369mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:WIDEP8HALFX11"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_221x2845mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:WIDEP5HALFX8HALF"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_1448x221mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:FBA4TAB"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2255x297mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:FBLETTERTAB"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_2314x2794mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix(KW.ORIGINAL_SIZE.SRA3),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_320x450mm")
                    }
                }
            },
            {
                PrintHelper.RemovePrefix("ns0000:JAPANESE_POSTCARD"),
                new Dictionary<string, string>
                {
                    {
                        "Baseline", ServiceLocator.Default.GetService<ILocalizedStringLookup>().
                        GetString("PaperSize_100x148mm")
                    }
                }
            },
        };

        #endregion Member Variables

        #region Public Methods

        /// <summary>
        /// Formats a named paper size as "width,height,ns0000:MM" using the dimensions PrintHelper
        /// reports for that name; for example, a width of 100 and a height of 200 give
        /// "100,200,ns0000:MM". Its only shown caller stores the result into a CustomValueSetting.
        /// </summary>
        private static string GetCustomPaperDetails(string customPaperSizeName)
        {
            // The zero initializers are always overwritten, since GetPaperSize takes both as out
            // parameters.
            int width = 0;
            int height = 0;
            PrintHelper.GetInstance().GetPaperSize(customPaperSizeName, out width, out height);

            // No separators or unit are localized here; the comma-separated layout and the fixed
            // unit keyword are the entire format.
            StringBuilder custom = new StringBuilder();
            custom.Append(width);
            custom.Append(",");
            custom.Append(height);
            custom.Append(",");
            custom.Append("ns0000:MM");

            return custom.ToString();
        }

        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Converts a raw dimension string into a display number. The value is parsed as decimal
        /// with the current culture, so a malformed or empty string throws FormatException. When
        /// IsInch is set, the value is divided by 25.4 and truncated to a whole number before the
        /// shared division by 1000, which leaves at most three decimals. Worked example with IsInch
        /// true: "12345" becomes 12345 / 25.4 = 486.02…, is truncated to 486, and 486 / 1000 gives
        /// "0.486". With IsInch false, "12345" simply becomes "12.345".
        /// </summary>
        private static string PrepareValueForDisplay(string WidthOrLength, bool IsInch)
        {
            decimal dimensionValue = decimal.Parse(WidthOrLength);
            if (IsInch) 
            {
                // Truncation happens before the division by 1000, so the lost fraction lies below
                // the third decimal of the final value rather than below the unit.
                dimensionValue = Math.Truncate(dimensionValue / 25.4m);
            }
            dimensionValue /= 1000;

            // decimal.ToString uses the current culture, so the decimal separator in the result
            // follows the UI culture.
            return dimensionValue.ToString();
        }

        /// <summary>
        /// This prepare value of given number which will be to display on UI.
        /// </summary>
        /// <param name="decimalSetting"></param>
        /// <param name="unitTypeSetting"></param>
        /// <returns></returns>
        private static string PrepareValueForDisplay(CustomPaperSizeSetting decimalSetting, Feature unitTypeSetting)
        {
            // All unit conversion and rounding for custom sizes is delegated to
            // CustomPaperSizeDecimalModel, which combines the numeric setting with the unit
            // feature; this method only returns that model's DisplayValue.
            CustomPaperSizeDecimalModel dimensionValue = new CustomPaperSizeDecimalModel(decimalSetting, unitTypeSetting);
            return dimensionValue.DisplayValue; // send calculated value to display
        }

        /// <summary>
        /// Expects a name already stripped by RemovePrefix, because the table keys are stored
        /// stripped. Matching uses the default, case-sensitive string comparer, and a null option
        /// makes ContainsKey throw ArgumentNullException.
        /// </summary>
        private static bool isPageDimensionsDefinedForOption(String option)
        {
            return PAGE_DIMENSIONS.ContainsKey(option);
        }

        /// <summary>
        /// Rebuilds a table dimensions string for right-to-left layouts. It expects the localized
        /// text to look like "&lt;width&gt;x&lt;height&gt; &lt;unit&gt;", with exactly one space
        /// after the height. The result puts height before width and wraps the pair in parentheses
        /// that ForceRTL has processed. Example: the name "Name" and the text "100x200 mm" give
        /// "Name " + "(" + "200x100 mm" + ")". The unit sits inside the parentheses, separated from
        /// the numbers by a space.
        /// </summary>
        private static string convertPaperSizeToRTL(string dimensionValue, Option option)
        {
            // If the localized text contains no 'x', widthHeight has one element and the next
            // index throws IndexOutOfRangeException.
            string[] widthHeight = dimensionValue.Split('x');
            string originalWidth = widthHeight[0];
            string originalHeight = widthHeight[1];
            // The height half still carries the unit, so it is split again on the space; a text
            // with no space after the height makes pageDimenAndUnit[1] throw.
            string[] pageDimenAndUnit = widthHeight[1].Split(' ');
            string pageDimensionValue = pageDimenAndUnit[0];
            string pageDimensionUnits = pageDimenAndUnit[1];
            // Construct paper size value in the format "<Height>x<Width>"
            string paperSizeValue = pageDimensionValue + "x" + originalWidth;

            // Both parentheses go through ForceRTL separately, so their direction is set on their
            // own and not inferred from the digits next to them.
            string startParanth = PrintHelper.GetInstance().ForceRTL("(");
            string endParanth = PrintHelper.GetInstance().ForceRTL(")");
            return option.DisplayName + " " + startParanth + paperSizeValue + " " + pageDimensionUnits
                    + endParanth;
        }

        /// <summary>
        /// Computes (eg. 0.9283 to 0.93 if decimalPlaces is 2)
        /// </summary>
        /// <param name="number"></param>
        /// <param name="decimalPlaces"></param>
        /// <returns></returns>
        public static decimal CeilingAfterPoint(decimal number, int decimalPlaces)
        {
            // Scales the number up by 10^decimalPlaces, applies Math.Ceiling, then scales back
            // down, so any fraction beyond the requested place rounds toward positive infinity.
            // Example: 0.9283 with 2 places becomes 92.83, then 93, then 0.93. A negative number
            // rounds toward zero: -0.9283 becomes -92.83, then -92, then -0.92. A negative
            // decimalPlaces rounds up to tens or higher; for example, 123 with -1 becomes 12.3,
            // then 13, then 130. The double produced by Math.Pow is cast to decimal, and that cast
            // throws OverflowException once the power exceeds decimal's range. The multiplication
            // can overflow decimal in the same way for large inputs.
            return Math.Ceiling(number * (decimal)Math.Pow(10d, decimalPlaces)) / (decimal)Math.Pow(10d, decimalPlaces);
        }

        /// <summary>
        /// Return formatted Paper Size
        /// </summary>
        /// <param name="option">input Option</param>
        /// <returns>
        /// return string [Paper Size]
        /// </returns>
        public static string GetPaperDetailedString(Option option, bool isPreviewImage = false)
        {
            // Read once here for the preview substitution; the later branches read SettingsList
            // again through the same singleton path.
            PrinterSettingDictionary settings = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            // optionName keeps the full prefixed name, which the custom branch needs for
            // CustomValueSetting and GetCustomPaperDetails. valueWithRemovedPrefix is used only
            // for the table lookup.
            string optionName, valueWithRemovedPrefix;

            // For preview images, options that stand for "use the paper size" or "nearest paper
            // size" carry no dimensions of their own. They are swapped for the currently selected
            // psk:PageMediaSize option, so the preview caption shows a real size.
            if (isPreviewImage)
            {
                // The cast does not convert anything, because option is already an Option; a null
                // option makes the name check below throw NullReferenceException.
                Option pageSize = option as Option;

                if (pageSize.OptionName == "ns0000:UsePaperSize" || pageSize.OptionName == "ns0000:NearestPaperSize")
                {
                    // Requires psk:PageMediaSize to be a Feature in the settings, since a failed
                    // as cast gives null and reading CurrentlySelectedOption then throws. From
                    // here on, the substituted option supplies both the name and the display name.
                    option = (settings["psk:PageMediaSize"] as Feature).CurrentlySelectedOption;
                }
            }

            optionName = option.OptionName;
            valueWithRemovedPrefix = PrintHelper.RemovePrefix(option.OptionName);

            // Table sizes get fixed localized dimensions. Every other option name, including both
            // custom-size names, falls through to the settings-driven branch below.
            if (isPageDimensionsDefinedForOption(valueWithRemovedPrefix))
            {
                // A table size returns an empty caption when the settings list has no
                // PhysicalOutputOrientation entry, even though a dimensions string exists for it.
                if (!PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList.ContainsKey("PhysicalOutputOrientation"))
                {
                    return string.Empty;
                }

                // The current series picks a model-specific string when the entry has one.
                // Otherwise the entry's Baseline string is used, which every entry in the table
                // defines, so this indexer cannot miss.
                string currSeries = PrintHelper.GetInstance().CurrentSeries;
                Dictionary<string, string> pageDimensions = PAGE_DIMENSIONS[valueWithRemovedPrefix];
                string dimensionValue = (pageDimensions.ContainsKey(currSeries)) ? pageDimensions[currSeries] : pageDimensions["Baseline"];

                // Both sides are cast to int because PrintHelper's FlowDirection is compared
                // against the WPF System.Windows.FlowDirection enum by its numeric value. Any
                // value other than LeftToRight takes the RTL path.
                if ((int)PrintHelper.GetInstance().FlowDirection == (int)System.Windows.FlowDirection.LeftToRight)
                {
                    // LTR output keeps the localized string as stored, for example "Name (100x200
                    // mm)" when the lookup returned "100x200 mm".
                    return string.Format("{0} ({1})", option.DisplayName, dimensionValue);
                }
                else                    // Arabic / Hebrew numberings
                {
                    // RTL output swaps the two numbers and forces the parentheses' direction; see
                    // convertPaperSizeToRTL for the required input format.
                    return convertPaperSizeToRTL(dimensionValue, option);
                }
            }
            else
            {
                // Created from the full prefixed option name. It is written to only in the final
                // else branch below; the two custom-size branches never touch it.
                CustomValueSetting custValue = new CustomValueSetting(optionName);
                string width, length, unit;

                // Chooses which trio of setting keys holds the dimensions. The custom input size
                // uses the KW.CUSTOM_SIZE_IN keys, while ns0000:UserPaper uses the output width
                // and height settings together with the KW.CUSTOM_SIZE_OUT unit.
                if (option.OptionName == KW.CUSTOM_SIZE_IN.NAME)
                {
                    width = KW.CUSTOM_SIZE_IN.WIDTH;
                    length = KW.CUSTOM_SIZE_IN.LENGTH;
                    unit = KW.CUSTOM_SIZE_IN.UNIT;
                }
                else if (option.OptionName == "ns0000:UserPaper")
                {
                    width = "ns0000:PageOutPSizeW";
                    length = "ns0000:PageOutPSizeH";
                    unit = KW.CUSTOM_SIZE_OUT.UNIT;
                }
                else
                {
                    // Any other name missing from the table has its dimensions formatted as
                    // "width,height,ns0000:MM" and stored in custValue. The caption for it is
                    // always empty.
                    custValue.Value = GetCustomPaperDetails(optionName);
                    return string.Empty;
                }
                // Each setting must exist under its key and have the expected type; a wrong type
                // yields null through the as cast and is caught by the check below.
                CustomPaperSizeSetting widthSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList[width] as CustomPaperSizeSetting;
                CustomPaperSizeSetting lengthSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList[length] as CustomPaperSizeSetting;
                Feature unitSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList[unit] as Feature;
                // If any of the three settings is missing or of the wrong type, the caption is
                // empty instead of partial.
                if (widthSetting == null || lengthSetting == null || unitSetting == null)
                {
                    return string.Empty;
                }
                // Only the exact value "ns0000:Inch" counts as inches; every other unit value is
                // labelled " mm".
                bool isInch = unitSetting.GetCurrentValue().ToString() == "ns0000:Inch";

                // Each dimension goes through the decimal-model overload, so the unit conversion
                // happens there and isInch only picks the suffix. Example: width "100", length
                // "200" in mm give "Name (100x200 mm)". In inches the suffix is a bare double
                // quote with no space, as in "Name (8.5x11\")".
                return string.Format("{0} ({1}x{2}{3})", option.DisplayName, PrepareValueForDisplay(widthSetting,unitSetting), PrepareValueForDisplay(lengthSetting, unitSetting), isInch ? "\"" : " mm");
            }
        }

        /// <summary>
        /// Reports whether the printer output width and height settings hold the same current
        /// values as the custom input width and length.
        /// </summary>
        public static bool IsCustomPaperSizesMatch()
        {
			// Every key is looked up on the same dictionary instance, so the four values come from
			// one snapshot of the current print settings.
			PrinterSettingDictionary settings = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            PrinterSetting printerWidth = settings["ns0000:PageOutPSizeW"];
            PrinterSetting printerLength = settings["ns0000:PageOutPSizeH"];
            PrinterSetting customWidth = settings[KW.CUSTOM_SIZE_IN.WIDTH];
            PrinterSetting customLength = settings[KW.CUSTOM_SIZE_IN.LENGTH];
            // If any of the four settings is null, the method reports no match instead of
            // comparing.
            if (customWidth == null || customLength == null || printerWidth == null || printerLength == null)
            {
                return false;
            }
            // Values are compared as strings with ordinal equality, so numerically equal values
            // with different text, such as "100" and "100.0", count as different.
            if (printerWidth.GetCurrentValue().ToString() != customWidth.GetCurrentValue().ToString())
            {
                return false;
            }
            // Width and length must both match; the first mismatch returns false without checking
            // the other dimension.
            if (printerLength.GetCurrentValue().ToString() != customLength.GetCurrentValue().ToString())
            {
                return false;
            }
            // Reached only when all four settings exist and both pairs have identical current
            // text.
            return true;
        }

        #endregion Private Methods
    }
}
