/*
 * Edits the admin-customized save-to-user-box settings: a box file name and a box number, each
 * paired with a mode Feature whose options come from QPBSettingViewModelFactory. Invoke must run
 * first, because InitViewModel assigns the setting properties every other method reads. It also
 * registers any missing mode Features in the current print settings and ties mode changes to the
 * visibility and labels of the value settings. ValidateImportSettings can prune bad entries from
 * an imported dictionary. InitSettingValue then loads that dictionary, decoding the hex-encoded
 * file name, and SaveSettingValue writes the state back as comma-joined JSON fragments cached in
 * strSaveUserBox.
 */
using QPBEditor.ViewModels.Settings;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Collections.Generic;
using System.Reflection;
using VALLANOR.V4DriverCommonLib.Util.KW;
using VALLANOR.V4DriverCommonLib.ViewModel;

namespace QPBEditor.ViewModels.Settings
{
    [Obfuscation(Exclude = true)]
    class SaveInUserBoxAdminSettingViewModel : SettingViewModel
    {
        public string SaveInUserBoxHeader { get; set; }
        /// <summary>
        /// The editable file-name value; it is taken from the shared print settings and never
        /// created here.
        /// </summary>
        public PrinterSetting BoxFilename { get; private set; }
        /// <summary>
        /// Mode Feature whose selected option decides whether BoxFilename is shown, how it is
        /// labelled and whether its value is saved.
        /// </summary>
        public PrinterSetting BoxFilenameMode { get; private set; }
        public PrinterSetting BoxNumber { get; private set; }
        public PrinterSetting BoxNumberMode { get; private set; }
        /// <summary>
        /// Last JSON text built by InitSettingValue or SaveSettingValue; SaveSettingValue(true)
        /// returns it unchanged.
        /// </summary>
        private string strSaveUserBox { get; set; }
        #region コンストラクタ

        /// <summary>
        ///  Default constructor
        /// </summary>
        public SaveInUserBoxAdminSettingViewModel()
        {
            
        }

        #endregion

        /// <summary>
        /// 前回設置値、現在設定値を取得する。 
        /// UI表示用の値 現在設定値
        /// </summary>
        public override void Invoke()
        {
            // The properties are assigned before the base class's Invoke runs.
            InitViewModel();
            base.Invoke();
        }

        /// <summary>
        /// ViewModelを初期化する
        /// </summary>
        private void InitViewModel()
        {
            // Mode Features go into the same dictionary as the value settings, so they remain
            // there for later calls.
            PrinterSettingDictionary printSettingsList = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;

            // A mode Feature is created, labelled, hooked to the change handler and registered
            // only when the dictionary lacks it. When it is already there, BoxFilenameMode keeps
            // whatever value it had.
            if (!printSettingsList.ContainsKey("AdminCtm_FileName"))
            {
                BoxFilenameMode = QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting("AdminCtm_FileName");
                BoxFilenameMode.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_FileName");
                BoxFilenameMode.SettingChanged += FeatureSettingMode_SettingChanged;
                printSettingsList.Add("AdminCtm_FileName", BoxFilenameMode);
            }

            // The value setting is read from this key here, never created.
            BoxFilename = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobBoxFName"];

            if (!printSettingsList.ContainsKey("AdminCtm_BoxNumber"))
            {
                BoxNumberMode = QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting("AdminCtm_BoxNumber");
                BoxNumberMode.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_BoxNumber");
                BoxNumberMode.SettingChanged += FeatureSettingMode_SettingChanged;
                printSettingsList.Add("AdminCtm_BoxNumber", BoxNumberMode);
            }

            // The 9-character limit on the box number matches the range 1 to 999999999 that
            // isValidBoxNumber checks.
            BoxNumber = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobBoxNum"];
            (BoxNumber as CustomValueSetting).MaxLength = 9;

            // The group counts as available if either value setting is; for example, a model that
            // supports only box numbers still shows it.
            IsAvailable = BoxFilename.IsAvailable || BoxNumber.IsAvailable;

            SaveInUserBoxHeader = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_BoxSave");

            // Visibility and labels are set once here and again on each mode change through
            // FeatureSettingMode_SettingChanged.
            SetFeatureSettingVisibility();
            SetFeatureDisplayName();
        }

