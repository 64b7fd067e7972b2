/*
 * Drives the administrator customization dialog: it decides which print features and options the
 * current printer model exposes, loads saved per-feature admin choices into eight setting
 * sub-view-models, validates them, and turns them back into a JSON object string that is stored on
 * QPBSettingViewModelFactory as AdminCustomizeQPB. The constructor runs InitFeatureList, then
 * InitConstraints, then creates the sub-view-models through the factory, and only then calls
 * LoadValues, because LoadValues feeds those sub-view-models and hands on the user-auth default
 * that InitFeatureList captured. Save and the change-model path both validate through
 * PerformErrorHandling, build the string with GetAdminCustomizeSettingJSONString and close the
 * window. Import and export move the same kind of string through files; export adds a Config_Model
 * entry, and import removes it and compares it with the current model.
 */
using System;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using QPBEditor.Utility;
using QPBEditor.ViewModels.Settings;
using Newtonsoft.Json;
using Microsoft.Win32;
using System.IO;

namespace QPBEditor.ViewModels.Windows
{
    /// <summary>
    /// The dialog class just supports simple features' setting dialog
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class AdminCustomizeWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// Identifier passed to the WindowViewModel base constructor for this window.
        /// </summary>
        public const string WINDOW_ID = "QPB_ADMIN_CUSTOMIZE_WINDOW";

        /// <summary>
        /// Admin Customize window title
        /// </summary>
        public string AdminCustomizeWindowTitle { get; private set; }

        /// <summary>
        /// Each sub-view-model is created in the constructor from a UI-type key and a setting name,
        /// and receives its values through InitSettingValue in LoadValues.
        /// </summary>
        public SelectColorAdminSettingViewModel SelectColorAdminSettingViewModel { get; set; }
        public PrintTypeAdminSettingViewModel PrintTypeAdminSettingViewModel { get; set; }
        public OutputMethodAdminSettingViewModel OutputMethodAdminSettingViewModel { get; set; }
        public SecurePrintAdminSettingViewModel SecurePrintAdminSettingViewModel { get; set; }
        public UserAuthenticationAdminSettingViewModel UserAuthenticationAdminSettingViewModel { get; set; }
        public SaveInUserBoxAdminSettingViewModel SaveInUserBoxAdminSettingViewModel { get; set; }
        public AccountTrackAdminSettingViewModel AccountTrackAdminSettingViewModel { get; set; }
        public EnableSingleSignOnAdminSettingViewModel EnableSingleSignOnAdminSettingViewModel { get; set; }
        
        /// <summary>
        /// Feature entries for the current model, set by InitFeatureList; it stays null when the
        /// feature list has no entry for that model.
        /// </summary>
        private List<AdminCustomizeFeatureList> CurrentModelFeatureList;
        private DelegateCommand _importSettings;
        private DelegateCommand _exportSettings;

        public ICommand ImportCommand
        {
            get
            {
                if (this._importSettings == null)
                {
                    // Created on the first get and reused afterwards; the can-execute delegate
                    // always returns true, so the import button is never disabled by this command.
                    this._importSettings = new DelegateCommand((object o) => true, (object o) =>
                    {
                        this.ImportSettingsExecute();
                    });
                }
                return this._importSettings;
            }
        }

        public ICommand ExportCommand
        {
            get
            {
                if (this._exportSettings == null)
                {
                    // Built the same way as ImportCommand: created on first access and always
                    // executable.
                    this._exportSettings = new DelegateCommand((object o) => true, (object o) =>
                    {
                        this.ExportSettingsExecute();
                    });
                }
                return this._exportSettings;
            }
        }

