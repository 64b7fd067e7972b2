/*
 * Turns a server-supplied screen definition into a flat list of typed control models for the view
 * layer. Two overloads of GenerateEnhancedServerControls read the same shape of data: one reads
 * OpenApi MiddleServerSetting objects and the other reads XML control elements. Each overload
 * picks a subclass by the control's type name and fills that subclass's own fields in a switch. It
 * then assigns the fields every control shares (id, label, message, usage, edit mode, icon) and
 * appends the control in input order. Private helpers build selection items and list buttons and
 * map a keyboard kind to a regex pattern. The base class derives the label and visibility from
 * EditType, and the toggle and single-selection models raise change notifications through the base
 * OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using VALLANOR.V4DriverCommonLib.View;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>
    /// Base model for every control kind. The generators set Type inside each case and the shared
    /// fields after the switch, so until then a new instance has null strings and zero-valued
    /// enums.
    /// </summary>
    public class EnhancedServerControl : BaseControl
    {
        public String Id { get; set; }
        public String Name { get; set; }
        /// <summary>
        /// Source of DisplayName. When it is null, a mandatory control still shows "*", because
        /// string concatenation treats null as empty.
        /// </summary>
        public String CustomName { get; set; }
        public String Message { get; set; }
        public UsageType UsageType { get; set; }
        public EditType EditType { get; set; }
        public String Icon { get; set; }
        /// <summary>
        /// Assigned explicitly in each generator case rather than inferred from the subclass, so it
        /// and the runtime class agree only because each case sets both.
        /// </summary>
        public ControlType Type { get; set; }

        public EnhancedServerControl()
        {
        }

        public EnhancedServerControl(String id)
        {
            Id = id;
        }

        public EnhancedServerControl(String id, String customName)
        {
            Id = id;
            CustomName = customName;
        }

        /// <summary>
        /// The only constructor that sets Type; the others leave it at its default until assigned.
        /// </summary>
        public EnhancedServerControl(String id, ControlType controlType)
        {
            Id = id;
            Type = controlType;
        }

        /// <summary>
        /// Appends an asterisk only for the Mandatory edit mode: CustomName "Address" gives
        /// "Address*", while any other mode returns CustomName unchanged.
        /// </summary>
        public override String DisplayName
        {
            get
            {
                if (EditType.Mandatory == EditType)
                {
                    return CustomName + "*";
                }
                else
                {
                    return CustomName;
                }
            }
        }

        /// <summary>
        /// Only the Hide edit mode hides the control; every other EditType value, including the
        /// default, counts as visible.
        /// </summary>
        public override Boolean IsVisible
        {
            get { return !(EditType.Hide == EditType); }
        }
    }

    /// <summary>
    /// Free-text input. MinLength and MaxLength come from the server, while Regex is filled by the
    /// generator from KeyBoardType rather than read from the server.
    /// </summary>
    public class EnhancedServerStringControl : EnhancedServerControl
    {
        public DisplayType DisplayType { get; set; }
        public KeyBoardType KeyBoardType { get; set; }
        public int MinLength { get; set; }
        public int MaxLength { get; set; }
        public String Value { get; set; }
        public String Regex { get; set; }

        public EnhancedServerStringControl()
        {
        }

        public EnhancedServerStringControl(String id)
        {
            Id = id;
        }

        public EnhancedServerStringControl(String id, String customName)
        {
            Id = id;
            CustomName = customName;
        }
    }

    public class EnhancedServerNumericControl : EnhancedServerControl
    {
        public DisplayType DisplayType { get; set; }
        public InputType InputType { get; set; }
        /// <summary>
        /// The OpenApi path fills the bounds through Convert.ToInt16, so it only carries values in
        /// the Int16 range. The XML path uses long.Parse.
        /// </summary>
        public long MinValue { get; set; }
        public long MaxValue { get; set; }
        /// <summary>
        /// Kept as text rather than a number, exactly as received.
        /// </summary>
        public String Value { get; set; }
        /// <summary>
        /// Fixed pattern of zero or more digits or hyphens, independent of InputType. It admits an
        /// empty string, and a hyphen may appear in any position.
        /// </summary>
        public String Regex { get { return "[\\-0-9]*"; } }

        public EnhancedServerNumericControl()
        {
        }

        public EnhancedServerNumericControl(String id)
        {
            Id = id;
        }

        public EnhancedServerNumericControl(String id, String customName)
        {
            Id = id;
            CustomName = customName;
        }
    }

    /// <summary>
    /// Two-state control whose state lives in one Boolean. It is exposed both as text (Value) and
    /// as a Boolean (ToggleValue) that the view can observe.
    /// </summary>
    public class EnhancedServerToggleControl : EnhancedServerControl
    {
        public String TrueButtonName { get; set; }
        public String FalseButtonName { get; set; }

        /// <summary>
        /// String view over the same backing field as ToggleValue. Reading gives "True" or "False".
        /// Writing uses Boolean.Parse, which accepts "true" or "false" in any letter case with
        /// surrounding whitespace; anything else, such as null or "1", is caught and stored as
        /// false. Unlike ToggleValue, this setter raises no change notification.
        /// </summary>
        public String Value
        {
            get
            {
                return _toggleValue.ToString();
            }

            set
            {
                Boolean parsedValue;
                try
                {
                    parsedValue = Boolean.Parse(value);
                }
                catch
                {
                    parsedValue = false;
                }
                _toggleValue = parsedValue;
            }
        }

        /// <summary>
        /// Backing field shared by Value and ToggleValue, so a write through either is seen by
        /// both.
        /// </summary>
        private Boolean _toggleValue;

        /// <summary>
        /// Notifies under the name "ToggleValue" only when the value actually changes, so assigning
        /// the current value again is silent.
        /// </summary>
        public Boolean ToggleValue
        {
            get
            {
                return _toggleValue;
            }

            set
            {
                if (value != _toggleValue)
                {
                    _toggleValue = value;
                    OnPropertyChanged("ToggleValue");
                }
            }
        }

        public EnhancedServerToggleControl()
        {
        }

        public EnhancedServerToggleControl(String id)
        {
            Id = id;
        }

        public EnhancedServerToggleControl(String id, String customName)
        {
            Id = id;
            CustomName = customName;
        }
    }

    /// <summary>
    /// Date and time parts kept as separate strings exactly as received; nothing here validates or
    /// combines them. In the XML path any part stays null when its Value or TimeZone element was
    /// blank.
    /// </summary>
    public class EnhancedServerDateTimeControl : EnhancedServerControl
    {
        public DateTimeDisplayType DisplayType { get; set; }
        public DefaultType DefaultType { get; set; }
        public String Year { get; set; }
        public String Month { get; set; }
        public String Day { get; set; }
        public String Hour { get; set; }
        public String Minute { get; set; }
        public String TimeZoneHour { get; set; }
        public String TimeZoneMinute { get; set; }

        public EnhancedServerDateTimeControl()
        {
        }

        public EnhancedServerDateTimeControl(String id)
        {
            Id = id;
        }

        public EnhancedServerDateTimeControl(String id, String customName)
        {
            Id = id;
            CustomName = customName;
        }
    }

    public class EnhancedServerTextControl : EnhancedServerControl
    {
        public String Value { get; set; }

        public EnhancedServerTextControl()
        {
        }

        public EnhancedServerTextControl(String id)
        {
            Id = id;
        }

        public EnhancedServerTextControl(String id, String customName)
        {
            Id = id;
            CustomName = customName;
        }
    }

    /// <summary>
    /// Single choice from a fixed list. Value refers to one of the instances held in SelectionList,
    /// not to a copy.
    /// </summary>
    public class EnhancedServerStaticSelectionControl : EnhancedServerControl
    {
        public ListType ListType { get; set; }
        public List<EnhancedServerSelectionItem> SelectionList { get; set; }

        /// <summary>
        /// Null until a selection item's Id matches the server value. It stays null when none
        /// matches.
        /// </summary>
        private EnhancedServerSelectionItem _value;

        /// <summary>
        /// The setter notifies under "Value" on every assignment, even when the same item is
        /// assigned again.
        /// </summary>
        public EnhancedServerSelectionItem Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        public EnhancedServerStaticSelectionControl()
        {
        }

        public EnhancedServerStaticSelectionControl(String id)
        {
            Id = id;
        }

        public EnhancedServerStaticSelectionControl(String id, String customName)
        {
            Id = id;
            CustomName = customName;
        }
    }

    /// <summary>
    /// Several choices from a fixed list. The generator fills ValueList with the same instances
    /// that appear in SelectionList, each with IsSelected set, so the two collections share
    /// objects.
    /// </summary>
    public class EnhancedServerStaticMultipleSelectionControl : EnhancedServerControl
    {
        public ListType ListType { get; set; }
        public List<EnhancedServerSelectionItem> SelectionList { get; set; }
        /// <summary>
        /// An ObservableCollection, so adding or removing selected items can be observed, unlike
        /// the plain List used for SelectionList.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<EnhancedServerSelectionItem> ValueList { get; set; }

        public EnhancedServerStaticMultipleSelectionControl()
        {
        }

        public EnhancedServerStaticMultipleSelectionControl(String id)
        {
            Id = id;
        }

        public EnhancedServerStaticMultipleSelectionControl(String id, String customName)
        {
            Id = id;
            CustomName = customName;
        }
    }

    /// <summary>
    /// Text input paired with a list button. Its fields mirror EnhancedServerStringControl plus
    /// ListType and ListButton, and Regex again comes from KeyBoardType.
    /// </summary>
    public class EnhancedServerStringSelectionControl : EnhancedServerControl
    {
        public ListType ListType { get; set; }
        public KeyBoardType KeyBoardType { get; set; }
        public int MinLength { get; set; }
        public int MaxLength { get; set; }
        public String Value { get; set; }
        public String Regex { get; set; }
        public EnhancedServerListButton ListButton { get; set; }

        public EnhancedServerStringSelectionControl()
        {
        }

        public EnhancedServerStringSelectionControl(String id)
        {
            Id = id;
        }

        public EnhancedServerStringSelectionControl(String id, String customName)
        {
            Id = id;
            CustomName = customName;
        }
    }

    /// <summary>
    /// Same field set as EnhancedServerStringSelectionControl; only the Type value and the source
    /// element differ.
    /// </summary>
    public class EnhancedServerSearchStringControl : EnhancedServerControl
    {
        public ListType ListType { get; set; }
        public KeyBoardType KeyBoardType { get; set; }
        public int MinLength { get; set; }
        public int MaxLength { get; set; }
        public String Value { get; set; }
        public String Regex { get; set; }
        public EnhancedServerListButton ListButton { get; set; }

        public EnhancedServerSearchStringControl()
        {
        }

        public EnhancedServerSearchStringControl(String id)
        {
            Id = id;
        }

        public EnhancedServerSearchStringControl(String id, String customName)
        {
            Id = id;
            CustomName = customName;
        }
    }

    /// <summary>
    /// One option in a selection list. Icon is filled only for single-selection controls, and
    /// IsSelected is set only by the multiple-selection path.
    /// </summary>
    public class EnhancedServerSelectionItem
    {
        public String Id { get; set; }
        public String Name { get; set; }
        public String Icon { get; set; }
        public Boolean IsSelected { get; set; }

        public EnhancedServerSelectionItem()
        {
        }

        public EnhancedServerSelectionItem(String id)
        {
            Id = id;
        }

        public EnhancedServerSelectionItem(String id, String name)
        {
            Id = id;
            Name = name;
        }
    }

    public class EnhancedServerListButton
    {
        public String Id { get; set; }
        public String Name { get; set; }

        public EnhancedServerListButton()
        {
        }

        public EnhancedServerListButton(String id, String name)
        {
            Id = id;
            Name = name;
        }
    }

    /// <summary>
    /// Generated controls in the server's order, plus the screen id. ScreenId is a public field set
    /// only by the MiddleServerSetting overload; the XML overload leaves it null.
    /// </summary>
    public class EnhancedServerControlList : List<EnhancedServerControl>
    {
        public String ScreenId;

        public EnhancedServerControlList()
        {
        }
    }

    public static class EnhancedServerControlGenerator
    {
        /// <summary>
        /// Walks the first controlList.arraySize entries, so arraySize rather than the array's own
        /// length decides how many controls are read. Each enum field is mapped by name with
        /// Enum.Parse on its ToString() text, which throws ArgumentException when a name has no
        /// matching member in this library's enum.
        /// </summary>
        public static EnhancedServerControlList GenerateEnhancedServerControls(MiddleServerSetting middleserverSetting)
        {
            var result = new EnhancedServerControlList();

            // ScreenId is copied before any control is read, so the setting and its screen must be
            // non-null even for an empty control list.
            result.ScreenId = middleserverSetting.screen.id;

            // EnhancedServer 画面情報を整形
            for (int i = 0; i < middleserverSetting.controlList.arraySize; i++)
            {
                var item = middleserverSetting.controlList.control[i];

                EnhancedServerControl control = null;
                // Dispatches on the name of the API's type value: a type whose text is "Toggle"
                // selects the Toggle case.
                ControlType type = (ControlType)Enum.Parse(typeof(ControlType), item.type.ToString());
                switch (type)
                {
                    case ControlType.String:
                        var element = item.stringControl;
                        // Convert.ToInt16 throws OverflowException for lengths outside
                        // -32768..32767. Regex is assigned after the initializer because it is
                        // derived from the KeyBoardType that the initializer has just parsed.
                        control = new EnhancedServerStringControl
                        {
                            Type = ControlType.String,
                            DisplayType = (DisplayType)Enum.Parse(typeof(DisplayType), element.displayType.ToString()),
                            KeyBoardType = (KeyBoardType)Enum.Parse(typeof(KeyBoardType), element.keyBoardType.ToString()),
                            MinLength = Convert.ToInt16(element.min),
                            MaxLength = Convert.ToInt16(element.max),
                            Value = element.value.convertToUTF8()
                        };
                        ((EnhancedServerStringControl)control).Regex = GetEnhancedServerKeyBoardType(((EnhancedServerStringControl)control).KeyBoardType);
                        break;

                    case ControlType.Numeric:
                        var element2 = item.numericControl;
                        // MinValue and MaxValue are long, but the values pass through
                        // Convert.ToInt16 first, so bounds beyond the Int16 range throw
                        // OverflowException. Value is the plain ToString() of the API value.
                        control = new EnhancedServerNumericControl
                        {
                            Type = ControlType.Numeric,
                            DisplayType = (DisplayType)Enum.Parse(typeof(DisplayType), element2.displayType.ToString()),
                            InputType = (InputType)Enum.Parse(typeof(InputType), element2.inputType.ToString()),
                            MinValue = Convert.ToInt16(element2.min),
                            MaxValue = Convert.ToInt16(element2.max),
                            Value = element2.value.ToString()
                        };
                        break;

                    case ControlType.Toggle:
                        var element3 = item.toggleControl;
                        // Value goes through the string setter, so an API value whose text is not
                        // "True" or "False" (in any case) ends up false.
                        control = new EnhancedServerToggleControl
                        {
                            Type = ControlType.Toggle,
                            TrueButtonName = element3.trueButtonName.convertToUTF8(),
                            FalseButtonName = element3.falseButtonName.convertToUTF8(),
                            Value = element3.value.ToString()
                        };
                        break;

                    case ControlType.DateTime:
                        var element4 = item.dateAndTimeControl;
                        // Every date, time and time-zone part is read without checks, so value and
                        // value.timeZone must be present. Year is taken with ToString(), while the
                        // other parts go through convertToUTF8.
                        control = new EnhancedServerDateTimeControl
                        {
                            Type = ControlType.DateTime,
                            DisplayType = (DateTimeDisplayType)Enum.Parse(typeof(DateTimeDisplayType), element4.displayType.ToString()),
                            DefaultType = (DefaultType)Enum.Parse(typeof(DefaultType), element4.defaultType.ToString()),
                            Year = element4.value.year.ToString(),
                            Month = element4.value.month.convertToUTF8(),
                            Day = element4.value.day.convertToUTF8(),
                            Hour = element4.value.hour.convertToUTF8(),
                            Minute = element4.value.minute.convertToUTF8(),
                            TimeZoneHour = element4.value.timeZone.hour.convertToUTF8(),
                            TimeZoneMinute = element4.value.timeZone.minute.convertToUTF8()
                        };
                        break;

                    case ControlType.Text:
                        var element5 = item.textControl;
                        control = new EnhancedServerTextControl
                        {
                            Type = ControlType.Text,
                            Value = element5.value.convertToUTF8()
                        };
                        break;

                    case ControlType.StaticSelection:
                        var element6 = item.staticSelectionControl;
                        // Items are built with their icons. Value becomes the item whose Id equals
                        // the server's value; if several items share that Id, the last one
                        // assigned wins.
                        var control6 = new EnhancedServerStaticSelectionControl();
                        control6.Type = ControlType.StaticSelection;
                        control6.ListType = (ListType)Enum.Parse(typeof(ListType), element6.listType.ToString());
                        var value6 = element6.value.convertToUTF8();
                        var selectionList = new List<EnhancedServerSelectionItem>();
                        for (int j = 0; j < element6.selectionList.arraySize; j++)
                        {
                            var selection = GetEnhancedServerSelectionItem(element6.selectionList.selection[j], true);
                            selectionList.Add(selection);
                            // String == is an ordinal comparison, so ids must match exactly,
                            // including letter case.
                            if (selection.Id == value6)
                            {
                                control6.Value = selection;
                            }
                        }
                        control6.SelectionList = selectionList;
                        control = control6;
                        break;

                    case ControlType.StaticMultipleSelection:
                        var element7 = item.staticMultipleSelectionControl;
                        var control7 = new EnhancedServerStaticMultipleSelectionControl();
                        control7.Type = ControlType.StaticMultipleSelection;
                        control7.ListType = (ListType)Enum.Parse(typeof(ListType), element7.listType.ToString());
                        // Collects the selected ids first, then marks the matching items. For
                        // example, values A and C against selections A, B, C give a ValueList of
                        // [A, C] with IsSelected true on A and C and false on B.
                        var valueList = new List<String>();
                        for (int j = 0; j < element7.valueList.arraySize; j++)
                        {
                            var value7 = element7.valueList.value[j];
                            valueList.Add(value7.value.convertToUTF8());
                        }
                        var selectionList7 = new List<EnhancedServerSelectionItem>();
                        var valueList7 = new System.Collections.ObjectModel.ObservableCollection<EnhancedServerSelectionItem>();
                        for (int j = 0; j < element7.selectionList.arraySize; j++)
                        {
                            // Icons are not read for multiple-selection items, so their Icon stays
                            // null.
                            var selection = GetEnhancedServerSelectionItem(element7.selectionList.selection[j], false);
                            selectionList7.Add(selection);
                            // ValueList follows the order of SelectionList, not the order of the
                            // server's value list. List.Contains is a linear scan, so the work
                            // grows with values times selections.
                            if (valueList.Contains(selection.Id))
                            {
                                selection.IsSelected = true;
                                // The same instance goes into both collections, so later changes
                                // to its IsSelected show through either one.
                                valueList7.Add(selection);
                            }
                        }
                        control7.SelectionList = selectionList7;
                        control7.ValueList = valueList7;
                        control = control7;
                        break;

                    case ControlType.StringSelection:
                        var element8 = item.stringSelectionControl;
                        // Built like the String case plus a list type and a button. Here
                        // GetEnhancedServerListButton receives the API's listButton object
                        // directly.
                        var control8 = new EnhancedServerStringSelectionControl
                        {
                            Type = ControlType.StringSelection,
                            ListType = (ListType)Enum.Parse(typeof(ListType), element8.listType.ToString()),
                            KeyBoardType = (KeyBoardType)Enum.Parse(typeof(KeyBoardType), element8.keyBoardType.ToString()),
                            MinLength = Convert.ToInt16(element8.min),
                            MaxLength = Convert.ToInt16(element8.max),
                            Value = element8.value.convertToUTF8()
                        };
                        control8.Regex = GetEnhancedServerKeyBoardType(control8.KeyBoardType);
                        var element86 = GetEnhancedServerListButton(element8.listButton);
                        control8.ListButton = element86;
                        control = control8;
                        break;

                    case ControlType.SearchString:
                        var element9 = item.searchStringControl;
                        // Same construction as StringSelection, reading the searchStringControl
                        // member instead.
                        var control9 = new EnhancedServerSearchStringControl
                        {
                            Type = ControlType.SearchString,
                            ListType = (ListType)Enum.Parse(typeof(ListType), element9.listType.ToString()),
                            KeyBoardType = (KeyBoardType)Enum.Parse(typeof(KeyBoardType), element9.keyBoardType.ToString()),
                            MinLength = Convert.ToInt16(element9.min),
                            MaxLength = Convert.ToInt16(element9.max),
                            Value = element9.value.convertToUTF8()
                        };
                        control9.Regex = GetEnhancedServerKeyBoardType(control9.KeyBoardType);
                        var element96 = GetEnhancedServerListButton(element9.listButton);
                        control9.ListButton = element96;
                        control = control9;
                        break;

                    default:
                        // ControlType values without a case are skipped here. They never reach the
                        // shared assignments below and are absent from the result.
                        continue;
                }

                // Shared fields are filled once after the switch for every subclass, which is why
                // the cases set only Type and their own fields.
                control.Id = item.id.convertToUTF8();
                control.CustomName = item.customName.convertToUTF8();
                control.Message = item.message.convertToUTF8();
                control.UsageType = (UsageType)Enum.Parse(typeof(UsageType), item.usageType.ToString());
                control.EditType = (EditType)Enum.Parse(typeof(EditType), item.editType.ToString());
                // Only the icon's no field is kept, as the icon string.
                control.Icon = item.icon.no.convertToUTF8();
                result.Add(control);
            }

            return result;
        }

        /// <summary>
        /// Reads one XElement per control, using child names that mirror the OpenApi fields.
        /// Element(name) returns null for a missing child, so every child read here must exist or
        /// .Value throws NullReferenceException. Numeric text must also parse, or int.Parse and
        /// long.Parse throw FormatException.
        /// </summary>
        public static EnhancedServerControlList GenerateEnhancedServerControls(IEnumerable<XElement> controls)
        {
            var result = new EnhancedServerControlList();

            // EnhancedServer 画面情報を整形
            foreach (XElement item in controls)
            {
                EnhancedServerControl control = null;
                // Enum.Parse with this overload is case-sensitive, so the Type text must spell a
                // ControlType member exactly.
                ControlType type = (ControlType)Enum.Parse(typeof(ControlType), item.Element("Type").Value);
                switch (type)
                {
                    case ControlType.String:
                        var element = item.Element("StringControl");
                        // Min and Max are read with int.Parse, so this path accepts the full Int32
                        // range, unlike the Int16 conversion in the other overload.
                        control = new EnhancedServerStringControl
                        {
                            Type = ControlType.String,
                            DisplayType = (DisplayType)Enum.Parse(typeof(DisplayType), element.Element("DisplayType").Value),
                            KeyBoardType = (KeyBoardType)Enum.Parse(typeof(KeyBoardType), element.Element("KeyBoardType").Value),
                            MinLength = int.Parse(element.Element("Min").Value),
                            MaxLength = int.Parse(element.Element("Max").Value),
                            Value = element.Element("Value").Value
                        };
                        ((EnhancedServerStringControl)control).Regex = GetEnhancedServerKeyBoardType(((EnhancedServerStringControl)control).KeyBoardType);
                        break;

                    case ControlType.Numeric:
                        var element2 = item.Element("NumericControl");
                        // Bounds are parsed as long, and Value stays as the element's raw text.
                        control = new EnhancedServerNumericControl
                        {
                            Type = ControlType.Numeric,
                            DisplayType = (DisplayType)Enum.Parse(typeof(DisplayType), element2.Element("DisplayType").Value),
                            InputType = (InputType)Enum.Parse(typeof(InputType), element2.Element("InputType").Value),
                            MinValue = long.Parse(element2.Element("Min").Value),
                            MaxValue = long.Parse(element2.Element("Max").Value),
                            Value = element2.Element("Value").Value
                        };
                        break;

                    case ControlType.Toggle:
                        var element3 = item.Element("ToggleControl");
                        // Value uses the parsing string setter, so text other than "true" or
                        // "false" (in any case) gives false.
                        control = new EnhancedServerToggleControl
                        {
                            Type = ControlType.Toggle,
                            TrueButtonName = element3.Element("TrueButtonName").Value,
                            FalseButtonName = element3.Element("FalseButtonName").Value,
                            Value = element3.Element("Value").Value
                        };
                        break;

                    case ControlType.DateTime:
                        var element4 = item.Element("DateAndTimeControl");
                        // Unlike the OpenApi path, the date parts are optional here.
                        var control4 = new EnhancedServerDateTimeControl();
                        control4.Type = ControlType.DateTime;
                        control4.DisplayType = (DateTimeDisplayType)Enum.Parse(typeof(DateTimeDisplayType), element4.Element("DisplayType").Value);
                        control4.DefaultType = (DefaultType)Enum.Parse(typeof(DefaultType), element4.Element("DefaultType").Value);
                        var value = element4.Element("Value");
                        // XElement.Value concatenates all descendant text, so a Value element
                        // whose children are all empty counts as blank and every part stays null.
                        // The Value element itself must still exist.
                        if (!String.IsNullOrWhiteSpace(value.Value))
                        {
                            control4.Year = value.Element("Year").Value;
                            control4.Month = value.Element("Month").Value;
                            control4.Day = value.Element("Day").Value;
                            control4.Hour = value.Element("Hour").Value;
                            control4.Minute = value.Element("Minute").Value;
                            var timeZone = value.Element("TimeZone");
                            // TimeZone is read only when Value is non-blank, and its parts stay
                            // null when its own text is blank. For example, a Value with date
                            // parts but an empty TimeZone gives null TimeZoneHour and
                            // TimeZoneMinute.
                            if (!String.IsNullOrWhiteSpace(timeZone.Value))
                            {
                                control4.TimeZoneHour = timeZone.Element("Hour").Value;
                                control4.TimeZoneMinute = timeZone.Element("Minute").Value;
                            }
                        }
                        control = control4;
                        break;

                    case ControlType.Text:
                        var element5 = item.Element("TextControl");
                        control = new EnhancedServerTextControl
                        {
                            Type = ControlType.Text,
                            Value = element5.Element("Value").Value
                        };
                        break;

                    case ControlType.StaticSelection:
                        var element6 = item.Element("StaticSelectionControl");
                        var control6 = new EnhancedServerStaticSelectionControl();
                        control6.Type = ControlType.StaticSelection;
                        control6.ListType = (ListType)Enum.Parse(typeof(ListType), element6.Element("ListType").Value);
                        var value6 = element6.Element("Value").Value;
                        var selectionData6 = element6.Element("SelectionList").Elements("Selection");
                        var selectionList = new List<EnhancedServerSelectionItem>();
                        foreach (var selection in selectionData6)
                        {
                            var element66 = GetEnhancedServerSelectionItem(selection, true);
                            selectionList.Add(element66);
                            // Ordinal match as in the other overload; the last matching item wins,
                            // and Value stays null without a match.
                            if (element66.Id == value6)
                            {
                                control6.Value = element66;
                            }
                        }
                        control6.SelectionList = selectionList;
                        control = control6;
                        break;

                    case ControlType.StaticMultipleSelection:
                        var element7 = item.Element("StaticMultipleSelectionControl");
                        var control7 = new EnhancedServerStaticMultipleSelectionControl();
                        control7.Type = ControlType.StaticMultipleSelection;
                        control7.ListType = (ListType)Enum.Parse(typeof(ListType), element7.Element("ListType").Value);
                        // Each Value child contributes one selected id, so an empty ValueList
                        // selects nothing.
                        var valueData = element7.Element("ValueList").Elements("Value");
                        var valueList = new List<String>();
                        foreach (var value1777 in valueData)
                        {
                            valueList.Add(value1777.Value);
                        }
                        var selectionData7 = element7.Element("SelectionList").Elements("Selection");
                        var selectionList7 = new List<EnhancedServerSelectionItem>();
                        var valueList7 = new System.Collections.ObjectModel.ObservableCollection<EnhancedServerSelectionItem>();
                        foreach (var selection in selectionData7)
                        {
                            // Built without icons; items whose Id is in the value list are marked
                            // and shared with ValueList, as in the other overload.
                            var element77 = GetEnhancedServerSelectionItem(selection, false);
                            selectionList7.Add(element77);
                            if (valueList.Contains(element77.Id))
                            {
                                element77.IsSelected = true;
                                valueList7.Add(element77);
                            }
                        }
                        control7.SelectionList = selectionList7;
                        control7.ValueList = valueList7;
                        control = control7;
                        break;

                    case ControlType.StringSelection:
                        var element8 = item.Element("StringSelectionControl");
                        var control8 = new EnhancedServerStringSelectionControl
                        {
                            Type = ControlType.StringSelection,
                            ListType = (ListType)Enum.Parse(typeof(ListType), element8.Element("ListType").Value),
                            KeyBoardType = (KeyBoardType)Enum.Parse(typeof(KeyBoardType), element8.Element("KeyBoardType").Value),
                            MinLength = int.Parse(element8.Element("Min").Value),
                            MaxLength = int.Parse(element8.Element("Max").Value),
                            Value = element8.Element("Value").Value
                        };
                        control8.Regex = GetEnhancedServerKeyBoardType(control8.KeyBoardType);
                        // This helper overload takes the whole control element and finds its
                        // ListButton child itself.
                        var element88 = GetEnhancedServerListButton(element8);
                        control8.ListButton = element88;
                        control = control8;
                        break;

                    case ControlType.SearchString:
                        var element9 = item.Element("SearchStringControl");
                        var control9 = new EnhancedServerSearchStringControl
                        {
                            Type = ControlType.SearchString,
                            ListType = (ListType)Enum.Parse(typeof(ListType), element9.Element("ListType").Value),
                            KeyBoardType = (KeyBoardType)Enum.Parse(typeof(KeyBoardType), element9.Element("KeyBoardType").Value),
                            MinLength = int.Parse(element9.Element("Min").Value),
                            MaxLength = int.Parse(element9.Element("Max").Value),
                            Value = element9.Element("Value").Value
                        };
                        control9.Regex = GetEnhancedServerKeyBoardType(control9.KeyBoardType);
                        var element99 = GetEnhancedServerListButton(element9);
                        control9.ListButton = element99;
                        control = control9;
                        break;
                }

                // Shared fields are read after the switch; Icon comes from the No child of the
                // Icon element.
                control.Id = item.Element("Id").Value;
                control.CustomName = item.Element("CustomName").Value;
                control.Message = item.Element("Message").Value;
                control.UsageType = (UsageType)Enum.Parse(typeof(UsageType), item.Element(("UsageType")).Value);
                control.EditType = (EditType)Enum.Parse(typeof(EditType), item.Element("EditType").Value);
                control.Icon = item.Element("Icon").Element("No").Value;
                result.Add(control);
            }

            return result;
        }

        /// <summary>
        /// Maps a keyboard kind to the pattern stored in a control's Regex. Only ASCII and
        /// Alphanumeric get a restricted set; every other kind falls back to a pattern matching any
        /// character, including line breaks. All three end in *, so an empty string fits each.
        /// </summary>
        private static String GetEnhancedServerKeyBoardType(KeyBoardType keyboardType)
        {
            switch (keyboardType)
            {
                // In this regular C# string the \x escapes are already characters, so the regex
                // engine receives a class spanning code points 0 through 127.
                case KeyBoardType.ASCII:
                    // 半角ASCII文字
                    return "[\x00-\x7F]*";

                case KeyBoardType.Alphanumeric:
                    // 半角英数のみ（大文字･小文字）
                    return "[a-zA-Z0-9]*";

                default:
                    // [\s\S] joins whitespace and non-whitespace, which together cover every
                    // character.
                    return "[\\s\\S]*";
            }
        }

        /// <summary>
        /// XML form. The Id and Name children are required, and when withIcon is true the Icon
        /// element with its No child must also exist.
        /// </summary>
        private static EnhancedServerSelectionItem GetEnhancedServerSelectionItem(XElement selection, Boolean withIcon)
        {
            var result = new EnhancedServerSelectionItem();
            result.Id = selection.Element("Id").Value;
            result.Name = selection.Element("Name").Value;
            if (withIcon)
            {
                result.Icon = selection.Element("Icon").Element("No").Value;
            }
            return result;
        }

        /// <summary>
        /// OpenApi form mirroring the XML helper; Icon is left null when withIcon is false.
        /// </summary>
        private static EnhancedServerSelectionItem GetEnhancedServerSelectionItem(Selection selection, Boolean withIcon)
        {
            var result = new EnhancedServerSelectionItem();
            result.Id = selection.id.convertToUTF8();
            result.Name = selection.name.convertToUTF8();
            if (withIcon)
            {
                result.Icon = selection.icon.no.convertToUTF8();
            }
            return result;
        }

        /// <summary>
        /// Copies the API button's id and name, so the argument must be non-null.
        /// </summary>
        private static EnhancedServerListButton GetEnhancedServerListButton(VALLANOR.V4DriverCommonLib.Utility.OpenApi.ListButton controlElement)
        {
            var result = new EnhancedServerListButton
            {
                Id = controlElement.id.convertToUTF8(),
                Name = controlElement.name.convertToUTF8()
            };
            return result;
        }

        private static EnhancedServerListButton GetEnhancedServerListButton(XElement controlElement)
        {
            var element = controlElement.Element("ListButton");
            var result = new EnhancedServerListButton
            {
                Id = element.Element("Id").Value,
                Name = element.Element("Name").Value
            };
            return result;
        }
    }
}