        /// <summary>
        ///  Admin設定値を初期化
        /// </summary>
        public void InitSettingValue(Dictionary<string, AdminCustomizeSetting> AdminCustomizeSettingDict)
        {
            // A present entry restores both mode and value; a missing one clears the value and
            // selects the first mode option.
            if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobBoxFName"))
            {
                InitModeAndFeature(BoxFilenameMode, BoxFilename, AdminCustomizeSettingDict["ns0000:JobBoxFName"]);
                // The stored file name is hex-encoded, so the current value is decoded in place
                // after InitModeAndFeature; SaveSettingValue encodes it again.
                this.BoxFilename.SetCurrentValue(
                    StringEncodingUtils.ConvertHexStringToString(this.BoxFilename.GetCurrentValue().ToString()));
            }
            else
            {
                this.BoxFilename.SetCurrentValue(String.Empty);
                (this.BoxFilenameMode as Feature).SetCurrentlySelectedOption((this.BoxFilenameMode as Feature).OptionList[0], false);
            }

            if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobBoxNum"))
            {
                InitModeAndFeature(BoxNumberMode, BoxNumber, AdminCustomizeSettingDict["ns0000:JobBoxNum"]);
            }
            else
            {
                this.BoxNumber.SetCurrentValue(String.Empty);
                (this.BoxNumberMode as Feature).SetCurrentlySelectedOption((this.BoxNumberMode as Feature).OptionList[0], false);
            }

            // The cached JSON below is rebuilt from the dictionary entries, not from the view
            // model, so the file name keeps its stored hex form.
            List<AdminCustomizeFeatureSetting> settings = new List<AdminCustomizeFeatureSetting>();
            string selectOption = "";
            string value = "";

            Feature filenameMode = this.BoxFilenameMode as Feature;
            // Only an entry whose Mode names an existing option is written.
            if (filenameMode != null && AdminCustomizeSettingDict.ContainsKey("ns0000:JobBoxFName"))
            {
                AdminCustomizeSetting ModeInfoObj = AdminCustomizeSettingDict["ns0000:JobBoxFName"];
                // As in InitModeAndFeature, an empty or unknown Mode adds no entry.
                Option filenameOption = string.IsNullOrEmpty(ModeInfoObj.Mode) ? null : filenameMode[ModeInfoObj.Mode];
                if (filenameOption != null)
                {
                    selectOption = filenameOption.OptionName;
                    value = ModeInfoObj.Value;
                    settings.Add(new AdminCustomizeFeatureSetting(BoxFilename.Name, selectOption, value));
                }
            }

            Feature numberMode = this.BoxNumberMode as Feature;
            if (numberMode != null && AdminCustomizeSettingDict.ContainsKey("ns0000:JobBoxNum"))
            {
                AdminCustomizeSetting ModeInfoObj = AdminCustomizeSettingDict["ns0000:JobBoxNum"];
                Option numberOption = string.IsNullOrEmpty(ModeInfoObj.Mode) ? null : numberMode[ModeInfoObj.Mode];
                if (numberOption != null)
                {
                    selectOption = numberOption.OptionName;
                    value = ModeInfoObj.Value;
                    settings.Add(new AdminCustomizeFeatureSetting(BoxNumber.Name, selectOption, value));
                }
            }

            // Example: two valid entries give "{…},{…}" once the trailing comma is trimmed; no
            // valid entries give an empty string.
            string result = "";
            foreach (AdminCustomizeFeatureSetting set in settings)
            {
                result += set.ToJSONString() + ",";
            }

            result = result.TrimEnd(',');

            this.strSaveUserBox = result;
        }

        /// <summary>
        ///  各Sub設定値をクラスにセットする
        /// </summary>
        /// <param name="printSettingMode"></param>
        /// <param name="printSetting"></param>
        /// <param name="initVal"></param>
        private void InitModeAndFeature(PrinterSetting printSettingMode, PrinterSetting printSetting, AdminCustomizeSetting initVal)
        {
            // Mode and value change together only when the mode names an existing option;
            // otherwise both are left untouched.
            Feature modeSetting = printSettingMode as Feature;
             if (modeSetting != null && initVal != null &&
                !string.IsNullOrEmpty(initVal.Mode) && modeSetting[initVal.Mode] != null)
            {
                Option selectedOption = modeSetting[initVal.Mode];
                modeSetting.SetCurrentlySelectedOption(selectedOption, false);
                printSetting.SetCurrentValue(initVal.Value);
            }
        }