        public AdminCustomizeWindowViewModel(PropertyListViewModel main) : base(WINDOW_ID)
        {
            // The title is looked up once here, not on every get.
            AdminCustomizeWindowTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("Dlg_AdminCustomize");

            // Must run before LoadValues, because it sets defaultUserAuthMFPSetting, which
            // LoadValues hands to the user-auth sub-view-model.
            this.InitFeatureList();

            this.InitConstraints();

            this.SelectColorAdminSettingViewModel = QPBSettingViewModelFactory.GetInstance().CreateViewModel("SelectColorAdminUIType1", "SelectColorAdminSetting") as SelectColorAdminSettingViewModel;

            this.PrintTypeAdminSettingViewModel = QPBSettingViewModelFactory.GetInstance().CreateViewModel("PrintTypeAdminUIType1", "PrintTypeAdminSetting") as PrintTypeAdminSettingViewModel;

            this.OutputMethodAdminSettingViewModel = QPBSettingViewModelFactory.GetInstance().CreateViewModel("OutputMethodAdminUIType1", "OutputMethodAdminSetting") as OutputMethodAdminSettingViewModel;

            this.SecurePrintAdminSettingViewModel = QPBSettingViewModelFactory.GetInstance().CreateViewModel("SecurePrintAdminSettingUIType1", "SecurePrintAdminSetting") as SecurePrintAdminSettingViewModel;

            this.SaveInUserBoxAdminSettingViewModel = QPBSettingViewModelFactory.GetInstance().CreateViewModel("SaveInUserBoxAdminSettingUIType1", "SaveInUserBoxAdminSetting") as SaveInUserBoxAdminSettingViewModel;

            this.UserAuthenticationAdminSettingViewModel = QPBSettingViewModelFactory.GetInstance().CreateViewModel("UserAuthenticationAdminSettingUIType1", "UserAuthenticationAdminSetting") as UserAuthenticationAdminSettingViewModel;

            this.AccountTrackAdminSettingViewModel = QPBSettingViewModelFactory.GetInstance().CreateViewModel("AccountTrackAdminSettingUIType1", "AccountTrackAdminSetting") as AccountTrackAdminSettingViewModel;

            this.EnableSingleSignOnAdminSettingViewModel = QPBSettingViewModelFactory.GetInstance().CreateViewModel("EnableSingleSignOnAdminSettingUIType1", "EnableSingleSignOnAdminSetting") as EnableSingleSignOnAdminSettingViewModel;

            // Called with no argument, so the values come from the queue property bag or from the
            // factory cache, depending on IsUpdated.
            this.LoadValues();
        }
        
