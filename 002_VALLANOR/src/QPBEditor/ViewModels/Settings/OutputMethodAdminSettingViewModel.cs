/*
 * Backs the administrator "output method" editor row, which is a pair of settings: a mode setting
 * created here and the printer's job-hold setting, whose visibility and label follow the chosen
 * mode. Invoke builds or links both settings in the shared print-settings dictionary before the
 * base class runs. InitSettingValue loads a stored entry into both selections, and
 * SaveSettingValue turns the selections back into one JSON entry. ValidateImportSettings removes
 * an imported entry that the current option list cannot accept. Both InitSettingValue and
 * SaveSettingValue update a cached string, and SaveSettingValue returns that string when asked to
 * skip a rebuild.
 */
using System;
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

    internal class OutputMethodAdminSettingViewModel : SettingViewModel
    {
        public PrinterSetting OutputMethodSetting { get; private set; }
        public PrinterSetting OutputMethodSettingMode { get; private set; }

        /// <summary>
        /// Maps option names to localized labels, ignoring case. The labels are resolved once, when
        /// the type is first initialized. Several option names share one label, so three
        /// secure-print variants all display the same text.
        /// </summary>
        private  static readonly Dictionary<string, string> Option_Localized_Name = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"ns0000:Off", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_NormalPrint")},
            {"ns0000:StoreJob", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_StoreJob")},
            {"ns0000:PrintHold", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_PrintHold")},
            {"ns0000:On", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SecurePrint")},
            {"ns0000:ON_SECURE_ENCRYPT", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SecurePrint")},
            {"ns0000:ON_SECURE", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SecurePrint")},
            {"ns0000:Store",ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SaveBox")},
            {"ns0000:StorePrint",ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SaveBoxAndPrint")},
            {"ns0000:ON_STORE", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SaveBoxAndPrint")},
            {"ns0000:KMProof",ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_ProofAndPrint")},
            {"ns0000:PROOF", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_ProofAndPrint")},
            {"ns0000:KMCrtStore",ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_TouchAndPrint")}
        };

        /// <summary>
        /// Last JSON produced by InitSettingValue or SaveSettingValue. It is empty when the mode is
        /// "None" or the setting is unavailable.
        /// </summary>
        private string strOutputMethod { get; set; }
        #region ===Constructor===

        public OutputMethodAdminSettingViewModel()
        {

        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The settings must be built before the base Invoke runs, because the base class works
        /// with the settings assigned here.
        /// </summary>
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
            // The mode setting lives in the shared dictionary. The guard keeps Add from being
            // called with a key that is already present, and the change handler is attached in the
            // same step.
            if (dict.ContainsKey("AdminCtm_OutputMethod") == false)
            {
                OutputMethodSettingMode = QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting("AdminCtm_OutputMethod");
                OutputMethodSettingMode.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_OutputMethod");
                OutputMethodSettingMode.SettingChanged += new PrinterSetting.PrintSettingChangedHandler(FeatureSettingMode_SettingChanged);
                dict.Add("AdminCtm_OutputMethod", OutputMethodSettingMode);
            }
            // The value setting is the printer's own job-hold feature. This view model wraps it
            // and does not create it.
            OutputMethodSetting = dict["ns0000:JobHold"];

            // The row's availability mirrors the printer feature. SaveSettingValue and
            // InitSettingValue both test it.
            base.IsAvailable = OutputMethodSetting.IsAvailable;
            SetFeatureSettingVisibility();
            SetFeatureDisplayName();
            SetOptionsDisplayName();
        }
        /// <summary>
        /// With isChangeModel true, the cached string is returned unchanged. Otherwise the cache is
        /// rebuilt from the current selections. For example, with mode "M" and job-hold option
        /// "ns0000:StoreJob", the method stores and returns the JSON of (job-hold name, "M",
        /// "ns0000:StoreJob").
        /// </summary>
        public string SaveSettingValue(bool isChangeModel = false)
        {
            if (isChangeModel)
            {
                return strOutputMethod;    
            }
            string value=((OutputMethodSettingMode as Feature).CurrentlySelectedOption.OptionName);
            // A "None" mode, or an unavailable feature, saves an empty string and no entry.
            if (value == "None"||!base.IsAvailable)
            {
                strOutputMethod=String.Empty;
                return strOutputMethod;
            }
            string secValue = ((OutputMethodSetting as Feature).CurrentlySelectedOption.OptionName);
            AdminCustomizeFeatureSetting setting = new AdminCustomizeFeatureSetting(OutputMethodSetting.Name, value, secValue);
            strOutputMethod=setting.ToJSONString();
            return setting.ToJSONString();
        }
        public void InitSettingValue(Dictionary<string, AdminCustomizeSetting> AdminCustomizeSettingDict)
        {
            var mode = ""; var value = "";
            if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobHold"))
            {
                AdminCustomizeSetting advSetting = AdminCustomizeSettingDict["ns0000:JobHold"];
                if (advSetting == null)
                    return;
                // The stored mode is looked up by name. If no option matches, the mode keeps its
                // current selection and the JSON gets an empty mode.
                Option option_s2 = (this.OutputMethodSettingMode as Feature)[advSetting.Mode];
                if (option_s2 != null)
                {
                    mode = option_s2.OptionName;
                    (this.OutputMethodSettingMode as Feature).SetCurrentlySelectedOption(option_s2);
                }

                Option option_ss2 = (this.OutputMethodSetting as Feature)[advSetting.Value];
                if (option_ss2 != null)
                {
                    // A hidden stored value is kept only while the feature is unavailable. In
                    // every other case where the stored value cannot be used, the first option is
                    // selected.
                    if (option_ss2.IsVisible || !base.IsAvailable)
                    {
                        (this.OutputMethodSetting as Feature).SetCurrentlySelectedOption(option_ss2);

                    }
                    else
                    {
                        (this.OutputMethodSetting as Feature).SetCurrentlySelectedOption((this.OutputMethodSetting as Feature).OptionList[0]);
                    }
                }
                else
                {
                    (this.OutputMethodSetting as Feature).SetCurrentlySelectedOption((this.OutputMethodSetting as Feature).OptionList[0]);
                }
                if (option_ss2 != null)
                {
                    // When the stored value has no matching option, the JSON records an empty
                    // value even though the first option was selected.
                    value = option_ss2.OptionName;
                }

                AdminCustomizeFeatureSetting setting = new AdminCustomizeFeatureSetting(OutputMethodSetting.Name, mode, value);
                strOutputMethod = setting.ToJSONString();
            }
            else
            {
                // With no stored entry, both selections are reset. The cached string is left as it
                // was.
                Default();
            }
        }
        private void FeatureSettingMode_SettingChanged(string settingName)
        {
            SetFeatureSettingVisibility();
            SetFeatureDisplayName();
        }

        private void SetFeatureSettingVisibility()
        {

            // The mode option's name decides, through the shared mapping, whether the value
            // setting is shown.
            OutputMethodSetting.IsVisible = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility((OutputMethodSettingMode as Feature).CurrentlySelectedOption.OptionName);
        }
        private void SetFeatureDisplayName()
        {

            OutputMethodSetting.DisplayName = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsLabel((OutputMethodSettingMode as Feature).CurrentlySelectedOption.OptionName);
        }

        /// <summary>
        /// Resets both settings to index 0, so each option list must hold at least one entry.
        /// </summary>
        public override void Default()
        {
            (OutputMethodSetting as Feature).SetCurrentlySelectedOption((OutputMethodSetting as Feature).OptionList[0]);
            (OutputMethodSettingMode as Feature).SetCurrentlySelectedOption((OutputMethodSettingMode as Feature).OptionList[0]);
        }
        private void SetOptionsDisplayName()
        {
            foreach (Option option in (OutputMethodSetting as Feature).OptionList)
            {
                // Options missing from the map keep their existing display names.
                if (Option_Localized_Name.ContainsKey(option.OptionName))
                {
                    option.DisplayName = Option_Localized_Name[option.OptionName];
                }
            }
        }

        /// <summary>
        /// An entry is kept only if its value names an option that is both enabled and visible, and
        /// its mode passes IsModeValid. A rejected entry is removed from the caller's dictionary,
        /// and the method returns the localized setting name followed by a newline, or an empty
        /// string when nothing was removed.
        /// </summary>
        public string ValidateImportSettings(Dictionary<string, AdminCustomizeSetting> ImportSettings)
        {
            string strOutMethodValidateMsg = string.Empty;
            if (ImportSettings.ContainsKey("ns0000:JobHold"))
            {
                Feature OutputFeature = this.OutputMethodSetting as Feature;
                const string strSettingOutputMethodTmp = "ns0000:JobHold";
                string strOutputMethodValue = ImportSettings[strSettingOutputMethodTmp].Value;
                bool isValidOutputMethodValue = OutputFeature.OptionList.Where(o => o.OptionName == strOutputMethodValue && o.IsEnabled && o.IsVisible).ToList().Count() > 0;
                if (!(isValidOutputMethodValue) || (ImportSettings[strSettingOutputMethodTmp].IsModeValid() == false))
                {
                    ImportSettings.Remove(strSettingOutputMethodTmp);
                    strOutMethodValidateMsg = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_OutputMethod") + "\n";
                }
            }
            return strOutMethodValidateMsg;
        }

        #endregion ===Private Methods===
    }
}
