/*
 * Builds, saves and reads the printer settings held in SettingsList, and runs constraint checks on
 * them. Custom paper size, image shift and binding margin settings are created or refreshed from
 * PrintHelper defaults and parameter-init values, with any unit other than Inch or MM replaced by
 * the default. Save first writes the custom JSON groups into parameter inits, then saves the
 * settings, applies a few dependent overrides, and finally commits through PrintHelper.Save.
 * ProvideValue answers lookups by key, resolving per-page, device-config, media-type and
 * paper-size keys. DoConstraints runs constraints on a copy of the collection and keeps that copy
 * with the source feature, so that DoChange can apply it or IgnoreChange can revert the source.
 */
namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    using VALLANOR.V4DriverCommonLib.Model.Constraints;
    using VALLANOR.V4DriverCommonLib.Util;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using KW = VALLANOR.V4DriverCommonLib.Util.KW;

    public partial class PrintSettingsCollection : IValueProvider
    {
        /// <summary>
        /// Each entry adds one lazy Where filter on top of the ones before it, and ToArray runs
        /// them all together. EQUALS_EXCLUDE drops exact matches; any other type drops every name
        /// that contains the key. For example, {"A": EQUALS_EXCLUDE, "B": another type} applied to
        /// ["A","AB","C"] gives ["C"]. Since C# 5 the foreach variable is new on each pass, so each
        /// lambda keeps its own excludeItem. An empty dictionary returns the input unchanged as an
        /// array.
        /// </summary>
        private String[] excludeFromList(IEnumerable<String> disabledSettingsList, Dictionary<string, ExcludeType> excludeDict)
        {
            foreach (KeyValuePair<String, ExcludeType> excludeItem in excludeDict)
            {
                if (excludeItem.Value == ExcludeType.EQUALS_EXCLUDE)
                {
                    disabledSettingsList = disabledSettingsList.Where(x => !x.Equals(excludeItem.Key));
                }
                else
                {
                    disabledSettingsList = disabledSettingsList.Where(x => !x.Contains(excludeItem.Key));
                }
            }
            return disabledSettingsList.ToArray();
        }

        /// <summary>
        /// Needs all four size settings and both unit settings already in SettingsList, which is
        /// why LoadCustomPaperSize calls it only after adding them. Input width and length take the
        /// parameter-init value, or the default when that value is null or empty.
        /// </summary>
        private void UpdateCustomPaperSizeValues()
        {
            string defaultUnit = PrintHelper.GetInstance().GetDefault(KW.CUSTOM_SIZE_IN.UNIT);
            string defaultWidth = PrintHelper.GetInstance().GetDefault(KW.CUSTOM_SIZE_IN.WIDTH);
            string defaultHeight = PrintHelper.GetInstance().GetDefault(KW.CUSTOM_SIZE_IN.LENGTH);
            string customWidth = PrintHelper.GetInstance().GetParameterInitValueString(KW.CUSTOM_SIZE_IN.WIDTH);
            string customHeight = PrintHelper.GetInstance().GetParameterInitValueString(KW.CUSTOM_SIZE_IN.LENGTH);
            SettingsList[KW.CUSTOM_SIZE_IN.WIDTH].SetCurrentValue(String.IsNullOrEmpty(customWidth) ? defaultWidth : customWidth);
            SettingsList[KW.CUSTOM_SIZE_IN.LENGTH].SetCurrentValue(String.IsNullOrEmpty(customHeight) ? defaultHeight : customHeight);

            string unitValue = PrintHelper.GetInstance().GetCustomParamInitValue(KW.CUSTOM_SIZE_IN.UNIT);
            // Only the prefix-stripped Inch or MM values are kept. A null or unknown value
            // compares as non-zero against both, so the default unit is used.
            if (String.CompareOrdinal(unitValue, PrintHelper.RemovePrefix("ns0000:Inch")) != 0 &&
                   String.CompareOrdinal(unitValue, PrintHelper.RemovePrefix("ns0000:MM")) != 0)
            {
                SettingsList[KW.CUSTOM_SIZE_IN.UNIT].SetCurrentValue(defaultUnit);
            }
            else
            {
                SettingsList[KW.CUSTOM_SIZE_IN.UNIT].SetCurrentValue(unitValue);
            }

            // The output sizes also fall back when the stored value is "0", and they fall back to
            // the input-size defaults read above.
            customWidth = PrintHelper.GetInstance().GetCustomParamInitValue("ns0000:PageOutPSizeW");
            customHeight = PrintHelper.GetInstance().GetCustomParamInitValue("ns0000:PageOutPSizeH");

            SettingsList["ns0000:PageOutPSizeW"].SetCurrentValue(String.IsNullOrEmpty(customWidth) || customWidth.Equals("0") ? defaultWidth : customWidth);
            SettingsList["ns0000:PageOutPSizeH"].SetCurrentValue(String.IsNullOrEmpty(customHeight) || customHeight.Equals("0") ? defaultHeight : customHeight);

            // The output unit goes through the same Inch/MM check and falls back to the input-size
            // default unit.
            unitValue = PrintHelper.GetInstance().GetCustomParamInitValue(KW.CUSTOM_SIZE_OUT.UNIT);
            if (String.CompareOrdinal(unitValue, PrintHelper.RemovePrefix("ns0000:Inch")) != 0 &&
                String.CompareOrdinal(unitValue, PrintHelper.RemovePrefix("ns0000:MM")) != 0)
            {
                SettingsList[KW.CUSTOM_SIZE_OUT.UNIT].SetCurrentValue(defaultUnit);
            }
            else
            {
                SettingsList[KW.CUSTOM_SIZE_OUT.UNIT].SetCurrentValue(unitValue);
            }
        }

        /// <summary>
        /// Same Inch/MM check as for the custom sizes: any other stored unit, null included, is
        /// replaced by the default for this setting.
        /// </summary>
        private void UpdateImageShiftValues()
        {
            var defaultUnit = PrintHelper.GetInstance().GetDefault("ns0000:JobImageShiftUnit");
            var unit = PrintHelper.GetInstance().GetCustomParamInitValue("ns0000:JobImageShiftUnit");
            if(String.CompareOrdinal(unit, PrintHelper.RemovePrefix("ns0000:Inch")) !=0 && 
                String.CompareOrdinal(unit, PrintHelper.RemovePrefix("ns0000:MM")) !=0)
                unit = defaultUnit;
            SettingsList["ns0000:JobImageShiftUnit"].SetCurrentValue(unit);
        }

        /// <summary>
        /// Same Inch/MM check for the binding margin unit: the stored value is kept only if it is
        /// Inch or MM, otherwise the default is used.
        /// </summary>
        private void UpdateBindingMarginValues()
        {
            var defaultUnit = PrintHelper.GetInstance().GetDefault("ns0000:JobBSUnit");
            var unit = PrintHelper.GetInstance().GetCustomParamInitValue("ns0000:JobBSUnit");
            if(String.CompareOrdinal(unit, PrintHelper.RemovePrefix("ns0000:Inch")) !=0 && 
                String.CompareOrdinal(unit, PrintHelper.RemovePrefix("ns0000:MM")) !=0)
                unit = defaultUnit;
            SettingsList["ns0000:JobBSUnit"].SetCurrentValue(unit);
        }

        /// <summary>
        /// Adds four integer custom-size settings: input width and length, then output width and
        /// height, in that order. Input ranges come from the psf:MinValue and psf:MaxValue
        /// properties of the matching ParameterDef in the capabilities document. Output ranges come
        /// from CustomPropertiesParameters. minValue and maxValue are declared outside the loop, so
        /// an output id with no entry keeps the range of the id handled before it.
        /// </summary>
        private void LoadCustomPaperSize()
        {
            List<String> customPaperSizeIds = new List<string>();
            customPaperSizeIds.Add(KW.CUSTOM_SIZE_IN.WIDTH);
            customPaperSizeIds.Add(KW.CUSTOM_SIZE_IN.LENGTH);
            customPaperSizeIds.Add("ns0000:PageOutPSizeW");
            customPaperSizeIds.Add("ns0000:PageOutPSizeH");
            Int32 minValue = 0;
            Int32 maxValue = 0;

            foreach (String customPaperSizeId in customPaperSizeIds)
            {
                CustomPaperSizeSetting customPageSize = new CustomPaperSizeSetting(customPaperSizeId, ValueDataType.INTEGER);
                if (customPaperSizeId == KW.CUSTOM_SIZE_IN.WIDTH || customPaperSizeId == KW.CUSTOM_SIZE_IN.LENGTH)
                {
                    // First() throws if no ParameterDef has this name or it has no psf:MinValue
                    // property, and Convert.ToInt32 throws on text that is not numeric.
                    minValue = Convert.ToInt32(PrintHelper.GetInstance().
                        capabilitiesDocument.Root.Elements(PrintSchemaNamespaceHelper.PSF_PARAMETERDEF).
                        Where(x => customPaperSizeId.Equals((String)x.Attribute("name"))).First().
                        Elements(PrintSchemaNamespaceHelper.PSF_PROPERTY).
                        Where(x => "psf:MinValue".Equals(x.Attribute("name").Value)).First().
                        Element(PrintSchemaNamespaceHelper.PSF_VALUE).Value);
                    maxValue = Convert.ToInt32(PrintHelper.GetInstance().
                        capabilitiesDocument.Root.Elements(PrintSchemaNamespaceHelper.PSF_PARAMETERDEF).
                        Where(x => customPaperSizeId.Equals((String)x.Attribute("name"))).First().
                        Elements(PrintSchemaNamespaceHelper.PSF_PROPERTY).
                        Where(x => "psf:MaxValue".Equals(x.Attribute("name").Value)).First().
                        Element(PrintSchemaNamespaceHelper.PSF_VALUE).Value);
                }
                else
                {
                    Paraminit p;
                    if (PrintHelper.GetInstance().CustomPropertiesParameters.TryGetValue(customPaperSizeId, out p))
                    {
                        minValue = p.minval.Value;
                        maxValue = p.maxval.Value;
                    }
                }
                customPageSize.MinValue = minValue;
                customPageSize.MaxValue = maxValue;
                // Each setting starts at 0. Real values are set by UpdateCustomPaperSizeValues
                // once all four are in the collection.
                customPageSize.Value = 0;

                customPageSize.DisplayName = "sample custom size";
                customPageSize.PrinterSettingType = PrinterSettingType.DEVMODE_FEATURE;
                customPageSize.IsEncrypted = false;
                AddSetting(customPageSize);
            }
            // Must run after the loop, because it reads these settings from SettingsList by id.
            UpdateCustomPaperSizeValues();
        }

        /// <summary>
        /// Gives each output-size option the display name of the input media-size option with the
        /// same name. Options with no matching name keep their own. Nothing is done for drivers
        /// matched by IsKMorMicrosoftInboxDriver, or when either feature is missing or is not a
        /// Feature.
        /// </summary>
        private void CopyPaperSizesDisplayNames()
        {
            if (PrintHelper.GetInstance().IsKMorMicrosoftInboxDriver()) return;
            Feature mediaSize = this.SettingsList["psk:PageMediaSize"] as Feature;
            Feature outSize = this.SettingsList["ns0000:PageOutPSize"] as Feature;
            if (mediaSize == null || outSize == null)
                return;
            foreach(Option oOption in outSize.OptionList)
            {
                Option mOption = mediaSize[oOption.OptionName];
                if (mOption != null)
                    oOption.DisplayName = mOption.DisplayName;
            }
        }

        /// <summary>
        /// Wraps a plain value in a CustomValueSetting and registers it through AddSetting, so it
        /// replaces any setting with the same name and its change events are forwarded.
        /// </summary>
        private void addNewValueProperty(String name, String value, PrinterSettingType settingType, ValueDataType valueType)
        {
            CustomValueSetting setting = new CustomValueSetting(name, valueType);
            setting.Value = value;
            setting.PrinterSettingType = settingType;
            AddSetting(setting);
        }

        /// <summary>
        /// Fills the shared static tables once per type. PS_OutToInSize maps output paper ids to
        /// input paper ids. Most map to the psk: name, but some ids, such as ns0000:B5_ISO and
        /// ns0000:UserPaper, map to themselves.
        /// </summary>
        static PrintSettingsCollection()
        {
            PS_OutToInSize = new Dictionary<string, string>()
            {
                {"ns0000:ISOA0", "psk:ISOA0"},
                {"ns0000:ISOA1", "psk:ISOA1"},
                {"ns0000:ISOA2", "psk:ISOA2"},
                {"ns0000:ISOA3", "psk:ISOA3"},
                {"ns0000:ISOA4", "psk:ISOA4"},
                {"ns0000:ISOA5", "psk:ISOA5"},
                {"ns0000:ISOA6", "psk:ISOA6"},
                {"ns0000:JISB1", "psk:JISB1"},
                {"ns0000:JISB2", "psk:JISB2"},
                {"ns0000:JISB3", "psk:JISB3"},
                {"ns0000:JISB4", "psk:JISB4"},
                {"ns0000:JISB5", "psk:JISB5"},
                {"ns0000:B5_ISO", "ns0000:B5_ISO"},
                {"ns0000:JISB6", "psk:JISB6"},
                {"ns0000:NorthAmericaTabloid", "psk:NorthAmericaTabloid"},
                {"ns0000:NorthAmericaLetter", "psk:NorthAmericaLetter"},
                {"ns0000:NorthAmericaLegal", "psk:NorthAmericaLegal"},
                {"ns0000:NorthAmericaStatement", "psk:NorthAmericaStatement"},
                {"ns0000:NorthAmericaExecutive", "psk:NorthAmericaExecutive"},
                {"ns0000:JapanDoubleHagakiPostcardRotated", "psk:JapanDoubleHagakiPostcardRotated"},
                {"ns0000:JapanHagakiPostcard", "psk:JapanHagakiPostcard"},
                {"ns0000:NorthAmerica4x6", "psk:NorthAmerica4x6"},
                {"ns0000:NorthAmericaNumber10Envelope", "psk:NorthAmericaNumber10Envelope"},
                {"ns0000:ISOB5Envelope", "psk:ISOB5Envelope"},
                {"ns0000:ISODLEnvelope", "psk:ISODLEnvelope"},
                {"ns0000:NorthAmericaMonarchEnvelope", "psk:NorthAmericaMonarchEnvelope"},
                {"ns0000:ISOC4Envelope", "psk:ISOC4Envelope"},
                {"ns0000:ISOC5Envelope", "psk:ISOC5Envelope"},
                {"ns0000:ISOC6Envelope", "psk:ISOC6Envelope"},
                {"ns0000:JapanYou3Envelope", "psk:JapanYou3Envelope"},
                {"ns0000:JapanYou4Envelope", "psk:JapanYou4Envelope"},
                {"ns0000:JapanChou3Envelope", "psk:JapanChou3Envelope"},
                {"ns0000:JapanChou4Envelope", "psk:JapanChou4Envelope"},
                {"ns0000:JapanKaku1Envelope", "ns0000:JapanKaku1Envelope"},
                {"ns0000:JapanKaku2Envelope", "psk:JapanKaku2Envelope"},
                {"ns0000:JapanKaku3Envelope", "psk:JapanKaku3Envelope"},
                {"ns0000:ISOSRA3", "psk:ISOSRA3"},
                {"ns0000:UserPaper", "ns0000:UserPaper"},
                {"ns0000:P12X18", "ns0000:P12X18"},
                {"ns0000:ROC8K", "ns0000:ROC8K"},
                {"ns0000:ROC16K", "ns0000:ROC16K"},
                {"ns0000:P8X13", "ns0000:P8X13"},
                {"ns0000:P8QUATX13", "ns0000:P8QUATX13"},
                {"ns0000:P8HALFX13", "ns0000:P8HALFX13"},
                {"ns0000:P8HALFX13HALF", "ns0000:P8HALFX13HALF"},
                {"ns0000:P8EIGHTHX13QUAT", "ns0000:P8EIGHTHX13QUAT"},
                {"ns0000:P220MMX330MM", "ns0000:P220MMX330MM"},
                {"ns0000:WIDEA3", "ns0000:WIDEA3"},
                {"ns0000:WIDEA4", "ns0000:WIDEA4"},
                {"ns0000:WIDEA5", "ns0000:WIDEA5"},
                {"ns0000:WIDEB4", "ns0000:WIDEB4"},
                {"ns0000:WIDEB5", "ns0000:WIDEB5"},
                {"ns0000:WIDEP11X17", "ns0000:WIDEP11X17"},
                {"ns0000:WIDEP8HALFX11", "ns0000:WIDEP8HALFX11"},
                {"ns0000:WIDEP5HALFX8HALF", "ns0000:WIDEP5HALFX8HALF"},
                {"ns0000:FBA4TAB", "ns0000:FBA4TAB"},
                {"ns0000:FBLETTERTAB", "ns0000:FBLETTERTAB"}
            };

            // Exact keys that ProvideValue resolves per page through IsPerPageSettingItem. A key
            // that differs only by prefix or case is not treated as per-page.
            _perPageSettingKeys = new HashSet<string>
            {
                "ns0000:JobPerPageSettingPagePageNumber",
                "ns0000:JobPerPageSettingPagePrintType",
                "ns0000:JobPerPageSettingPageTabPaper",
                "ns0000:JobPerPageSettingPagePaperTray",
                "ns0000:JobPerPageSettingPageStaple",
                "ns0000:JobPerPageSettingPageTabPosition",
                "ns0000:JobPerPageSettingPageTextOnTab",
                "ns0000:JobPerPageSettingTabOrientation",
                "ns0000:JobPerPageSettingTabVertical",
                "ns0000:JobPerPageSettingTabHorizontal",
                "ns0000:JobPerPageSettingTabFontName",
                "ns0000:JobPerPageSettingTabFontStyle",
                "ns0000:JobPerPageSettingTabFontColor",
                "ns0000:JobPerPageSettingTabFontSize"
            };
        }

        /// <summary>
        /// The order matters. The custom JSON groups are written to parameter inits first, then
        /// each setting saves itself, then the color and duplex overrides are set, and
        /// PrintHelper.Save commits last, so every earlier write is included.
        /// </summary>
        public void Save()
        {
            PerformanceLogger.FilterLog("PrintSettingsCollection", "Save Start");
            if (PrintHelper.GetInstance().CustomSettingsJSON != null)
            {
                UpdateKMParameterInit("Job", PrintHelper.GetInstance().CustomSettingsJSON.Job);
                UpdateKMParameterInit("Page", PrintHelper.GetInstance().CustomSettingsJSON.Page);
            }
            foreach (KeyValuePair<string, PrinterSetting> entry in SettingsList)
            {
                // Only psk: keys, USER_PROPBAG_ONLY settings and USER_FEATURE settings save
                // themselves, unless IsKMorMicrosoftInboxDriver is true, in which case every
                // setting does.
                if (entry.Key.IndexOf("psk:") == 0 || entry.Value.SaveType == SaveTypeEnum.USER_PROPBAG_ONLY
                    || entry.Value.PrinterSettingType == PrinterSettingType.USER_FEATURE || PrintHelper.GetInstance().IsKMorMicrosoftInboxDriver())
                {
                    entry.Value.Save(PrintHelper.GetInstance());
                }
            }

            // With JobTColor at ns0000:On, the ticket's PageOutputColor is set to psk:Color even
            // if the saved value differs. Both settings must be available.
            if (this.SettingsList["psk:PageOutputColor"].IsAvailable && this.SettingsList["ns0000:JobTColor"].IsAvailable
                && this.SettingsList["ns0000:JobTColor"].GetCurrentValue().ToString() == "ns0000:On")
            {
                PrintHelper.GetInstance().SetFeatureSelectedOption("psk:PageOutputColor", "psk:Color");
            }

            // JobBooklet stands in for JobLayout when JobLayout is missing, is not a Feature, or
            // is unavailable. A value of ns0000:Bl4in1 or ns0000:On forces duplex to
            // psk:TwoSidedLongEdge.
            PrinterSetting dupSettingFeature = this.SettingsList["psk:JobDuplexAllDocumentsContiguously"];
            Feature Layout = this.SettingsList["ns0000:JobLayout"] as Feature;
            if (Layout == null || !Layout.IsAvailable)
            {
                Layout = this.SettingsList["ns0000:JobBooklet"] as Feature;
            }
            if (dupSettingFeature != null && dupSettingFeature.IsAvailable && Layout != null)
            {
                if ((Layout.IsAvailable && Layout.GetCurrentValue().ToString() == "ns0000:Bl4in1") ||
                    (Layout.IsAvailable && Layout.GetCurrentValue().ToString() == "ns0000:On"))
                {
                    PrintHelper.GetInstance().SetFeatureSelectedOption("psk:JobDuplexAllDocumentsContiguously", "psk:TwoSidedLongEdge");
                }
            }
            PerformanceLogger.FilterLog("PrintSettingsCollection", "Save End");
            PrintHelper.GetInstance().Save();
        }

        /// <summary>
        /// Serializes one scope's custom values as {"features":{...},"paraminits":{...}}, with each
        /// JSON key being the item name and each setting key "ns0000:" + scope + name. Paraminits
        /// whose current value is null are left out. If the ticket already has a ParameterInit
        /// whose name contains the composed name, the JSON is written in chunks. Otherwise it is
        /// written to one ParameterInit.
        /// </summary>
        private void UpdateKMParameterInit(string scope, SettingsGroup settingsGroup)
        {
            var obj = new JObject();
            obj["features"] = new JObject();
            obj["paraminits"] = new JObject();

            foreach(Paraminit paraminit in settingsGroup.paraminits)
            {
                string name = paraminit.name;
                string key = "ns0000:" + scope + name;
                var value = SettingsList[key].GetCurrentValue();
                if (value != null)
                {
                    // Only the item matching the name RemoveJobPageDocument derives from
                    // ns0000:JobWmFont is stored hex-encoded. All other values go in as they are.
                    if (name == PrintHelper.RemoveJobPageDocument("ns0000:JobWmFont"))
                        value = StringEncodingUtils.ConvertStringToHexString(value.ToString());
                    obj["paraminits"][name] = JToken.FromObject(value);
                }
            }

            foreach (FeatureJSON featureItem in settingsGroup.features)
            {
                string name = featureItem.name;
                string key = "ns0000:" + scope + name;
                // Feature options are stored without the ns0000: prefix, so "ns0000:On" is written
                // as "On".
                var value = SettingsList[key].GetCurrentValue().ToString().Replace("ns0000:", string.Empty);
                obj["features"][name] = JToken.FromObject(value);
            }
            var rawJson = obj.ToString();
            // With scope "Job" this gives "JobVALLANORJobCustomProperties".
            string paramInitName = scope + "VALLANOR" + scope + "CustomProperties";
            // Contains is used rather than equality, so names that already carry a numeric suffix,
            // such as ...000, still trigger the chunked path.
            if (PrintHelper.GetInstance().TicketDocument.Root.Elements(PrintSchemaNamespaceHelper.PSF_PARAMETERINIT).Where(x => x.Attribute("name").Value.Contains(paramInitName)).Count() > 0)
            {
                string inputString = rawJson;
                List<string> splits = new List<string>();
                int size = 65535; //Max size for each parameter init - 65535.
                int index = 0;
                // The JSON is cut into pieces of at most 65535 characters. For example, a
                // 140000-character string gives pieces of 65535, 65535 and 8930, and an empty
                // string gives no pieces, so nothing is written.
                while (index < inputString.Length)
                {
                    if (index + size < inputString.Length)
                    {
                        splits.Add(inputString.Substring(index, size));
                    }
                    else
                    {
                        splits.Add(inputString.Substring(index));
                    }
                    
                    index += size;
                }
                int i = 0;
                foreach(string item in splits)
                {
                    // The three-digit suffix numbers the pieces in order from 000, for example
                    // "ns0000:" + paramInitName + "001" for the second piece.
                    var str = i.ToString("D3");
                    var combinedkey = "ns0000:" + paramInitName + str;
                    PrintHelper.GetInstance().SetParameterInitValue(combinedkey, item, "xsd:string");
                    i++;
                }
            }
            else
            {
                PrintHelper.GetInstance().SetParameterInitValue("ns0000:" + paramInitName, rawJson, "xsd:string");
            }
        }

        /// <summary>
        /// Mirrors options when the cached flow direction has changed. It returns early if either
        /// cached value is null or empty, or if they are equal. RTLFeatures is used twice: its keys
        /// list the features to mirror, and the current option is then looked up in it to find the
        /// mirrored option. Any failure, such as a current option with no entry, is swallowed and
        /// that feature keeps its option.
        /// </summary>
        private void updateFlowDirectionSettings()
        {
            String previousFD = PrintHelper.GetInstance().GetUPBStringInCache("PreviousFlowDirection");
            String currentFD = PrintHelper.GetInstance().GetUPBStringInCache("FlowDirection");
            if (String.IsNullOrEmpty(previousFD))
                return;
            if (String.IsNullOrEmpty(currentFD))
                return;
            if (previousFD == currentFD)
                return;
            Dictionary<string, string> myRTLDictionary = PrintHelper.GetInstance().RTLFeatures;
            foreach (KeyValuePair<string, string> rtlItem in myRTLDictionary)
            {
                if (this.SettingsList[rtlItem.Key].IsAvailable)
                {
                    try
                    {
                        var optAfterMirror = myRTLDictionary[this.SettingsList[rtlItem.Key].GetCurrentValue() as string];
                        PrintHelper.GetInstance().SetFeatureSelectedOption(rtlItem.Key, optAfterMirror);
                    }
                    catch { }
                }
            }
        }

        #region featureManagment

        /// <summary>
        /// Replaces any setting with the same name; Remove does nothing when none exists. It then
        /// sets this collection as the parent and forwards the setting's change events through
        /// PrinterSettingChanged.
        /// </summary>
        public void AddSetting(PrinterSetting setting)
        {
            settingsList.Remove(setting.Name);
            setting.ParentCollection = this;
            settingsList.Add(setting.Name, setting);
            setting.SettingChanged += new PrinterSetting.PrintSettingChangedHandler(printerSettingChanged);
        }

        public delegate void SettingChangedHandler(String settingName);

        public event SettingChangedHandler PrinterSettingChanged;

        /// <summary>
        /// Re-raises a single setting's change as a collection-level event. Nothing happens when no
        /// handler is attached.
        /// </summary>
        private void printerSettingChanged(String settingName)
        {
            if (PrinterSettingChanged != null)
            {
                PrinterSettingChanged(settingName);
            }
        }

        #endregion featureManagment

        #region Driver name and option lookup

        public string DriverName
        {
            get { return VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().GetDriverInfo("DriverName"); }
        }

        /// <summary>
        /// fullName is "feature.option"; for example "psk:PageMediaSize.psk:ISOA4" splits into
        /// feature psk:PageMediaSize and option psk:ISOA4, and any further dot parts are ignored.
        /// The split happens outside the try, so a name with no dot throws. A missing feature or a
        /// setting that is not a Feature gives null.
        /// </summary>
        public Option GetOption(String fullName)
        {
            String[] bits = fullName.Split('.');
            String featureName = bits[0];
            String optionName = bits[1];

            try
            {
                return ((Feature)settingsList[featureName])[optionName];
            }
            catch (Exception)
            {
                // do nothing
            }

            return null;
        }

        #endregion Driver name and option lookup

        #region IValueProvider Members

        /// <summary>
        /// Resolves a key in three ways: per-page keys are read from their per-page copy, keys
        /// starting with "Config_" go to device settings, and any other key comes from
        /// SettingsList, with special handling for media type, output paper size, binding and size
        /// units. Most branches return strings, but OutPaperWidth and OutPaperHeight return boxed
        /// ints.
        /// </summary>
        public object ProvideValue(object item)
        {
            String itemString = (String)item;
            if (IsPerPageSettingItem(itemString))
            {
                // Per-page values live under a composed key. For example, item
                // "ns0000:JobPerPageSettingPageStaple" with current item "G1" reads
                // "ns0000:JobPerPageSettingPageStaple_G1_PPS".
                string value = this.SettingsList[itemString + "_" + _currentPerPageSettingItem + "_PPS"].GetCurrentValue().ToString();
                // Placeholder values defer to the body settings: PrintInsert returns the duplex
                // value, and SameAsBody returns the body staple or input bin. For the paper tray,
                // PrintInsert is tested first.
                if (itemString.Contains("ns0000:JobPerPageSettingPagePrintType") && value == "ns0000:PrintInsert")
                {
                    return this.SettingsList["psk:JobDuplexAllDocumentsContiguously"].GetCurrentValue();
                }
                if (itemString.Contains("ns0000:JobPerPageSettingPagePaperTray") && value == "ns0000:PrintInsert")
                {
                    return this.SettingsList["psk:JobDuplexAllDocumentsContiguously"].GetCurrentValue();
                }
                if (itemString.Contains("ns0000:JobPerPageSettingPageStaple") && value == "ns0000:SameAsBody")
                {
                    return this.SettingsList["psk:JobStapleAllDocuments"].GetCurrentValue();
                }
                if (itemString.Contains("ns0000:JobPerPageSettingPagePaperTray") && value == "ns0000:SameAsBody")
                {
                    return this.SettingsList["psk:PageInputBin"].GetCurrentValue();
                }
                return value;
            }
            else if (itemString.IndexOf("Config_") == 0)
            {
                return PrintHelper.GetInstance().GetDeviceSettingValue(itemString);
            }
            else
            {
                // The null-conditional gives a null returnValue when the setting has no current
                // value.
                String returnValue = this.SettingsList[itemString].GetCurrentValue()?.ToString();

                //if medium type is custom, return real value, not custom name
                if (itemString == "psk:PageMediaType")
                {
                    // Unless the input bin is AutoSelect, the media type set on the matching job
                    // input bin replaces the page value when that value is not empty.
                    var jobInputBin = this.SettingsList["psk:PageInputBin"].GetCurrentValue() as string;
                    var retVal = returnValue;
                    if (jobInputBin != "psk:AutoSelect")
                    {
                        var input = PaperSettingsManager.GetInstance().GetJobInputBinFromPageInputBin(jobInputBin);
                        var replaced = (this.SettingsList[input].GetCurrentValue() as string);
                        if (replaced != "")
                            retVal = replaced;
                    }
                    if (retVal.Contains("ns0000:CustomType"))
                    {
                        int customTypeIndex;
                        // The two characters after "ns0000:CustomType" give the custom-type index,
                        // which is 0 if they do not parse. For example, "ns0000:CustomType03_2nd"
                        // gives index 3 and is2nd true, so the real type is read from
                        // QPB_CustomPaperTypeType3 and "_2nd" is added to it.
                        int.TryParse(retVal.Substring("ns0000:CustomType".Length, 2), out customTypeIndex);
                        bool is2nd = retVal.LastIndexOf("_2nd") == (retVal.Length - 4);
                        var retVal2 = (String)this["QPB_CustomPaperTypeType" + customTypeIndex].GetCurrentValue();
                        if ((retVal2 == KW.MEDIA_TYPE.PLAIN) & is2nd)
                        {
                            return "ns0000:Plain_2nd";
                        }
                        return (is2nd) ? retVal2 + "_2nd" : retVal2;
                    }
                    else
                    {
                        return retVal;
                    }
                }
                else if (itemString == "OutPaperWidth" || itemString == "OutPaperHeight")
                {
                    // UsePaperSize and NearestPaperSize both take the size from the input media:
                    // the custom width and length when the input size is custom, or the paper
                    // table otherwise. UserPaper uses the output width and height settings, and
                    // any other output size id is looked up directly.
                    var pageOutPSize = (this.SettingsList["ns0000:PageOutPSize"].GetCurrentValue() as string);
                    int actualWidthInMicrons = 210000;
                    int actualHeightInMicrons = 297000;
                    if (pageOutPSize == "ns0000:UsePaperSize")
                    {
                        var mediaSize = (this.SettingsList["psk:PageMediaSize"].GetCurrentValue() as string);
                        if (mediaSize == KW.CUSTOM_SIZE_IN.NAME)
                        {
                            actualWidthInMicrons = Convert.ToInt32(this.SettingsList[KW.CUSTOM_SIZE_IN.WIDTH].GetCurrentValue());
                            actualHeightInMicrons = Convert.ToInt32(this.SettingsList[KW.CUSTOM_SIZE_IN.LENGTH].GetCurrentValue());
                        }
                        else
                        {
                            PrintHelper.GetInstance().GetPaperSize(mediaSize, out actualWidthInMicrons, out actualHeightInMicrons);
                        }
                    }
                    else if (pageOutPSize == "ns0000:NearestPaperSize")
                    {
                        var mediaSize = (this.SettingsList["psk:PageMediaSize"].GetCurrentValue() as string);
                        if (mediaSize == KW.CUSTOM_SIZE_IN.NAME)
                        {
                            actualWidthInMicrons = Convert.ToInt32(this.SettingsList[KW.CUSTOM_SIZE_IN.WIDTH].GetCurrentValue());
                            actualHeightInMicrons = Convert.ToInt32(this.SettingsList[KW.CUSTOM_SIZE_IN.LENGTH].GetCurrentValue());
                        }
                        else
                        {
                            PrintHelper.GetInstance().GetPaperSize(mediaSize, out actualWidthInMicrons, out actualHeightInMicrons);
                        }
                    }
                    else if (pageOutPSize == "ns0000:UserPaper")
                    {
                        actualWidthInMicrons = Convert.ToInt32(this.SettingsList["ns0000:PageOutPSizeW"].GetCurrentValue());
                        actualHeightInMicrons = Convert.ToInt32(this.SettingsList["ns0000:PageOutPSizeH"].GetCurrentValue());
                    }
                    else
                    {
                        PrintHelper.GetInstance().GetPaperSize(pageOutPSize, out actualWidthInMicrons, out actualHeightInMicrons);
                    }
                    if (itemString == "OutPaperWidth")
                    {
                        return actualWidthInMicrons;
                    }
                    return actualHeightInMicrons;
                }
                else if (itemString == "psk:DocumentBinding" && returnValue == "ns0000:AUTO")
                {
                    // When binding is ns0000:AUTO, it is chosen from the orientation and whether
                    // the current paper can feed long-edge first. Landscape gives BindTop if it
                    // can and BindLeft if not. Any other orientation gives BindLeft if it can and
                    // BindTop if not.
                    if ((String)this.SettingsList["PhysicalOutputOrientation"].GetCurrentValue() == "Landscape")
                    {
                        if (this.isCurrentPaperLEFCapable())
                        {
                            return "psk:BindTop";
                        }
                        return "psk:BindLeft";
                    }
                    else
                    {
                        if (this.isCurrentPaperLEFCapable())
                        {
                            return "psk:BindLeft";
                        }
                        return "psk:BindTop";
                    }
                }
                else if (itemString == "PhysicalOutputPaperSize" && returnValue == "UserPaper")
                {
                    // Output paper size UserPaper is reported under the name CustomMediaSize.
                    returnValue = "CustomMediaSize";
                }
                else if (itemString == "PhysicalOutputCustomPaperSizeWidth" || itemString == "PhysicalOutputCustomPaperSizeHeight" || itemString == "ns0000:PageOutPSizeW"
                    || itemString == "ns0000:PageOutPSizeH" || itemString == KW.CUSTOM_SIZE_IN.WIDTH || itemString == KW.CUSTOM_SIZE_IN.LENGTH)
                {
                    // Size values are divided by 100 with integer division, so "21000" becomes
                    // "210" and "21099" also becomes "210". Int32.Parse throws if the value is
                    // null or not numeric.
                    returnValue = (Int32.Parse(returnValue) / 100).ToString();
                }
                return returnValue;
            }
        }

        #endregion IValueProvider Members

        #region Constraints

        /// <summary>
        /// Runs constraints on the manager's current collection, which may not be this instance,
        /// with no source feature and fromUI set to true.
        /// </summary>
        public void PerformConstraints()
        {
            PrintSettingsManager.GetInstance().CurrentPrintSettings.DoConstraints(null, true);
        }

        /// <summary>
        /// Does nothing when constraints are disabled or IsKMorMicrosoftInboxDriver is true.
        /// Otherwise it resets changeList, copies the collection and runs the constraints on the
        /// copy, so this collection is untouched until DoChange. The copy and the source feature
        /// are stored for DoChange and IgnoreChange.
        /// </summary>
        public void DoConstraints(PrinterSetting sourceFeature, Boolean fromUI)
        {
            if (PrintSettingsManager.GetInstance().IsConstraintsDisabled)
                return;
            if (PrintHelper.GetInstance().IsKMorMicrosoftInboxDriver())
                return;
            this.changeList = new Dictionary<string, string>();
            PrintSettingsCollection psc = new PrintSettingsCollection(this);
            string changedFeature = "";
            if (sourceFeature != null)
                changedFeature = sourceFeature.Name;
            // do constraints on the copied settings collection
            ConstraintsManager.GetInstance().DoConstraints(psc, changedFeature);
            constrainedSettingsCollection = psc;
            constrainedFeature = sourceFeature;
            verifyChangeAction(fromUI);
        }

        public event EventHandler<ConstraintsCompletedEventArgs> OnConstraintsCompleted;

        /// <summary>
        /// Uses the copy stored by the last DoConstraints, so that call must come first. The event
        /// is raised after the copy so that handlers see the constrained values.
        /// </summary>
        private void DoChange()
        {
            // copy settings to current settings collection
            CopySettingsFromCollection(constrainedSettingsCollection);
            DoOnconstraintsCompleted();
        }

        /// <summary>
        /// With no source feature, as when called from PerformConstraints, nothing is reverted, but
        /// the completion event is still raised.
        /// </summary>
        private void IgnoreChange()
        {
            // revert feature to original value
            if (constrainedFeature != null)
            {
                constrainedFeature.Revert();
            }
            DoOnconstraintsCompleted();
        }

        /// <summary>
        /// Always reports success and passes the feature that started the last constraint run,
        /// which may be null.
        /// </summary>
        public void DoOnconstraintsCompleted()
        {
            if (OnConstraintsCompleted != null)
            {
                OnConstraintsCompleted(this, new ConstraintsCompletedEventArgs(true, constrainedFeature));
            }
        }

        #endregion Constraints

        /// <summary>
        /// Set from outside; nothing here reads it.
        /// </summary>
        public List<string> PerPageSettingGUIDS { get; set; }
        /// <summary>
        /// Exact match only. ProvideValue uses substring checks on the item only after this test
        /// has passed.
        /// </summary>
        public bool IsPerPageSettingItem(string item)
        {
            return _perPageSettingKeys.Contains(item);
        }
    }
}
