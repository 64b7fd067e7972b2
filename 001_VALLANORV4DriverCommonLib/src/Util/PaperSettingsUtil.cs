/*
 * Turns paper direction, type and size values, given as schema names or numeric device codes, into
 * localized display strings through the ILocalizedStringLookup service. Each key is a category
 * prefix joined to the value's name part. The numeric overloads first turn codes into names
 * through PaperSettingsManager. The type and size string overloads fall back to the
 * JobPaperSettingsName_UNKNOWN string when the lookup gives nothing.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using System;
using System.Linq;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public static class PaperSettingsUtil
    {
        /// <summary>
        /// Null or empty gives the UNKNOWN string. Otherwise the key is the value appended to
        /// JobPaperSettingsName_, so LEF becomes JobPaperSettingsName_LEF, and the result is
        /// returned unchecked.
        /// </summary>
        public static string getInputDirectionDisplayName(string selectedInputDirection)
        {
            if (string.IsNullOrEmpty(selectedInputDirection))
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_UNKNOWN");
            }
            else
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_" + selectedInputDirection);
            }
        }

        public static string getInputPaperTypeDisplayName(string selectedPaperType)
        {
            string name = "";
            if (selectedPaperType != null)
            {
                // Custom types use the name the user set in print settings when there is one. For
                // example, ns0000:CustomType05_2nd loses _2nd, the remaining digits give 5, and
                // the name is read from QPB_CustomPaperTypeName5. If that is empty or throws, the
                // localized type string is used instead.
                if (selectedPaperType.Contains("ns0000:CustomType"))
                {
                    bool hasPreprinted = false;

                    if (selectedPaperType.Contains("_Preprinted") || selectedPaperType.Contains("_2nd"))
                    {
                        selectedPaperType = selectedPaperType.Replace("_2nd", string.Empty);
                        selectedPaperType = selectedPaperType.Replace("_Preprinted", string.Empty);
                        hasPreprinted = true;
                    }

                    Int16 index = Convert.ToInt16(System.Text.RegularExpressions.Regex.Replace(PrintHelper.RemovePrefix(selectedPaperType), "[^\\d]", ""));
                    string customTypeName = "";

                    try
                    {
                        customTypeName = PrintSettingsManager.GetInstance().CurrentPrintSettings["QPB_CustomPaperTypeName" + index.ToString()].GetCurrentValue().ToString();
                    }
                    catch { }

                    if (!string.IsNullOrEmpty(customTypeName))
                    {
                        name = customTypeName;
                    }
                    else
                    {
                        name = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageMediaType") + "_" + PrintHelper.RemovePrefix(selectedPaperType));
                    }

                    // _Preprinted and _2nd both lead to the same appended side-2 label.
                    if (hasPreprinted)
                    {
                        name = name + " (" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("PageMediaType_Side2") + ")";
                    }
                }
                else
                {
                    name = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageMediaType") + "_" + PrintHelper.RemovePrefix(selectedPaperType));
                }
            }

            if (string.IsNullOrEmpty(name))
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_UNKNOWN");
            }

            return name;
        }

        /// <summary>
        /// Type and color both 0 gives the UNKNOWN string. Otherwise the codes map through
        /// GetPageMediaTypeFromMIB, so (225, 0, false) becomes ns0000:Thick1 and the key
        /// PageMediaType_Thick1. No custom type names are read here.
        /// </summary>
        public static string getInputPaperTypeDisplayName(int InputPaperType, int InputPaperColor, bool InputPaperSide)
        {
            if (InputPaperType == 0 && InputPaperColor == 0)
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_UNKNOWN");
            }

            return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("psk:PageMediaType".Split(':')[1] + "_" + PaperSettingsManager.GetInstance().GetPageMediaTypeFromMIB(InputPaperType, InputPaperColor, InputPaperSide).Split(':')[1]);
        }

        public static string getInputSizeDisplayName(string selectedPaperSize)
        {
            string name = "";
            if (selectedPaperSize != null)
            {
                name = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageMediaSize") + "_" + PrintHelper.RemovePrefix(selectedPaperSize));
            }

            if (string.IsNullOrEmpty(name))
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_UNKNOWN");
            }

            return name;
        }

        /// <summary>
        /// 0 gives the UNKNOWN string and 1 the OTHER string. Other codes map through
        /// GetInputSizeFromMIB, so 1551 gives PageMediaSize_NorthAmericaLetter and an unknown code
        /// gives PageMediaSize_ISOA4. Codes outside the Int16 range make Convert.ToInt16 throw
        /// OverflowException.
        /// </summary>
        public static string getInputSizeDisplayName(int InputSize)
        {
            if (InputSize == 0)
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_UNKNOWN");
            }
            else if (InputSize == 1)
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_OTHER");
            }

            return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("psk:PageMediaSize".Split(':')[1] + "_" + PaperSettingsManager.GetInstance().GetInputSizeFromMIB(Convert.ToInt16(InputSize)).Split(':')[1]);
        }
    }
}
