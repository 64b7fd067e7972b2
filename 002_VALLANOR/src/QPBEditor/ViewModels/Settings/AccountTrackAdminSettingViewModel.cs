/*
 * Holds the administrator lock for two account track values, the department name and the password,
 * each paired with a mode feature that sets its visibility and label. Invoke must run first: it
 * takes the value settings from the shared current print settings and registers a mode setting for
 * each if none exists yet, then the other methods work on these four settings. InitSettingValue
 * loads saved entries and caches their JSON. SaveSettingValue writes the current modes and values
 * as comma-joined JSON objects, or returns the cache after a model change. The validate and reset
 * methods check values against each setting's length and pattern rules.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace QPBEditor.ViewModels.Settings
{
    /// <summary>
    /// Administrator lock of the account track department name (ns0000:JobSectName) and password
    /// (ns0000:JobSectKey2), each with its mode (None, Default, Lock), in the same shape as the
    /// secure print lock.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    internal class AccountTrackAdminSettingViewModel : SettingViewModel
    {
        /// <summary>
        /// Set in InitViewModel from the localized section label; ValidateInput starts its messages
        /// with it.
        /// </summary>
        public string AccountTrackHeader { get; set; }
        /// <summary>
        /// All four settings stay null until Invoke runs; each value setting is paired with the
        /// mode setting that follows it.
        /// </summary>
        public PrinterSetting DepartmentName { get; private set; }
        public PrinterSetting DepartmentNameMode { get; private set; }
        public PrinterSetting DepartmentPassword { get; private set; }
        public PrinterSetting DepartmentPasswordMode { get; private set; }

        /// <summary>
        /// Comma-joined JSON objects from the last InitSettingValue or SaveSettingValue;
        /// SaveSettingValue(true) returns it unchanged.
        /// </summary>
        private string strAccountTrack { get; set; }

        public AccountTrackAdminSettingViewModel()
        {

        }

        /// <summary>
        /// InitViewModel runs first so that the four settings and IsAvailable are set before the
        /// base Invoke runs.
        /// </summary>
        public override void Invoke()
        {
            this.InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            // The dictionary belongs to the singleton manager, so mode settings added here stay
            // there for later Invoke calls and for other readers.
            PrinterSettingDictionary _currentSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;

            // The mode setting is made and registered only when the dictionary lacks it; a later
            // Invoke reuses the registered instance, so the change handler is attached only once.
            if (!_currentSetting.ContainsKey(KW.QPB_ADMIN_CUSTOMIZE_FEATURES.ACCT_TRACK_DEPT_NAME_ADMIN))
            {
                DepartmentNameMode = QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting(KW.QPB_ADMIN_CUSTOMIZE_FEATURES.ACCT_TRACK_DEPT_NAME_ADMIN);
                DepartmentNameMode.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(KW.QPB_ADMIN_CUSTOMIZE_FEATURES.ACCT_TRACK_DEPT_NAME_ADMIN);
                DepartmentNameMode.SettingChanged += FeatureSettingMode_SettingChanged;
                _currentSetting.Add(KW.QPB_ADMIN_CUSTOMIZE_FEATURES.ACCT_TRACK_DEPT_NAME_ADMIN, DepartmentNameMode);
            }
            // Read back from the dictionary in both branches, so the property always holds the
            // registered instance.
            DepartmentNameMode = _currentSetting[KW.QPB_ADMIN_CUSTOMIZE_FEATURES.ACCT_TRACK_DEPT_NAME_ADMIN];
            // The current settings must already contain the name and password entries; indexing a
            // missing key throws.
            DepartmentName = _currentSetting[KW.ACCOUNT_TRACK.NAME];

            if (!_currentSetting.ContainsKey(KW.QPB_ADMIN_CUSTOMIZE_FEATURES.ACCT_TRACK_PW_ADMIN))
            {
                DepartmentPasswordMode = QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting(KW.QPB_ADMIN_CUSTOMIZE_FEATURES.ACCT_TRACK_PW_ADMIN);
                DepartmentPasswordMode.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(KW.QPB_ADMIN_CUSTOMIZE_FEATURES.ACCT_TRACK_PW_ADMIN);
                DepartmentPasswordMode.SettingChanged += FeatureSettingMode_SettingChanged;
                _currentSetting.Add(KW.QPB_ADMIN_CUSTOMIZE_FEATURES.ACCT_TRACK_PW_ADMIN, DepartmentPasswordMode);
            }
            DepartmentPasswordMode = _currentSetting[KW.QPB_ADMIN_CUSTOMIZE_FEATURES.ACCT_TRACK_PW_ADMIN];
            DepartmentPassword = _currentSetting[KW.ACCOUNT_TRACK.PASSWORD];

            // The section shows when the name or the password is available on the device.
            IsAvailable = DepartmentName.IsAvailable || DepartmentPassword.IsAvailable;

            AccountTrackHeader = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_AUTHENTICATION_ACCOUNT_TRACK");

            // Visibility and labels follow each mode's current option; the same two calls run
            // again on every mode change.
            SetFeatureSettingVisibility();
            SetFeatureDisplayName();
        }

        /// <summary>
        /// Modes and values are set from the saved entries, and only entries with a known mode are
        /// cached. For example, if only the name entry names a known mode, strAccountTrack holds
        /// one JSON object with no comma.
        /// </summary>
        public void InitSettingValue(Dictionary<string, AdminCustomizeSetting> AdminCustomizeSettingDict)
        {
            List<AdminCustomizeFeatureSetting> FeatureSettings = new List<AdminCustomizeFeatureSetting>();
            InitModeAndFeature(DepartmentNameMode, DepartmentName, KW.ACCOUNT_TRACK.NAME, AdminCustomizeSettingDict, FeatureSettings);
            InitModeAndFeature(DepartmentPasswordMode, DepartmentPassword, KW.ACCOUNT_TRACK.PASSWORD, AdminCustomizeSettingDict, FeatureSettings);

            // A comma follows each object and the last one is trimmed; with no entries the result
            // is the empty string.
            string _strAccountTrack = "";
            foreach (var item in FeatureSettings)
            {
                _strAccountTrack = _strAccountTrack + item.ToJSONString() + ",";
            }
            this.strAccountTrack = _strAccountTrack.TrimEnd(',');
        }

        /// <summary>
        /// A saved entry whose mode names an option sets the mode and the value, and is kept for
        /// SaveSettingValue(true); a missing entry resets the value to empty and the mode to the
        /// first option.
        /// </summary>
        private void InitModeAndFeature(PrinterSetting printSettingMode, PrinterSetting printSetting, string key, Dictionary<string, AdminCustomizeSetting> AdminCustomizeSettingDict, List<AdminCustomizeFeatureSetting> FeatureSettings)
        {
            // Mode settings are taken to be Features; the option lookups below depend on it.
            Feature modeFeature = printSettingMode as Feature;
            if (!AdminCustomizeSettingDict.ContainsKey(key))
            {
                printSetting.SetCurrentValue(string.Empty);
                modeFeature.SetCurrentlySelectedOption(modeFeature.OptionList[0], false);
                return;
            }

            AdminCustomizeSetting initVal = AdminCustomizeSettingDict[key];
            // A null entry, or one with an empty or unknown mode, leaves both settings unchanged
            // and is not cached.
            if (initVal != null && !string.IsNullOrEmpty(initVal.Mode) && modeFeature[initVal.Mode] != null)
            {
                modeFeature.SetCurrentlySelectedOption(modeFeature[initVal.Mode], false);
                printSetting.SetCurrentValue(initVal.Value);
                // The matched option's own OptionName is recorded, not the saved text.
                FeatureSettings.Add(new AdminCustomizeFeatureSetting(printSetting.Name, modeFeature[initVal.Mode].OptionName, initVal.Value));
            }
        }

        public string SaveSettingValue(bool isChangeModel = false)
        {
            // After a model change the values read at load time are written again as they were.
            if (isChangeModel)
            {
                return this.strAccountTrack;
            }

            // With neither value available, the cache is cleared and nothing is written.
            if (!IsAvailable)
            {
                strAccountTrack = string.Empty;
                return strAccountTrack;
            }

            // There are always two entries, name first, then password. For example, name mode
            // "Lock" with value "Sales" and password mode "None" give two objects, and the second
            // has an empty value.
            List<AdminCustomizeFeatureSetting> FeatureSettings = new List<AdminCustomizeFeatureSetting>();
            FeatureSettings.Add(MakeFeatureSetting(DepartmentNameMode, DepartmentName));
            FeatureSettings.Add(MakeFeatureSetting(DepartmentPasswordMode, DepartmentPassword));

            string _strAccountTrackAll = "";
            foreach (var item in FeatureSettings)
            {
                _strAccountTrackAll = _strAccountTrackAll + item.ToJSONString() + ",";
            }
            this.strAccountTrack = _strAccountTrackAll.TrimEnd(',');

            return this.strAccountTrack;
        }

        /// <summary>
        /// With mode "None" the value is written empty.
        /// </summary>
        private AdminCustomizeFeatureSetting MakeFeatureSetting(PrinterSetting printSettingMode, PrinterSetting printSetting)
        {
            string mode = (printSettingMode as Feature).CurrentlySelectedOption.OptionName;
            // The comparison with "None" is exact and case-sensitive.
            string value = mode != "None" ? printSetting.GetCurrentValue().ToString() : "";
            return new AdminCustomizeFeatureSetting(printSetting.Name, mode, value);
        }

        /// <summary>
        /// Returns "" when both fields pass. Otherwise it returns the header and the mode label of
        /// the first field that fails.
        /// </summary>
        public string ValidateInput()
        {
            // Only a shown field is checked; the name first, then the password.
            if (this.DepartmentName.IsAvailable && this.DepartmentName.IsVisible && !isValidDepartmentName())
            {
                return AccountTrackHeader + " - " + DepartmentNameMode.DisplayName;
            }

            if (this.DepartmentPassword.IsAvailable && this.DepartmentPassword.IsVisible && !isValidDepartmentPassword())
            {
                return AccountTrackHeader + " - " + DepartmentPasswordMode.DisplayName;
            }
            return "";
        }

        public void ResetInvalid()
        {
            // Uses the same conditions as ValidateInput, but every failing field is cleared and
            // its mode returned to the first option, not only the first failing field.
            if (this.DepartmentName.IsAvailable && this.DepartmentName.IsVisible && !isValidDepartmentName())
            {
                this.DepartmentName.SetCurrentValue(string.Empty);
                (this.DepartmentNameMode as Feature).SetCurrentlySelectedOption((this.DepartmentNameMode as Feature).OptionList[0], false);
            }

            if (this.DepartmentPassword.IsAvailable && this.DepartmentPassword.IsVisible && !isValidDepartmentPassword())
            {
                this.DepartmentPassword.SetCurrentValue(string.Empty);
                (this.DepartmentPasswordMode as Feature).SetCurrentlySelectedOption((this.DepartmentPasswordMode as Feature).OptionList[0], false);
            }
        }

        /// <summary>
        /// The department name is required; its length and characters follow the setting's
        /// MinLength, MaxLength and Regex. An empty validationString checks the current value.
        /// </summary>
        private bool isValidDepartmentName(string validationString = "")
        {
            // Because "" also stands for no argument, an empty imported value is replaced here by
            // the current value.
            string value = validationString == "" ? DepartmentName.GetCurrentValue().ToString() : validationString;

            // A value made only of whitespace fails before the length and pattern rules are
            // checked.
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            // The name setting must be a CustomValueSetting, or the cast throws.
            return isValidByRule((CustomValueSetting)DepartmentName, value);
        }

        /// <summary>
        /// An empty password passes when the setting does not require one (MinLength 0).
        /// </summary>
        private bool isValidDepartmentPassword(string validationString = "")
        {
            string value = validationString == "" ? DepartmentPassword.GetCurrentValue().ToString() : validationString;

            // An empty password skips the rules only when MinLength is 0. With MinLength 4, ""
            // goes on to isValidByRule and fails because 0 < 4.
            if (string.IsNullOrEmpty(value) && ((CustomValueSetting)DepartmentPassword).MinLength == 0)
            {
                return true;
            }
            return isValidByRule((CustomValueSetting)DepartmentPassword, value);
        }

        /// <summary>
        /// Checks length first, then the pattern. A MaxLength of 0 or less means there is no upper
        /// bound.
        /// </summary>
        private bool isValidByRule(CustomValueSetting setting, string value)
        {
            // For example, with MaxLength 8 the nine-character "ABCDEFGHI" fails.
            if (setting.MaxLength > 0 && value.Length > setting.MaxLength)
            {
                return false;
            }

            if (value.Length < setting.MinLength)
            {
                return false;
            }

            // As for the secure print ID: a pattern that does not end in '*' must repeat over the
            // whole value.
            string baseRegularString = setting.Regex;
            if (string.IsNullOrEmpty(baseRegularString))
            {
                return true;
            }
            // For example, "[0-9]" becomes "^[0-9]+$", which accepts "123" but not "12a"; "[0-9]*"
            // becomes "^[0-9]*$", which also accepts "".
            string checkRegularString = baseRegularString.EndsWith("*") ? "^" + baseRegularString + "$" : "^" + baseRegularString + "+$";
            return new Regex(checkRegularString).IsMatch(value);
        }

        private void FeatureSettingMode_SettingChanged(string settingName)
        {
            SetFeatureSettingVisibility();
            SetFeatureDisplayName();
        }

        private void SetFeatureSettingVisibility()
        {
            // Each value's visibility comes only from its own mode's selected option name.
            this.DepartmentName.IsVisible = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility((this.DepartmentNameMode as Feature).CurrentlySelectedOption.OptionName);
            this.DepartmentPassword.IsVisible = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility((this.DepartmentPasswordMode as Feature).CurrentlySelectedOption.OptionName);
        }

        private void SetFeatureDisplayName()
        {
            DepartmentName.DisplayName = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsLabel((this.DepartmentNameMode as Feature).CurrentlySelectedOption.OptionName);
            DepartmentPassword.DisplayName = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsLabel((this.DepartmentPasswordMode as Feature).CurrentlySelectedOption.OptionName);
        }

        /// <summary>
        /// Clears both values and selects the first option of each mode, the same state a missing
        /// saved entry gives.
        /// </summary>
        public override void Default()
        {
            this.DepartmentName.SetCurrentValue(string.Empty);
            (this.DepartmentNameMode as Feature).SetCurrentlySelectedOption((this.DepartmentNameMode as Feature).OptionList[0], false);
            this.DepartmentPassword.SetCurrentValue(string.Empty);
            (this.DepartmentPasswordMode as Feature).SetCurrentlySelectedOption((this.DepartmentPasswordMode as Feature).OptionList[0], false);
        }

        /// <summary>
        /// Removes each imported entry that fails its check, is not available or has an unknown
        /// mode, and returns one line per removed entry.
        /// </summary>
        public string ValidateImportSettings(Dictionary<string, AdminCustomizeSetting> ImportSettings)
        {
            // Gets one line per removed entry and stays empty when every entry is kept.
            string errMsg = string.Empty;
            string header = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_AUTHENTICATION_ACCOUNT_TRACK");

            // The dictionary passed in is changed in place, so the caller only sees the entries
            // that were kept.
            if (ImportSettings.ContainsKey(KW.ACCOUNT_TRACK.NAME))
            {
                // The value is checked first; the availability and mode checks run only when the
                // value passes, and any one failure removes the entry.
                if (!isValidDepartmentName(ImportSettings[KW.ACCOUNT_TRACK.NAME].Value) || !this.DepartmentName.IsAvailable || !ImportSettings[KW.ACCOUNT_TRACK.NAME].IsModeValid())
                {
                    ImportSettings.Remove(KW.ACCOUNT_TRACK.NAME);
                    errMsg = header + " : " + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(KW.QPB_ADMIN_CUSTOMIZE_FEATURES.ACCT_TRACK_DEPT_NAME_ADMIN) + "\n";
                }
            }

            if (ImportSettings.ContainsKey(KW.ACCOUNT_TRACK.PASSWORD))
            {
                if (!isValidDepartmentPassword(ImportSettings[KW.ACCOUNT_TRACK.PASSWORD].Value) || !this.DepartmentPassword.IsAvailable || !ImportSettings[KW.ACCOUNT_TRACK.PASSWORD].IsModeValid())
                {
                    ImportSettings.Remove(KW.ACCOUNT_TRACK.PASSWORD);
                    errMsg += header + " : " + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(KW.QPB_ADMIN_CUSTOMIZE_FEATURES.ACCT_TRACK_PW_ADMIN) + "\n";
                }
            }

            // The name line comes before the password line, and each line ends in "\n".
            return errMsg;
        }
    }
}