        /// <summary>
        ///  Admin設定値をjsonにして返す
        /// </summary>
        /// <returns></returns>
        public string SaveSettingValue(bool isChangeModel = false)
        {
            // With isChangeModel true, the cached text is returned without reading the current
            // controls.
            if (isChangeModel)
            {
                return this.strSaveUserBox;
            }

            string selectOption = (this.BoxFilenameMode as Feature).CurrentlySelectedOption.OptionName;
            // When neither value setting is available, nothing is saved and the cache is cleared
            // to match.
            if (this.IsAvailable == false)
            {
                this.strSaveUserBox = string.Empty;
                return this.strSaveUserBox;
            }

            List<AdminCustomizeFeatureSetting> settings = new List<AdminCustomizeFeatureSetting>();
            string value = "";

            // A None mode saves an empty value; any other mode saves the current file name
            // hex-encoded, the form InitSettingValue decodes.
            if (selectOption != "None")
            {
                value = StringEncodingUtils.ConvertStringToHexString(this.BoxFilename.GetCurrentValue().ToString());
            }
            else
            {
                value = "";
            }
            // Unlike InitSettingValue, both settings are written here, each with its mode name.
            settings.Add(new AdminCustomizeFeatureSetting(BoxFilename.Name, selectOption, value));

            selectOption = (this.BoxNumberMode as Feature).CurrentlySelectedOption.OptionName;
            if (selectOption != "None")
            {
                // The box number is saved as plain text, without hex encoding.
                value = this.BoxNumber.GetCurrentValue().ToString();
            }
            else
            {
                value = "";
            }
            settings.Add(new AdminCustomizeFeatureSetting(BoxNumber.Name, selectOption, value));

            string str = "";
            foreach (AdminCustomizeFeatureSetting set in settings)
            {
                str += set.ToJSONString() + ",";
            }

            str = str.TrimEnd(',');

            // The cache is updated, so a later SaveSettingValue(true) returns this same text.
            this.strSaveUserBox = str;

            return str;
        }

        /// <summary>
        ///  Admin設定値の妥当性チェックを行なう
        /// </summary>
        /// <returns> string - エラー発生した場合はエラー文
        ///                       　エラー発生しない場合は空文字列 </returns>
        public string ValidateBoxFileName()
        {
            string str = "";
            // A hidden or unavailable file name is never reported, whatever its content. The
            // message joins the group header and the mode's display name.
            if (this.BoxFilename.IsAvailable && this.BoxFilename.IsVisible && !this.isValidBoxFileName())
            {
                str = SaveInUserBoxHeader + " - " + this.BoxFilenameMode.DisplayName;
            }

            return str;
        }

        /// <summary>
        ///  Admin設定値の妥当性チェックを行なう
        /// </summary>
        /// <returns> string - エラー発生した場合はエラー文
        ///                       　エラー発生しない場合は空文字列 </returns>
        public string ValidateBoxNumber()
        {
            string str = "";
            // Same rule as ValidateBoxFileName, applied to the box number.
            if (this.BoxNumber.IsAvailable && this.BoxNumber.IsVisible && !this.isValidBoxNumber())
            {
                str = SaveInUserBoxHeader + " - " + this.BoxNumberMode.DisplayName;
            }

            return str;
        }

        /// <summary>
        /// Uses the same conditions as the two Validate methods and resets each failing setting to
        /// an empty value and the first mode option; valid settings are left untouched.
        /// </summary>
        public void ResetInvalid()
        {
            if (this.BoxFilename.IsAvailable && this.BoxFilename.IsVisible && !this.isValidBoxFileName())
            {
                this.BoxFilename.SetCurrentValue(String.Empty);
                (this.BoxFilenameMode as Feature).SetCurrentlySelectedOption((this.BoxFilenameMode as Feature).OptionList[0], false);
            }
            if (this.BoxNumber.IsAvailable && this.BoxNumber.IsVisible && !this.isValidBoxNumber())
            {
                this.BoxNumber.SetCurrentValue(String.Empty);
                (this.BoxNumberMode as Feature).SetCurrentlySelectedOption((this.BoxNumberMode as Feature).OptionList[0], false);
            }
        }

