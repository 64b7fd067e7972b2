/*
 * Keeps one shared set of device settings keyed by setting name and applies text-based constraint
 * rules to it. InstallableDeviceSettings holds every known setting, and ResetSettingsList copies
 * into SettingsList the subset a series allows, using the JSON given to LoadAvailableOptionList,
 * so that JSON should be loaded first. LoadHideConstraints parses rule lines into the
 * ConstraintsManager singleton. DoConstraints re-enables the settings, runs change rules when
 * asked, then hide, warning and disable rules, and lets verifyChangeAction report forced changes,
 * restoring the values saved by SavePreviousValues if the user cancels. Selected values can also
 * be snapshotted as auto settings and kept as JSON in the queue property bag.
 */
using VALLANOR.V4DriverCommonLib.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace QPBEditor.Utility
{
    public class DeviceSettingsCollection: IValueProvider
    {
        private static object objLock = new Object();
        /// <summary>
        /// Created lazily by GetInstance; the constructor stays public, but the constraint helpers
        /// below reach the collection through GetInstance.
        /// </summary>
        private static DeviceSettingsCollection instance = null;
        /// <summary>
        /// Change messages collected from ChangeAction, kept free of duplicates by AddToChangeList
        /// and emptied by verifyChangeAction when a message handler exists.
        /// </summary>
        private List<string> messageChangeList;
        /// <summary>
        /// Option items that HideOptionAction hid; EnableAllOptions makes each one visible again
        /// and clears the list, so such hiding lasts only until the next constraint pass.
        /// </summary>
        internal List<OptionListItemViewModel> hiddenOptions = new List<OptionListItemViewModel>();

        public static DeviceSettingsCollection GetInstance()
        {
            // Double-checked locking: the unlocked test skips the lock once the instance exists,
            // and the second test inside the lock stops two threads that both saw null from each
            // creating one.
            if (instance == null)
            {
                lock (objLock)
                {
                    if (instance == null)
                    {
                        instance = new DeviceSettingsCollection();
                    }
                }
            }
            return instance;
        }

        public DeviceSettingsCollection()
        {
            // AutoSettingsList and PreviouslySelectedValues are not created here and stay null
            // until SetAutoSettingsList, ResetSettingsListWithAutoSettings or SavePreviousValues
            // assigns them.
            messageChangeList = new List<string>();
            this.SettingsList = new ObservableDictionary<string, DeviceOption>();
            this.InstallableDeviceSettings = new ObservableDictionary<string, DeviceOption>();
            AvailableOptionList = new Dictionary<string, Dictionary<string, List<string>>>();
        }

        /// <summary>
        /// This method resets the visible and enabled properties of each option.
        /// </summary>
        /// <param name="series"></param>
        public void ResetSettingsList(string series)
        {
            // SettingsList is rebuilt from scratch on each call; its entries are taken from
            // InstallableDeviceSettings.
            this.SettingsList.Clear();
            // Without an entry for the series, or when the map is null, every installable setting
            // is copied over unfiltered and no item flags are touched.
            if (AvailableOptionList != null && AvailableOptionList.ContainsKey(series))
            {
                var seriesDict = AvailableOptionList[series];
                // Worked example: with a series entry {"Config_Duplex": ["On","Off"]},
                // Config_Duplex keeps only its On and Off items visible and enabled, Config_Model
                // is added with its items untouched, and a setting absent from the entry, such as
                // Config_Staple, is left out of SettingsList.
                foreach (string key in InstallableDeviceSettings.Keys)
                {
                    List<string> availableList = new List<string>();
                    if (seriesDict.ContainsKey(key))
                    {
                        availableList = seriesDict[key];                        
                    }
                    if (InstallableDeviceSettings.ContainsKey(key))
                    {
                        DeviceOption option = InstallableDeviceSettings[key];
                        // An empty or null name list leaves the option's items as they were; the
                        // setting is still added below if the series names it.
                        if (availableList != null && availableList.Count > 0)
                        {
                            foreach (OptionListItemViewModel item in option.OptionList)
                            {
                                if (availableList.Contains(item.Name))
                                {
                                    item.IsEnabled = true;
                                    item.IsVisible = true;
                                }
                                else
                                {                                    
                                    item.IsEnabled = false;
                                    item.IsVisible = false;
                                    // Items hidden here for the series are dropped from
                                    // hiddenOptions so that EnableAllOptions does not make them
                                    // visible again.
                                    hiddenOptions.Remove(item);
                                }
                            }                            
                        }
                        // Config_Model is kept for every series even when the series entry does
                        // not list it.
                        if( key == "Config_Model" || seriesDict.ContainsKey(key))
                        {
                            SettingsList.Add(key, option);
                        }
                    }
                    
                }
            }
            else
            {
                foreach (string key in InstallableDeviceSettings.Keys)
                {
                    SettingsList.Add(key, InstallableDeviceSettings[key]);
                }
            }
        }
        /// <summary>
        /// Maps series name to setting name to the option names that series allows;
        /// ResetSettingsList reads it.
        /// </summary>
        public Dictionary<string, Dictionary<string,List<string>>> AvailableOptionList { get; set; }

        public void LoadAvailableOptionList(string availableOptionJSON)
        {
            // Null or empty JSON keeps the current map; the JSON text null would set the map to
            // null, which ResetSettingsList treats like a missing series.
            if (!string.IsNullOrEmpty(availableOptionJSON))
            {
                AvailableOptionList = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, List<string>>>>(availableOptionJSON);
            }
        }

        public void LoadHideConstraints(string UICst)
        {
            // Rules are appended to the shared ConstraintsManager lists, which nothing here
            // clears, so loading the same text twice runs each rule twice.
            ConstraintsManager.GetInstance().LoadHideConstraints(UICst);
        }

        /// <summary>
        /// This overload always includes the change rules.
        /// </summary>
        public void DoConstraints(DeviceOption devOpts, bool bNotifyUser = true)
        {
            ConstraintsManager.GetInstance().DoConstraintsOnCollection(this, true, bNotifyUser);
        }

        public void DoConstraints(DeviceOption devOpts, bool doChangeConstraints, bool bNotifyUser = true)
        {
            // Passing doChangeConstraints false runs only hide, warning and disable rules, which
            // keeps selections just restored from being rewritten.
            ConstraintsManager.GetInstance().DoConstraintsOnCollection(this, doChangeConstraints , bNotifyUser);
        }

        /// <summary>
        /// This is the currently selected list of settings.The featureList is a reference to this dictionary.
        /// </summary>
        public ObservableDictionary<string, DeviceOption> SettingsList { get; set; }

        /// <summary>
        /// This is the stored list of auto settings
        /// </summary>
        public Dictionary<string, string> AutoSettingsList { get; set; }

        /// <summary>
        /// This dictionary holds all the DeviceSettings that are supported by the driver
        /// </summary>
        public ObservableDictionary<string, DeviceOption> InstallableDeviceSettings { get; set; }

        #region constraints rewrite
        /// <summary>
        /// Base for rule effects: Property names the SettingsList key the action works on, Value
        /// names an option where one is used, and doAction applies the effect to the given
        /// collection.
        /// </summary>
        public abstract class ConstraintAction
        {
            public abstract void doAction(DeviceSettingsCollection context);
            public string Property { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Forces a setting to a given option and records a localized message for the confirmation
        /// dialog.
        /// </summary>
        private class ChangeAction : ConstraintAction
        {
            public string ID { get; set; }
            public bool AddToChangeList { get; private set; }
            public ChangeAction(string property, string value, string id, bool addToChangeList)
            {
                this.Property = property;
                this.Value = value;
                this.AddToChangeList = addToChangeList;
                this.ID = id;
            }
            public override void doAction(DeviceSettingsCollection context)
            {
                string feature = this.Property;
                string changeToValue = this.Value;
                // A Property missing from SettingsList throws KeyNotFoundException here;
                // Constraint.DoConstraint catches and ignores it, so the rule simply has no
                // effect.
                string currentValue = context.SettingsList[feature].SelectedOption.Name;

                //Cannot change a grayed out feature
                if (context.SettingsList[feature].IsEnabled &&
                        (!currentValue.Equals(changeToValue, StringComparison.OrdinalIgnoreCase)))
                {                    
                    // Only a real change counts: if the setting already holds the target, compared
                    // without case, for example "off" against "Off", nothing changes and no
                    // message is added.
                    context.ChangedCount++;
                    context.SettingsList[feature].SetCurrentlySelectedOption(changeToValue);
                    if (AddToChangeList)
                    {
                        // The rule's ID is looked up as a string resource; the message is that
                        // text, a line break, "DisplayName => selected option DisplayName" and
                        // another line break, so identical forced changes collapse into one entry
                        // in AddToChangeList.
                        string msg = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(ID);
                        context.AddToChangeList(feature, msg + "\n" + context.SettingsList[feature].DisplayName + " => " + context.SettingsList[feature].SelectedOption.DisplayName + "\n");
                    }
                }
            }
        }

        /// <summary>
        /// A parsed rule: Condition is evaluated against the collection and picks whether
        /// TrueActions or ElseActions run.
        /// </summary>
        private class Constraint
        {
            public List<FeatureValue> FeatureValues { get; set; }
            public Expression Condition { get; set; }
            public String JSON { get; set; }
            public List<ConstraintAction> TrueActions { get; private set; }
            public List<ConstraintAction> ElseActions { get; private set; }
            public bool IsValid { get; private set; }

            public Constraint()
            {
                this.FeatureValues = new List<FeatureValue>();
                this.TrueActions = new List<ConstraintAction>();
                this.ElseActions = new List<ConstraintAction>();
                this.IsValid = true;
            }

            public void AddElseAction(ConstraintAction a)
            {
                this.ElseActions.Add(a);
            }

            public void AddTrueAction(ConstraintAction a)
            {
                this.TrueActions.Add(a);
            }

            public void DoConstraint(DeviceSettingsCollection context)
            {
                if (!IsValid)
                {
                    return;
                }
                // EvaluateAsBoolean returns false on any exception, so a condition that cannot be
                // evaluated runs the else actions.
                bool conditionEvaluates = this.Condition.EvaluateAsBoolean(context);

                if (conditionEvaluates)
                {
                    foreach (ConstraintAction a in this.TrueActions)
                    {
                        // Each action is guarded separately, so one that throws, for instance on
                        // an unknown setting name, does not stop the rest.
                        try
                        {
                            a.doAction(context);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    foreach (ConstraintAction a in this.ElseActions)
                    {
                        try
                        {
                            a.doAction(context);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        public void AddToChangeList(string key, string message)
        {
            // Duplicates are judged by message text alone; FirstOrDefault returns null when no
            // equal message exists, and only then is the message added.
            string firstMessage = this.messageChangeList.FirstOrDefault<string>((s) => { return s == message; });
            if (firstMessage == null)
            {
                this.messageChangeList.Add(message);
            }
        }                
        /// <summary>
        /// Holds the rules parsed from the constraint text in three lists and runs them against a
        /// collection; as a singleton it gives every collection the same rules.
        /// </summary>
        private class ConstraintsManager
        {
            private static object objLock = new Object();
            private static ConstraintsManager instance = null;

            private List<Constraint> changeList;
            private List<Constraint> errorMessagesList;
            private List<Constraint> hideSettingList;

            public static ConstraintsManager GetInstance()
            {
                if (instance == null)
                {
                    lock (objLock)
                    {
                        if (instance == null)
                        {
                            instance = new ConstraintsManager();
                        }
                    }
                }
                return instance;
            }

            ShuntingYardClass syc = new ShuntingYardClass();

            private ConstraintsManager()
            {
                changeList = new List<Constraint>();
                errorMessagesList = new List<Constraint>();
                hideSettingList = new List<Constraint>();
            }

            /// <summary>
            /// Splits "target == value" into its trimmed halves: for "Config_Duplex == 'On'" target
            /// is Config_Duplex and refValue is On; without "==" refValue is null.
            /// </summary>
            private void getTargetFeatureAndRefValue(string expression, out string targetFeature, out string refValue)
            {
                string[] targetAndRef = Regex.Split(expression, @"==");
                targetFeature = targetAndRef[0].Trim();

                if (targetAndRef.Length > 1)
                {
                    refValue = targetAndRef[1].Trim(new char[] { ' ', '\'' });
                }
                else
                {
                    refValue = null;
                }
            }

            /// <summary>
            /// Strips spaces and single quotes from both ends, so "'On'" becomes "On"; quotes
            /// inside the text stay.
            /// </summary>
            private string removeSingleQuotes(string input)
            {
                return input.Trim(new char[] { ' ', '\'' });
            }

            /// <summary>
            /// Parses one rule line of the form "condition -&gt; /KEYWORD arguments". /WARNING id
            /// setting options disables each listed option with the message id; /HIDE setting hides
            /// a whole setting and /HIDE setting options hides those items; /DISABLE settings grays
            /// out each setting; /CHANGE id setting values forces a value. A line with any other
            /// keyword is parsed but not stored.
            /// </summary>
            private void parseWarningAndHideConstraint(string line)
            {
                // Trimming also removes the carriage return left when CRLF text is split on line
                // feeds.
                line = line.Trim();
                if (line == string.Empty)
                {
                    return;
                }
                if (line.IndexOf("//") == 0)
                {
                    return;
                }
                // Every other line must contain "->" followed by a keyword; otherwise the index
                // lookups below throw and the whole load ends.
                string[] func_and_args = Regex.Split(line, @"->");
                Constraint constraint = new Constraint();
                List<FeatureValue> featureValues = new List<FeatureValue>();
                constraint.Condition = syc.MakeParseTree(func_and_args[0], featureValues);
                constraint.FeatureValues = featureValues;

                string[] separator = { " " };
                // Splitting on spaces means a quoted option containing a space, such as 'Long
                // Edge', arrives as two separate arguments.
                string[] arguments = func_and_args[1].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                if (arguments[0] == "/WARNING")
                {
                    // arguments[1] is the message id and arguments[2] the setting's short name,
                    // expanded by GetFullSettingName; each argument from index 3 on is one option,
                    // so "/WARNING MSG_A Duplex 'On' 'Off'" adds two DisabledOptionAction entries
                    // for one setting.
                    for (int i = 3; i < arguments.Length; i++)
                    {
                        string fullName = PrintHelper.GetInstance().GetFullSettingName(arguments[2]);
                        constraint.AddTrueAction(new DisabledOptionAction(fullName, removeSingleQuotes(arguments[i]), arguments[1]));
                    }
                    errorMessagesList.Add(constraint);
                }
                else if (arguments[0] == "/HIDE")
                {
                    // The setting name after /HIDE is used as written, without GetFullSettingName;
                    // a bare /HIDE stores nothing.
                    if (arguments.Length == 2)
                    {
                        constraint.AddTrueAction(new HideSettingAction(arguments[1]));                        
                        hideSettingList.Add(constraint);
                    }
                    else if (arguments.Length > 2)
                    {
                        // The whole argument array is passed on, so the action finds the setting
                        // at index 1 and the option names from index 2.
                        constraint.AddTrueAction(new HideOptionAction(arguments));                        
                        hideSettingList.Add(constraint);
                    }
                }
                else if (arguments[0] == "/DISABLE")
                {
                    // Each name after /DISABLE becomes its own GrayoutAction on the same
                    // constraint.
                    for (int i = 1; i < arguments.Length; i++)
                    {
                        string fullName = PrintHelper.GetInstance().GetFullSettingName(arguments[i]);
                        constraint.AddTrueAction(new GrayoutAction(fullName));
                        errorMessagesList.Add(constraint);
                    }                    
                }
                else if (arguments[0] == "/CHANGE")
                {
                    // Same layout as /WARNING: id at index 1, setting at index 2, values from
                    // index 3 on; several values are applied in turn, so the last one ends up
                    // selected.
                    for (int i = 3; i < arguments.Length; i++)
                    {
                        string fullName = PrintHelper.GetInstance().GetFullSettingName(arguments[2]);
                        constraint.AddTrueAction(new ChangeAction(fullName, removeSingleQuotes(arguments[i]), arguments[1], true));
                        changeList.Add(constraint);
                    }
                }
            }

            public void LoadHideConstraints(string uiConstraints)
            {
               
                // Splits on line feeds only; each piece, blank and comment lines included, goes
                // through the parser.
                string[] lines = uiConstraints.Split(new char[] { '\n' });
                foreach (string line in lines)
                {
                    parseWarningAndHideConstraint(line);
                }
            }

            public void DoConstraintsOnCollection(DeviceSettingsCollection collection, bool doChangeConstraints, bool bNotifyUser)
            {
                
                // Everything is enabled first so that disabling from an earlier pass does not
                // persist. Visibility set by hide rules is reset as well.
                EnableAllOptions(collection);

                // Change rules run first so that hide and warning rules see the values they force;
                // callers restoring stored values pass false to keep those values.
                if (doChangeConstraints)
                {
                    foreach (Constraint c in changeList)
                    {
                        c.DoConstraint(collection);
                    }

                }
                foreach (Constraint c in hideSettingList)
                {
                    c.DoConstraint(collection);
                }
                // Warning and disable rules run last so the items they disable reflect the final
                // selections.
                foreach (Constraint c in errorMessagesList)
                {
                    foreach (ConstraintAction c2 in c.TrueActions)
                    {
                        c.DoConstraint(collection);
                    }
                }

                // Reports the forced changes collected during the change rules and may roll them
                // back.
                collection.verifyChangeAction(bNotifyUser);

            }
            /// <summary>
            /// Set all available options to Visible and Enabled
            /// </summary>
            /// <param name="collection"></param>
            public static void EnableAllOptions( DeviceSettingsCollection collection )
            {
                // Items hidden by HideOptionAction come back first; items hidden by
                // ResetSettingsList for a series are never in this list, so they stay hidden.
                foreach (OptionListItemViewModel hidden in collection.hiddenOptions)
                {
                    hidden.IsVisible = true;
                }
                collection.hiddenOptions.Clear();
                // Settings are made visible and enabled, but their items are only enabled; item
                // visibility is left to the loop above and to ResetSettingsList.
                foreach (DeviceOption option in collection.SettingsList.Values)
                {
                    option.IsEnabled = true;
                    option.IsVisible = true;

                    DeviceOption deviceOption = (DeviceOption)option;

                    if (deviceOption != null)
                    {
                        foreach (OptionListItemViewModel opt in deviceOption.OptionList)
                        {
                            opt.IsEnabled = true;
                        }
                    }
                }
            }            
        }
        #endregion

        /// <summary>
        /// This method is called after the constraints have been applied.
        /// If bNotifyUser parameter is true, this method notifies the user what changes will take effect in response to his/her selections.
        /// The user can either abort the settings or save the chagnes.
        /// </summary>
        private void verifyChangeAction(bool bNotifyUser)
        {
            // Without a registered message handler nothing is shown and the collected messages are
            // kept for a later call.
            IMessageHandler messageHandler = ServiceLocator.Default.GetService<IMessageHandler>();
            if (messageHandler == null)
                return;

            if (this.messageChangeList.Count == 0)
            {
                return ;
            }

            StringBuilder sb = new StringBuilder();

            foreach (string message in this.messageChangeList)
            {
                sb.Append(message);
            }

            // With bNotifyUser false the messages are discarded unseen and the forced changes
            // stay.
            if (bNotifyUser && sb != null)
            {
                messageHandler.ShowMessage(sb.ToString(), ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_CONS_CONFIRM"), MessageButtonStyle.OKCancel, (result) =>
                {
                    // Any answer other than OK restores the values saved by SavePreviousValues and
                    // reruns the constraints.
                    if (result != MessageDialogResult.OK)
                    {
                        this.LoadPreviousValues();
                    }
                });
            }
            messageChangeList.Clear();
        }

        /// <summary>
        /// The number of currently changed settings by constraints. If the user chooses more than one change, then this number will be more than one. If the user chooses a 
        /// change that causes another constraint to fire, the number will be greater still.
        /// 
        /// </summary>
        public int ChangedCount { get; set; }


        /// <summary>
        /// The currently selected setting,=>value, pairs.
        /// </summary>
        public Dictionary<string, string> PreviouslySelectedValues { get; set; }

        /// <summary>
        /// Before the SelectionChanged method fires, this method is called to save the previously selected settings
        /// </summary>
        /// <param name="oldSetting"></param>
        /// <param name="oldValue"></param>
        public void SavePreviousValues(string oldSetting, string oldValue)
        {
            // A fresh snapshot replaces the previous one; settings whose value is null are
            // skipped.
            this.PreviouslySelectedValues = new Dictionary<string, string>();
            foreach (string key in this.SettingsList.Keys)
            {
                if (this.SettingsList[key] != null)
                {
                    this.PreviouslySelectedValues.Add(key, this.SettingsList[key].SelectedOption.Name);
                }
            }
            // The entry for oldSetting is overwritten with oldValue, so the snapshot keeps the
            // value from before the user's change even when the setting already shows the new one:
            // Config_Duplex showing On with oldValue Off is saved as Off.
            this.PreviouslySelectedValues[oldSetting] = oldValue;
        }
        
        /// <summary>
        /// This method loads the previously selected settings. It is used to handle operations where the user changes a setting that causes a warning message to appear.
        /// If the user clicks NO to the message, this method is called to load the saved settings.
        /// </summary>
        public void LoadPreviousValues()
        {
            // Every key in SettingsList must be in PreviouslySelectedValues; a missing key throws
            // KeyNotFoundException, and calling this before SavePreviousValues throws
            // NullReferenceException.
            foreach (string key in this.SettingsList.Keys)
            {
                this.SettingsList[key].SetCurrentlySelectedOption(this.PreviouslySelectedValues[key]);
            }
            // The rerun uses the default arguments, so change rules and notification are on and a
            // restored value can itself trigger forced changes and a new dialog.
            DoConstraints(null);

        }

        public void SetAutoSettingsList()
        {
            // Captures the option name selected for every setting and flags the list so
            // SaveAutoSettingsListInQPB writes it.
            AutoSettingsList = new Dictionary<string, string>();
            foreach (var item in SettingsList)
            {
                AutoSettingsList.Add(item.Key, item.Value.SelectedOption.Name);
            }
            IsAutoSettingsListUpdated = true;
        }

        public bool ResetSettingsListWithAutoSettings()
        {
            // Falls back to the JSON stored under AutoSettingsList in the queue property bag; with
            // nothing stored there is nothing to restore, so the method returns false.
            if (AutoSettingsList == null)
            {
                AutoSettingsList = new Dictionary<string, string>();
                string json = PrintHelper.GetInstance().GetQueuePropertyBagString("AutoSettingsList");
                if (!string.IsNullOrEmpty(json))
                {
                    AutoSettingsList = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                }
                else
                {
                    return false;
                }
            }
            

            // The JSON text null deserializes to null, which ends here with false.
            if (AutoSettingsList != null)
            {
                // Stored settings belong to one model: the list must contain Config_Model or the
                // indexer throws, and a different current model returns false without changing
                // anything.
                if (AutoSettingsList["Config_Model"] != PrintHelper.GetInstance().CurrentModel)
                {
                    return false;
                }
                // Only settings present in both lists are set; the others keep their current
                // value.
                foreach (string key in SettingsList.Keys)
                {
                    if (AutoSettingsList.ContainsKey(key))
                    {
                        SettingsList[key].SetCurrentlySelectedOption(AutoSettingsList[key]);
                    }
                }
                // Constraints run on the shared instance without change rules, so the restored
                // values are not overridden.
                GetInstance().DoConstraints(null , false);
                return true;
            }
            return false;

        }
        /// <summary>
        /// Set only by SetAutoSettingsList, so a list merely read back from the property bag is not
        /// written again.
        /// </summary>
        private bool IsAutoSettingsListUpdated = false;
        public void SaveAutoSettingsListInQPB()
        {
            if (AutoSettingsList != null && IsAutoSettingsListUpdated)
            {
                string autoSettingsJson = JsonConvert.SerializeObject(AutoSettingsList);
                PrintHelper.GetInstance().SetQueuePropertyBagString("AutoSettingsList", autoSettingsJson);
            }

        }

        public object ProvideValue(object item)
        {
            // The item must be a string or the cast throws. Only names starting with Config_ that
            // exist in SettingsList yield their DeviceOption; anything else, such as an unknown
            // Config_ name, yields String.Empty.
            string settingName = (string)item;
            if (settingName.IndexOf("Config_") == 0)
            {
                if (this.SettingsList.ContainsKey(settingName))
                {
                    return this.SettingsList[settingName];
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Set all available options to Visible and Enabled
        /// </summary>
        public void EnableAllOptions()
        {
            // Works on the GetInstance singleton, which is not necessarily this object.
            DeviceSettingsCollection.ConstraintsManager.EnableAllOptions(GetInstance());
        }
    }

    /*
     * The Grayout action grays out a feature by setting it to not enabled.
     */
    internal class GrayoutAction : DeviceSettingsCollection.ConstraintAction
    {
        public GrayoutAction(string property)
        {
            this.Property = property;
        }

        /// <summary>
        /// An unknown setting throws KeyNotFoundException, which the calling Constraint swallows;
        /// the flag holds until EnableAllOptions resets it on the next pass.
        /// </summary>
        public override void doAction(DeviceSettingsCollection context)
        {
            string feature = this.Property;
            context.SettingsList[feature].IsEnabled = false;                
        }
    }

    /*
     * The DisabledOption action sets an option to not enabled and stores the warning/error text id on it.
     */ 
    internal class DisabledOptionAction : DeviceSettingsCollection.ConstraintAction
    {
        public string ID { get; set; }
        public DisabledOptionAction(string property, string value, string id)
        {
            this.Property = property;
            this.Value = value;
            this.ID = id;
        }

        public override void doAction(DeviceSettingsCollection context)
        {
            string feature = this.Property;
            // The indexer throws for a setting not in SettingsList; the null check only covers
            // entries stored as null.
            DeviceOption option = context.SettingsList[feature];
            if (option != null)
            {
                // Option names match exactly, with case, unlike ChangeAction's case-blind
                // comparison.
                OptionListItemViewModel oi = option.OptionList.Find((OptionListItemViewModel v) => { return v.Name == this.Value; });
                if (oi != null)
                {
                    oi.IsEnabled = false;
                    // ErrorMessage receives the message id itself, not the localized text.
                    oi.ErrorMessage = this.ID;
                }
            }
        }


    }
    /*
     * The HideSetting action sets DeviceOption.IsVisible = false
     * 
     */ 
    internal class HideSettingAction : DeviceSettingsCollection.ConstraintAction
    {
        
        public HideSettingAction(string property) {
            this.Property = property;
        }

        public override void doAction(DeviceSettingsCollection context)
        {
            string feature = this.Property;                
            // The setting name is used as written in the rule; the setting shows again when
            // EnableAllOptions next runs.
            context.SettingsList[feature].IsVisible = false;
        }
    }


    /*
     * The HideOption action sets Option.IsVisible = false for a feature
     */
    internal class HideOptionAction : DeviceSettingsCollection.ConstraintAction
    {
        /// <summary>
        /// The rule's full argument list: index 0 is the keyword, index 1 the setting name and the
        /// rest option names.
        /// </summary>
        private string[] ArgumentList { get; set; }
        public HideOptionAction(string[] args)
        {
            ArgumentList = args;
        }
        public override void doAction(DeviceSettingsCollection context)
        {
            // Property is filled only when the action runs, from the stored arguments.
            Property = ArgumentList[1];
            string feature = this.Property;
            DeviceOption option = context.SettingsList[feature];
            if (option != null)
            {
                for (int j = 2; j < ArgumentList.Length; j++)
                {
                    // Option names are compared as written, so quotes left in the rule text
                    // prevent a match.
                    string optionName = ArgumentList[j];
                    OptionListItemViewModel oi = option.OptionList.Find((OptionListItemViewModel o) => { return o.Name == optionName; });
                    if (oi != null)
                    {
                        // Only items that were visible are recorded, so EnableAllOptions does not
                        // reveal an item hidden for other reasons, such as series filtering.
                        if (oi.IsVisible)
                        {
                            context.hiddenOptions.Add(oi);
                        }
                        oi.IsVisible = false;
                    }
                }
            }
        }
    }
}
