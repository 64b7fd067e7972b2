/*
 * Backs the administrator "print type" editor row. One choice covers one-sided, two-sided, 4-in-1
 * and booklet printing, with its visibility controlled by a mode setting created here. Invoke
 * links the printer's duplex feature to whichever booklet feature is available, JobLayout first
 * and JobBooklet otherwise, and copies that feature's 4-in-1 and booklet options into the duplex
 * option list. Saving and loading then split the single choice into two JSON entries: one for the
 * duplex feature and one for the booklet feature. Both InitSettingValue and SaveSettingValue
 * update the comma-joined result cached in strPrnType. ValidateImportSettings removes imported
 * duplex and booklet entries together.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace QPBEditor.ViewModels.Settings
{
    [SuppressMessage("ReSharper", "RedundantDefaultFieldInitializer")]
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]

    internal class PrintTypeAdminSettingViewModel : SettingViewModel
    {
        /// <summary>
        /// This map uses the default case-sensitive comparer. Long-edge and short-edge two-sided
        /// options share one "Duplex" label.
        /// </summary>
        private static readonly Dictionary<string, string> Option_Localized_Name = new Dictionary<string, string>() {
            {"psk:OneSided", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_Simplex")},
            {"psk:TwoSidedLongEdge", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_Duplex")},
            {"psk:TwoSidedShortEdge", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_Duplex")},
            {"ns0000:Bl4in1",ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_Bl4in1")},
            {"ns0000:On",ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_Booklet")}
        };
        
        public PrinterSetting PrintTypeSetting { get; private set; }
        public PrinterSetting PrintTypeSettingMode { get; private set; }
        /// <summary>
        /// Holds the JobLayout feature when it is available, otherwise the JobBooklet feature. Its
        /// Name decides which booklet key is written out.
        /// </summary>
        public Feature BookletSetting { get; private set; }
        /// <summary>
        /// Comma-joined JSON of the duplex entry and the booklet entry, or an empty string.
        /// </summary>
        private string strPrnType { get; set; }
        #region ===Constructor===

        public PrintTypeAdminSettingViewModel()
        {

        }
        #endregion

        #region Public Methods

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }
        #endregion ===Public Methods===

        #region Private Methods

        private void InitViewModel()
        {
            PrinterSettingDictionary dict = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            // Same guarded creation as in the output-method row: the mode setting is added to the
            // shared dictionary and its change handler is attached only when the key is absent.
            if (dict.ContainsKey("AdminCtm_DoubleSides") == false)
            {
                PrintTypeSettingMode = QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting("AdminCtm_DoubleSides");
                PrintTypeSettingMode.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_DoubleSides");
                PrintTypeSettingMode.SettingChanged += new PrinterSetting.PrintSettingChangedHandler(FeatureSettingMode_SettingChanged);
                dict.Add("AdminCtm_DoubleSides", PrintTypeSettingMode);
            }

            PrintTypeSetting = dict["psk:JobDuplexAllDocumentsContiguously"];
            base.IsAvailable = PrintTypeSetting.IsAvailable;

            // Applied before the booklet options are merged, so the two-sided rules act only on
            // the printer's own duplex options.
            DuplexSettingConstraints();

            BookletSetting = dict["ns0000:JobLayout"] as Feature;
            if (BookletSetting.IsAvailable == false)
            {
                BookletSetting = dict["ns0000:JobBooklet"] as Feature;
            }

            // Merging happens only when both features are available. Otherwise the print-type
            // choice offers just the duplex options.
            if (PrintTypeSetting != null && PrintTypeSetting.IsAvailable && BookletSetting != null && BookletSetting.IsAvailable)
            {
                string strFeatureValue = PrintTypeSetting.GetCurrentValue().ToString();

                Feature PrnDuplexFeature = PrintTypeSetting as Feature;
                if ((PrnDuplexFeature != null) && (BookletSetting != null))
                {
                    Option BookletFeature;
                    // Adds the booklet feature's own Option objects, which are looked up by name,
                    // to the duplex list. From then on, a single selection can name a 4-in-1 or
                    // booklet layout.
                    BookletFeature = BookletSetting.OptionList.Find(p => p.OptionName == "ns0000:Bl4in1");
                    if (BookletFeature != null)
                    {
                        PrnDuplexFeature.AddOption(BookletFeature);
                    }

                    BookletFeature = BookletSetting.OptionList.Find(p => p.OptionName == "ns0000:On");
                    if (BookletFeature != null)
                    {
                        PrnDuplexFeature.AddOption(BookletFeature);
                    }
                }
            }

            // Runs after the merge, so the added 4-in-1 and booklet options also get their
            // localized labels.
            SetOptionsDisplayName();

            SetFeatureSettingVisibility();
            SetFeatureDisplayName();
        }

        /// <summary>
        /// Reads the stored duplex entry plus an optional booklet entry under either booklet key.
        /// It selects the matching options and rebuilds strPrnType. If there is no duplex entry,
        /// everything resets to defaults. If the entry is null, nothing changes.
        /// </summary>
        public void InitSettingValue(Dictionary<string, AdminCustomizeSetting> AdminCustomizeSettingDict)
        {
            var mode = ""; var value = "";var displayValue = "";
            List<AdminCustomizeFeatureSetting> advFeatureSettings = new List<AdminCustomizeFeatureSetting>();
            if (AdminCustomizeSettingDict.ContainsKey("psk:JobDuplexAllDocumentsContiguously"))
            {
                AdminCustomizeSetting advSetting = AdminCustomizeSettingDict["psk:JobDuplexAllDocumentsContiguously"];
                AdminCustomizeSetting bookSetting = null;
                AdminCustomizeSetting bl4in1Setting = null;
                if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobLayout"))
                {
                    bookSetting = AdminCustomizeSettingDict["ns0000:JobLayout"];
                }

                if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobBooklet"))
                {
                    bl4in1Setting = AdminCustomizeSettingDict["ns0000:JobBooklet"];
                }

                if (advSetting == null)
                    return;
                Option option_ss1 = (this.PrintTypeSettingMode as Feature)[advSetting.Mode];
                if (option_ss1 != null)
                {
                    mode = option_ss1.OptionName;
                    (this.PrintTypeSettingMode as Feature).SetCurrentlySelectedOption(option_ss1);
                }

                Option option_ss2 = (this.PrintTypeSetting as Feature)[advSetting.Value];
                // A stored 4-in-1 layout or an "On" booklet takes priority over the stored duplex
                // value. The visible "ns0000:Bl4in1" option is tried first, then the visible
                // "ns0000:On" option. If neither is visible, the stored duplex value is used.
                if (bookSetting != null && bookSetting.Value == "ns0000:Bl4in1" ||
                    bl4in1Setting != null && bl4in1Setting.Value == "ns0000:On")
                {
                    Option opt;
                    opt = (this.PrintTypeSetting as Feature).OptionList.Find(p => p.OptionName == "ns0000:Bl4in1");
                    if (opt != null && opt.IsVisible)
                    {
                        option_ss2 = (this.PrintTypeSetting as Feature)["ns0000:Bl4in1"];
                    }
                    else
                    {
                        opt = (this.PrintTypeSetting as Feature).OptionList.Find(p => p.OptionName == "ns0000:On");
                        if (opt != null && opt.IsVisible)
                        {
                            option_ss2 = (this.PrintTypeSetting as Feature)["ns0000:On"];
                        }
                    }
                }
                else
                {
                    option_ss2 = (this.PrintTypeSetting as Feature)[advSetting.Value];
                }
                if (option_ss2 != null)
                {
                    value = option_ss2.OptionName;
                    // Any plain sided choice is written to the booklet entry as "ns0000:Off". A
                    // booklet choice is written to both entries. For example,
                    // "psk:TwoSidedLongEdge" gives a duplex entry with that value and a booklet
                    // entry with "ns0000:Off".
                    if (value == "psk:OneSided" || value == "psk:TwoSidedShortEdge" || value == "psk:TwoSidedLongEdge")
                    {
                        displayValue = "ns0000:Off";
                    }
                    else
                    {
                        displayValue = value;
                    }

                    advFeatureSettings.Add(new AdminCustomizeFeatureSetting(this.PrintTypeSetting.Name, mode, value));
                    if (BookletSetting.Name == "ns0000:JobLayout")
                    {
                        advFeatureSettings.Add(new AdminCustomizeFeatureSetting("ns0000:JobLayout", mode, displayValue));
                    }
                    else if (BookletSetting.Name == "ns0000:JobBooklet")
                    {
                        advFeatureSettings.Add(new AdminCustomizeFeatureSetting("ns0000:JobBooklet", mode, displayValue));
                    }
                }
                // When no option matched, the list is empty and the cached string becomes empty.
                string strSettings = "";
                foreach (AdminCustomizeFeatureSetting fs in advFeatureSettings)
                {
                    strSettings += fs.ToJSONString() + ",";
                }
                strSettings = strSettings.TrimEnd(',');

                strPrnType = strSettings;

                if (option_ss2 != null)
                {
                    // A matched option is selected if it is visible, or if the feature is
                    // unavailable. Otherwise the method falls through to the default choice below.
                    if (option_ss2.IsVisible || !base.IsAvailable)
                    {
                        (this.PrintTypeSetting as Feature).SetCurrentlySelectedOption(option_ss2);
                        return;
                    }
                }

                // The fallback prefers index 1 when it is visible, otherwise index 0, so the list
                // must hold at least two options.
                Option feature = ((this.PrintTypeSetting as Feature).OptionList[1].IsVisible) ?
                    (this.PrintTypeSetting as Feature).OptionList[1] : (this.PrintTypeSetting as Feature).OptionList[0];

                (this.PrintTypeSetting as Feature).SetCurrentlySelectedOption(feature);
            }
            else
            {
                Default();
            }
        }

        /// <summary>
        /// Mirrors InitSettingValue in reverse. For example, with mode "M" and selection
        /// "ns0000:On" under JobBooklet, the result is the duplex JSON, a comma, and the JobBooklet
        /// JSON, both carrying value "ns0000:On".
        /// </summary>
        public string SaveSettingValue(bool isChangeModel = false)
        {
            if (isChangeModel)
            {
                return strPrnType;
            }
            string mode = ((this.PrintTypeSettingMode as Feature).CurrentlySelectedOption.OptionName);
            // A "None" mode, or an unavailable duplex feature, saves nothing and clears the cache.
            if (mode == "None" || !base.IsAvailable)
            {
                strPrnType = string.Empty;
                return strPrnType;
            }
            List<AdminCustomizeFeatureSetting> advFeatureSettings = new List<AdminCustomizeFeatureSetting>();
            string value = "";
            string displayValue = "";
            value = ((this.PrintTypeSetting as Feature).CurrentlySelectedOption.OptionName);
            if (value == "psk:OneSided" || value == "psk:TwoSidedShortEdge" || value == "psk:TwoSidedLongEdge")
            {
                displayValue = "ns0000:Off";
            }
            else
            {
                displayValue = value;
            }

            advFeatureSettings.Add(new AdminCustomizeFeatureSetting(this.PrintTypeSetting.Name, mode, value));

            // The booklet entry is written only under the key that was chosen in InitViewModel. If
            // BookletSetting has neither name, only the duplex entry is saved.
            if (BookletSetting.Name == "ns0000:JobLayout")
            {
                advFeatureSettings.Add(new AdminCustomizeFeatureSetting("ns0000:JobLayout", mode, displayValue));
            }
            else if (BookletSetting.Name == "ns0000:JobBooklet")
            {
                advFeatureSettings.Add(new AdminCustomizeFeatureSetting("ns0000:JobBooklet", mode, displayValue));
            }

            string strans = "";

            foreach (AdminCustomizeFeatureSetting fs in advFeatureSettings)
            {
                strans += fs.ToJSONString() + ",";
            }
            strans = strans.TrimEnd(',');
            strPrnType = strans;

            return strans;
        }
        private void DuplexSettingConstraints()
        {
            Feature DuplexFeature = PrintTypeSetting as Feature;
            if (DuplexFeature == null)
            {
                return;
            }

            if (DuplexFeature["psk:TwoSidedLongEdge"] != null)
            {
                // Clears the long-edge option's image path.
                DuplexFeature["psk:TwoSidedLongEdge"].ImagePath = null;
            }

            // Only one two-sided option stays visible; the short-edge one is hidden when both
            // exist.
            if (DuplexFeature["psk:TwoSidedShortEdge"] != null && DuplexFeature["psk:TwoSidedLongEdge"] != null)
            {
                DuplexFeature["psk:TwoSidedShortEdge"].IsVisible = false;
            }
        }
        /// <summary>
        /// Visibility, label and the two-sided rules are re-applied whenever the mode selection
        /// changes.
        /// </summary>
        private void FeatureSettingMode_SettingChanged(string settingName)
        {
            SetFeatureSettingVisibility();
            SetFeatureDisplayName();
            DuplexSettingConstraints();
        }

        private void SetFeatureSettingVisibility()
        {
            // The mode row is shown only while the printer supports duplex. The value row follows
            // the shared mapping for the mode option's name.
            PrintTypeSettingMode.IsVisible = PrintTypeSetting.IsAvailable;
            PrintTypeSetting.IsVisible = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility((PrintTypeSettingMode as Feature).CurrentlySelectedOption.OptionName);
        }
        private void SetFeatureDisplayName()
        {
            PrintTypeSetting.DisplayName = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsLabel((PrintTypeSettingMode as Feature).CurrentlySelectedOption.OptionName);
        }

        public override void Default()
        {
            // Prefers the second option when it is visible, otherwise the first. The mode is reset
            // to its first option.
            Option feature = ((PrintTypeSetting as Feature).OptionList[1].IsVisible) ?
                (PrintTypeSetting as Feature).OptionList[1] : (PrintTypeSetting as Feature).OptionList[0];

            (PrintTypeSetting as Feature).SetCurrentlySelectedOption(feature);
            (PrintTypeSettingMode as Feature).SetCurrentlySelectedOption((PrintTypeSettingMode as Feature).OptionList[0]);
        }
        private void SetOptionsDisplayName()
        {
            foreach (Option option in (PrintTypeSetting as Feature).OptionList)
            {
                if (Option_Localized_Name.ContainsKey(option.OptionName))
                {
                    option.DisplayName = Option_Localized_Name[option.OptionName];
                }
            }
        }

        /// <summary>
        /// The value to check is the booklet value, taken from JobLayout first and then JobBooklet.
        /// If that value is "ns0000:Off" or empty, the duplex value is checked instead. Because
        /// booklet options were merged into the duplex list, both kinds of value are checked
        /// against that one list.
        /// </summary>
        public string ValidateImportSettings(Dictionary<string, AdminCustomizeSetting> ImportSettings)
        {
            string strPrnTypeValidateMsg = string.Empty;
            if (ImportSettings.ContainsKey("psk:JobDuplexAllDocumentsContiguously"))
            {

                string strBookletModeValue = "";
                if (ImportSettings.ContainsKey("ns0000:JobLayout"))
                {
                    strBookletModeValue = ImportSettings["ns0000:JobLayout"].Value;
                }
                else if (ImportSettings.ContainsKey("ns0000:JobBooklet"))
                {
                    strBookletModeValue = ImportSettings["ns0000:JobBooklet"].Value;
                }
                strBookletModeValue = (strBookletModeValue == "ns0000:Off" || strBookletModeValue == "") ?
                        ImportSettings["psk:JobDuplexAllDocumentsContiguously"].Value : strBookletModeValue;
                bool isValidDuplexModeValue = (this.PrintTypeSetting as Feature).OptionList.Where(o => o.OptionName == strBookletModeValue && o.IsEnabled && o.IsVisible).ToList().Count() > 0;
                // A duplex entry that fails removes the duplex entry and both booklet entries, so
                // a half pair is never imported.
                if (!(isValidDuplexModeValue) || (ImportSettings["psk:JobDuplexAllDocumentsContiguously"].IsModeValid() == false))
                {
                    ImportSettings.Remove("psk:JobDuplexAllDocumentsContiguously");
                    ImportSettings.Remove("ns0000:JobLayout");
                    ImportSettings.Remove("ns0000:JobBooklet");
                    strPrnTypeValidateMsg = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_DoubleSides") + "\n";
                }
            }
            // Each booklet entry's mode is checked separately, and a failure also removes the
            // duplex entry. The message is assigned rather than appended, so it holds at most one
            // line.
            if (ImportSettings.ContainsKey("ns0000:JobLayout") && (ImportSettings["ns0000:JobLayout"].IsModeValid() == false))
            {
                ImportSettings.Remove("psk:JobDuplexAllDocumentsContiguously");
                ImportSettings.Remove("ns0000:JobLayout");
                strPrnTypeValidateMsg = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_DoubleSides") + "\n";
            }
            if (ImportSettings.ContainsKey("ns0000:JobBooklet") && (ImportSettings["ns0000:JobBooklet"].IsModeValid() == false))
            {
                ImportSettings.Remove("psk:JobDuplexAllDocumentsContiguously");
                ImportSettings.Remove("ns0000:JobBooklet");
                strPrnTypeValidateMsg = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_DoubleSides") + "\n";
            }
            return strPrnTypeValidateMsg;

        }

        #endregion ===Private Methods===
    }
}
