using VALLANOR.V4DriverCommonLib.Model.Constraints;
using VALLANOR.V4DriverCommonLib.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public partial class PrintSettingsCollection : IValueProvider
    {
        #region constraints
        private abstract class ConstraintAction
        {
            public abstract void doAction(PrintSettingsCollection context, string changedFeature);
            public string Property { get; set; }
            public string Value { get; set; }
        }

        /*
         * The Change action selects another value of a setting and notes the change for the user.
         */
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

            public override void doAction(PrintSettingsCollection context, string changedFeature)
            {
                PrinterSetting setting = context.SettingsList[this.Property];
                string currentValue = Convert.ToString(setting.GetCurrentValue());

                //Cannot change a missing or grayed out setting
                if (!setting.IsAvailable || !setting.IsEnabled ||
                        currentValue.Equals(this.Value, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                string oldValue = ConstraintsManager.DisplayValue(setting);
                Feature feature = setting as Feature;
                if (feature != null)
                {
                    Option option = feature[this.Value];
                    if (option == null)
                    {
                        return;
                    }
                    feature.SetCurrentlySelectedOption(option, false);
                }
                else
                {
                    setting.SetCurrentValue(this.Value);
                }
                context.ChangedCount++;

                if (AddToChangeList)
                {
                    // One line per change, e.g. "Layout - 2-Sided : Long Edge => Short Edge", under a
                    // heading that names the setting the user changed.
                    string tab = PrintHelper.GetInstance().GetFeatureTabName(this.Property);
                    context.AddToChangeList(ID, ConstraintsManager.GetInstance().GetChangePrefixMessage(context, changedFeature, ID),
                        tab + " - " + setting.DisplayName, oldValue + " => " + ConstraintsManager.DisplayValue(setting));
                }
            }
        }

        /*
         * The DisabledOption action sets an option to not enabled and stores the warning text id on it.
         */
        private class DisabledOptionAction : ConstraintAction
        {
            public string ID { get; set; }
            public DisabledOptionAction(string property, string value, string id)
            {
                this.Property = property;
                this.Value = value;
                this.ID = id;
            }

            public override void doAction(PrintSettingsCollection context, string changedFeature)
            {
                Feature feature = context.SettingsList[this.Property] as Feature;
                Option option = feature == null ? null : feature[this.Value];
                if (option != null)
                {
                    option.IsEnabled = false;
                    option.ErrorMessage = this.ID;
                }
            }
        }

        /*
         * The Grayout action grays out a setting by setting it to not enabled.
         */
        private class GrayoutAction : ConstraintAction
        {
            public GrayoutAction(string property)
            {
                this.Property = property;
            }

            public override void doAction(PrintSettingsCollection context, string changedFeature)
            {
                context.SettingsList[this.Property].IsEnabled = false;
            }
        }

        /*
         * The Hide action hides a setting, or only the listed options of it.
         */
        private class HideAction : ConstraintAction
        {
            private string[] OptionNames { get; set; }
            public HideAction(string property, string[] optionNames)
            {
                this.Property = property;
                this.OptionNames = optionNames;
            }

            public override void doAction(PrintSettingsCollection context, string changedFeature)
            {
                PrinterSetting setting = context.SettingsList[this.Property];
                if (OptionNames.Length == 0)
                {
                    setting.IsVisible = false;
                    return;
                }
                Feature feature = setting as Feature;
                if (feature != null)
                {
                    foreach (string optionName in OptionNames)
                    {
                        Option option = feature[optionName];
                        if (option != null)
                        {
                            option.IsVisible = false;
                        }
                    }
                }
            }
        }

        private class Constraint
        {
            public List<FeatureValue> FeatureValues { get; set; }
            public Expression Condition { get; set; }
            public List<ConstraintAction> TrueActions { get; private set; }

            public Constraint()
            {
                this.FeatureValues = new List<FeatureValue>();
                this.TrueActions = new List<ConstraintAction>();
            }

            public void DoConstraint(PrintSettingsCollection context, string changedFeature)
            {
                if (!this.Condition.EvaluateAsBoolean(context))
                {
                    return;
                }
                foreach (ConstraintAction a in this.TrueActions)
                {
                    // A failing action is ignored so the remaining actions still run.
                    try
                    {
                        a.doAction(context, changedFeature);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public partial class ConstraintsManager
        {
            // A chain of change rules settles within a few passes; the limit only stops rules that
            // keep changing each other.
            private const int MAX_CHANGE_PASSES = 10;

            private static object objLock = new Object();
            private static ConstraintsManager instance = null;

            private List<Constraint> changeList;
            private List<Constraint> errorMessagesList;
            private List<Constraint> hideSettingList;
            ShuntingYardClass syc;

            // Headings of the change confirmation: with and without the setting the user changed.
            private string changeConfirmMessage;
            private string confirmMessage;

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

            private ConstraintsManager()
            {
                Lexer.Initialize();
                ResetConstraintsList();
            }

            /// <summary>
            /// Drops every loaded rule, so the rules can be loaded again.
            /// </summary>
            public void ResetConstraintsList()
            {
                changeList = new List<Constraint>();
                errorMessagesList = new List<Constraint>();
                hideSettingList = new List<Constraint>();
                syc = new ShuntingYardClass();
            }

            private static string GetString(string id)
            {
                ILocalizedStringLookup lookup = ServiceLocator.Default == null ? null : ServiceLocator.Default.GetService<ILocalizedStringLookup>();
                return lookup == null ? null : lookup.GetString(id);
            }

            internal static string DisplayValue(PrinterSetting setting)
            {
                Feature feature = setting as Feature;
                if (feature != null && feature.CurrentlySelectedOption != null)
                {
                    return feature.CurrentlySelectedOption.DisplayName;
                }
                return Convert.ToString(setting.GetCurrentValue());
            }

            private string removeSingleQuotes(string input)
            {
                return input.Trim(new char[] { ' ', '\'' });
            }

            /// <summary>
            /// One line of the driver's UI constraints: "condition -> /COMMAND arguments", with full
            /// setting names ("psk:..." or "ns0000:..."):
            /// /HIDE setting [option...], /DISABLE setting..., /WARNING id setting option...
            /// Blank lines and lines starting with "//" are skipped.
            /// </summary>
            private void parseWarningAndHideConstraint(string line)
            {
                line = line.Trim();
                if (line == string.Empty || line.IndexOf("//") == 0)
                {
                    return;
                }
                string[] func_and_args = Regex.Split(line, @"->");
                if (func_and_args.Length < 2)
                {
                    return;
                }
                Constraint constraint = new Constraint();
                List<FeatureValue> featureValues = new List<FeatureValue>();
                constraint.Condition = syc.MakeParseTree(func_and_args[0], featureValues);
                constraint.FeatureValues = featureValues;

                string[] arguments = func_and_args[1].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                if (arguments.Length < 2)
                {
                    return;
                }
                if (arguments[0] == "/WARNING")
                {
                    for (int i = 3; i < arguments.Length; i++)
                    {
                        constraint.TrueActions.Add(new DisabledOptionAction(arguments[2], removeSingleQuotes(arguments[i]), arguments[1]));
                    }
                    errorMessagesList.Add(constraint);
                }
                else if (arguments[0] == "/HIDE")
                {
                    constraint.TrueActions.Add(new HideAction(arguments[1], arguments.Skip(2).Select(removeSingleQuotes).ToArray()));
                    hideSettingList.Add(constraint);
                }
                else if (arguments[0] == "/DISABLE")
                {
                    for (int i = 1; i < arguments.Length; i++)
                    {
                        constraint.TrueActions.Add(new GrayoutAction(arguments[i]));
                    }
                    errorMessagesList.Add(constraint);
                }
            }

            /// <summary>
            /// Loads the hide, disable and warning rules of the driver's UI constraints text, one rule
            /// a line.
            /// </summary>
            public void LoadHideConstraints(string uiConstraints)
            {
                if (string.IsNullOrEmpty(uiConstraints))
                {
                    return;
                }
                foreach (string line in uiConstraints.Split(new char[] { '\n' }))
                {
                    parseWarningAndHideConstraint(line);
                }
            }

            /// <summary>
            /// Reads the headings that the change confirmation starts with.
            /// </summary>
            private void ParseChangeConstraintPrefixMessages()
            {
                changeConfirmMessage = GetString("MSG_CONS_CHANGE_CONFIRM");
                confirmMessage = GetString("MSG_CONS_CONFIRM");
            }

            /// <summary>
            /// The driver's change rules: a JSON array of
            /// {"condition": "...", "property": "setting", "value": "option", "messageID": "id"};
            /// when the condition holds, the setting is changed to the value.
            /// </summary>
            private void parseChangeConstraints(string uiConstraintsJSON)
            {
                if (string.IsNullOrEmpty(uiConstraintsJSON))
                {
                    return;
                }
                foreach (JObject rule in JArray.Parse(uiConstraintsJSON))
                {
                    changeList.Add(CreateChangeConstraint((string)rule["condition"], (string)rule["property"], (string)rule["value"], (string)rule["messageID"] ?? ""));
                }
            }

            /// <summary>
            /// The heading of the change confirmation: the text of the rule's message id, else
            /// "changing {setting} to {value} also changes..." for the setting the user changed,
            /// else the general confirmation.
            /// </summary>
            internal string GetChangePrefixMessage(PrintSettingsCollection collection, string changedFeature, string messageID)
            {
                if (!string.IsNullOrEmpty(messageID))
                {
                    string message = GetString(messageID);
                    if (!string.IsNullOrEmpty(message))
                    {
                        return message;
                    }
                }
                PrinterSetting changed = string.IsNullOrEmpty(changedFeature) ? null : collection.SettingsList[changedFeature];
                if (changed != null && changed.IsAvailable && !string.IsNullOrEmpty(changeConfirmMessage))
                {
                    return string.Format(changeConfirmMessage, "\"" + changed.DisplayName + "\"", "\"" + DisplayValue(changed) + "\"");
                }
                return confirmMessage;
            }

            /// <summary>
            /// Runs the rules on the collection: every option enabled (and shown, where the feature
            /// allows) and every setting the rules gray out enabled again; then the change rules, pass
            /// after pass with the computed settings worked out again, until a pass changes nothing;
            /// then the hide rules, then the disable and warning rules, which see the changed values.
            /// </summary>
            public void DoConstraints(PrintSettingsCollection collection, string changedFeature)
            {
                EnableAllOptions(collection);

                int pass = 0;
                do
                {
                    collection.ChangedCount = 0;
                    collection.ComputePhysicalOutputOrientation();
                    collection.ComputePhysicalOutputPaperSize();
                    collection.ComputeBindingLength();
                    foreach (Constraint c in changeList)
                    {
                        c.DoConstraint(collection, changedFeature);
                    }
                    pass++;
                } while (collection.ChangedCount > 0 && pass < MAX_CHANGE_PASSES);

                DoHideConstraints(collection);

                foreach (Constraint c in errorMessagesList)
                {
                    c.DoConstraint(collection, changedFeature);

                    // A paper type that is disabled also disables the custom paper types made from it.
                    foreach (DisabledOptionAction a in c.TrueActions.OfType<DisabledOptionAction>().ToList())
                    {
                        if (a.Property == "psk:PageMediaType" || a.Property.EndsWith("_MediaType"))
                        {
                            string property = a.Property;
                            string value = a.Value;
                            ProcessCustomPaperTypeDisabledConstraint(collection, value, a, c, property);
                            a.Property = property;
                            a.Value = value;
                        }
                    }
                }
            }

            private void EnableAllOptions(PrintSettingsCollection collection)
            {
                foreach (PrinterSetting setting in collection.SettingsList.Values)
                {
                    Feature feature = setting as Feature;
                    if (feature == null || feature.IsExcludedFromConstraints)
                    {
                        continue;
                    }
                    foreach (Option option in feature.OptionList)
                    {
                        option.IsEnabled = true;
                        option.ErrorMessage = null;
                        if (feature.UnhideOptionsOnConstraints)
                        {
                            option.IsVisible = true;
                        }
                    }
                }
                foreach (Constraint c in errorMessagesList)
                {
                    foreach (GrayoutAction a in c.TrueActions.OfType<GrayoutAction>())
                    {
                        collection.SettingsList[a.Property].IsEnabled = true;
                    }
                }
            }

            /// <summary>
            /// Why the option is disabled: the settings that the conditions of the rules disabling it
            /// now read, one a line ("Tab - Setting : Value").
            /// </summary>
            public string GetFeatureTooltip(PrintSettingsCollection collection, Feature feature, string optionName)
            {
                List<string> lines = new List<string>();
                foreach (Constraint c in errorMessagesList)
                {
                    DisabledOptionAction action = c.TrueActions.OfType<DisabledOptionAction>()
                        .FirstOrDefault(a => a.Property == feature.Name && string.Equals(a.Value, optionName, StringComparison.OrdinalIgnoreCase));
                    if (action == null || !c.Condition.EvaluateAsBoolean(collection))
                    {
                        continue;
                    }
                    foreach (FeatureValue fv in c.FeatureValues)
                    {
                        PrinterSetting setting = collection.SettingsList[(string)fv.Content];
                        if (!setting.IsAvailable || string.IsNullOrEmpty(setting.DisplayName) || setting.Name == feature.Name)
                        {
                            continue;
                        }
                        string line = PrintHelper.GetInstance().GetFeatureTabName(setting.Name) + " - " + setting.DisplayName + " : " + DisplayValue(setting);
                        if (!lines.Contains(line))
                        {
                            lines.Add(line);
                        }
                    }
                }
                return string.Join("\n", lines);
            }
        }
        #endregion
    }
}
