/*
 * Builds the administrator view of the user-authentication print settings. Each value setting
 * (user type, user name with its login-ID switch, user key, authentication server, and the
 * JobUserAuth setting) is paired with a mode setting that decides whether the value is shown, how
 * it is labelled and what gets saved. Invoke registers the mode settings in the shared
 * print-settings list, looks up the value settings by key, and applies visibility and display
 * names. InitSettingValue loads a stored dictionary of mode/value pairs into the features, and
 * SaveSettingValue turns the current selections back into comma-joined JSON fragments; both keep
 * their last result in strUserAuth. ValidateInput, ResetInvalid and ValidateImportSettings check
 * the user name and key against their CustomValueSetting limits, and the import check also removes
 * rejected entries from the incoming dictionary.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace QPBEditor.ViewModels.Settings
{
    [System.Reflection.Obfuscation(Exclude = true)]
    partial class UserAuthenticationAdminSettingViewModel : SettingViewModel
    {
        #region Public Properties

        /// <summary>
        /// Value settings are read from the shared print-settings list. Each one has a partner
        /// ...Mode property whose selected option name sets its visibility and label, and is
        /// written as the mode of its saved entry.
        /// </summary>
        public PrinterSetting UserAuthUserType { get; set; }
        /// <summary>
        /// Mode settings are assigned only in InitViewModel, and only when their "AdminCtm_" key is
        /// not yet in the shared list. In that case they are created, subscribed to
        /// FeatureSettingMode_SettingChanged and added to the list.
        /// </summary>
        public PrinterSetting UserAuthUserTypeMode { get; private set; }
        public PrinterSetting UserAuthUserNameMode { get; private set; }        
        /// <summary>
        /// Switch built in InitViewModel with two options: "true" (log-in user name), which is
        /// added first and selected, and "false" (specify a name). While it is "true", the user
        /// name field is hidden and saved as an empty string.
        /// </summary>
        public PrinterSetting UserAuthUseWindowsLoginID { get; set; }
        public PrinterSetting UserAuthUserName { get; set; }
        public PrinterSetting UserAuthUserKey { get; set; }
        public PrinterSetting UserAuthUserKeyMode { get; private set; }
        public PrinterSetting UserAuthServerSetting { get; set; }
        public PrinterSetting UserAuthServerSettingMode { get; private set; }
        public PrinterSetting UserAuthMFPSetting { get; set; }
        public PrinterSetting UserAuthMFPSettingMode { get; private set; }

        /// <summary>
        /// Localized section title, used as the prefix of the messages returned by ValidateInput.
        /// </summary>
        public String UserAuthenticationHeader { get; private set; }

        #endregion

        /// <summary>
        /// Holds the last serialized result of InitSettingValue or SaveSettingValue.
        /// SaveSettingValue(true) returns it unchanged, and it becomes an empty string when the
        /// whole section is unavailable.
        /// </summary>
        private String strUserAuth { get; set; }

        /// <summary>
        /// All setup happens in Invoke, so every settings property stays null until Invoke has run.
        /// </summary>
        public UserAuthenticationAdminSettingViewModel()
        {
           
        }

        public override void Invoke()
        {
            // The properties, visibility and labels are filled in before the base Invoke runs.
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            UserAuthenticationHeader = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_UserAuthentication");

            // Mode settings are added to this shared list, so a later initialization finds them by
            // key and does not create them again.
            var settings = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;

            // The mode setting is created and registered only when its key is absent; otherwise
            // this property is not assigned during this call.
            if (!settings.ContainsKey("AdminCtm_UserType"))
            {
                UserAuthUserTypeMode = QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting("AdminCtm_UserType");
                UserAuthUserTypeMode.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_UserType");
                UserAuthUserTypeMode.SettingChanged += FeatureSettingMode_SettingChanged;
                settings.Add("AdminCtm_UserType", UserAuthUserTypeMode);
            }
            // The value setting is looked up by its print-setting key; the same pattern repeats
            // for every group below.
            UserAuthUserType = settings["ns0000:JobBoxType"];

            if (!settings.ContainsKey("AdminCtm_RecipientUserName"))
            {
                UserAuthUserNameMode = QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting("AdminCtm_RecipientUserName");
                UserAuthUserNameMode.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_RecipientUserName");
                UserAuthUserNameMode.SettingChanged += FeatureSettingMode_SettingChanged;
                settings.Add("AdminCtm_RecipientUserName", UserAuthUserNameMode);

                // The login-ID switch is built only together with the user-name mode, and unlike
                // the mode settings it is not added to the shared list.
                UserAuthUseWindowsLoginID = QPBSettingViewModelFactory.GetInstance().MakeAdminFeatureSetting("ns0000:UseWindowsLoginID");
                String strTrue = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_LoginUserName");
                String strFalse = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_SpecifyName");
                // Option order matters here: "true" is added first and selected, so
                // SetDefaultValue, which picks OptionList[0], also returns the switch to "true".
                Option option = new Option("true", strTrue, "");
                (UserAuthUseWindowsLoginID as Feature).AddOption(option);
                (UserAuthUseWindowsLoginID as Feature).SetCurrentlySelectedOption(option);
                option = new Option("false", strFalse, "");
                (UserAuthUseWindowsLoginID as Feature).AddOption(option);
                UserAuthUseWindowsLoginID.SettingChanged += FeatureSettingMode_SettingChanged;
            }
            UserAuthUserName = settings["ns0000:JobKMUsername"];
            // The user name starts empty every time the view model is initialized;
            // InitSettingValue may then fill it from stored values.
            UserAuthUserName.SetCurrentValue(String.Empty);

            if (!settings.ContainsKey("AdminCtm_RecipientPassword"))
            {
                UserAuthUserKeyMode = QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting("AdminCtm_RecipientPassword");
                UserAuthUserKeyMode.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_RecipientPassword");
                UserAuthUserKeyMode.SettingChanged += FeatureSettingMode_SettingChanged;
                settings.Add("AdminCtm_RecipientPassword", UserAuthUserKeyMode);
            }
            UserAuthUserKey = settings["ns0000:JobKMUserkey2"];

            if (!settings.ContainsKey("AdminCtm_AuthSVSetting"))
            {
                UserAuthServerSettingMode = QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting("AdminCtm_AuthSVSetting");
                UserAuthServerSettingMode.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_AuthSVSetting");
                UserAuthServerSettingMode.SettingChanged += FeatureSettingMode_SettingChanged;
                settings.Add("AdminCtm_AuthSVSetting", UserAuthServerSettingMode);
            }
            UserAuthServerSetting = settings["ns0000:JobCertSrvNum"];

            if (!settings.ContainsKey("AdminCtm_AuthUseEngine"))
            {
                UserAuthMFPSettingMode = QPBSettingViewModelFactory.GetInstance().MakeAdminModeFeatureSetting("AdminCtm_AuthUseEngine");
                UserAuthMFPSettingMode.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_AuthUseEngine");
                UserAuthMFPSettingMode.SettingChanged += FeatureSettingMode_SettingChanged;
                settings.Add("AdminCtm_AuthUseEngine", UserAuthMFPSettingMode);
            }
            UserAuthMFPSetting = settings["ns0000:JobUserAuth"];

            // The section counts as available when any of the first four value settings is
            // available; the JobUserAuth setting is not part of this test. When this is false,
            // SaveSettingValue returns an empty string.
            IsAvailable = UserAuthUserType.IsAvailable || UserAuthUserName.IsAvailable || UserAuthUserKey.IsAvailable || UserAuthServerSetting.IsAvailable;

            // Visibility is applied first, then labels derived from the mode options, then
            // translated option names.
            SetFeatureSettingVisibility();
            SetFeatureDisplayName();
            SetOptionsDisplayName();

            // After every constraint pass of the current print settings, the visibility rules are
            // re-applied to the whole section.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.OnConstraintsCompleted += CurrentPrintSettings_OnConstraintsCompleted;
        }

        private void CurrentPrintSettings_OnConstraintsCompleted(object sender, ConstraintsCompletedEventArgs e)
        {
            // Called without a name, so every group is refreshed.
            SetFeatureSettingVisibility();
        }

        // Set default setting value
        public void InitSettingValue(Dictionary<String, AdminCustomizeSetting> AdminCustomizeSettingDict)
        {
            // Each stored group whose mode matches an option adds one entry to this list, and the
            // list is serialized into strUserAuth at the end. Groups missing from the dictionary
            // are reset to their defaults and add no entry.
            List<AdminCustomizeFeatureSetting> list = new List<AdminCustomizeFeatureSetting>();
            String strAcSetting = "";
            // strModeLS and strValueLS are shared by all groups. A group whose mode lookup finds
            // no option therefore reuses the mode text left by an earlier group, or "" for the
            // first group.
            String strModeLS = "";
            String strValueLS = "";

            AdminCustomizeSetting setting = null;
            Option option = null;
            Feature feature = null;

            if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobBoxType"))  // UserType Mode & Value
            {
                setting = AdminCustomizeSettingDict["ns0000:JobBoxType"];
                feature = UserAuthUserTypeMode as Feature;
                // Feature indexer by option name. The null checks that follow treat a null result
                // as "no matching option".
                option = feature[setting.Mode];
                if (option != null)
                {
                    strModeLS = option.OptionName;
                    feature.SetCurrentlySelectedOption(option);
                }
                feature = UserAuthUserType as Feature;
                option = feature[setting.Value];
                // The stored value is kept only if its option is visible, or if the whole setting
                // is unavailable (visibility is then not enforced); otherwise the first option is
                // selected.
                if (option != null && (option.IsVisible || !UserAuthUserType.IsAvailable))
                    feature.SetCurrentlySelectedOption(option);
                else
                    feature.SetCurrentlySelectedOption(feature.OptionList[0]);

                // The recorded value text is the stored option's name when that option exists, and
                // otherwise the first option's name.
                strValueLS = option != null ? option.OptionName : feature.OptionList[0].OptionName;
                list.Add(new AdminCustomizeFeatureSetting(UserAuthUserType.Name, strModeLS, strValueLS));
            }
            else
            {
                SetDefaultValue(UserAuthUserType);
                SetDefaultValue(UserAuthUserTypeMode);
            }

            // The user-name group is keyed by the login-ID switch: its Mode sets the user-name
            // mode and its Value sets the switch.
            if (AdminCustomizeSettingDict.ContainsKey("ns0000:UseWindowsLoginID"))
            {
                setting = AdminCustomizeSettingDict["ns0000:UseWindowsLoginID"];
                feature = UserAuthUserNameMode as Feature;
                option = feature[setting.Mode];
                // Nothing in this group, including the user name, is loaded unless the stored mode
                // names an existing option.
                if (option != null)
                {
                    strModeLS = option.OptionName;
                    feature.SetCurrentlySelectedOption(option);

                    feature = UserAuthUseWindowsLoginID as Feature;
                    option = feature[setting.Value];
                    if (option != null)
                    {
                        strValueLS = option.OptionName;
                        list.Add(new AdminCustomizeFeatureSetting(UserAuthUseWindowsLoginID.Name, strModeLS, strValueLS));
                        feature.SetCurrentlySelectedOption(option);
                    }

                    // UserName Value
                    if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobKMUsername"))
                    {
                        // The name is stored as given, without IsUserNameValid; it is checked only
                        // when ValidateInput or ResetInvalid is called.
                        setting = AdminCustomizeSettingDict["ns0000:JobKMUsername"];
                        // A null entry or a null Value leaves the name empty, as InitViewModel set
                        // it.
                        if (setting != null && setting.Value != null)
                        {
                            strValueLS = setting.Value;
                            list.Add(new AdminCustomizeFeatureSetting(UserAuthUserName.Name, strModeLS, strValueLS));
                            UserAuthUserName.SetCurrentValue(setting.Value);
                        }
                    }
                }
            }
            else
            {
                // For a missing group, the name is cleared and both the switch and the mode go
                // back to their first options; for the switch that is "true".
                SetDefaultValue(UserAuthUserName);
                SetDefaultValue(UserAuthUseWindowsLoginID);
                SetDefaultValue(UserAuthUserNameMode);
            }

            if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobKMUserkey2"))
            {
                setting = AdminCustomizeSettingDict["ns0000:JobKMUserkey2"];
                feature = UserAuthUserKeyMode as Feature;
                option = feature[setting.Mode];
                if (option != null)
                {
                    strModeLS = option.OptionName;
                    // The user key is copied as given, without IsPasswordValid. If the mode
                    // matches no option, the key and its mode stay unchanged.
                    strValueLS = setting.Value;
                    list.Add(new AdminCustomizeFeatureSetting(UserAuthUserKey.Name, strModeLS, strValueLS));
                    feature.SetCurrentlySelectedOption(option);
                    UserAuthUserKey.SetCurrentValue(setting.Value);
                }
            }
            else
            {
                SetDefaultValue(UserAuthUserKey);
                SetDefaultValue(UserAuthUserKeyMode);
            }

            if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobCertSrvNum"))    // ServerSetting Mode & Value
            {
                setting = AdminCustomizeSettingDict["ns0000:JobCertSrvNum"];
                feature = UserAuthServerSettingMode as Feature;
                option = feature[setting.Mode];
                if (option != null)
                {
                    strModeLS = option.OptionName;
                    feature.SetCurrentlySelectedOption(option);

                    feature = UserAuthServerSetting as Feature;
                    // The stored server option must exist; unlike the user type, its visibility is
                    // not checked here.
                    option = feature[setting.Value];
                    if (option != null)
                    {
                        strValueLS = option.OptionName;
                        list.Add(new AdminCustomizeFeatureSetting(UserAuthServerSetting.Name, strModeLS, option.OptionName));
                        feature.SetCurrentlySelectedOption(option);
                    }
                }
            }
            else
            {
                SetDefaultValue(UserAuthServerSetting);
                SetDefaultValue(UserAuthServerSettingMode);
            }
            
            if (AdminCustomizeSettingDict.ContainsKey("ns0000:JobUserAuth"))    // AuthMFPSetting Mode & Value
            {
                setting = AdminCustomizeSettingDict["ns0000:JobUserAuth"];
                feature = UserAuthMFPSettingMode as Feature;
                option = feature[setting.Mode];
                if (option != null)
                {
                    strModeLS = option.OptionName;
                    feature.SetCurrentlySelectedOption(option);
                }

                feature = UserAuthMFPSetting as Feature;
                option = feature[setting.Value];
                // Uses the same visibility rule as the user type, but a rejected value falls back
                // to SetDefaultAuthMFPSetting, which prefers DefaultUserAuthMFPSetting over the
                // first option.
                if (option != null && (option.IsVisible || !UserAuthMFPSetting.IsAvailable))
                    feature.SetCurrentlySelectedOption(option);
                else
                    SetDefaultAuthMFPSetting();

                // The entry is recorded whenever the stored option exists, even when the
                // visibility rule picked a different selection.
                if (option != null)
                {
                    strValueLS = option.OptionName;
                    list.Add(new AdminCustomizeFeatureSetting(UserAuthMFPSetting.Name, strModeLS, option.OptionName));
                }
            }
            else
            {
                SetDefaultValue(UserAuthMFPSettingMode);
                SetDefaultAuthMFPSetting();
            }

            // Example: entries serializing to A and B give "A,B,", and TrimEnd turns that into
            // "A,B"; an empty list gives "".
            strAcSetting = "";
            foreach (AdminCustomizeFeatureSetting s in list)
                strAcSetting += s.ToJSONString() + ",";

            strAcSetting = strAcSetting.TrimEnd(',');
            strUserAuth = strAcSetting;
        }

        public String SaveSettingValue(bool isChangeModel = false)
        {
            String strModeLS = "";
            String strValueLS = "";

            // With isChangeModel set, the cached text is returned without reading the features, so
            // it reflects the last load or save.
            if (isChangeModel)
                return strUserAuth;

            List<AdminCustomizeFeatureSetting> list = new List<AdminCustomizeFeatureSetting>();

            // UserType Mode & Value
            strModeLS = (UserAuthUserTypeMode as Feature).CurrentlySelectedOption.OptionName;

            // When no value setting of the section is available, the cache is cleared and "" is
            // returned, so nothing is saved for this section.
            if (!IsAvailable)
            {
                strUserAuth = String.Empty;
                return strUserAuth;
            }

            // Mode "None" writes a fixed value instead of the current selection; each group below
            // follows the same pattern with its own fixed value.
            if (strModeLS != "None")
                strValueLS = (UserAuthUserType as Feature).CurrentlySelectedOption.OptionName;
            else
                strValueLS = "ns0000:Public";

            list.Add(new AdminCustomizeFeatureSetting(UserAuthUserType.Name, strModeLS, strValueLS));
           
            // UserName Mode & Value
            strModeLS = (UserAuthUserNameMode as Feature).CurrentlySelectedOption.OptionName;
            // With mode "None", the switch is saved as "true".
            if (strModeLS != "None")
                strValueLS = (UserAuthUseWindowsLoginID as Feature).CurrentlySelectedOption.OptionName;
            else
                strValueLS = "true";

            list.Add(new AdminCustomizeFeatureSetting(UserAuthUseWindowsLoginID.Name, strModeLS, strValueLS));

            // The user name is written only when the switch is "false". For "true", or for mode
            // "None", an empty name is written, but the entry is still added. Example: mode not
            // None, switch "false" and name "abc" give the entries (switch, mode, "false") and
            // (user name, mode, "abc").
            if (strValueLS == "false")
                strValueLS = (UserAuthUserName as CustomValueSetting).Value.ToString();
            else
                strValueLS = "";
            list.Add(new AdminCustomizeFeatureSetting(UserAuthUserName.Name, strModeLS, strValueLS));

            // UserKey Mode & Value
            strModeLS = (UserAuthUserKeyMode as Feature).CurrentlySelectedOption.OptionName;
            if (strModeLS != "None")
                strValueLS = (UserAuthUserKey as CustomValueSetting).Value.ToString();
            else
                strValueLS = "";

            list.Add(new AdminCustomizeFeatureSetting(UserAuthUserKey.Name, strModeLS, strValueLS));

            // ServerSetting Mode & Value
            strModeLS = (UserAuthServerSettingMode as Feature).CurrentlySelectedOption.OptionName;
            if (strModeLS != "None")
                strValueLS = (UserAuthServerSetting as Feature).CurrentlySelectedOption.OptionName;
            else
                strValueLS = "ns0000:Server01";

            list.Add(new AdminCustomizeFeatureSetting(UserAuthServerSetting.Name, strModeLS, strValueLS));

            // AuthMFPSetting Mode & Value
            strModeLS = (UserAuthMFPSettingMode as Feature).CurrentlySelectedOption.OptionName;
            if (strModeLS != "None")
                strValueLS = (UserAuthMFPSetting as Feature).CurrentlySelectedOption.OptionName;
            else
                strValueLS = "ns0000:EnhSvr";

            list.Add(new AdminCustomizeFeatureSetting(UserAuthMFPSetting.Name, strModeLS, strValueLS));

            // The output always has six entries in fixed order: user type, login-ID switch, user
            // name, user key, server, JobUserAuth. They are joined the same way as in
            // InitSettingValue.
            String ret = "";
            foreach (AdminCustomizeFeatureSetting s in list)
                ret += s.ToJSONString() + ",";

            ret = ret.TrimEnd(',');
            strUserAuth = ret;
            return ret;
        }

        public string ValidateInput()
        {
            // Only fields that are available and visible are checked, and the user name is checked
            // first, so at most one message is returned. The message is the header plus " - " plus
            // the mode's display name; "" means valid.
            if (UserAuthUserName.IsAvailable && UserAuthUserName.IsVisible && !IsUserNameValid())
            {
                return UserAuthenticationHeader + " - " + UserAuthUserNameMode.DisplayName;
            }
            else if (UserAuthUserKey.IsAvailable && UserAuthUserKey.IsVisible && !IsPasswordValid())
            {
                return UserAuthenticationHeader + " - " + UserAuthUserKeyMode.DisplayName;
            }

            return "";
        }

        public void ResetInvalid()
        {
            // Uses the same conditions as ValidateInput, but any failure resets every group
            // through Default, not only the failing field.
            if ((UserAuthUserName.IsAvailable && UserAuthUserName.IsVisible && !IsUserNameValid()) ||
                (UserAuthUserKey.IsAvailable && UserAuthUserKey.IsVisible && !IsPasswordValid()))
            {
                Default();
            }
        }

        private bool IsUserNameValid(String validationString = "")
        {
            // A setting that is not a CustomValueSetting is always accepted.
            CustomValueSetting setting = UserAuthUserName as CustomValueSetting;

            if (setting != null)
            {
                // An empty argument means "check the current field value", so an explicit empty
                // string cannot be tested this way; ValidateImportSettings handles that case
                // separately.
                String inputValue = validationString == "" ? setting.Value.ToString() : validationString;
                object selectedValue = this.UserAuthUserNameMode.GetCurrentValue();
                int max = setting.MaxLength;
                string series = PrintHelper.GetInstance().CurrentSeries;
                string converter = PrintHelper.GetInstance().SeriesInfo.Converter;

                // An empty name is always invalid.
                if (string.IsNullOrEmpty(inputValue))
                {
                    return false;
                }

                // Converters "type2" and "type3" use GetFullHalfWidthCount. "type1" and every
                // other converter, including null, count text elements, so a letter with a
                // combining accent counts as one. Example: with max 32, a name of 33 text elements
                // is invalid.
                if (converter == "type1" || (converter != "type2" && converter != "type3"))
                {
                    if (new StringInfo(inputValue).LengthInTextElements > max)
                    {
                        return false;
                    }
                }
                else
                {
                    if (StringUtils.GetFullHalfWidthCount(inputValue) > max)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private bool IsPasswordValid(String validationString = "")
        {
            CustomValueSetting setting = UserAuthUserKey as CustomValueSetting;

            if (setting != null)
            {
                // A null Value becomes "", and the argument replaces it unless the argument is
                // empty.
                String inputValue = setting.Value == null ? "" : setting.Value.ToString();
                inputValue = validationString == "" ? inputValue : validationString;

                // Empty input is accepted without the pattern check when MinLength is 0; with a
                // larger MinLength it fails the next test.
                if (string.IsNullOrEmpty(inputValue) && setting.MinLength == 0)
                {
                    return true;
                }
                else if (inputValue.Length < setting.MinLength)
                {
                    return false;
                }
                else if (inputValue.Length > setting.MaxLength)
                {
                    return false;
                }

                // The pattern is anchored to the whole input. If it does not end with "*", a "+"
                // is appended so its last element may repeat. Example: "[0-9]" becomes "^[0-9]+$"
                // and accepts "1234", while "[0-9]*" becomes "^[0-9]*$".
                string regex = setting.Regex;
                string finalRegex = string.Empty;
                if (regex.EndsWith("*"))
                {
                    finalRegex = "^" + regex + "$";
                }
                else
                {
                    finalRegex = "^" + regex + "+$";
                }

                // The expression is built again on every call.
                Regex reg = new Regex(finalRegex);

                if (!reg.IsMatch(inputValue))
                {
                    return false;
                }
            }

            return true;
        }

        void FeatureSettingMode_SettingChanged(String settingName)
        {
            // Only the changed group's visibility is refreshed, but every label is recomputed.
            SetFeatureSettingVisibility(settingName);
            SetFeatureDisplayName();
        }

        // default parameter is empty string -> all visibility done
        private void SetFeatureSettingVisibility(String settingName = "")
        {
            // A group is refreshed when its mode (or, for the user name, the switch) is the
            // changed setting, or when settingName is "".
            if (settingName == UserAuthUserTypeMode.Name || settingName == "") {
                UserAuthUserType.IsVisible = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility((UserAuthUserTypeMode as Feature).CurrentlySelectedOption.OptionName);
            }

            if (settingName == UserAuthUserNameMode.Name || settingName == "") {
                UserAuthUseWindowsLoginID.IsVisible = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility((UserAuthUserNameMode as Feature).CurrentlySelectedOption.OptionName);
            }

            if (settingName == UserAuthUserNameMode.Name || settingName == UserAuthUseWindowsLoginID.Name || settingName == "") {
                // The user name is shown only when its mode is not "None" and the switch is not
                // "true". Example: a set mode with the switch on "false" makes it visible.
                if ((UserAuthUserNameMode as Feature).CurrentlySelectedOption.OptionName == "None")
                    UserAuthUserName.IsVisible = false;
                else
                {
                    if ((UserAuthUseWindowsLoginID as Feature).CurrentlySelectedOption.OptionName == "true")
                        UserAuthUserName.IsVisible = false;
                    else
                        UserAuthUserName.IsVisible = true;
                }
            }

            if (settingName == UserAuthUserKeyMode.Name || settingName == "") {
                UserAuthUserKey.IsVisible = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility((UserAuthUserKeyMode as Feature).CurrentlySelectedOption.OptionName);
            }

            if (settingName == UserAuthServerSettingMode.Name || settingName == "") {
                UserAuthServerSetting.IsVisible = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility((UserAuthServerSettingMode as Feature).CurrentlySelectedOption.OptionName);
            }

            if (settingName == UserAuthMFPSettingMode.Name || settingName == "") {
                UserAuthMFPSetting.IsVisible = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsVisibility((UserAuthMFPSettingMode as Feature).CurrentlySelectedOption.OptionName);
            }
        }

        private void SetFeatureDisplayName()
        {
            // Labels of the value settings come from the selected mode option through
            // mapOptionsLabel; the user-name field keeps its own label.
            UserAuthUserType.DisplayName = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsLabel((UserAuthUserTypeMode as Feature).CurrentlySelectedOption.OptionName);
            UserAuthUseWindowsLoginID.DisplayName = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsLabel((UserAuthUserNameMode as Feature).CurrentlySelectedOption.OptionName);
            UserAuthUserKey.DisplayName = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsLabel((UserAuthUserKeyMode as Feature).CurrentlySelectedOption.OptionName);
            UserAuthServerSetting.DisplayName = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsLabel((UserAuthServerSettingMode as Feature).CurrentlySelectedOption.OptionName);
            UserAuthMFPSetting.DisplayName = KW.QPB_ADMIN_CUSTOMIZE.mapOptionsLabel((UserAuthMFPSettingMode as Feature).CurrentlySelectedOption.OptionName);
        }

        public override void Default()
        {
            // Every value and mode goes back to its first option or to an empty value; JobUserAuth
            // goes through SetDefaultAuthMFPSetting instead.
            SetDefaultValue(UserAuthUserType);
            SetDefaultValue(UserAuthUserTypeMode);
            SetDefaultValue(UserAuthUserName);
            SetDefaultValue(UserAuthUseWindowsLoginID);
            SetDefaultValue(UserAuthUserNameMode);
            SetDefaultValue(UserAuthUserKey);
            SetDefaultValue(UserAuthUserKeyMode);
            SetDefaultValue(UserAuthServerSetting);
            SetDefaultValue(UserAuthServerSettingMode);
            SetDefaultValue(UserAuthMFPSettingMode);
            SetDefaultAuthMFPSetting();
        }

        private void SetDefaultValue(PrinterSetting pS)
        {
            // Features get their first option, so their option list needs at least one entry;
            // other settings get an empty string.
            if (pS as Feature != null)
                (pS as Feature).SetCurrentlySelectedOption((pS as Feature).OptionList[0]);
            else
                pS.SetCurrentValue(String.Empty);
        }

        private void SetDefaultAuthMFPSetting()
        {
            // Nothing is changed when the setting is not a Feature.
            Feature feature = UserAuthMFPSetting as Feature;
            if (feature == null)
            {
                return;
            }

            Option defaultOption = feature.OptionList[0];

            // Example: if DefaultUserAuthMFPSetting names the second option, that option is
            // chosen; if it is null or matches nothing, the first option stays.
            IEnumerable<Option> ienOption = feature.OptionList.Where(o => o.OptionName == DefaultUserAuthMFPSetting);
            if (ienOption != null && ienOption.Count() > 0)
            {
                defaultOption = ienOption.First();
            }

            feature.SetCurrentlySelectedOption(defaultOption);
        }

        /// <summary>
        /// Option name preferred by SetDefaultAuthMFPSetting. Because it is a public field,
        /// whatever value it holds when defaults are applied is the one used.
        /// </summary>
        public String DefaultUserAuthMFPSetting;

        // This method will get the server option list from the printer and make them localizable option display names.
        private void modifyUserAuthServersOptionName()
        {
            try
            {
                // The server list is read through OpenAPI first, and SNMP is tried when that gives
                // nothing or fails.
                Dictionary<short, string> serversDic = null;
                // OpenAPI errors are caught here so SNMP still gets a chance.
                try { serversDic = getServerListOpenApi(); } catch { serversDic = null; }
                if (serversDic == null || serversDic.Count == 0)
                {
                    // SNMP failures reach the outer catch, which leaves the display names as they
                    // were.
                    serversDic = getServerListSnmp();
                }

                Dictionary<string, string> serversPlainDic = new Dictionary<string, string>();
                foreach (KeyValuePair<short, string> pair in serversDic)
                {
                    if (!string.IsNullOrEmpty(pair.Value))
                    {
                        // Server number 3 becomes "ns0000:Server03"; numbers with two or more
                        // digits are not padded. Entries with an empty name are skipped.
                        string preOptionName = "ns0000:Server" + pair.Key.ToString().PadLeft(2, '0');
                        string serverName = "*" + pair.Value;
                        serversPlainDic.Add(preOptionName, serverName);
                    }
                }

                // When no named server is found, the localized names set by SetOptionsDisplayName
                // stay.
                if (serversPlainDic.Count == 0)
                    return;

                foreach (Option option in (UserAuthServerSetting as Feature).OptionList)
                {
                    string localizedServerName;
                    // Only options whose name matches a reported server are renamed, and they get
                    // the "*"-prefixed printer name.
                    if (serversPlainDic.TryGetValue(option.OptionName, out localizedServerName))
                    {
                        option.DisplayName = localizedServerName;
                    }
                }
            }
            catch (Exception) { }
        }

        /* -------------------- DISPLAY VALUE TRANSLATION -------------------- */
        private static readonly Dictionary<string, string> Option_Localized_Name = new Dictionary<string, string>
        {
            { "ns0000:Public", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_UserType_PublicUser") },
            { "ns0000:Private", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_UserType_RecipientUser") },
        };

        // AdminCustomizeFeatureSetting Options names need to be translated
        private void SetOptionsDisplayName()
        {
            // The static translation table is built on first use of the class, so the localization
            // service must be registered before then. User-type options not in the table keep
            // their names.
            foreach (Option item in (this.UserAuthUserType as Feature).OptionList)
            {
                if (Option_Localized_Name.ContainsKey(item.OptionName))
                {
                    item.DisplayName = Option_Localized_Name[item.OptionName];
                }
            }

            // Every server option gets its lookup result, even an empty one. The JobUserAuth loop
            // below differs: it keeps the old name when the lookup is empty.
            foreach (Option item in (UserAuthServerSetting as Feature).OptionList)
            {
                // The key is "AdminCtm_" plus the option name after PrintHelper.RemovePrefix.
                var localizationKey = "AdminCtm_" + PrintHelper.RemovePrefix(item.OptionName);
                item.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(localizationKey);
            }

            foreach (Option item in (UserAuthMFPSetting as Feature).OptionList)
            {
                var localizationKey = "AdminCtm_AuthUseEngine_" + PrintHelper.RemovePrefix(item.OptionName);
                string value = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(localizationKey);
                // An empty lookup result keeps the option's existing display name.
                if (string.IsNullOrEmpty(value))
                    continue;

                item.DisplayName = value;
            }
        }

        public string ValidateImportSettings(Dictionary<string, AdminCustomizeSetting> ImportSettings)
        {
            // Each rejected entry is removed from ImportSettings and adds a line "section : item"
            // ending in "\n"; "" means everything was accepted.
            String erroritems = String.Empty;
           
            if (ImportSettings.ContainsKey("ns0000:JobBoxType"))
            {
                String newValue = ImportSettings["ns0000:JobBoxType"].Value;
                
                // A value is accepted only if an option with that name is enabled and visible, the
                // setting is available and the entry's mode is valid. The server and JobUserAuth
                // checks use the same test.
                if ((this.UserAuthUserType as Feature).OptionList.Where(o => o.OptionName == newValue && o.IsEnabled && o.IsVisible).ToList().Count() == 0 ||
                    !this.UserAuthUserType.IsAvailable || !ImportSettings["ns0000:JobBoxType"].IsModeValid())
                {
                    ImportSettings.Remove("ns0000:JobBoxType");
                    erroritems = erroritems + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_UserAuthentication") + " : " +
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_UserType") + "\n";
                }
            }
           
            if (ImportSettings.ContainsKey("ns0000:JobKMUsername"))
            {
                // An empty user name is expected when the login-ID switch selects the Windows login name.
                bool useLoginName = ImportSettings.ContainsKey("ns0000:UseWindowsLoginID") && ImportSettings["ns0000:UseWindowsLoginID"].Value != "false";
                // Example: a switch entry "true" with an empty name is allowed. With the switch
                // "false" or missing, an empty name makes IsUserNameValid test the current field
                // value instead.
                bool emptyNameAllowed = useLoginName && String.IsNullOrEmpty(ImportSettings["ns0000:JobKMUsername"].Value);
                if ((!emptyNameAllowed && !IsUserNameValid(ImportSettings["ns0000:JobKMUsername"].Value)) || !this.UserAuthUserName.IsAvailable 
                    || !ImportSettings["ns0000:JobKMUsername"].IsModeValid())
                {
                    // A rejected name also removes the switch entry, so the switch check below
                    // adds no second message.
                    ImportSettings.Remove("ns0000:JobKMUsername");
                    ImportSettings.Remove("ns0000:UseWindowsLoginID");
                    erroritems = erroritems + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_UserAuthentication") + " : " +
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_RecipientUserName") + "\n";
                }
            }
            
            if (ImportSettings.ContainsKey("ns0000:UseWindowsLoginID"))
            {
                // The switch check depends only on user-name availability and on its own mode.
                if (!this.UserAuthUserName.IsAvailable || !ImportSettings["ns0000:UseWindowsLoginID"].IsModeValid())
                {
                    ImportSettings.Remove("ns0000:UseWindowsLoginID");
                    erroritems = erroritems + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_UserAuthentication") + " : " +
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_RecipientUserName") + "\n";
                }
            }
            
            if (ImportSettings.ContainsKey("ns0000:JobKMUserkey2"))
            {
                // An empty key value makes IsPasswordValid check the current field value instead.
                if (!IsPasswordValid(ImportSettings["ns0000:JobKMUserkey2"].Value) || !this.UserAuthUserKey.IsAvailable 
                    || !ImportSettings["ns0000:JobKMUserkey2"].IsModeValid())
                {
                    ImportSettings.Remove("ns0000:JobKMUserkey2");
                    erroritems = erroritems + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_UserAuthentication") + " : " +
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_RecipientPassword") + "\n";
                }
            }

            if (ImportSettings.ContainsKey("ns0000:JobCertSrvNum"))
            {
                String newValue = ImportSettings["ns0000:JobCertSrvNum"].Value;
               
                if ((this.UserAuthServerSetting as Feature).OptionList.Where(o => o.OptionName == newValue && o.IsEnabled && o.IsVisible).ToList().Count() == 0 ||
                    !this.UserAuthServerSetting.IsAvailable || !ImportSettings["ns0000:JobCertSrvNum"].IsModeValid())
                {
                    ImportSettings.Remove("ns0000:JobCertSrvNum");
                    erroritems = erroritems + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_UserAuthentication") + " : " +
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_AuthSVSetting") + "\n";
                }
            }
          
            if (ImportSettings.ContainsKey("ns0000:JobUserAuth"))
            {
                String newValue = ImportSettings["ns0000:JobUserAuth"].Value;
               
                if ((this.UserAuthMFPSetting as Feature).OptionList.Where(o => o.OptionName == newValue && o.IsEnabled && o.IsVisible).ToList().Count() == 0 ||
                    !this.UserAuthMFPSetting.IsAvailable || !ImportSettings["ns0000:JobUserAuth"].IsModeValid())
                {
                    ImportSettings.Remove("ns0000:JobUserAuth");
                    erroritems = erroritems + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_UserAuthentication") + " : " +
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_AuthUseEngine") + "\n";
                }
            }
           
            return erroritems;
        }
    }
}
