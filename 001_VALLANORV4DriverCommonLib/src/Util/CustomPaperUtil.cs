/*
 * Turns parsed Bidi values into custom paper type entries and applies them to the current print
 * settings. ProcessCustomPapers probes the numbered keys from 1 to
 * CustomPaperQPBUtil.QPBSupportedCustomMediaTypeNo. For each one it decodes a Base64 UTF-8 name
 * and maps the numeric type through the private switch. UpdateCurrentCustomPapers then writes each
 * entry into the matching QPB_CustomPaperTypeName/Type settings.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using System;
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public static class CustomPaperUtil
    {
        /// <summary>
        /// For example, 225 gives "ns0000:Thick1". Any number not listed, including 0, falls back
        /// to "psk:Plain".
        /// </summary>
        private static string ParsePaperTypeOIDToDriverPT(int number)
        {
            string ptValue = "psk:Plain";

            switch(number)
            {
                case 1: ptValue = "psk:Plain"; break;
                case 40: ptValue = "ns0000:Envelope"; break;
                case 65: ptValue = "ns0000:Transparency"; break;
                case 113: ptValue = "ns0000:User1_Plain"; break;
                case 114: ptValue = "ns0000:User2_Plain"; break;
                case 115: ptValue = "ns0000:User3_Thick1"; break;
                case 116: ptValue = "ns0000:User4_Thick1Plus"; break;
                case 117: ptValue = "ns0000:User5_Thick2"; break;
                case 118: ptValue = "ns0000:User6_Thick3"; break;
                case 161: ptValue = "ns0000:Tab"; break;
                case 162: ptValue = "ns0000:Letterhead"; break;
                case 177: ptValue = "ns0000:Special"; break;
                case 184: ptValue = "ns0000:SingleSidedOnly"; break;
                case 209: ptValue = "ns0000:Thin1"; break;
                case 225: ptValue = "ns0000:Thick1"; break;
                case 226: ptValue = "ns0000:Thick2"; break;
                case 227: ptValue = "ns0000:Thick3"; break;
                case 228: ptValue = "ns0000:Thick4"; break;
                case 234: ptValue = "ns0000:Thick1Plus"; break;
                case 3841: ptValue = "ns0000:Color"; break;
                default: ptValue = "psk:Plain"; break;
            }

            return ptValue;
        }

        // returns true if we processed any data, false otherwise
        public static bool ProcessCustomPapers(string ModelKey, List<CustomPaperTypeProperty> CustomPapers, Dictionary<string, string> elements)
        {
            bool atLeastOnceProcessedData = false;

            // add custom paper options in
            for (int number = 1; number <= CustomPaperQPBUtil.QPBSupportedCustomMediaTypeNo; number++)
            {
                // D3 pads the number to three digits; a ModelKey of "Paper" and a number of 7 give
                // "\Printer.Configuration.Paper007".
                string schemaKey = @"\Printer.Configuration." + ModelKey + number.ToString("D3");

                // Only ":Index" is checked. The ":Name" and ":Type" keys must also be present, or
                // the indexer throws KeyNotFoundException.
                if(elements.ContainsKey(schemaKey + ":Index"))
                {
                    int index = Convert.ToInt32(elements[schemaKey + ":Index"]);

                    // Invalid Base64 makes FromBase64String throw FormatException, which reaches
                    // the caller.
                    byte[] from_base64 = Convert.FromBase64String(elements[schemaKey + ":Name"]);
                    string name = System.Text.Encoding.UTF8.GetString(from_base64);

                    int pt;
                    // If parsing fails, pt stays 0, which maps to "psk:Plain".
                    int.TryParse(elements[schemaKey + ":Type"], out pt);
                    string ptPParam = ParsePaperTypeOIDToDriverPT(pt);

                    CustomPaperTypeProperty custom = new CustomPaperTypeProperty(name, ptPParam, index);
                    // Entries are appended to the caller's list and the list is never cleared, so
                    // repeated calls add to it.
                    CustomPapers.Add(custom);

                    if (!atLeastOnceProcessedData)
                    {
                        atLeastOnceProcessedData = true;
                    }
                }
            }

            return atLeastOnceProcessedData;
        }

        public static void UpdateCurrentCustomPapers(List<CustomPaperTypeProperty> CustomPaperProperties)
        {
            PrinterSettingDictionary settingsList = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;

            foreach (CustomPaperTypeProperty curr in CustomPaperProperties)
            {
                // Setting keys append CustomPaperNumber without padding; for example, 3 gives
                // "QPB_CustomPaperTypeName3", unlike the three-digit Bidi keys above.
                PrinterSetting nameSetting = settingsList[@"QPB_CustomPaperTypeName" + curr.CustomPaperNumber];
                PrinterSetting typeSetting = settingsList[@"QPB_CustomPaperTypeType" + curr.CustomPaperNumber];

                // The name is set only when the type setting is a Feature; otherwise the entry is
                // skipped entirely.
                if(typeSetting is Feature)
                {
                    Feature feat = typeSetting as Feature;

                    nameSetting.SetCurrentValue(curr.CustomPaperName);
                    // The option is looked up by the type name mapped in
                    // ParsePaperTypeOIDToDriverPT.
                    feat.SetCurrentlySelectedOption(feat[curr.CustomPaperType], false);
                }
            }
        }
    }
}
