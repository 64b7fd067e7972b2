/*
 * Wraps a CustomValueSetting as text for a number box. The constructor copies the current value as
 * text, and the name, enabled and visible flags, once. After that, changes on either side are not
 * mirrored to the other. Each set of Value stores the text, passes it to Property.Value only when
 * IsValueValid holds, then raises Value and IsValueValid. Invalid text stays only in this view
 * model, and the setting keeps its last valid value.
 */
using System;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4DriverCommonLib.ViewModel
{
    /// <summary>
    /// A whole-number text box over a CustomValueSetting. A valid typed number is written through
    /// to the setting; the dialog checks the text when it saves.
    /// </summary>
    public class IntWrapperViewModel : ViewModelBase
    {
        private string _value;
        private string _displayName;
        private bool _isEnabled;
        private bool _isVisible;
        private string _unitString;

        public IntWrapperViewModel(CustomValueSetting property)
        {
            Property = property;
            _value = Convert.ToString(property.GetCurrentValue());
            _displayName = property.DisplayName;
            _isEnabled = property.IsEnabled;
            _isVisible = property.IsVisible;
        }

        public CustomValueSetting Property { get; private set; }

        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                // With MinValue 1 and MaxValue 9999, typing "0" keeps the setting unchanged, while
                // "12" writes the string "12" to Property.Value.
                if (IsValueValid)
                {
                    Property.Value = value;
                }
                OnPropertyChanged("Value");
                // IsValueValid is computed, not stored, so it must be announced by hand whenever
                // the text changes.
                OnPropertyChanged("IsValueValid");
            }
        }

        public int MinValue
        {
            // The limits are read from the setting on each access, not copied.
            get { return Property.MinValue; }
        }

        public int MaxValue
        {
            get { return Property.MaxValue; }
        }

        /// <summary>
        /// For example "[1...9999]".
        /// </summary>
        public string MinMaxLabel
        {
            get { return Property.MinMaxLabel; }
        }

        /// <summary>
        /// True when the text is a whole number from MinValue to MaxValue.
        /// </summary>
        public bool IsValueValid
        {
            get
            {
                int value;
                // TryParse uses the current culture with NumberStyles.Integer: " 12" passes, but
                // null, "", "1.5" and "3000000000" (past int range) all fail.
                return int.TryParse(_value, out value) && value >= MinValue && value <= MaxValue;
            }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// The constructor does not set this, so it stays null until something assigns it.
        /// </summary>
        public string UnitString
        {
            get { return _unitString; }
            set
            {
                _unitString = value;
                OnPropertyChanged("UnitString");
            }
        }
    }
}