        private void InitFeatureList()
        {
            Dictionary<string, List<AdminCustomizeFeatureList>> AdminCustomizeModelFeatureList;

            // A feature list already cached on the factory wins; otherwise the JSON in the queue
            // property bag is parsed after CR and LF characters are stripped, giving a map from
            // model name to that model's feature entries.
            if (QPBSettingViewModelFactory.GetInstance().AdminCustomizeModelFeatureList == null)
            {
                var JsonPattern = PrintHelper.GetInstance().GetQueuePropertyBagString("Admin_Customize_Feature_List").Replace("\r", string.Empty).Replace("\n", string.Empty);
                AdminCustomizeModelFeatureList = JsonConvert.DeserializeObject<Dictionary<string, List<AdminCustomizeFeatureList>>>(JsonPattern);
            }
            else
            {
                AdminCustomizeModelFeatureList = QPBSettingViewModelFactory.GetInstance().AdminCustomizeModelFeatureList;
            }

            // This is the live settings dictionary of the current print settings, so the
            // visibility changes below act directly on it.
            var mainSettingsList = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;

            /* first, set all features and options invisible */
            foreach (var setting in mainSettingsList.Values)
            {
                // Settings whose name contains "AdminCtm_" keep their availability; every other
                // setting is hidden first and shown again only if the model's list names it.
                if (setting.Name.Contains("AdminCtm_")) continue;
                setting.IsAvailable = false;
                if (setting is Feature)
                {
                    foreach (var option in (setting as Feature).OptionList)
                    {
                        option.IsVisible = false;
                    }
                }
            }

            var targetModel = PrintHelper.GetInstance().CurrentModel;

            // When the list is null or has no entry for the model, the method returns with every
            // non-AdminCtm setting unavailable and all its options hidden.
            if (AdminCustomizeModelFeatureList != null && AdminCustomizeModelFeatureList.ContainsKey(targetModel))
            {
                CurrentModelFeatureList = AdminCustomizeModelFeatureList[targetModel];
            }
            else
            {
                return;
            }

            string portType = PrintHelper.GetInstance().GetQueue().GetProperties().GetString("Config_PortType");

            foreach (var featureList in CurrentModelFeatureList)
            {
                // Entries that name a feature missing from the settings dictionary are ignored.
                if (mainSettingsList.ContainsKey(featureList.Feature))
                {
                    // For a WSD port on the WorkplaceHub model, the job ID and hold-key features
                    // stay unavailable even when the list names them.
                    if (portType == "WSD" && targetModel == "WorkplaceHub" &&
                        (featureList.Feature == "ns0000:JobKMJobID" || featureList.Feature == "ns0000:JobHoldKey"))
                    {
                        //skip
                    }
                    else
                    {
                        var setting = mainSettingsList[featureList.Feature];
                        setting.IsAvailable = true;

                        //Init the safe value for constraints in following functions!
                        if (setting is Feature && featureList.Options.Count > 0)
                        {
                            // The first listed option of the user-auth feature becomes the
                            // default; for example, with Options ["A","B"] the default is "A".
                            if (setting.Name == "ns0000:JobUserAuth")
                            {
                                defaultUserAuthMFPSetting = featureList.Options[0];
                            }

                            foreach (var optionName in featureList.Options)
                            {
                                // The indexer looks up the option by name; names that return null
                                // are skipped, so unknown option names are ignored.
                                var option = (setting as Feature)[optionName];
                                if (option != null)
                                {
                                    option.IsVisible = true;

                                    // Under WSD on WorkplaceHub, the On and KMCrtStore options of
                                    // JobHold are hidden again even if the list makes them
                                    // visible.
                                    if (portType == "WSD" && targetModel == "WorkplaceHub" && setting.Name == "ns0000:JobHold")
                                    {
                                        if (option.OptionName == "ns0000:On" || option.OptionName == "ns0000:KMCrtStore")
                                        {
                                            option.IsVisible = false;
                                        }
                                    }
                                }
                            }
                        }
                        else if (setting is CustomValueSetting)
                        {
                            var customSetting = setting as CustomValueSetting;
                            // Length limits are applied only when maxlen is positive; for example,
                            // minlen 1 with maxlen 8 gives MinLength 1 and MaxLength 8, while
                            // maxlen 0 leaves both limits as they were.
                            if (featureList.maxlen > 0)
                            {
                                customSetting.MinLength = featureList.minlen;
                                customSetting.MaxLength = featureList.maxlen;
                            }
                            // The regex is replaced only by a non-empty value from the list.
                            if (!String.IsNullOrEmpty(featureList.regexValue))
                            {
                                customSetting.Regex = featureList.regexValue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null until InitFeatureList meets a user-auth feature that has options.
        /// </summary>
        private string defaultUserAuthMFPSetting;

        /// <summary>
        /// An empty argument means "read the stored value"; any other string is treated as imported
        /// settings and loaded as given.
        /// </summary>
        private void LoadValues(string setting = "")
        {
            var adminCustomizeSetting = "";
            if (setting == "")
            {
                // if we haven't update AdminCustomizeQPB by Import, then get the latest value from queue property bag
                if (!QPBSettingViewModelFactory.GetInstance().IsUpdated)
                {
                    // Constraints are re-applied before the queue value is read, so the
                    // sub-view-models start from a freshly constrained settings state.
                    this.InitConstraints();
                    adminCustomizeSetting = PrintHelper.GetInstance().GetQueuePropertyBagString("AdministratorCustomize");
                }
                else
                {
                    // The factory holds the string written by an earlier Save in this session.
                    adminCustomizeSetting = QPBSettingViewModelFactory.GetInstance().AdminCustomizeQPB;
                }
            }
            else
            {
                adminCustomizeSetting = setting;
            }

            Dictionary<string, AdminCustomizeSetting> currentSettingList;
            // An empty source gives an empty dictionary, so every sub-view-model is initialized
            // with no stored entries.
            if (string.IsNullOrEmpty(adminCustomizeSetting))
                currentSettingList = new Dictionary<string, AdminCustomizeSetting>();
            else
            {
                // Stored strings may lack the outer braces; a bare fragment a becomes {a} before
                // it is deserialized.
                if (!adminCustomizeSetting.StartsWith("{"))
                {
                    adminCustomizeSetting = "{" + adminCustomizeSetting + "}";
                }
                currentSettingList = JsonConvert.DeserializeObject<Dictionary<string, AdminCustomizeSetting>>(adminCustomizeSetting);
            }
            
            SelectColorAdminSettingViewModel.InitSettingValue(currentSettingList);
            PrintTypeAdminSettingViewModel.InitSettingValue(currentSettingList);
            OutputMethodAdminSettingViewModel.InitSettingValue(currentSettingList);
            SecurePrintAdminSettingViewModel.InitSettingValue(currentSettingList);
            SaveInUserBoxAdminSettingViewModel.InitSettingValue(currentSettingList);
            // Must be set before this sub-view-model's InitSettingValue runs, which consumes it.
            UserAuthenticationAdminSettingViewModel.DefaultUserAuthMFPSetting = defaultUserAuthMFPSetting;
            UserAuthenticationAdminSettingViewModel.InitSettingValue(currentSettingList);
            AccountTrackAdminSettingViewModel.InitSettingValue(currentSettingList);
            EnableSingleSignOnAdminSettingViewModel.InitSettingValue(currentSettingList);
        }

        private void InitConstraints()
        {
            // Clears the existing constraint list first, so the re-initialization does not start
            // from stale constraints.
            PrintSettingsCollection.ConstraintsManager.GetInstance().ResetConstraintsList();

            var currentSettings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            currentSettings.InitializeConstraintsAndPaperSize();

            //apply constraints for preview UI
            currentSettings.DoConstraints(null, true);
        }

        /// <summary>
        /// Checks five inputs across four sub-view-models in a fixed order, shows a message for the
        /// first failure only, and returns false; true means every check returned null or empty.
        /// </summary>
        private bool PerformErrorHandling()
        {
            var validationError = this.SecurePrintAdminSettingViewModel.ValidateInput();
            if (!string.IsNullOrEmpty(validationError))
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(validationError);
                return false;
            }

            validationError = this.SaveInUserBoxAdminSettingViewModel.ValidateBoxFileName();
            if (!string.IsNullOrEmpty(validationError))
            {
                // Box file name errors use an information box whose text is the out-of-range
                // alert, two newlines, then the error, titled as an input error.
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInformationMessage(
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OUTOFRANGE_ALERT") + "\n\n" + validationError,
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
                return false;
            }

            validationError = this.SaveInUserBoxAdminSettingViewModel.ValidateBoxNumber();
            if (!string.IsNullOrEmpty(validationError))
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(validationError);
                return false;
            }

            validationError = this.UserAuthenticationAdminSettingViewModel.ValidateInput();
            if (!string.IsNullOrEmpty(validationError))
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(validationError);
                return false;
            }
            validationError = this.AccountTrackAdminSettingViewModel.ValidateInput();
            if (!string.IsNullOrEmpty(validationError))
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(validationError);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reset invalid fields
        /// </summary>
        public void ResetInvalid()
        {
            // After clearing invalid fields, this saves in change-model mode, which validates
            // again and closes the window only if validation passes.
            this.SecurePrintAdminSettingViewModel.ResetInvalid();
            this.SaveInUserBoxAdminSettingViewModel.ResetInvalid();
            this.UserAuthenticationAdminSettingViewModel.ResetInvalid();
            this.AccountTrackAdminSettingViewModel.ResetInvalid();
            SaveAdminCustomizeChangeModel();
        }
        
        /// <summary>
        /// Collects one fragment per sub-view-model and joins them; for example, fragments "a", ""
        /// and "b" give ",a,b", which is trimmed to "a,b" and wrapped as "{a,b}", and all-empty
        /// fragments give "{}".
        /// </summary>
        private string GetAdminCustomizeSettingJSONString(bool isExport = false, bool isChangeModel = false)
        {
            string adminCustomizeSetting = "";
            List<string> settingStringList = new List<string>();

            // Only exports carry a Config_Model entry with mode "None" and the current model name;
            // it is placed first and is what import reads back.
            if (isExport) settingStringList.Add(new AdminCustomizeFeatureSetting("Config_Model", "None", PrintHelper.GetInstance().CurrentModel).ToJSONString());

            // isChangeModel is forwarded unchanged to each sub-view-model's SaveSettingValue.
            settingStringList.Add(this.SelectColorAdminSettingViewModel.SaveSettingValue(isChangeModel));
            settingStringList.Add(this.PrintTypeAdminSettingViewModel.SaveSettingValue(isChangeModel));
            settingStringList.Add(this.OutputMethodAdminSettingViewModel.SaveSettingValue(isChangeModel));
            settingStringList.Add(this.SecurePrintAdminSettingViewModel.SaveSettingValue(isChangeModel));
            settingStringList.Add(this.SaveInUserBoxAdminSettingViewModel.SaveSettingValue(isChangeModel));
            settingStringList.Add(this.UserAuthenticationAdminSettingViewModel.SaveSettingValue(isChangeModel));
            settingStringList.Add(this.AccountTrackAdminSettingViewModel.SaveSettingValue(isChangeModel));
            
            foreach (var settingString in settingStringList)
            {
                if (string.IsNullOrEmpty(settingString)) continue;

                // A fragment starting with this marker stops the loop, so it and every fragment
                // after it are left out of the result.
                if (settingString.StartsWith("InputErrorNoInputMessage")) break;

                adminCustomizeSetting = adminCustomizeSetting + "," + settingString;
            }

            // Trim removes the leading comma added by the first join and any trailing commas.
            adminCustomizeSetting = adminCustomizeSetting.Trim(',');
            if (!adminCustomizeSetting.StartsWith("{"))
            {
                adminCustomizeSetting = "{" + adminCustomizeSetting + "}";
            }

            return adminCustomizeSetting;
        }

        /// <summary>
        /// Save values
        /// </summary>
        public override void Save()
        {
            // Nothing is stored and the window stays open when validation fails.
            if (!PerformErrorHandling())
            {
                return;
            }
            var adminCustomizeSetting = GetAdminCustomizeSettingJSONString();

            // Only the factory cache is updated here; LoadValues reads it back later when
            // IsUpdated is set.
            QPBSettingViewModelFactory.GetInstance().AdminCustomizeQPB = adminCustomizeSetting;
            this.Close();
        }

        public void SaveAdminCustomizeChangeModel()
        {
            if (!PerformErrorHandling())
            {
                return;
            }
            // Same as Save except that change-model mode is passed to each sub-view-model.
            var adminCustomizeSetting = GetAdminCustomizeSettingJSONString(false, true);

            QPBSettingViewModelFactory.GetInstance().AdminCustomizeQPB = adminCustomizeSetting;
            this.Close();
        }

        /// <summary>
        /// Cancel this window
        /// </summary>
        public override void Cancel()
        {
            // Closes without writing AdminCustomizeQPB, so edits made in the dialog are not kept
            // on the factory.
            this.Close();
        }

        /// <summary>
        /// restore to default
        /// </summary>
        public override void Default()
        {
            // Resets the values in seven sub-view-models; nothing is stored until Save runs.
            this.SelectColorAdminSettingViewModel.Default();
            this.PrintTypeAdminSettingViewModel.Default();
            this.OutputMethodAdminSettingViewModel.Default();
            this.SecurePrintAdminSettingViewModel.Default();
            this.SaveInUserBoxAdminSettingViewModel.Default();
            this.UserAuthenticationAdminSettingViewModel.Default();
            this.AccountTrackAdminSettingViewModel.Default();
        }

        private void ImportSettingsExecute()
        {
            OpenFileDialog open = new OpenFileDialog();
            open.Filter = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("ImportAdminCtm_Filter");
            open.RestoreDirectory = false;
            open.Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("Dlg_ImportAdminCtm");

            if (open.ShowDialog() == true)
            {
                Stream fileStream = null;
                try
                {
                    // OpenFile hands back the selected file's stream; when it is null, the read is
                    // skipped.
                    if ((fileStream = open.OpenFile()) != null)
                    {
                        using (StreamReader reader = new StreamReader(fileStream, Encoding.UTF8))
                        {
                            // The whole file is read as UTF-8 text and parsed by
                            // importAdminCustomProcess, which handles its own parse errors.
                            importAdminCustomProcess(reader.ReadToEnd());
                        }
                    }
                }
                catch
                {
                    // Failures while opening or reading the file show the invalid-file warning,
                    // titled with ImportLabel.
                    string message = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("IMPORT_ERROR_INVALID_FILE");
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(message, ImportLabel);
                }
            }
        }

        private void ExportSettingsExecute()
        {
            // Validation runs before the save dialog opens, so no file is written from invalid
            // input.
            if (!PerformErrorHandling())
            {
                return;
            }
            string jsonStr = GetAdminCustomizeSettingJSONString(isExport: true);

            SaveFileDialog save = new SaveFileDialog();
            save.FileName = "";
            save.Filter = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("ExportAdminCtm_Filter");
            save.RestoreDirectory = true;
            save.Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("Dlg_ExportAdminCtm");

            Stream fileStream;
            if (save.ShowDialog() == true)
            {
                if ((fileStream = save.OpenFile()) != null)
                {
                    // The JSON string is encoded as UTF-8 bytes and written in one call.
                    byte[] info = new UTF8Encoding(true).GetBytes(jsonStr);
                    fileStream.Write(info, 0, info.Length);
                    fileStream.Close();
                }
            }
        }

        /// <summary>
        /// Parses an exported settings string, checks it against the current sub-view-models and
        /// model, and loads it into the dialog, either at once or after the user confirms a
        /// warning.
        /// </summary>
        public void importAdminCustomProcess(string importStr)
        {
            string _settingString;
            try
            {
                Dictionary<string, AdminCustomizeSetting> adminCustomize = JsonConvert.DeserializeObject<Dictionary<string, AdminCustomizeSetting>>(importStr);
                // A missing Config_Model key or an input that does not parse throws here; the
                // catch below then shows the invalid-file warning.
                string importModel = adminCustomize["Config_Model"].Value;
                // Removed so the model entry never reaches feature validation or LoadValues.
                adminCustomize.Remove("Config_Model");
                var mismatchedSettings = this.ValidateFeatures(adminCustomize);
                _settingString = "";
                foreach (KeyValuePair<string, AdminCustomizeSetting> setting in adminCustomize)
                {
                    // Each remaining entry is rebuilt through
                    // AdminCustomizeFeatureSetting.ToJSONString, the same builder export uses for
                    // its model entry, then joined, trimmed and wrapped in braces as in
                    // GetAdminCustomizeSettingJSONString.
                    _settingString = _settingString + (new AdminCustomizeFeatureSetting(setting.Key, setting.Value.Mode, setting.Value.Value)).ToJSONString().ToString() + ",";
                }
                _settingString = _settingString.Trim(',');
                if (!_settingString.StartsWith("{"))
                {
                    _settingString = "{" + _settingString + "}";
                }
                string warningMessage = "";
                // Feature mismatches take precedence over a model mismatch; the values load
                // immediately only when neither applies.
                if (mismatchedSettings != string.Empty)
                {
                    warningMessage = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("ADMIN_IMPORT_SETTING_MISMATCH_WARNING_MESSAGE") + "\n\n" + mismatchedSettings;
                }
                else if (importModel != PrintHelper.GetInstance().CurrentModel)
                {
                    warningMessage = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("ADMIN_IMPORT_MODEL_MISMATCH_WARNING_MESSAGE");
                }
                else
                {
                    LoadValues(_settingString);
                }

                if (warningMessage != String.Empty)
                {
                    // The user confirms asynchronously through the callback; any answer other than
                    // No loads the imported values anyway.
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowYesNoMessageWithInfoIcon(warningMessage, ImportLabel,
                    result =>
                    {
                        if (result == MessageDialogResult.No)
                            return;

                        LoadValues(_settingString);
                    });
                }

            }
            catch
            {
                // Parse and lookup failures end here without changing any sub-view-model.
                string message = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("IMPORT_ERROR_INVALID_FILE");
                ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(message, ImportLabel);
            }
        }

        /// <summary>
        /// Concatenates the mismatch text from seven sub-view-models; an empty result means every
        /// imported setting was accepted.
        /// </summary>
        private string ValidateFeatures(Dictionary<string, AdminCustomizeSetting> adminCustomize)
        {
            string validationSettings = string.Empty;
            validationSettings += this.SelectColorAdminSettingViewModel.ValidateImportSettings(adminCustomize);
            validationSettings += this.PrintTypeAdminSettingViewModel.ValidateImportSettings(adminCustomize);
            validationSettings += this.OutputMethodAdminSettingViewModel.ValidateImportSettings(adminCustomize);
            validationSettings += this.SecurePrintAdminSettingViewModel.ValidateImportSettings(adminCustomize);
            validationSettings += this.SaveInUserBoxAdminSettingViewModel.ValidateImportSettings(adminCustomize);
            validationSettings += this.UserAuthenticationAdminSettingViewModel.ValidateImportSettings(adminCustomize);
            validationSettings += this.AccountTrackAdminSettingViewModel.ValidateImportSettings(adminCustomize);
            return validationSettings;
        }

        /// <summary>
        /// Used as the title of both the import warnings and the confirmation prompt.
        /// </summary>
        public string ImportLabel
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_Import"); }
        }

        public string ExportLabel
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_Export"); }
        }
    }
}
