/*
 * Backs the secure-print section of the admin settings screen, which pairs an ID value and a
 * password value with one mode selector each. InitViewModel runs from Invoke. It takes the two
 * value settings from the shared current-settings dictionary, and creates and registers the two
 * mode features there when they are absent. When a mode changes, the handler refreshes each
 * value's visibility and label. InitSettingValue loads entries keyed by the value settings' names,
 * ValidateImportSettings drops invalid entries, and ValidateInput and ResetInvalid check what is
 * on screen. SaveSettingValue serialises both pairs to a comma-joined JSON string, which is also
 * cached in strSecurePrint.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Documents;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace QPBEditor.ViewModels.Settings
{
    [System.Reflection.Obfuscation(Exclude = true)]
    internal class SecurePrintAdminSettingViewModel : SettingViewModel
    {

        public string SecurePrintHeader { get; set; }
        /// <summary>
        /// Value settings taken from the shared dictionary by key. The matching mode properties
        /// hold features whose selected option decides each value's visibility, its label, and
        /// whether its value is saved.
        /// </summary>
        public PrinterSetting SecurePrintID { get; private set; }
        public PrinterSetting SecurePrintIDMode { get; private set; }
        public PrinterSetting SecurePrintPassword { get; private set; }
        public PrinterSetting SecurePrintPasswordMode { get; private set; }

        /// <summary>
        /// Last serialised result, set by InitSettingValue or SaveSettingValue;
        /// SaveSettingValue(true) returns it unchanged.
        /// </summary>
        private string strSecurePrint { get; set; }


        public SecurePrintAdminSettingViewModel()
        {

        }

        public override void Invoke()
        {
            // Resolves all four settings before the base handling runs.
            this.InitViewModel();
            base.Invoke();
        }
        private void InitViewModel()
        {
            // This dictionary belongs to the singleton's current settings, so mode features added
            // here stay in it for later lookups.
            PrinterSettingDictionary _currentSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;

            // The mode feature is made, labelled, subscribed and added only when its key is
            // missing, so a repeat run does not register the key or the handler a second time.
            if (!_currentSetting.ContainsKey("AdminCtm_SecurePrintID"))
            {
                SecurePrintIDMode = QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting("AdminCtm_SecurePrintID");
                SecurePrintIDMode.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SecurePrintID");
                SecurePrintIDMode.SettingChanged += FeatureSettingMode_SettingChanged;
                _currentSetting.Add("AdminCtm_SecurePrintID", SecurePrintIDMode);
            }
            SecurePrintID = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobKMJobID"];

            if (!_currentSetting.ContainsKey("AdminCtm_SecurePrintPassword"))
            {
                SecurePrintPasswordMode = QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting("AdminCtm_SecurePrintPassword");
                SecurePrintPasswordMode.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SecurePrintPassword");
                SecurePrintPasswordMode.SettingChanged += FeatureSettingMode_SettingChanged;
                _currentSetting.Add("AdminCtm_SecurePrintPassword", SecurePrintPasswordMode);
            }
            SecurePrintPassword = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobHoldKey"];

            // The section counts as available when either value setting is; when neither is,
            // SaveSettingValue stores and returns an empty string.
            IsAvailable = SecurePrintID.IsAvailable || SecurePrintPassword.IsAvailable;

            SecurePrintHeader = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SecurePrintSetting");

            // Visibility and labels are applied here from the initial mode selections, and again
            // on every mode change through FeatureSettingMode_SettingChanged.
            SetFeatureSettingVisibility();
            SetFeatureDisplayName();
        }
        /// <summary>
        /// A present entry sets mode and value through InitModeAndFeature; an absent one clears the
        /// value and selects the first mode option. The cached string is then rebuilt from only
        /// those entries whose mode names an existing option, so SaveSettingValue(true) returns
        /// what was loaded.
        /// </summary>
        public void InitSettingValue(Dictionary<string, AdminCustomizeSetting> AdminCustomizeSettingDict)
        {
            if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobKMJobID"))
            {
                InitModeAndFeature(
                                this.SecurePrintIDMode
                              , this.SecurePrintID
                              , AdminCustomizeSettingDict["ns0000:JobKMJobID"]
                              );
            }
            else
            {
                this.SecurePrintID.SetCurrentValue(string.Empty);
                (this.SecurePrintIDMode as Feature).SetCurrentlySelectedOption((this.SecurePrintIDMode as Feature).OptionList[0], false);
            }

            if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobHoldKey"))
            {
                InitModeAndFeature(
                                this.SecurePrintPasswordMode
                              , this.SecurePrintPassword
                              , AdminCustomizeSettingDict["ns0000:JobHoldKey"]
                              );
            }
            else
            {
                this.SecurePrintPassword.SetCurrentValue(string.Empty);
                (this.SecurePrintPasswordMode as Feature).SetCurrentlySelectedOption((this.SecurePrintPasswordMode as Feature).OptionList[0], false);
            }

            // _mode and _value are shared by both blocks below and reassigned before each use.
            List<AdminCustomizeFeatureSetting> FeatureSettings = new List<AdminCustomizeFeatureSetting>();
            string _mode = "";
            string _value = "";
            Feature _securePrintID = this.SecurePrintIDMode as Feature;
            if (_securePrintID != null && AdminCustomizeSettingDict.ContainsKey("ns0000:JobKMJobID"))
            {
                var _securePrintIDSetting = AdminCustomizeSettingDict["ns0000:JobKMJobID"];
                // The imported Mode is looked up as an option of the mode feature; as in
                // InitModeAndFeature, an empty or unknown mode adds no entry.
                Option _securePrintIDOption = string.IsNullOrEmpty(_securePrintIDSetting.Mode) ? null : _securePrintID[_securePrintIDSetting.Mode];
                if (_securePrintIDOption != null)
                {
                    _mode = _securePrintIDOption.OptionName;
                    _value = _securePrintIDSetting.Value;
                    FeatureSettings.Add(new AdminCustomizeFeatureSetting(this.SecurePrintID.Name, _mode, _value));
                }
            }
            Feature _securePrintPassword = this.SecurePrintPasswordMode as Feature;
            if (_securePrintPassword != null && AdminCustomizeSettingDict.ContainsKey("ns0000:JobHoldKey"))
            {
                var _securePrintPasswordSetting = AdminCustomizeSettingDict["ns0000:JobHoldKey"];
                Option _securePrintPasswordOption = string.IsNullOrEmpty(_securePrintPasswordSetting.Mode) ? null : _securePrintPassword[_securePrintPasswordSetting.Mode];
                if (_securePrintPasswordOption != null)
                {
                    _mode = _securePrintPasswordOption.OptionName;
                    _value = _securePrintPasswordSetting.Value;
                    FeatureSettings.Add(new AdminCustomizeFeatureSetting(this.SecurePrintPassword.Name, _mode, _value));
                }
            }


            // Each entry's JSON text is joined with commas and no enclosing brackets are added:
            // texts A and B give "A,B", and no entries give an empty string.
            string _strSecurePrint = "";
            foreach (var item in FeatureSettings)
            {
                _strSecurePrint = _strSecurePrint + item.ToJSONString() + ",";
            }
            _strSecurePrint = _strSecurePrint.TrimEnd(',');
            this.strSecurePrint = _strSecurePrint;

        }
        /// <summary>
        /// Sets mode and value together only when the mode names an option of the feature. On a
        /// null entry, an empty mode or an unknown mode, both stay as they are, unlike the
        /// absent-key case in InitSettingValue, which clears them.
        /// </summary>
        private void InitModeAndFeature(PrinterSetting printSettingMode, PrinterSetting printSetting, AdminCustomizeSetting initVal)
        {
            Feature printSettingModeFeature = printSettingMode as Feature;
            if (printSettingModeFeature != null && initVal != null && !string.IsNullOrEmpty(initVal.Mode) &&
                printSettingModeFeature[initVal.Mode] != null)
            {
                Option _selectedOption = printSettingModeFeature[initVal.Mode];
                printSettingModeFeature.SetCurrentlySelectedOption(_selectedOption, false);
                printSetting.SetCurrentValue(initVal.Value);
            }
        }




        /// <summary>
        /// Serialises the ID pair, then the password pair, and caches the result in strSecurePrint.
        /// </summary>
        public string SaveSettingValue(bool isChangeModel = false)
        {
            //モデルを変えた場合は再度保存しない
            if (isChangeModel)
            {
                return this.strSecurePrint;
            }

            // The ID mode is read before the availability check, so the mode feature needs a
            // selected option even when the section is unavailable.
            string _strSecurePrintByMode = ((this.SecurePrintIDMode as Feature).CurrentlySelectedOption).OptionName;
            if (!IsAvailable)
            {
                strSecurePrint = string.Empty;
                return strSecurePrint;
            }

            List<AdminCustomizeFeatureSetting> FeatureSettings = new List<AdminCustomizeFeatureSetting>();
            string _strSecurePrint = "";
            // A mode named "None" saves the mode with an empty value; any other mode saves the
            // value setting's current Value as text.
            if (_strSecurePrintByMode != "None")
            {
                _strSecurePrint = ((this.SecurePrintID as CustomValueSetting).Value).ToString();
            }
            else
            {
                _strSecurePrint = "";
            }
            FeatureSettings.Add(new AdminCustomizeFeatureSetting(this.SecurePrintID.Name, _strSecurePrintByMode, _strSecurePrint));

            // The same locals are reused for the password pair.
            _strSecurePrintByMode = ((this.SecurePrintPasswordMode as Feature).CurrentlySelectedOption).OptionName;

            if (_strSecurePrintByMode != "None")
            {
                _strSecurePrint = ((this.SecurePrintPassword as CustomValueSetting).Value).ToString();
            }
            else
            {
                _strSecurePrint = "";
            }
            FeatureSettings.Add(new AdminCustomizeFeatureSetting(this.SecurePrintPassword.Name, _strSecurePrintByMode, _strSecurePrint));

            string _strSecurePrintAll = "";
            foreach (var item in FeatureSettings)
            {
                _strSecurePrintAll = _strSecurePrintAll + item.ToJSONString() + ",";
            }
            _strSecurePrintAll = _strSecurePrintAll.TrimEnd(',');
            this.strSecurePrint = _strSecurePrintAll;

            return _strSecurePrintAll;
        }


        /// <summary>
        /// Returns "header - mode display name" for the first available, visible setting whose
        /// current value fails its check, with the ID checked before the password. An empty string
        /// means both pass, and hidden or unavailable settings are never checked.
        /// </summary>
        public string ValidateInput()
        {

            if (this.SecurePrintID.IsAvailable && this.SecurePrintID.IsVisible && !isValidSecurityPrintID())
            {
                return SecurePrintHeader + " - " + SecurePrintIDMode.DisplayName;
            }

            if (this.SecurePrintPassword.IsAvailable && this.SecurePrintPassword.IsVisible && !isValidSecurityPrintPassword())
            { 
                return SecurePrintHeader + " - " + SecurePrintPasswordMode.DisplayName;
            }
            return "";
        }
        /// <summary>
        /// Uses the same conditions as ValidateInput, and for each failing setting clears the value
        /// and selects the first mode option, as Default does.
        /// </summary>
        public void ResetInvalid()
        {
            if (this.SecurePrintID.IsAvailable && this.SecurePrintID.IsVisible && !isValidSecurityPrintID())
            {
                this.SecurePrintID.SetCurrentValue(string.Empty);
                (this.SecurePrintIDMode as Feature).SetCurrentlySelectedOption((this.SecurePrintIDMode as Feature).OptionList[0], false);
            }

            if (this.SecurePrintPassword.IsAvailable && this.SecurePrintPassword.IsVisible && !isValidSecurityPrintPassword())
            {
                this.SecurePrintPassword.SetCurrentValue(string.Empty);
                (this.SecurePrintPasswordMode as Feature).SetCurrentlySelectedOption((this.SecurePrintPasswordMode as Feature).OptionList[0], false);
            }
        }


        /*インプットチェック、インポートで共通する*/
        private bool isValidSecurityPrintID(string validationString = "")
        {
            // An empty argument means the current ID value is checked instead.
            string securityPrintValue = validationString == "" ? SecurePrintID.GetCurrentValue().ToString() : validationString;

            // null, empty, whitespace
            if (string.IsNullOrWhiteSpace(securityPrintValue))
            {
                // Empty or whitespace-only input always fails, so the ID is required whatever
                // MinLength is.
                return false;
            }

            //最小入力文字数の判定
            if (securityPrintValue.Length < ((CustomValueSetting)SecurePrintID).MinLength)
            {
                return false;
            }

            //KWで指定した形式の判定（数字・アルファベット・記号）
            string baseRegularString = ((CustomValueSetting)SecurePrintID).Regex;
            // Example: a base of "[0-9]" becomes "^[0-9]+$", which accepts "1234" and rejects
            // "12a". A base ending in "*", such as "[0-9]*", is only anchored, giving "^[0-9]*$".
            // The base text is used as a pattern without escaping.
            string checkRegularString = string.Empty;

            //デバイスから取得する正規表現文字列に*がついていなければ、+を連結する
            if (baseRegularString.EndsWith("*"))
            {
                checkRegularString = "^" + baseRegularString + "$";
            }
            else
            {
                checkRegularString = "^" + baseRegularString + "+$";
            }

            Regex regex = new Regex(checkRegularString);
            if (!regex.IsMatch(securityPrintValue))
            {
                return false;
            }


            return true;
        }
        private bool isValidSecurityPrintPassword(string validationString = "")
        {
            // Unlike the ID check, an empty value can pass. The checks run in this order: maximum
            // length, optional empty value, minimum length, pattern.
            string securityPrintValue = validationString == "" ? SecurePrintPassword.GetCurrentValue().ToString() : validationString;

            // 最大入力文字数の判定　必須チェックに引っかかるため先に判定する
            if (securityPrintValue.Length > ((CustomValueSetting)SecurePrintPassword).MaxLength)
            {
                return false;
            }

            //入力が空でかつ入力必須でないのならOK
            if (string.IsNullOrEmpty(securityPrintValue) && ((CustomValueSetting)SecurePrintPassword).MinLength == 0)
            {
                // Example with MinLength 0 and MaxLength 8: "" returns true here before the
                // pattern is tried, while a nine-character value has already failed above.
                return true;
            }

            //最小入力文字数の判定
            if (securityPrintValue.Length < ((CustomValueSetting)SecurePrintPassword).MinLength)
            {
                return false;
            }

            //KWで指定した形式の判定（数字・アルファベット・記号）
            string baseRegularString = ((CustomValueSetting)SecurePrintPassword).Regex;
            // Same anchoring as the ID check, so with MinLength 0 a non-empty value must still
            // match the pattern.
            string checkRegularString = string.Empty;

            //デバイスから取得する正規表現文字列に*がついていなければ、+を連結する
            if (baseRegularString.EndsWith("*"))
            {
                checkRegularString = "^" + baseRegularString + "$";
            }
            else
            {
                checkRegularString = "^" + baseRegularString + "+$";
            }

            Regex regex = new Regex(checkRegularString);
            if (!regex.IsMatch(securityPrintValue))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Attached to both mode features in InitViewModel. The changed setting's name is ignored,
        /// and both value settings are refreshed.
        /// </summary>
        private void FeatureSettingMode_SettingChanged(string settingName)
        {
            SetFeatureSettingVisibility();
            SetFeatureDisplayName();
        }

        private void SetFeatureSettingVisibility()
        {
            // Visibility and label follow the name of the selected mode option; a hidden setting
            // is skipped by ValidateInput and ResetInvalid.
            this.SecurePrintID.IsVisible = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility((this.SecurePrintIDMode as Feature).CurrentlySelectedOption.OptionName);
            this.SecurePrintPassword.IsVisible = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility((this.SecurePrintPasswordMode as Feature).CurrentlySelectedOption.OptionName);

        }

        private void SetFeatureDisplayName()
        {
            SecurePrintID.DisplayName = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsLabel((this.SecurePrintIDMode as Feature).CurrentlySelectedOption.OptionName);
            SecurePrintPassword.DisplayName = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsLabel((this.SecurePrintPasswordMode as Feature).CurrentlySelectedOption.OptionName);
        }

        //デフォルトボタンの処理
        public override void Default()
        {
            // Clears both values and selects each mode feature's first option, the same state
            // InitSettingValue gives an absent entry.
            this.SecurePrintID.SetCurrentValue(string.Empty);
            (this.SecurePrintIDMode as Feature).SetCurrentlySelectedOption((this.SecurePrintIDMode as Feature).OptionList[0], false);
            this.SecurePrintPassword.SetCurrentValue(string.Empty);
            (this.SecurePrintPasswordMode as Feature).SetCurrentlySelectedOption((this.SecurePrintPasswordMode as Feature).OptionList[0], false);

        }


        /// <summary>
        /// Removes each entry whose value fails its check, whose value setting is unavailable, or
        /// whose mode is invalid, so a later InitSettingValue treats it as absent. Returns one
        /// localised "header : item" line per removed entry, or an empty string when nothing was
        /// removed.
        /// </summary>
        public string ValidateImportSettings(Dictionary<string, AdminCustomizeSetting> ImportSettings)
        {

            string errMsgJobType = string.Empty;

            if (ImportSettings.ContainsKey("ns0000:JobKMJobID"))
            {
                if (!isValidSecurityPrintID(ImportSettings["ns0000:JobKMJobID"].Value) || !this.SecurePrintID.IsAvailable || !ImportSettings["ns0000:JobKMJobID"].IsModeValid())
                {
                    ImportSettings.Remove("ns0000:JobKMJobID");
                    errMsgJobType = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SecurePrintSetting") + " : " + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SecurePrintID") + "\n";
                }
            }

            if (ImportSettings.ContainsKey("ns0000:JobHoldKey"))
            {
                if (!isValidSecurityPrintPassword(ImportSettings["ns0000:JobHoldKey"].Value) || !this.SecurePrintPassword.IsAvailable || !ImportSettings["ns0000:JobHoldKey"].IsModeValid())
                {
                    ImportSettings.Remove("ns0000:JobHoldKey");
                    // Appending puts an ID error and a password error on separate lines of one
                    // message.
                    errMsgJobType += ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SecurePrintSetting") + " : " + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SecurePrintPassword") + "\n";
                }
            }


            return errMsgJobType;
        }


    }
}
