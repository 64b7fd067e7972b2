/*
 * Builds and holds the per-tray paper settings list for the current device series. GetTrayIndexes
 * picks the tray-number-to-name map by the series that PrintHelper reports, and for C754Series it
 * drops one of the two LCT keys according to the Config_PaperSourceUnit setting.
 * ParsePrinterPaperSettings fills the list in one of two ways. From a bidi response, it adds one
 * placeholder per tray and then overwrites slots through Modify. Otherwise, it replaces the list
 * with the result of GetPaperSettingsPerTray, which parses a JSON string from the queue property
 * bag, falls back to psk:ISOA4/LEF/plain entries, and keeps only trays whose input bin appears in
 * SupportedTrays.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public class DevicePaperSettingsCollection
    {
        /// <summary>
        /// Holds one entry per tray. It is public and is replaced wholesale by the non-bidi parse
        /// path, so any code still holding the old reference keeps seeing the old list.
        /// </summary>
        public List<PaperSettingsProperty> _paperSettingsList;

        //Unit code
        public Dictionary<int, String> trayIndexToTray_C754Series = new Dictionary<int, String>() {
                        { 1, "Tray1" },
                        { 2, "Tray2" },
                        { 3, "Tray3" },
                        { 4, "Tray4" },
                        { 5, "LCT" },
                        { 6, "LCT" },
                        { 7, "Bypass Tray" }
                    };
        /// <summary>
        /// These keys are the tray numbers that ParsePrinterPaperSettings probes and Modify turns
        /// into slots. This map has five keys, matching maxIndex 5 for any series other than
        /// C754Series. The seven-key map above names LCT at both 5 and 6, and GetTrayIndexes
        /// removes one of the two.
        /// </summary>
        public Dictionary<int, String> trayIndexToTray_367Series = new Dictionary<int, String>() {
                        { 1, "Tray1" },
                        { 2, "Tray2" },
                        { 3, "Tray3" },
                        { 4, "Tray4" },
                        { 5, "Bypass Tray" }
                    };

        public DevicePaperSettingsCollection()
        {
            _paperSettingsList = new List<PaperSettingsProperty>();
        }

        public void Add(PaperSettingsProperty paperProperty)
        {
            _paperSettingsList.Add(paperProperty);
        }

        /// <summary>
        /// Turns a 1-based tray number into a list slot. Numbers 1 to 5 go to slot index-1, and 6
        /// and above go to index-2, so 5 and 6 share slot 4 and 7 lands in slot 5. That fits the
        /// six-entry C754Series list, where only one LCT key survives. The slot must already exist,
        /// otherwise list indexing throws ArgumentOutOfRangeException; that is why placeholders are
        /// added before this is called.
        /// </summary>
        public void Modify(int index, PaperSettingsProperty paperProperty)
        {
            int realIndex = index - 1;
            if(index >= 6)
            {
                realIndex = index - 2;//Temperory solution for the case LTR is not installed, this is for install and common settings
            }

            _paperSettingsList[realIndex] = paperProperty;
        }

        /// <summary>
        /// For C754Series the result is the field itself, not a copy, so Remove changes this
        /// instance's map for good. For example, a call with LU301 removes key 5, and a later call
        /// with another option also removes key 6, leaving no LCT key. The other series gets its
        /// map unchanged.
        /// </summary>
        public Dictionary<int, String> GetTrayIndexes()
        {
            string option = PrintHelper.GetInstance().GetDeviceSettingValue("Config_PaperSourceUnit");
            string series = PrintHelper.GetInstance().CurrentSeries;

            Dictionary<int, String> ret = new Dictionary<int, String>();

            if (series == "C754Series")
            {
                ret = trayIndexToTray_C754Series;
                // LU301 keeps key 6 as the LCT slot. Any other value, including null, keeps key 5.
                if (option == "LU301")
                {
                    ret.Remove(5);
                }
                else
                {
                    ret.Remove(6);
                }
            }
            else
            {
                ret = trayIndexToTray_367Series;
            }

            return ret;
        }

        /// <summary>
        /// The bidi path appends to _paperSettingsList rather than clearing it, and Modify's slot
        /// arithmetic assumes the placeholders start at slot 0, so the list should be empty on
        /// entry.
        /// </summary>
        public void ParsePrinterPaperSettings(Dictionary<string, string> elements, bool isBidiResponse)
        {
            // This is the highest tray number probed, and it equals the largest key of the
            // matching tray map.
            int maxIndex = PrintHelper.GetInstance().CurrentSeries == "C754Series"? 7 : 5;
            Dictionary<int, String> trayIndexes = GetTrayIndexes();

            if (isBidiResponse)
            {
                // Adds one placeholder per tray so that every slot Modify may write already
                // exists. Trays absent from the response keep these placeholder values.
                foreach (int temp in trayIndexes.Keys.ToList())
                {
                    PaperSettingsProperty newPaperProperty = new PaperSettingsProperty(temp.ToString(), "260", "2", "1", "psk:ISOA4", "LEF", Util.KW.MEDIA_TYPE.PLAIN, temp);
                    newPaperProperty.LocalizeStrings();
                    this.Add(newPaperProperty);
                }

                // Probes the numbers 1 to maxIndex rather than the map keys, so for C754Series
                // both 5 and 6 are probed, and Modify sends either of them to slot 4.
                for (int index = 1; index <= maxIndex; ++index)
                {
                    string strIndex = index.ToString();
                    string sizeValue = "0";
                    string dirValue = "1";
                    string typeValue = "0";
                    string sidevalue = "0";
                    string colorValue = "0";

                    // For index 3 the keys read are \Printer.Configuration.PaperSettingsPerTray003
                    // followed by :InputTrayIndex, :InputSize and so on. The fixed 00 holds
                    // because index never exceeds 7.
                    string baseKey = "\\Printer.Configuration.PaperSettingsPerTray00" + index.ToString();

                    // A tray is updated only when its InputTrayIndex key is present; its other
                    // fields keep the defaults set above when they are missing.
                    if (elements.ContainsKey(baseKey + ":InputTrayIndex"))
                    {
                        string trayIndex = elements[baseKey + ":InputTrayIndex"];

                        if (elements.ContainsKey(baseKey + ":InputSize"))
                        {
                            sizeValue = elements[baseKey + ":InputSize"];
                        }

                        if (elements.ContainsKey(baseKey + ":InputFeedDir"))
                        {
                            dirValue = elements[baseKey + ":InputFeedDir"];
                        }

                        if (elements.ContainsKey(baseKey + ":InputMediaType"))
                        {
                            typeValue = elements[baseKey + ":InputMediaType"];
                        }

                        if (elements.ContainsKey(baseKey + ":InputMediaSide"))
                        {
                            sidevalue = elements[baseKey + ":InputMediaSide"];
                        }

                        if (elements.ContainsKey(baseKey + ":InputMediaColor"))
                        {
                            colorValue = elements[baseKey + ":InputMediaColor"];
                        }

                        PaperSettingsProperty newPaperProperty = new PaperSettingsProperty(trayIndex, sizeValue, dirValue, typeValue, colorValue, sidevalue);
                        newPaperProperty.LocalizeStrings();
                        this.Modify(index, newPaperProperty);
                    }
                }
            }
            else
            {
                // Discards the current list and takes the property-bag result, which is empty only
                // if SupportedTrays filters every tray out.
                _paperSettingsList = GetPaperSettingsPerTrayFromQPB();
            }
        }

        /// <summary>
        /// Copies only the reference, so both instances share one list and Add or Modify on either
        /// is seen by the other. A null source gives a new empty list.
        /// </summary>
        public DevicePaperSettingsCollection(DevicePaperSettingsCollection source)
        {
            if (source == null)
            {
                _paperSettingsList = new List<PaperSettingsProperty>();
            }
            else
            {
                _paperSettingsList = source._paperSettingsList;
            }
        }

        public List<PaperSettingsProperty> GetPaperSettingsPerTrayFromQPB()
        {
            string qpbString = null;
            qpbString = PrintHelper.GetInstance().GetQueuePropertyBagString("PaperSettingsPerTray");
            return GetPaperSettingsPerTray(qpbString);
        }
        /// <summary>
        /// Expects a top-level object keyed by series. Each series holds objects keyed by the tray
        /// names from GetTrayIndexes, with string fields size, direction, type, selectedSize,
        /// selectedDirection and selectedType, plus an integer trayIndex.
        /// </summary>
        public List<PaperSettingsProperty> GetPaperSettingsPerTray(string qpbSetting)
        {
            // GetProperty
            List<PaperSettingsProperty> ret = new List<PaperSettingsProperty>();
            string currentSeries = PrintHelper.GetInstance().CurrentSeries;
            Dictionary<int, String> trayIndexes = GetTrayIndexes();
            if (!string.IsNullOrWhiteSpace(qpbSetting))
            {
                // Any exception is swallowed, such as malformed JSON or a tray object without a
                // numeric trayIndex. Entries built before the exception stay in ret, and the
                // default fill below runs only if none were built.
                try
                {
                    // Every single quote becomes a double quote, including any inside values.
                    qpbSetting = qpbSetting.Replace("'", "\"");
                    JToken paperSettingInfo = JObject.Parse(qpbSetting)[currentSeries];
                    if (paperSettingInfo != null)
                    {
                        foreach (int temp in trayIndexes.Keys.ToList())
                        {
                            string trayIndex = trayIndexes[temp];

                            JToken trayPaperInfo = paperSettingInfo[trayIndex];

                            string size, direction, type, selectedSize, selectedDirection, selectedType;
                            int intTrayIndex;
                            // A tray with no object in the JSON gets psk:ISOA4/LEF/plain for both
                            // its current and selected values, and its map key as the tray index.
                            if (trayPaperInfo != null)
                            {
                                size = (string)trayPaperInfo["size"];
                                direction = (string)trayPaperInfo["direction"];
                                type = (string)trayPaperInfo["type"];
                                selectedSize = (string)trayPaperInfo["selectedSize"];
                                selectedDirection = (string)trayPaperInfo["selectedDirection"];
                                selectedType = (string)trayPaperInfo["selectedType"];
                                intTrayIndex = (int)trayPaperInfo["trayIndex"];
                            }
                            else
                            {
                                size = "psk:ISOA4";
                                direction = "LEF";
                                type = Util.KW.MEDIA_TYPE.PLAIN;
                                selectedSize = "psk:ISOA4";
                                selectedDirection = "LEF";
                                selectedType = Util.KW.MEDIA_TYPE.PLAIN;
                                intTrayIndex = temp;
                            }

                            PaperSettingsProperty paperSettingsProperty = new PaperSettingsProperty(trayIndex, size, direction, type, selectedSize, selectedDirection, selectedType, intTrayIndex);
                            paperSettingsProperty.LocalizeStrings();
                            // Assigned after LocalizeStrings, so the raw type value is what
                            // InputPaperTypeName holds, whatever that call set.
                            paperSettingsProperty.InputPaperTypeName = type;
                            ret.Add(paperSettingsProperty);
                        }
                    }
                }
                catch
                {
                }

            }

            // Reached when the setting is blank, lacks the current series, or fails before the
            // first tray. Here the first argument is the tray number as text, such as "7", where
            // the parsed path passes the tray name, such as "Bypass Tray".
            if (ret.Count == 0)
            {
                foreach (int temp in trayIndexes.Keys.ToList())
                {
                    PaperSettingsProperty paperSettingsProperty = new PaperSettingsProperty(temp.ToString(), "psk:ISOA4", "LEF", Util.KW.MEDIA_TYPE.PLAIN, "psk:ISOA4", "LEF", Util.KW.MEDIA_TYPE.PLAIN, temp);
                    paperSettingsProperty.LocalizeStrings();
                    ret.Add(paperSettingsProperty);
                }
            }

            QPBEditorCustomizeSettings customizeSettings = PrintHelper.GetInstance().GetCustomizeSettings();

            // A null SupportedTrays means no filtering. Otherwise an entry stays only if its tray
            // number maps to a listed bin. With the default mapping, tray 7 becomes psk:MANUAL and
            // stays only if that string is listed.
            if (customizeSettings.SupportedTrays != null)
            {
                List<PaperSettingsProperty> supportedProperties = new List<PaperSettingsProperty>();

                foreach (PaperSettingsProperty p in ret)
                {
                    if (customizeSettings.SupportedTrays.Contains(PaperSettingsManager.GetInstance().GetPageInputBinFromMIB(p.InputTrayIndex)))
                    {
                        supportedProperties.Add(p);
                    }
                }
                ret = supportedProperties;
            }

            return ret;
        }


    }
}
