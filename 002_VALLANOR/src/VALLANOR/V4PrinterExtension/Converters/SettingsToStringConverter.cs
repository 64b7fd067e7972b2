/*
 * Produces one piece of the paper summary from the settings collection in values[0], choosing the
 * piece by the converter parameter. ROW1L gives the input paper description, and ROW1R the output
 * paper description only when it differs from the input. ROW1M returns a Visibility decided by the
 * same comparison. ROW2 gives the copies count plus any job hold, and ROW3 the tray and media
 * names, each cut to 15 text elements. Any other parameter returns an empty string, and any
 * exception returns unset.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;
using System.Globalization;


namespace VALLANOR.V4PrinterExtension.Converters
{
    public class SettingsToStringConverter : IMultiValueConverter
    {
        private const string PARAM_ROW1L = "ROW1L";
        private const string PARAM_ROW1M = "ROW1M";
        private const string PARAM_ROW1R = "ROW1R";
        private const string PARAM_ROW2 = "ROW2";
        private const string PARAM_ROW3 = "ROW3";
        /// <summary>
        /// ROW3 cuts tray and media separately to this many text elements, then appends an
        /// ellipsis.
        /// </summary>
        private const int ROW3_MAXLENGTH = 15;
        /// <summary>
        /// Replacing this prefix with NS lets a standard size and its ns0000 counterpart compare
        /// equal. For example, psk:ISOA4 and ns0000:ISOA4 both become ns0000:ISOA4.
        /// </summary>
        private const string PSK = "psk:";
        private const string NS = "ns0000:";

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return DependencyProperty.UnsetValue;
            }

            string result = "";
            PrintSettingsCollection driverProperties = values[0] as PrintSettingsCollection;             

            if (driverProperties == null)
            {
                return DependencyProperty.UnsetValue;
            }
            try
            {
                PrinterSettingDictionary printerSettings = driverProperties.SettingsList;

                // These four reads happen for every parameter, so a missing key or a wrong feature
                // type fails every row as unset. A null psize or inpsize throws later, at its
                // first Equals.
                string psize = printerSettings["ns0000:PageOutPSize"].GetCurrentValue() as string;
                string inpsize = printerSettings["psk:PageMediaSize"].GetCurrentValue() as string;
                Option outputOption = ((VALLANOR.V4DriverCommonLib.Model.Schema.Feature)printerSettings["ns0000:PageOutPSize"]).CurrentlySelectedOption;
                Option inputOption = ((VALLANOR.V4DriverCommonLib.Model.Schema.Feature)printerSettings["psk:PageMediaSize"]).CurrentlySelectedOption;

                // For a non-string parameter, as string gives null, which matches no row, so an
                // empty string is returned.
                if (parameter as string == SettingsToStringConverter.PARAM_ROW1L)
                {
                    string orgSize = string.Empty;
                    orgSize += PaperSizeUtil.GetPaperDetailedString(inputOption, false);
                    result += orgSize;
                }
                else if (parameter as string == SettingsToStringConverter.PARAM_ROW1R)
                {
                    string paperSize = string.Empty;

                    //special case for using current setting of the printer
                    if (psize.Equals("ns0000:UsePaperSize", StringComparison.OrdinalIgnoreCase))
                    {
                        // UsePaperSize shows no output size at all.
                        return result;
                    }
                    else if (psize.Equals("ns0000:UserPaper", StringComparison.OrdinalIgnoreCase) ||
                        inpsize.Equals(KW.CUSTOM_SIZE_IN.NAME, StringComparison.OrdinalIgnoreCase))
                    {
                        string displayOutPaperSize = PaperSizeUtil.GetPaperDetailedString(outputOption, false);
                        string displayInPaperSize = PaperSizeUtil.GetPaperDetailedString(inputOption, false);
                        
                        // When both sides are custom, the output size appears only if
                        // IsCustomPaperSizesMatch reports that they differ. A single custom side
                        // always shows it.
                        if(psize == "ns0000:UserPaper" && inpsize == KW.CUSTOM_SIZE_IN.NAME)
                        {
                            paperSize += PaperSizeUtil.IsCustomPaperSizesMatch() ? "" : displayOutPaperSize;
                        }
                        else
                        {
                            paperSize += displayOutPaperSize;
                        }
                    }
                    else
                    {
                        string psizeSimple = psize.Replace(PSK, NS);
                        string inpsizeSimple = inpsize.Replace(PSK, NS);
                        // For example, output psk:ISOA4 against input ns0000:ISOA4 adds nothing,
                        // while differing sizes add the output description.
                        if (!psizeSimple.Equals(inpsizeSimple, StringComparison.OrdinalIgnoreCase))
                        {
                            paperSize += PaperSizeUtil.GetPaperDetailedString(outputOption, false);
                        }
                    }
                    result += paperSize;
                }
                else if (parameter as string == SettingsToStringConverter.PARAM_ROW1M)
                {
                    // Takes the same three cases as ROW1R, returning Visible exactly where ROW1R
                    // appends an output description and Collapsed otherwise.
                    if (psize.Equals("ns0000:UsePaperSize", StringComparison.OrdinalIgnoreCase))
                    {
                        return Visibility.Collapsed;
                    }
                    else if (psize.Equals("ns0000:UserPaper", StringComparison.OrdinalIgnoreCase) ||
                        inpsize.Equals(KW.CUSTOM_SIZE_IN.NAME, StringComparison.OrdinalIgnoreCase))
                    {
                        string displayOutPaperSize = PaperSizeUtil.GetPaperDetailedString(outputOption, false);
                        string displayInPaperSize = PaperSizeUtil.GetPaperDetailedString(inputOption, false);

                        if (psize == "ns0000:UserPaper" && inpsize == KW.CUSTOM_SIZE_IN.NAME)
                        {
                            return PaperSizeUtil.IsCustomPaperSizesMatch() ? Visibility.Collapsed : Visibility.Visible;
                        }
                        else
                        {
                            return Visibility.Visible;

                        }
                    }
                    else
                    {
                        string psizeSimple = psize.Replace(PSK, NS);
                        string inpsizeSimple = inpsize.Replace(PSK, NS);
                        if (!psizeSimple.Equals(inpsizeSimple, StringComparison.OrdinalIgnoreCase))
                        {
                            return Visibility.Visible;
                        }
                        else
                        {
                            return Visibility.Collapsed;
                        }
                    }
                }
                else if (parameter as string == SettingsToStringConverter.PARAM_ROW2)
                {
                    // Value?.ToString gives an empty string for a null value, leaving only the
                    // label. For example, 3 copies gives "3 " followed by the localized copies
                    // label.
                    result += ((CustomValueSetting)printerSettings["psk:JobCopiesAllDocuments"]).Value?.ToString();
                    result += " " + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PAPER_VIEW_COPIES");

                    // Any hold value other than Off appends its display name after a comma.
                    if ((printerSettings["ns0000:JobHold"].GetCurrentValue() as string) != "ns0000:Off")
                    {
                        result += ", ";
                        result += ((VALLANOR.V4DriverCommonLib.Model.Schema.Feature)printerSettings["ns0000:JobHold"]).CurrentlySelectedOption.DisplayName;
                    }
                }
                else if (parameter as string == SettingsToStringConverter.PARAM_ROW3)
                {
                    // Row 3 stays empty when the tray is AutoSelect and the media is plain. If
                    // either one differs, both names are shown.
                    if ((printerSettings["psk:PageInputBin"].GetCurrentValue() as string) != "psk:AutoSelect" ||
                        (printerSettings["psk:PageMediaType"].GetCurrentValue() as string) != KW.MEDIA_TYPE.PLAIN)
                    {
                        string displaytray = ((VALLANOR.V4DriverCommonLib.Model.Schema.Feature)printerSettings["psk:PageInputBin"]).CurrentlySelectedOption.DisplayName;
                        string displaymedia = ((VALLANOR.V4DriverCommonLib.Model.Schema.Feature)printerSettings["psk:PageMediaType"]).CurrentlySelectedOption.DisplayName;

                        if ((printerSettings["psk:PageInputBin"].GetCurrentValue() as string) == "psk:AutoSelect")
                        {
                            // The localized tray label is appended directly to the automatic
                            // tray's display name, with no separator.
                            displaytray += ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PAPER_VIEW_TRAY");
                        }

                        result += OptionalDisplay(displaytray, SettingsToStringConverter.ROW3_MAXLENGTH);
                        result += ", ";
                        result += OptionalDisplay(displaymedia, SettingsToStringConverter.ROW3_MAXLENGTH);
                    }
                }

                return result;
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// Counts text elements with StringInfo, so surrogate pairs and combining sequences are
        /// never split. For example, a 20-element name becomes its first 15 elements plus "...", 18
        /// elements in all. A null source throws, and Convert turns that into unset.
        /// </summary>
        private string OptionalDisplay(string src, int MaxLength)
        {
            StringBuilder sb = new StringBuilder();
            StringInfo si = new StringInfo(src);

            if (si.LengthInTextElements > MaxLength)
            {
                sb.Append(si.SubstringByTextElements(0, MaxLength));
                sb.Append("...");
            }
            else
            {
                sb.Append(src);
            }

            return sb.ToString();
        }
        

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
