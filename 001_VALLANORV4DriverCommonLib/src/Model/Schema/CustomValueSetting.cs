/*
 * Holds one free-form printer setting whose value is an integer or a string, keeps change
 * notification and constraint handling in step with that value, and writes it out when saved.
 * Every value change goes through SetValueInternal, which normalizes the value by DataType, stores
 * it, and calls raiseChanged only when the value really differs. raiseChanged then notifies
 * listeners and, for user-driven changes, updates favorite settings and runs the parent
 * collection's constraints. Save turns the stored value into a user property bag entry plus an
 * init parameter, or into a devmode parameter, depending on PrinterSettingType.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Linq;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public class CustomValueSetting : PrinterSetting
    {
        private int _maxLength;
        private string regex;
        /// <summary>
        /// Creates a string setting that is available and nullable; MinValue and MaxValue start at
        /// 0.
        /// </summary>
        public CustomValueSetting(string name)
        {
            this.Name = name;
            this.DataType = ValueDataType.STRING;
            this.IsAvailable = true;
            this.IsNullable = true;
        }

        /// <summary>
        /// Uses the same defaults as the name-only constructor but takes the data type, which
        /// decides how SetValueInternal treats every later value.
        /// </summary>
        public CustomValueSetting(string name, ValueDataType type)
        {
            this.Name = name;
            this.DataType = type;
            this.IsAvailable = true;
            this.IsNullable = true;
        }

        /// <summary>
        /// DataType and IsNullable are assigned before SetValueInternal because its switch and null
        /// check read them. Passing false means the copy raises change events but never touches
        /// favorite settings or runs constraints.
        /// </summary>
        public CustomValueSetting(CustomValueSetting propertyToCopy) : base(propertyToCopy)
        {
            Name = propertyToCopy.Name;
            DataType = propertyToCopy.DataType;
            MinLength = propertyToCopy.MinLength;
            MaxLength = propertyToCopy.MaxLength;
            MinValue = propertyToCopy.MinValue;
            MaxValue = propertyToCopy.MaxValue;
            IsNullable = propertyToCopy.IsNullable;
            SetValueInternal(propertyToCopy.Value, false);

            this.PrinterSettingType = propertyToCopy.PrinterSettingType;

            this.IsEncrypted = propertyToCopy.IsEncrypted;

            this.Regex = propertyToCopy.Regex;

            this.DisplayName = propertyToCopy.DisplayName;
        }

        public bool IsNullable { get; set; }

        public ValueDataType DataType { get; set; }

        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public int MinLength { get; set; }
        public int MaxLength
        {
            get
            {
                return _maxLength;
            }

            set
            {
                _maxLength = value;
                OnPropertyChanged("MaxLength");
            }
        }

        public string Regex
        {
            get
            {
                return regex;
            }

            set
            {
                regex = value;
                OnPropertyChanged("Regex");
            }
        }

        /// <summary>
        /// Stores the given integer as the current value, so an integer setting holds a boxed int
        /// after a successful set even when the input was text.
        /// </summary>
        private void validateIntValue(int value)
        {
            int actualValue = Math.Min(Math.Max(value, this.MinValue), this.MaxValue);

            this._value = value;
        }

        private void validateStringValue(string value)
        {
            this._value = value;
        }

        private int _actualValueInt;
        public int ActualValueInt
        {
            get
            {
                return _actualValueInt;
            }  
        }

        private object _value;
        /// <summary>
        /// Assigning Value is the user-driven path: it passes true, so a real change also reaches
        /// favorite settings and constraints.
        /// </summary>
        public Object Value
        {
            get
            {
                return _value;
            }
            set
            {
                SetValueInternal(value, true);
            }
        }

        /// <summary>
        /// Value held before the last integer change; Revert restores it.
        /// </summary>
        private Object prev_value;

        /// <summary>
        /// Normalizes and stores value according to DataType, then raises change notification only
        /// when the stored value differs from the old one. Any DataType other than INTEGER or
        /// STRING falls through the switch and leaves the value unchanged.
        /// </summary>
        private void SetValueInternal(object value, Boolean saveFavoriteSetting)
        {
            Object oldValue = this._value;
            switch (DataType)
            {
                case ValueDataType.INTEGER:
                   // For a nullable integer, both null and the empty string clear the value. A
                   // change event fires only if a value was set before.
                   if ((this.IsNullable) && (value == null || string.Empty.Equals(value)))
                    {
                        this._value = null;
                        if (oldValue != null)
                        {

                            this.raiseChanged(saveFavoriteSetting);

                        }


                    }
                    else
                    {
                        // String input such as "42" is parsed with int.Parse, which throws on
                        // non-numeric text; other input, such as a long or a boxed int, goes
                        // through Convert.ToInt32. A null value on a non-nullable setting reaches
                        // GetType here and throws.
                        if (value.GetType() == typeof(string))
                        {
                            this.validateIntValue(int.Parse((string)value));

                        }
                        else
                        {
                            this._actualValueInt = Convert.ToInt32(value);
                            this.validateIntValue(Convert.ToInt32(value));
                        }

                        // The comparison is numeric, so old 5 and new "5" count as no change. Old
                        // 5 and new "7" store 7, remember 5 in prev_value and raise the change.
                        if (oldValue == null || Convert.ToInt32(oldValue) != Convert.ToInt32(value))
                        {
                            this.prev_value = oldValue;

                            this.raiseChanged(saveFavoriteSetting);


                        }
                    }

                    break;
                case ValueDataType.STRING:
                    // Only null clears a nullable string; the empty string is stored as a value.
                    if (this.IsNullable && value == null)
                    {
                        this._value = null;
                        if (oldValue != null)
                        {
                            this.raiseChanged(saveFavoriteSetting);


                        }
                    }
                    else
                    {
                        // Any object is stored in its ToString form, and a change is detected by
                        // comparing string forms; prev_value is not updated in this branch, so
                        // Revert has no effect on string settings.
                        this.validateStringValue(value.ToString());
                        if (oldValue == null || oldValue.ToString() != value.ToString())
                        {
                            this.raiseChanged(saveFavoriteSetting);

                        }

                    }

                    break;
            }
        }

        /// <summary>
        /// Notifies Value bindings and the base class first, so listeners see the new value before
        /// constraints run.
        /// </summary>
        private void raiseChanged(Boolean saveFavoriteSetting)
        {
            this.OnPropertyChanged("Value");
            this.settingChanged();

            if (saveFavoriteSetting)
            {
                // While favorite settings are being initialized, they are not processed again for
                // each change.
                if (!PrintSettingsManager.GetInstance().FSInitialization)
                {
                    PrintSettingsManager.FavoriteSettingsInstance().ProcessFavoriteSetting();
                }
                // Changes to the custom size length and width and to ns0000:PageOutPSizeH and
                // ns0000:PageOutPSizeW stop here, so they never trigger DoConstraints from this
                // path.
                if (this.Name == VALLANOR.V4DriverCommonLib.Util.KW.CUSTOM_SIZE_IN.LENGTH || this.Name == VALLANOR.V4DriverCommonLib.Util.KW.CUSTOM_SIZE_IN.WIDTH ||
                    this.Name == "ns0000:PageOutPSizeH" || this.Name == "ns0000:PageOutPSizeW")
                {
                    return;
                }
                else if (this.ParentCollection != null)
                {
                    ParentCollection.DoConstraints(this, true);
                }

            }
            else if(this.ParentCollection!=null &&
                this.Name.Equals("ns0000:PageScalingVal"))
            {
                // On the programmatic path (copy constructor, SetCurrentValue), only
                // ns0000:PageScalingVal tells the parent collection that constraint processing has
                // completed.
                this.ParentCollection.DoOnconstraintsCompleted();
            }
        }

        /// <summary>
        /// Writes the current value to the print helper; settings of any other PrinterSettingType
        /// write nothing. A non-nullable setting with no value throws before anything is written.
        /// </summary>
        public override void Save(PrintHelper helper)
        {
            if (!this.IsNullable)
            {
                if (this.Value == null)
                {
                    throw new System.Exception("Saving a null value to a non-nullable property! " + this.Name);
                }
            }

            bool isString = DataType == ValueDataType.STRING;

            if (this.PrinterSettingType == PrinterSettingType.USER_FEATURE)
            {
                string stringValue = string.Empty;
                if ((this.Value) != null)
                {
                    stringValue = (this.Value).ToString();   
                }

                string name = "";
                // ns0000:JobPerPageLISTALL and ns0000:JobPerPagePAGEALL keep their full name and
                // are written as strings. Every other name has the three prefixes removed, e.g.
                // "ns0000:JobCopies" becomes "Copies", and is written as a non-string unless it is
                // ns0000:JobWmFont. Replace removes every occurrence of a prefix, not only a
                // leading one.
                if ((Name == "ns0000:JobPerPageLISTALL") || (Name == "ns0000:JobPerPagePAGEALL"))
                {
                    name = Name; //pick all
                    isString = true;

                }
                else
                {

                    name = Name.Replace("ns0000:Job", "").Replace("ns0000:Page", "").Replace("ns0000:Document", "");
                    isString = false;
                }

                if (Name == "ns0000:JobWmFont")
                {
                    isString = true;
                }

                helper.SetUserPropertyBagString(name, stringValue, IsEncrypted, isString);
                // A cleared integer is removed from the init parameters instead of being written
                // as empty text. Otherwise the converted value is added unless SaveType is
                // USER_PROPBAG_ONLY. These calls use PrintHelper.GetInstance() rather than the
                // helper argument.
                if (DataType == ValueDataType.INTEGER && (this.Value) == null)
                {
                    // need to remove from init array
                    PrintHelper.GetInstance().RemoveParameterInit(this.Name);
                }
                else
                {
                    if (this.SaveType != SaveTypeEnum.USER_PROPBAG_ONLY)
                    {
                        string convertedStringValue = PrintHelper.GetInstance().ConvertString(stringValue, IsEncrypted, isString);
                        PrintHelper.GetInstance().SetParameterInitValue(this.Name, convertedStringValue, getXSDType());
                    }
                }
            }
            else if (this.PrinterSettingType == PrinterSettingType.DEVMODE_FEATURE)
            {
                string stringValue = string.Empty;
                if ((this.Value) != null)
                {
                    stringValue = (this.Value).ToString();
                }

                // For the listed names, an empty or missing value is written as the marker
                // "_invalid_" rather than an empty string.
                if (string.IsNullOrEmpty(stringValue))
                {
                   if ( (Name== "ns0000:JobRgbColorTextCustom")
                     || (Name== "ns0000:JobRgbColorPhotoCustom")
                     || (Name== "ns0000:JobRgbColorGraphCustom")

                    || (Name== "ns0000:JobDestinationProfileTextCustom")
                    || (Name== "ns0000:JobDestinationProfilePhotoCustom")
                    || (Name== "ns0000:JobDestinationProfileGraphCustom")
                    || (Name== "ns0000:JobSimulationProfileCustom"))
                    {
                        stringValue = "_invalid_";
                    }
                }

                // Here isString follows DataType only: string values are hex-encoded before being
                // written, and integers are written as their decimal text.
                if (isString)
                {
                    stringValue = VALLANOR.V4DriverCommonLib.Util.StringEncodingUtils.ConvertStringToHexString(stringValue);
                }

                helper.SetParameterInitValue(this.Name, stringValue, getXSDType());

            }
        }

        /// <summary>
        /// Maps INTEGER to xsd:integer and every other data type to xsd:string.
        /// </summary>
        private string getXSDType()
        {
            if (this.DataType == ValueDataType.INTEGER)
            {
                return "xsd:integer";
            }
            else
            {
                return "xsd:string";
            }
        }

        private bool _isEncrypted;
        public bool IsEncrypted
        {

            get
            {
                return _isEncrypted;
            }

            set
            {
                _isEncrypted = value;
            }
        }

        public override PrinterSetting Clone()
        {
            return new CustomValueSetting(this);
        }

        /// <summary>
        /// Programmatic set: change events fire, but favorite settings and constraints are skipped.
        /// </summary>
        public override void SetCurrentValue(object value)
        {
            this.SetValueInternal(value, false);

        }

        public override object GetCurrentValue()
        {
            return this.Value;
        }

        /// <summary>
        /// Writes the backing field directly, with no change event and no update of prev_value.
        /// </summary>
        public override void SetCurrentOldValue(object value)
        {
            this._value = value;
        }

        /// <summary>
        /// Copies display state and value from any PrinterSetting through its GetCurrentValue. It
        /// uses the programmatic path, so no constraints run.
        /// </summary>
        public override void CopySetting(PrinterSetting setting)
        {
            this.IsEnabled = setting.IsEnabled;
            this.IsVisible = setting.IsVisible;
            this.TooltipMessage = setting.TooltipMessage;
            this.TooltipTitle = setting.TooltipTitle;
            this.SetCurrentValue(setting.GetCurrentValue());
        }

        /// <summary>
        /// Restores the value from before the last integer change, and only when both values exist
        /// and have the same runtime type. It goes through Value, so the restore raises events,
        /// runs constraints and sets prev_value to the value being undone.
        /// </summary>
        public override void Revert()
        {
            if (prev_value != null && _value != null && prev_value.GetType() == _value.GetType())
            {
                Value = prev_value;
            }

        }

        /// <summary>
        /// Range text for display, e.g. MinValue 1 and MaxValue 999 give "[1...999]".
        /// </summary>
        public string MinMaxLabel
        {
            get
            {
                return String.Format("[{0}...{1}]", this.MinValue, this.MaxValue);
            }
        }
    }
}