        /// <summary>
        /// ボックスNoの妥当性チェック処理
        /// </summary>
        /// <param name="validationString">押下キー</param>
        /// <returns>true:成功 false:失敗</returns>
        private bool isValidBoxNumber(string validationString = "")
        {
            // An empty argument means the current box number is checked. Example: "12" and
            // "000000012" pass; "0", "-5" and "1000000000" fail the range; "12a" fails to parse.
            int dValue = 0;
            if (!int.TryParse(
                 validationString == "" ? this.BoxNumber.GetCurrentValue().ToString() : validationString,
                 out dValue))
            {
                return false;
            }

            if (dValue < 1 || dValue > 999999999)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ファイル名称の妥当性チェック処理
        /// </summary>
        /// <param name="validationString">押下キー</param>
        /// <returns>true:成功 false:失敗</returns>
        private bool isValidBoxFileName(string validationString = "")
        {
            
            // An empty argument means the current file name is checked.
            string aValue = validationString == "" ? this.BoxFilename.GetCurrentValue().ToString() : validationString;

            CustomValueSetting customValueSetting = this.BoxFilename as CustomValueSetting;
            // Compares the count from StringUtils.GetFullHalfWidthCount with the setting's
            // MaxLength. A setting that is not a CustomValueSetting has no length limit here.
            if (customValueSetting != null && StringUtils.GetFullHalfWidthCount(aValue) > customValueSetting.MaxLength)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 表示になった Feature[Option] にバインディングされているコントロールの表示非表示を切り替える
        /// 　AdminSetting 特有の動作
        /// </summary>
        /// <param name="settingName"></param>
        private void FeatureSettingMode_SettingChanged(string settingName)
        {
            // Subscribed only on mode Features created in InitViewModel; it refreshes both
            // settings rather than only the one named by settingName.
            SetFeatureSettingVisibility();
            SetFeatureDisplayName();
        }

        /// <summary>
        /// 表示になった Feature[Option] にバインディングされているコントロールの表示非表示を切り替える
        /// 　AdminSetting 特有の動作
        /// </summary>
        private void SetFeatureSettingVisibility()
        {
            // Each value setting's visibility follows the option currently selected in its own
            // mode Feature.
            this.BoxFilename.IsVisible = QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility(((this.BoxFilenameMode as Feature).CurrentlySelectedOption.OptionName));
            this.BoxNumber.IsVisible = QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility(((this.BoxNumberMode as Feature).CurrentlySelectedOption.OptionName));
        }

        /// <summary>
        /// 表示になった Feature[Option] にバインディングされているコントロールの表示名称を変更する
        /// 　AdminSetting 特有の動作
        /// </summary>
        private void SetFeatureDisplayName()
        {
            // Each label likewise depends only on the name of the selected option.
            this.BoxFilename.DisplayName = QPB_ADMIN_CUSTOMIZE.mapOptionsLabel(((this.BoxFilenameMode as Feature).CurrentlySelectedOption.OptionName));
            this.BoxNumber.DisplayName = QPB_ADMIN_CUSTOMIZE.mapOptionsLabel(((this.BoxNumberMode as Feature).CurrentlySelectedOption.OptionName));
        }

        /// <summary>
        ///  Admin設定値にデフォルト値を設定する
        /// </summary>
        public override void Default() {
            // Leaves both settings in the same state InitSettingValue uses for missing entries.
            this.BoxFilename.SetCurrentValue(String.Empty);
            (this.BoxFilenameMode as Feature).SetCurrentlySelectedOption((this.BoxFilenameMode as Feature).OptionList[0], false);
            this.BoxNumber.SetCurrentValue(String.Empty);
            (this.BoxNumberMode as Feature).SetCurrentlySelectedOption((this.BoxNumberMode as Feature).OptionList[0], false);
        }

        /// <summary>
        /// Adminインポートした設定値を検証し、異常の場合はデフォルト値を設定する
        /// </summary>
        /// <returns></returns>
        public string ValidateImportSettings(Dictionary<string, AdminCustomizeSetting> ImportSettings)
        {
            // Invalid entries are removed from the caller's dictionary, so a later
            // InitSettingValue with it falls back to empty values for them.
            string output = string.Empty;

            if (ImportSettings.ContainsKey("ns0000:JobBoxFName"))
            {
                // The file name is decoded from hex before its length is checked. An entry also
                // fails when the setting is unavailable or its mode is invalid.
                if ((!isValidBoxFileName(StringEncodingUtils.ConvertHexStringToString(ImportSettings["ns0000:JobBoxFName"].Value))) || (!BoxFilename.IsAvailable) || (!ImportSettings["ns0000:JobBoxFName"].IsModeValid()))
                {
                    ImportSettings.Remove("ns0000:JobBoxFName");
                    // Each rejected setting adds one line made of the group header, " : ", the
                    // setting name and a newline.
                    output = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_BoxSave") + " : " +
                              ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_FileName") + "\n";
                }
            }

            if (ImportSettings.ContainsKey("ns0000:JobBoxNum"))
            {
                if ((!isValidBoxNumber(ImportSettings["ns0000:JobBoxNum"].Value)) || (!BoxNumber.IsAvailable) || (!ImportSettings["ns0000:JobBoxNum"].IsModeValid()))
                {
                    ImportSettings.Remove("ns0000:JobBoxNum");
                    output = output + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_BoxSave") + " : " +
                              ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_BoxNumber") + "\n";
                }
            }
            // An empty result means every entry present was kept.
            return output;
        }
    }
}
