/*
 * Implements a WPF spin box whose Value is stored as a string, with MinValue, MaxValue,
 * DecimalPlaces and Interval as numeric settings. A change to any of these four settings runs a
 * callback that re-coerces the dependent properties, including the read-only Regex and MaxLength
 * derived from the range and decimal places, and then rewrites Value in fixed-point form. The up
 * and down buttons and the arrow keys read the current number, step it with addInterval to a
 * neighbouring multiple of Interval, and write the formatted result into inputBox. Every Value
 * change raises the bubbling ValueChanged routed event.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// A numeric input control with up and down buttons
    /// </summary>
    public partial class NumericUpDown : UserControl
    {
        public NumericUpDown()
        {
            // Loads the XAML that creates inputBox and unitText, which the callbacks and click
            // handlers below use directly.
            InitializeComponent();
        }

        #region DependencyProperties

        /// <summary>
        /// Value binds two-way by default and updates its source on every change; CoerceValue
        /// returns it unchanged, so any string can be stored, including empty or non-numeric text.
        /// </summary>
        public static readonly DependencyProperty ValueProperty
            = DependencyProperty.Register("Value",
                                          typeof(String),
                                          typeof(NumericUpDown),
                                          new FrameworkPropertyMetadata(String.Empty, 
                                                                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, 
                                                                        OnValueChanged, 
                                                                        CoerceValue, 
                                                                        false, 
                                                                        UpdateSourceTrigger.PropertyChanged));

        /// <summary>
        /// Defaults to -9999 via defaultMin; a new MinValue is not limited here, but
        /// OnMinValueChanged pushes MaxValue and the derived properties after it.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty
            = DependencyProperty.Register("MinValue",
                                          typeof(decimal),
                                          typeof(NumericUpDown),
                                          new FrameworkPropertyMetadata(defaultMin,
                                                                        FrameworkPropertyMetadataOptions.None,
                                                                        OnMinValueChanged,
                                                                        CoerceMinValue));

        /// <summary>
        /// CoerceMaxValue lifts a MaxValue below MinValue up to MinValue, keeping MaxValue at or
        /// above MinValue after coercion.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty
            = DependencyProperty.Register("MaxValue",
                                          typeof(decimal),
                                          typeof(NumericUpDown),
                                          new FrameworkPropertyMetadata(defaultMax,
                                                                        FrameworkPropertyMetadataOptions.None,
                                                                        OnMaxValueChanged,
                                                                        CoerceMaxValue));

        /// <summary>
        /// Sets the digits after the separator in formatDecimal and, when above 0, adds the
        /// culture's separator to Regex and widens MaxLength.
        /// </summary>
        public static readonly DependencyProperty DecimalPlacesProperty
            = DependencyProperty.Register("DecimalPlaces",
                                          typeof(int),
                                          typeof(NumericUpDown),
                                          new FrameworkPropertyMetadata(defaultDecimalPlaces,
                                                                        FrameworkPropertyMetadataOptions.None,
                                                                        OnDecimalPlacesChanged,
                                                                        CoerceDecimalPlaces));

        /// <summary>
        /// Interval is the step for addInterval and for the up button's start value; it is also the
        /// divisor of the % in addInterval, so an Interval of 0 makes stepping throw
        /// DivideByZeroException.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty
            = DependencyProperty.Register("Interval",
                                          typeof(decimal),
                                          typeof(NumericUpDown),
                                          new FrameworkPropertyMetadata(defaultInterval,
                                                                        FrameworkPropertyMetadataOptions.None,
                                                                        OnIntervalChanged,
                                                                        CoerceInterval));

        /// <summary>
        /// Only code holding this private key can set MaxLength; its stored value comes from
        /// CoerceMaxLength whenever CoerceValue(MaxLengthProperty) runs, which ignores the value
        /// passed in.
        /// </summary>
        private static readonly DependencyPropertyKey MaxLengthPropertyKey
            = DependencyProperty.RegisterReadOnly("MaxLength",
                                                  typeof(int),
                                                  typeof(NumericUpDown),
                                                  new PropertyMetadata(defaultMaxLength,
                                                                       OnMaxLengthChanged,
                                                                       CoerceMaxLength));

        /// <summary>
        /// Identifier taken from the key, used for reading and for CoerceValue; it cannot be used
        /// to set the value.
        /// </summary>
        private static readonly DependencyProperty MaxLengthProperty
            = MaxLengthPropertyKey.DependencyProperty;

        /// <summary>
        /// Same read-only pattern as MaxLength; CoerceRegex ignores the incoming value and rebuilds
        /// the pattern from MinValue and DecimalPlaces.
        /// </summary>
        private static readonly DependencyPropertyKey RegexPropertyKey
            = DependencyProperty.RegisterReadOnly("Regex",
                                                  typeof(string),
                                                  typeof(NumericUpDown),
                                                  new PropertyMetadata(defaultRegex,
                                                                       OnRegexChanged,
                                                                       CoerceRegex));

        private static readonly DependencyProperty RegexProperty
            = RegexPropertyKey.DependencyProperty;

        #endregion

        #region Routed Events

        /// <summary>
        /// Bubbles up the element tree with the old and new Value strings, so ancestors can handle
        /// ValueChanged without a reference to this control.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent
            = EventManager.RegisterRoutedEvent("ValueChanged",
                                               RoutingStrategy.Bubble,
                                               typeof(RoutedPropertyChangedEventHandler<string>),
                                               typeof(NumericUpDown));


        #endregion

        #region Additional Properties

        /// <summary>
        /// Text shown beside the number; setting it goes through UnitStringProperty, so
        /// OnUnitTextChanged copies it into unitText.
        /// </summary>
        public string UnitString
        {
            get { return (string)GetValue(UnitStringProperty); }
            set { SetValue(UnitStringProperty, value); }
        }

        public static readonly DependencyProperty UnitStringProperty
            = DependencyProperty.Register("UnitString",
                                          typeof(string),
                                          typeof(NumericUpDown),
                                          new FrameworkPropertyMetadata("",
                                                                        OnUnitTextChanged));

        #endregion

        #region Additional Private Methods
        public static void OnUnitTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var numUpDown = obj as NumericUpDown;
            if (numUpDown != null)
            {
                // Copies the new unit text into the unitText element; nothing happens when the
                // sender is not a NumericUpDown.
                numUpDown.unitText.Text = numUpDown.UnitString;
            }
        }
        
        #endregion

        #region Non-static Properties

        /// <summary>
        /// The regular expression that is used by the <see cref="RegexTextBox"/> to determine what input is acceptable and what is not.
        /// This property is read-only. It gets its value from the <see cref="MinValue"/> and <see cref="DecimalPlaces"/> properties.
        /// </summary>
        public string Regex
        {
            get { return (string)GetValue(RegexProperty); }
            private set { SetValue(RegexPropertyKey, value); }
        }

        /// <summary>
        /// The amount of characters that are allowed for the <see cref="RegexTextBox"/>.
        /// </summary>
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            private set { SetValue(MaxLengthPropertyKey, value); }
        }

        /// <summary>
        /// The value typed in (as a string). Note: the text box will always contain a number formatted according to <see cref="DecimalPlaces"/>.
        /// </summary>
        public string Value
        {
            // Returns the stored string, which may be empty or unparsable; formatDecimalControl
            // and downButton_Click parse it with decimal.TryParse and skip or fall back when
            // parsing fails.
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// The lowest accepted number
        /// </summary>
        public decimal MinValue
        {
            get { return (decimal)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        /// <summary>
        /// The highest accepted number
        /// </summary>
        public decimal MaxValue
        {
            get { return (decimal)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        /// <summary>
        /// The Interval between two consecutive numbers. '30' shows 0, 30, 60, 90 ...
        /// </summary>
        public decimal Interval
        {
            get { return (decimal)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        /// <summary>
        /// The amount of decimal places shown.
        /// </summary>
        public int DecimalPlaces
        {
            get { return (int)GetValue(DecimalPlacesProperty); }
            set { SetValue(DecimalPlacesProperty, value); }
        }

        #endregion

        #region Static Methods
        
        /// <summary>
        /// A callback that is used to update the property <see cref="MinValue"/>
        /// </summary>
        private static object CoerceMinValue(DependencyObject element, object value)
        {
            // Returns the value unchanged, so MinValue may be set above MaxValue;
            // OnMinValueChanged then re-coerces MaxValue, which CoerceMaxValue lifts to the new
            // minimum.
            return value;
        }

        /// <summary>
        /// A callback that is used to update the property <see cref="MaxLength"/>
        /// </summary>
        private static object CoerceMaxLength(DependencyObject element, object value)
        {
            var control = element as NumericUpDown;
            // Counts characters of the widest allowed number: integer digits of the larger
            // absolute bound, a minus sign when MinValue is negative, and the separator plus
            // decimal digits. With the defaults (-9999, 9999, 0 places): floor(Log10(9999)) + 1 =
            // 4, plus 1 for the sign gives 5, matching defaultMaxLength. With 0 to 100 and 2
            // places: 2 + 1 + 0 + 3 = 6, the length of "100.00".
            if (control != null)
                return (int)Math.Floor(Math.Log10(Convert.ToDouble(Math.Truncate(Math.Max(Math.Abs(control.MaxValue), Math.Abs(control.MinValue))))))
                    + 1                                               // Log10(100) = 2    Log10(999) = 2.[..]   Log10(1000) = 3
                    + (control.MinValue < 0 ? 1 : 0)                  // Negative numbers have a '-'
                    + (control.DecimalPlaces > 0 ? control.DecimalPlaces + 1 : 0); // DecimalPlaces + Seperator

            // Fallback when the element is not a NumericUpDown.
            return 0;
        }

        /// <summary>
        /// A callback that is used to update the property <see cref="Regex"/>
        /// </summary>
        private static object CoerceRegex(DependencyObject element, object value)
        {
            // Builds one character class repeated with *, so the pattern limits which characters
            // may appear but not their order or count; with MinValue -10, two decimal places and a
            // "." separator it yields [0-9\-.]*.
            StringBuilder outputBuilder = new StringBuilder("[0-9"); // Allow digits
            NumericUpDown control = element as NumericUpDown;
            if (control != null)
            {
                if(control.MinValue < 0)
                {
                    outputBuilder.Append(@"\-"); // Allow negative numbers
                }

                if (control.DecimalPlaces > 0)
                {
                    // The separator comes from the current culture, as do the decimal.TryParse and
                    // ToString calls in this class; each of its characters is added to the class.
                    String decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

                    for (int i = 0; i < decimalSeparator.Length; i++)
                    {
                        char charToAppend = Convert.ToChar(decimalSeparator[i]);
                        outputBuilder.Append(charToAppend); // Allow decimal places
                    }
                }

            }
            // The class is closed even when the element is not a NumericUpDown, giving [0-9]* in
            // that case.
            outputBuilder.Append("]*");

            return outputBuilder.ToString();
        }

        /// <summary>
        /// A callback that is used to update the property <see cref="MaxValue"/>
        /// </summary>
        private static object CoerceMaxValue(DependencyObject element, object value)
        {
            decimal newMaxValue = (decimal)value;
            decimal currentMinValue = (decimal)element.GetValue(MinValueProperty);

            // A MaxValue below MinValue is replaced by MinValue, e.g. MinValue 10 with a requested
            // MaxValue 5 stores 10.
            if(newMaxValue < currentMinValue)
            {
                return currentMinValue;
            }

            return newMaxValue;
        }

        /// <summary>
        /// A callback that is used to update the property <see cref="Value"/>
        /// </summary>
        private static object CoerceValue(DependencyObject element, object value)
        {
            // Value is not checked against MinValue or MaxValue here; the range is applied only
            // where addInterval calls Clamp.
            return value;
        }

        /// <summary>
        /// A callback that is used to update the property <see cref="DecimalPlaces"/>
        /// </summary>
        private static object CoerceDecimalPlaces(DependencyObject element, object value)
        {
            return value;
        }

        /// <summary>
        /// A callback that is used to update the property <see cref="Interval"/>
        /// </summary>
        private static object CoerceInterval(DependencyObject element, object value)
        {
            // Any decimal is accepted, including zero or negative steps.
            return value;
        }

        /// <summary>
        /// A callback that is used to update the property <see cref="MinValue"/>
        /// </summary>
        private static void OnMinValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericUpDown numUpDown = obj as NumericUpDown;
            if (numUpDown != null)
            {
                // MaxValue is coerced first because a raised minimum may lift it, and MaxLength
                // reads the coerced MaxValue; formatDecimalControl then rewrites Value with the
                // current decimal places.
                numUpDown.CoerceValue(MaxValueProperty);
                numUpDown.CoerceValue(ValueProperty);
                numUpDown.CoerceValue(RegexProperty);
                numUpDown.CoerceValue(MaxLengthProperty);
                numUpDown.formatDecimalControl();
            }
        }

        private static void OnDecimalPlacesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericUpDown numUpDown = obj as NumericUpDown;
            if (numUpDown != null)
            {
                // Regex and MaxLength depend on DecimalPlaces, so they are recomputed before Value
                // is reformatted, e.g. "3.5" becomes "3.50" at two places with a "." separator.
                numUpDown.CoerceValue(ValueProperty);
                numUpDown.CoerceValue(RegexProperty);
                numUpDown.CoerceValue(MaxLengthProperty);
                numUpDown.formatDecimalControl();
            }
        }

        private static void OnIntervalChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericUpDown numUpDown = obj as NumericUpDown;
            if (numUpDown != null)
            {
                numUpDown.CoerceValue(ValueProperty);
                numUpDown.CoerceValue(RegexProperty);
                numUpDown.CoerceValue(MaxLengthProperty);
                numUpDown.formatDecimalControl();
            }
        }

        /// <summary>
        /// A callback that is used to update the property <see cref="MaxValue"/>
        /// </summary>
        private static void OnMaxValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericUpDown numUpDown = obj as NumericUpDown;

            if (numUpDown != null)
            {
                // The new maximum has already passed CoerceMaxValue, so only Value, MaxLength and
                // Regex are refreshed before reformatting.
                numUpDown.CoerceValue(ValueProperty);
                numUpDown.CoerceValue(MaxLengthProperty);
                numUpDown.CoerceValue(RegexProperty);
                numUpDown.formatDecimalControl();
            }
        }

        /// <summary>
        /// A callback that is used to update the property <see cref="MaxLength"/>
        /// </summary>
        private static void OnMaxLengthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// A callback that is used to update the property <see cref="Regex"/>
        /// </summary>
        private static void OnRegexChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// A callback that is used to update the property <see cref="Value"/>
        /// </summary>
        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            
            NumericUpDown numUpDown = obj as NumericUpDown;
            if (numUpDown != null)
            {
                // The routed event carries the old and new strings exactly as stored, before the
                // reformatting below.
                RoutedPropertyChangedEventArgs<String> e = new RoutedPropertyChangedEventArgs<String>((String)args.OldValue, (String)args.NewValue, ValueChangedEvent);
                numUpDown.OnValueChanged(e);
                decimal d;
                // The box is rewritten only while inputBox lacks keyboard focus, so text the user
                // is typing is not replaced; an unparsable value leaves the box as it is.
                if (!numUpDown.inputBox.IsKeyboardFocused && decimal.TryParse((string)args.NewValue,out d))
                {
                    numUpDown.inputBox.Text = numUpDown.formatDecimal(d);
                }
            }
        }
        #endregion

        #region Constant Default Values

        /// <summary>
        /// With defaultDecimalPlaces 0, these bounds give the defaultMaxLength of 5 and the
        /// defaultRegex [0-9\-]* that CoerceMaxLength and CoerceRegex would compute.
        /// </summary>
        private const decimal defaultMin = -9999;
        private const string defaultRegex = @"[0-9\-]*";
        private const decimal defaultMax = 9999;
        private const decimal defaultInterval = 1;
        private const int defaultDecimalPlaces = 0;
        private const int defaultMaxLength = 5;

        #endregion

        #region Event Registration
        /// <summary>
        /// Wraps the routed event so handlers can be attached with ordinary C# event syntax.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<string> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        /// <summary>
        /// The static OnValueChanged callback calls this on every Value change, so an override can
        /// act on the change before or instead of raising the event.
        /// </summary>
        protected virtual void OnValueChanged(RoutedPropertyChangedEventArgs<String> args)
        {
            RaiseEvent(args);
        } 
        #endregion

        private void formatDecimalControl()
        {
            decimal d;
            // Round-trips Value through decimal so it shows exactly DecimalPlaces digits; when the
            // text changes, the assignment re-enters OnValueChanged. An empty or unparsable Value
            // is left untouched.
            if (decimal.TryParse(Value, out d))
            {
                Value = formatDecimal(d);
            }
        }
        private string formatDecimal(decimal d)
        {
            // Fixed-point format in the current culture, e.g. 3.14159 with DecimalPlaces 2 gives
            // "3.14" and 7 with 0 places gives "7".
            return d.ToString("F" + DecimalPlaces);
        }

        private void upButton_Click(object sender, EventArgs e)
        {
            // An empty box starts at MinValue + Interval, e.g. -9998 with the defaults.
            if (inputBox.Text == "")
            {
                inputBox.Text = formatDecimal(MinValue + Interval);
                return;
            }
            decimal d;
            // Parses the text shown in inputBox; text that is not a decimal is replaced by the
            // same start value as an empty box.
            if (decimal.TryParse(inputBox.Text, out d))
            {
                inputBox.Text =formatDecimal(addInterval(d, false));
            }
            else
            {
                inputBox.Text = formatDecimal(MinValue + Interval);
            }

        }

        private void downButton_Click(object sender, EventArgs e)
        {
            if (inputBox.Text == "")
            {
                // An empty box starts at MinValue.
                inputBox.Text = formatDecimal(MinValue);
                return;
            }
            decimal d;
            // Reads Value rather than inputBox.Text; if Value does not parse, the box is reset to
            // MinValue.
            if (decimal.TryParse(Value , out d))
            {
                inputBox.Text = formatDecimal(addInterval(d, true));
            }
            else
            {
                inputBox.Text = formatDecimal(MinValue);
            }
        }
        private decimal addInterval(decimal x, bool negative)
        {
            // Snaps x toward zero to a multiple of Interval, since decimal % keeps the sign of x:
            // with Interval 5, 7 gives 5 and -7 gives -5.
            decimal target = x - x % Interval;
            // If snapping already moved x in the requested direction, that multiple is the step:
            // -7 up gives -5 and 7 down gives 5.
            if ((!negative && target > x) || (negative && target < x))
            {
                return target.Clamp(MinValue, MaxValue);
            }
            else
            {
                // Otherwise x was already a multiple or snapping moved the other way, so one full
                // Interval is added or subtracted: 7 up gives 10, 10 up gives 15, -7 down gives
                // -10; the result then goes through Clamp with MinValue and MaxValue.
                target += negative ? -Interval : Interval;
                return target.Clamp(MinValue, MaxValue);
            }
            

        }

        private void inputBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The arrow keys reuse the button handlers, so keyboard stepping behaves like
            // clicking; other keys are left for the text box.
            if(e.Key == Key.Up)
            {
                upButton_Click(this, EventArgs.Empty);
            }

            else if(e.Key == Key.Down)
            {
                downButton_Click(this, EventArgs.Empty);
            }
        }

    }
}
