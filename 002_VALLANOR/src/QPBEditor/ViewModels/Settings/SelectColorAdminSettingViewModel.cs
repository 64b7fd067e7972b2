/*
 * Builds the administrator-customize entry for page output color and converts between the
 * printer's color features and a saved JSON fragment. Invoke first registers a mode
 * (input/prohibit) entry in the shared settings list. When two-color fixing is offered, it copies
 * the two-color options into the color feature so that one menu covers both. InitSettingValue
 * loads saved values into the mode and color features, and SaveSettingValue writes them back as
 * three JSON records that share one mode. A selected two-color option is stored as JobTColor On
 * plus that option in JobTColorType, and changing the mode re-runs the visibility and label
 * mapping.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace QPBEditor.ViewModels.Settings
{
    [Obfuscation(Exclude = true)]
    class SelectColorAdminSettingViewModel : SettingViewModel
    {
        public PrinterSetting ColorSetting
        {
            get;
            private set;
        }

        /// <summary>
        /// Mode feature created by the factory under "AdminCtm_SelectColor"; its selected option
        /// name decides whether ColorSetting is shown and how it is labelled. It is assigned in
        /// InitViewModel only when that key is not yet in the settings list.
        /// </summary>
        public PrinterSetting ColorSettingMode // 入力・禁止設定
        {
            get;
            private set;
        }

        /// <summary>
        /// Feature read from "ns0000:JobTColorType"; its options are merged into ColorSetting when
        /// two-color fixing is offered.
        /// </summary>
        public PrinterSetting TwoColor      // TwoColorFeatureであって、2色を設定した場合の有効な色
        {
            get;
            private set;
        }

        public Feature TwoColorFeature     // 二色固定かどうか
        {
            get;
            private set;
        }

        /// <summary>
        /// Cache of the last JSON fragment built by InitSettingValue or SaveSettingValue;
        /// SaveSettingValue(true) returns it as is. Locals with the same name shadow it, so writes
        /// go through this.strColor.
        /// </summary>
        private string strColor
        {
            get;
            set;
        }

        public SelectColorAdminSettingViewModel() : base()
        {}

        /// <summary>
        /// Builds the feature references and merges the options before the base Invoke runs.
        /// </summary>
        public override void Invoke()
        {
            // 設定参照作成
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            //プリンタ設定取得
            ObservableDictionary<string, PrinterSetting> SettingsList = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            // The mode entry is created, subscribed and added only when the list lacks the key; a
            // later call that finds the key skips all three steps.
            if (!SettingsList.ContainsKey("AdminCtm_SelectColor"))
            {
                //管理者カスタマイズ設定に入力・禁止の設定を作成
                ColorSettingMode =
                    QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting("AdminCtm_SelectColor");

                DisplayName =
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SelectColor");
                ColorSettingMode.DisplayName = DisplayName;
                // Subscribing here makes each change of the input/prohibit mode refresh the color
                // feature's visibility and label.
                ColorSettingMode.SettingChanged += FeatureSettingMode_SettingChanged;
                SettingsList.Add("AdminCtm_SelectColor", ColorSettingMode);
            }
            //Feature 設定取得
            ColorSetting = SettingsList["psk:PageOutputColor"];
            IsAvailable = ColorSetting.IsAvailable;

            //ns0000:JobTColorType、ns0000:JobTColor 設定取得
            TwoColor = SettingsList["ns0000:JobTColorType"];
            TwoColorFeature = SettingsList["ns0000:JobTColor"] as Feature;

            // 二色固定時のオプション値をカラー設定に追加する。
            if (ColorSetting != null && ColorSetting is Feature && ColorSetting.IsAvailable
                && TwoColorFeature != null && TwoColorFeature.IsAvailable)
            {
                Feature curcolorSetting = ColorSetting as Feature;
                // Merging happens only if JobTColor offers an "ns0000:On" option. For example,
                // with JobTColorType offering BlackR and BlackB, PageOutputColor gains those two
                // options beside Color and Grayscale, so one selection can express both features.
                if (TwoColorFeature.OptionList.Find(p => p.OptionName == "ns0000:On") != null)
                {
                    if (TwoColor != null)
                    {
                        foreach (var item in (TwoColor as Feature).OptionList)
                        {
                            curcolorSetting.AddOption(item);
                        }
                    }
                }
            }

            // Visibility and label both read ColorSettingMode's current option, so they run after
            // the mode entry exists.
            SetOptionsDisplayName();
            SetFeatureSettingVisibility();
            SetFeatureDisplayName();
        }

        /// <summary>
        /// Applies saved admin values. A missing PageOutputColor key resets both features via
        /// Default, while a null entry returns with nothing changed. Otherwise it selects the saved
        /// mode, picks the color option, rebuilds the cached JSON and refreshes visibility.
        /// </summary>
        public void InitSettingValue(Dictionary<string, AdminCustomizeSetting> AdminCustomizeSettingDict )
        {
            List<AdminCustomizeFeatureSetting> ModeSettings = new List<AdminCustomizeFeatureSetting>();
            string strMode = "";
            string strColor = "";
            string strTwoColorValid = "";
            string strTwoColor = "";

            if (AdminCustomizeSettingDict.ContainsKey("psk:PageOutputColor"))
            {
                AdminCustomizeSetting AdminColor = AdminCustomizeSettingDict["psk:PageOutputColor"];
                // 設定情報取得できない場合
                if (AdminColor == null)
                {
                    return;
                }

                // ns0000:JobTColor、ns0000:JobTColorType取得
                AdminCustomizeSetting AdminJobTColor = null;
                AdminCustomizeSetting AdminJobTColorType = null; 
                if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobTColor"))
                {
                    AdminJobTColor = AdminCustomizeSettingDict["ns0000:JobTColor"];
                }
                if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobTColorType"))
                {
                    AdminJobTColorType = AdminCustomizeSettingDict["ns0000:JobTColorType"];
                }

                Feature modeSettingFeature = ColorSettingMode as Feature;

                // 入力 禁止　設定値反映
                Option modeOption = modeSettingFeature[AdminColor.Mode];
                if (modeOption != null)
                {
                    strMode = modeOption.OptionName;
                    modeSettingFeature.SetCurrentlySelectedOption(modeOption, false);
                }

                //カラー設定メニュー　設定値反映
                Feature curcolorSetting = ColorSetting as Feature;
                // psk:PageOutputColor と ns0000:JobTColor、ns0000:JobTColorType の値同期
                if (AdminJobTColor != null && AdminJobTColorType != null && AdminJobTColor.Value == "ns0000:On")
                {
                    modeOption = curcolorSetting[AdminJobTColorType.Value];
                }
                else
                {
                    modeOption = curcolorSetting[AdminColor.Value];
                }
                if (modeOption != null)
                {
                    strColor = modeOption.OptionName;
                    // Full color, grayscale and auto color turn two-color off with BlackR as the
                    // placeholder color. Any other option is a merged two-color one, so BlackR
                    // becomes strTwoColor, and both JobTColor and PageOutputColor get "ns0000:On".
                    // If no option matched, all three values stay empty.
                    if (strColor == "psk:Color" || strColor == "psk:Grayscale" || strColor == "ns0000:AutoColor")
                    {
                        strTwoColorValid = "ns0000:Off";
                        strTwoColor = "ns0000:BlackR";
                    }
                    else
                    {
                        strTwoColor = strColor;
                        strTwoColorValid = "ns0000:On";
                        strColor = strTwoColorValid;
                    }
                }

                // All three records carry the same mode, so the color and two-color features are
                // always locked or opened together.
                ModeSettings.Add(new AdminCustomizeFeatureSetting(ColorSetting.Name, strMode, strColor));
                ModeSettings.Add(new AdminCustomizeFeatureSetting(TwoColorFeature.Name, strMode, strTwoColorValid));
                ModeSettings.Add(new AdminCustomizeFeatureSetting(TwoColor.Name, strMode, strTwoColor));

                string Result = "";
                // The three records are joined with commas, and the trailing comma is trimmed.
                foreach (AdminCustomizeFeatureSetting setting in ModeSettings)
                {
                    Result += setting.ToJSONString() + ",";
                }
                Result = Result.TrimEnd(',');
                this.strColor = Result;

                //カラー設定選択オプションを配置可否と設定モード可否を反映
                if (modeOption != null)
                {
                    //Modeの値を設定できる場合
                    if (modeOption.IsVisible || !IsAvailable)
                    {
                        curcolorSetting.SetCurrentlySelectedOption(modeOption, false);
                    }
                    else
                    {
                        curcolorSetting.SetCurrentlySelectedOption(curcolorSetting.OptionList[0], false);
                    }
                }
                else
                {
                    curcolorSetting.SetCurrentlySelectedOption(curcolorSetting.OptionList[0], false);
                }

                // Re-run because the mode selection may have changed above.
                SetFeatureSettingVisibility();
            }
            else
            {
                Default();
            }
        }

        /// <summary>
        /// Serializes the current selections. With isChangeModel it returns the cached fragment
        /// without reading the features. A mode of "None" or an unavailable setting clears the
        /// cache and returns an empty string.
        /// </summary>
        public string SaveSettingValue(bool isChangeModel = false)
        {
            if (isChangeModel)
            {
                return this.strColor;
            }

            string strMode = (ColorSettingMode as Feature).CurrentlySelectedOption.OptionName;
            if (strMode == "None" || !IsAvailable)
            {
                this.strColor = string.Empty;
                return this.strColor;
            }

            List<AdminCustomizeFeatureSetting> ModeSettings = new List<AdminCustomizeFeatureSetting>();
            string strColor = "";
            string strTwoColorValid = "";
            string strTwoColor = "";
            strColor = (ColorSetting as Feature).CurrentlySelectedOption.OptionName;
           
            // カラー・グレースケール・自動カラーの場合は、二色固定指定→Off、二色固定カラー→BlackR
            if (strColor == "psk:Color" || strColor == "psk:Grayscale" || strColor == "ns0000:AutoColor")
            {
                strTwoColorValid = "ns0000:Off";
                strTwoColor = "ns0000:BlackR";
            }
            else
            {
                strTwoColor = strColor;
                strTwoColorValid = "ns0000:On";
                strColor = strTwoColorValid;
            }
            ModeSettings.Add(new AdminCustomizeFeatureSetting(ColorSetting.Name, strMode, strColor));
            ModeSettings.Add(new AdminCustomizeFeatureSetting(TwoColorFeature.Name, strMode, strTwoColorValid));
            ModeSettings.Add(new AdminCustomizeFeatureSetting(TwoColor.Name, strMode, strTwoColor));

            string Result = "";
            foreach (AdminCustomizeFeatureSetting setting in ModeSettings)
            {
                Result += setting.ToJSONString() + ",";
            }
            Result = Result.TrimEnd(',');
            this.strColor = Result;

            return Result;
        }

        /// <summary>
        /// Handler for mode changes; settingName is not used.
        /// </summary>
        void FeatureSettingMode_SettingChanged(string settingName)
        {
            SetFeatureSettingVisibility();
            SetFeatureDisplayName();
        }

        void SetFeatureSettingVisibility()
        {
            // The mode entry is shown only when the color feature is available. The color
            // feature's own visibility comes from the KW mapping of the selected mode name.
            this.ColorSettingMode.IsVisible = this.ColorSetting.IsAvailable;
            this.ColorSetting.IsVisible = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility(
                (this.ColorSettingMode as Feature).CurrentlySelectedOption.OptionName);
        }

        void SetFeatureDisplayName()
        {
            // The label also comes from the selected mode name, so the same color menu can read
            // differently per mode.
            this.ColorSetting.DisplayName = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsLabel(
                (this.ColorSettingMode as Feature).CurrentlySelectedOption.OptionName);
        }

        /// <summary>
        /// Resets both the color and mode features to their first options.
        /// </summary>
        public override void Default()
        {
            // 設定初期化
            (ColorSetting as Feature).SetCurrentlySelectedOption((ColorSetting as Feature).OptionList[0], false);
            (ColorSettingMode as Feature).SetCurrentlySelectedOption((ColorSettingMode as Feature).OptionList[0], false);
        }
        void SetOptionsDisplayName()
        {
            // Options without a table entry keep their current display name, and every option
            // loses its image path.
            foreach (Option option in (ColorSetting as Feature).OptionList)
            {
                if (Option_Localized_Name.ContainsKey(option.OptionName))
                {
                    option.DisplayName = Option_Localized_Name[option.OptionName];
                }
                option.ImagePath = "";
            }
        }

        #region インポート設定値検証

        // インポート設定値検証
        public string ValidateImportSettings(Dictionary<string, AdminCustomizeSetting> ImportSettings)
        {
            string alertMsg = string.Empty;
            if (ImportSettings.ContainsKey("psk:PageOutputColor"))
            {
                string colorValue = ImportSettings["psk:PageOutputColor"].Value == "ns0000:On" ? ImportSettings["ns0000:JobTColorType"].Value : ImportSettings["psk:PageOutputColor"].Value;

                // The value must match an option of the merged color feature that is both enabled
                // and visible, and the entry's mode must be valid.
                if ((ColorSetting as Feature).OptionList.Where(o => o.OptionName == colorValue && o.IsEnabled && o.IsVisible).ToList().Count() <= 0
                             || !ImportSettings["psk:PageOutputColor"].IsModeValid())
                {
                    ImportSettings.Remove("psk:PageOutputColor");
                    ImportSettings.Remove("ns0000:JobTColor");
                    ImportSettings.Remove("ns0000:JobTColorType");
                    alertMsg = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SelectColor") + "\n";
                }
            }
            // These two checks also run when PageOutputColor is absent, so an invalid mode on
            // either two-color key alone discards the group.
            if (ImportSettings.ContainsKey("ns0000:JobTColor") && !ImportSettings["ns0000:JobTColor"].IsModeValid())
            {
                ImportSettings.Remove("psk:PageOutputColor");
                ImportSettings.Remove("ns0000:JobTColor");
                ImportSettings.Remove("ns0000:JobTColorType");
                alertMsg = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SelectColor") + "\n";
            }
            if (ImportSettings.ContainsKey("ns0000:JobTColorType") && !ImportSettings["ns0000:JobTColorType"].IsModeValid())
            {
                ImportSettings.Remove("psk:PageOutputColor");
                ImportSettings.Remove("ns0000:JobTColor");
                ImportSettings.Remove("ns0000:JobTColorType");
                alertMsg = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SelectColor") + "\n";
            }
            return alertMsg;
        }
        #endregion

        #region ローカライズ名称
        /// <summary>
        /// Built once when the type initializes, which needs the service locator to be ready by
        /// then. Color and AutoColor share the full-color label, and each two-color option maps to
        /// its own string.
        /// </summary>
        static readonly Dictionary<string, string> Option_Localized_Name = new Dictionary<string, string>
        {
            {"ns0000:AutoColor", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_FullColor")},
            {"psk:Color", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_FullColor")},
            {"psk:Grayscale", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_Grayscale")},
            {"ns0000:BlackB", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_2Color_BlackBlue")},
            {"ns0000:BlackCR", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_2Color_BlackCNRed")},
            {"ns0000:BlackC", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_2Color_BlackCyan")},
            {"ns0000:BlackG", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_2Color_BlackGreen")},
            {"ns0000:BlackM", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_2Color_BlackMagenta")},
            {"ns0000:BlackR", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_2Color_BlackRed")},
            {"ns0000:BlackY", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_2Color_BlackYellow")}
        };
        #endregion
    }
}
