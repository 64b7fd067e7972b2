/*
 * Implements a numeric spin box that holds its value as a string in Value and edits it through
 * inputBox, upButton and downButton. MinValue, MaxValue, DecimalPlaces and Interval each have a
 * change callback that re-coerces the dependent properties. This keeps MaxValue at or above
 * MinValue and recomputes the read-only MaxLength and Regex from the current range and precision.
 * Each callback ends by reformatting Value to DecimalPlaces, which raises ValueChanged and, when
 * the box is not focused, rewrites inputBox text. The arrow buttons and the Up/Down keys step the
 * text by Interval, first snapping off-grid values to a multiple of Interval.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// NumericUpDownForTopWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class NumericUpDownForTopWindow : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NumericUpDownForTopWindow()
        {
            InitializeComponent();
        }

        //----単位の文字列ここから----
        public string UnitString
        {
            get { return (string)GetValue(UnitStringProperty); }
            set { SetValue(UnitStringProperty, value); }
        }
        /// <summary>
        /// Copies each new UnitString into unitText. Property-changed callbacks do not run for the
        /// registered default, so unitText is left alone until UnitString is first set to something
        /// other than the empty default.
        /// </summary>
        public static void OnUnitTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            NumericUpDownForTopWindow nud = obj as NumericUpDownForTopWindow;
            if (nud != null)
            {
                nud.unitText.Text = nud.UnitString;
            }
        }

        public static readonly DependencyProperty UnitStringProperty =
            DependencyProperty.Register("UnitString", typeof(string), typeof(NumericUpDownForTopWindow), new FrameworkPropertyMetadata("", new PropertyChangedCallback(OnUnitTextChanged)));
        //----単位の文字列ここまで----

        //----入力ボックスの左marginここから----
        public double LeftMarginOfTextBox
        {
            get { return (double)GetValue(LeftMarginOfTextBoxProperty); }
            set { SetValue(LeftMarginOfTextBoxProperty, value); }
        }
        public static void OnLeftMarginOfTextBoxChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            NumericUpDownForTopWindow nud = obj as NumericUpDownForTopWindow;
            if (nud != null)
            {
                // Only the left edge comes from the property; top, right and bottom are reset to 0
                // on every change, replacing any margin set on inputBox elsewhere.
                nud.inputBox.Margin = new Thickness(nud.LeftMarginOfTextBox, 0, 0, 0);
            }
        }
        private static object CoerceLeftMarginOfTextBox(DependencyObject element, object value)
        {
            return (double)value;
        }

        public static readonly DependencyProperty LeftMarginOfTextBoxProperty =
            DependencyProperty.Register("LeftMarginOfTextBox", typeof(double), typeof(NumericUpDownForTopWindow), new FrameworkPropertyMetadata(0d, new PropertyChangedCallback(OnLeftMarginOfTextBoxChanged), new CoerceValueCallback(CoerceLeftMarginOfTextBox)));
        //----入力ボックスの左marginここまで----

        public string Regex
        {
            get { return (string)GetValue(RegexProperty); }
            // The setter is private and goes through RegexPropertyKey, so other code can only read
            // the pattern; the stored value is whatever CoerceRegex computes.
            private set { SetValue(RegexPropertyKey, value); }
        }

        /// <summary>
        /// DependencyPropertyKey of the MaxLength DependencyProperty.
        /// </summary>
        private static readonly DependencyPropertyKey MaxLengthPropertyKey =
                DependencyProperty.RegisterReadOnly("MaxLength", typeof(int), typeof(NumericUpDownForTopWindow),
                        new PropertyMetadata(defaultMaxLength, OnMaxLengthChanged, CoerceMaxLength));

        /// <summary>
        /// DependencyProperty defining maximum text box length that should accommodate Value and MaxValue property.
        /// </summary>
        private static readonly DependencyProperty MaxLengthProperty = MaxLengthPropertyKey.DependencyProperty;

        /// <summary>
        /// DependencyPropertyKey of the Regex DependencyProperty
        /// </summary>
        private static readonly DependencyPropertyKey RegexPropertyKey =
                DependencyProperty.RegisterReadOnly("Regex", typeof(string), typeof(NumericUpDownForTopWindow),
                        new PropertyMetadata(defaultRegex, OnRegexChanged, CoerceRegex));

        /// <summary>
        /// DependencyProperty defining regular expression that should match for value.
        /// </summary>
        private static readonly DependencyProperty RegexProperty = RegexPropertyKey.DependencyProperty;

        /// <summary>
        /// Read-only to callers; the stored value comes from CoerceMaxLength, which ignores the
        /// incoming value and recomputes the length each time a change callback re-coerces it.
        /// </summary>
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            private set { SetValue(MaxLengthPropertyKey, value); }
        }

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Bubbling event carrying the old and new Value strings, raised from OnValueChanged on
        /// every Value change.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(NumericUpDownForTopWindow));
        /// <summary>
        /// Binds two-way by default and pushes to its source on every change, not only on focus
        /// loss. CoerceValue passes any string through, so text outside MinValue..MaxValue, or not
        /// numeric at all, can still be stored.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(NumericUpDownForTopWindow), new FrameworkPropertyMetadata(string.Empty,
        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.None, OnValueChanged, CoerceValue, false, UpdateSourceTrigger.PropertyChanged));

        //----数値の下限値ここから----
        public decimal MinValue
        {
            get { return (decimal)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }
        /// <summary>
        /// Must stay above the MinValueProperty registration. Static readonly fields initialize in
        /// text order, so moving it below would register a default of 0; defaultMax and
        /// defaultInterval follow the same rule.
        /// </summary>
        private static readonly decimal defaultMin = -9999;
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(decimal), typeof(NumericUpDownForTopWindow), new FrameworkPropertyMetadata(defaultMin, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnMinValueChanged), new CoerceValueCallback(CoerceMinValue)));
        //----数値の下限値ここまで----

        //----数値の上限値ここから----
        public decimal MaxValue
        {
            get { return (decimal)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }
        private static readonly decimal defaultMax = 9999;
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(decimal), typeof(NumericUpDownForTopWindow), new FrameworkPropertyMetadata(defaultMax, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnMaxValueChanged), new CoerceValueCallback(CoerceMaxValue)));
        //----数値の上限値ここまで----

        //----増減値ここから----
        public decimal Interval
        {
            get { return (decimal)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }
        private static readonly decimal defaultInterval = 1;
        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register("Interval", typeof(decimal), typeof(NumericUpDownForTopWindow), new FrameworkPropertyMetadata(defaultInterval, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnIntervalChanged), new CoerceValueCallback(CoerceInterval)));
        //----増減値ここまで----

        public int DecimalPlaces
        {
            get { return (int)GetValue(DecimalPlacesProperty); }
            set { SetValue(DecimalPlacesProperty, value); }
        }

        /// <summary>
        /// Like defaultMin, this must precede the DecimalPlacesProperty registration; the two
        /// consts below are compile-time values and have no such ordering constraint.
        /// </summary>
        private static readonly int defaultDecimalPlaces = 0; // default DecimalPlaces, set to zero for no decimal places
        private const int defaultMaxLength = 5; // default max length of Value property, set to five for maxnumber to be 9999
        private const string defaultRegex = @"[0-9\-]*"; // default text box validation

        /// <summary>
        /// Identifies the DecimalPlaces dependency property.
        /// </summary>
        public static readonly DependencyProperty DecimalPlacesProperty = DependencyProperty.Register("DecimalPlaces", typeof(int), typeof(NumericUpDownForTopWindow),
                        new FrameworkPropertyMetadata(defaultDecimalPlaces, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnDecimalPlacesChanged), new CoerceValueCallback(CoerceDecimalPlaces)));

        private static object CoerceMinValue(DependencyObject element, object value)
        {
            return (decimal)value;
        }

        private static object CoerceMaxLength(DependencyObject element, object value)
        {
            NumericUpDownForTopWindow cobAmount = (NumericUpDownForTopWindow)element;
            // Counts the integer digits of the larger-magnitude bound, adds one for a minus sign
            // when MinValue is negative, and adds the separator plus fraction digits. Example: Min
            // -9999, Max 9999, DecimalPlaces 0: Log10(9999)≈3.9999 floors to 3, +1 gives 4 digits,
            // +1 for the sign gives 5; DecimalPlaces 2 adds 3 more for 8.
            return (int)Math.Floor(Math.Log10((double)Math.Truncate(Math.Max(Math.Abs(cobAmount.MaxValue), Math.Abs(cobAmount.MinValue))))) + 1
                    + ((cobAmount.MinValue < 0) ? 1 : 0) + ((cobAmount.DecimalPlaces > 0) ? cobAmount.DecimalPlaces + 1 : 0);
        }

        private static object CoerceRegex(DependencyObject element, object value)
        {
            NumericUpDownForTopWindow cobAmount = (NumericUpDownForTopWindow)element;
            // Builds one character class of digits, adding the current culture's negative sign
            // only when MinValue is negative and its decimal separator only when DecimalPlaces is
            // above zero. With Min 0 and DecimalPlaces 0 the result is "[0-9]*". The culture is
            // read at coercion time, so the pattern follows the culture current at the last
            // re-coercion.
            string re = @"[0-9";
            if (cobAmount.MinValue < 0)
            {
                re += CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
            }
            if (cobAmount.DecimalPlaces > 0)
            {
                re += CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            }
            re += "]*";
            return re;
        }

        /// <summary>
        /// Keeps MaxValue at or above MinValue: with MinValue 10, setting MaxValue to 5 stores 10.
        /// MinValue has no matching coercion; OnMinValueChanged re-coerces MaxValue instead, so
        /// raising the minimum drags the maximum along.
        /// </summary>
        private static object CoerceMaxValue(DependencyObject element, object value)
        {
            decimal newValue = (decimal)value;
            NumericUpDownForTopWindow nud = (NumericUpDownForTopWindow)element;
            decimal minvalue = (decimal)element.GetValue(NumericUpDownForTopWindow.MinValueProperty);
            if (newValue < minvalue)
            {
                return minvalue;
            }
            else
            {
                return newValue;
            }
        }

        private static object CoerceValue(DependencyObject element, object value)
        {
            return value;
        }

        private static object CoerceDecimalPlaces(DependencyObject element, object value)
        {
            return value;
        }

        private static object CoerceInterval(DependencyObject element, object value)
        {
            return value;
        }

        #region Event procedures and event handling

        /// <summary>
        /// MaxValue is re-coerced first because CoerceMaxLength reads it and needs it already
        /// raised to the new minimum. Regex and MaxLength follow, since both depend on whether
        /// MinValue is negative.
        /// </summary>
        private static void OnMinValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericUpDownForTopWindow cobAmount = (NumericUpDownForTopWindow)obj;
            cobAmount.CoerceValue(NumericUpDownForTopWindow.MaxValueProperty);
            cobAmount.CoerceValue(NumericUpDownForTopWindow.ValueProperty);
            cobAmount.CoerceValue(NumericUpDownForTopWindow.RegexProperty);
            cobAmount.CoerceValue(NumericUpDownForTopWindow.MaxLengthProperty);
            cobAmount.formatDecimalControl();
        }

        /// <summary>
        /// DecimalPlaces feeds the separator in Regex, the fraction digits in MaxLength and the
        /// formatDecimal output, so all three are refreshed. The range is untouched, so MaxValue
        /// needs no re-coercion.
        /// </summary>
        private static void OnDecimalPlacesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericUpDownForTopWindow cobAmount = (NumericUpDownForTopWindow)obj;
            cobAmount.CoerceValue(NumericUpDownForTopWindow.ValueProperty);
            cobAmount.CoerceValue(NumericUpDownForTopWindow.RegexProperty);
            cobAmount.CoerceValue(NumericUpDownForTopWindow.MaxLengthProperty);
            cobAmount.formatDecimalControl();
        }

        private static void OnIntervalChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericUpDownForTopWindow nud = obj as NumericUpDownForTopWindow;
            if (nud != null)
            {
                nud.CoerceValue(NumericUpDownForTopWindow.ValueProperty);
                nud.CoerceValue(NumericUpDownForTopWindow.RegexProperty);
                nud.CoerceValue(NumericUpDownForTopWindow.MaxLengthProperty);
                nud.formatDecimalControl();
            }
        }

        private static void OnMaxValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericUpDownForTopWindow cobAmount = (NumericUpDownForTopWindow)obj;
            cobAmount.CoerceValue(NumericUpDownForTopWindow.ValueProperty);
            cobAmount.CoerceValue(NumericUpDownForTopWindow.MaxLengthProperty);
            cobAmount.CoerceValue(NumericUpDownForTopWindow.RegexProperty);
            cobAmount.formatDecimalControl();
        }

        /// <summary>
        /// MaxLength propertyのOnChanged値が呼び出される。
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        private static void OnMaxLengthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Regex propertyのOnChanged値が呼び出される。
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        private static void OnRegexChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            NumericUpDownForTopWindow nud = obj as NumericUpDownForTopWindow;

            // The routed event goes out first, with the raw old and new strings, before any
            // reformatting of the text box.
            RoutedPropertyChangedEventArgs<string> e = new RoutedPropertyChangedEventArgs<string>((string)args.OldValue, (string)args.NewValue, NumericUpDownForTopWindow.ValueChangedEvent);
            if (nud != null) nud.OnValueChanged(e);
            decimal newValue;
            // The text box is rewritten only while it lacks keyboard focus and the new value
            // parses, so typed text is not reformatted under the caret. Unparsable values such as
            // "" or "-" leave the text box as it is.
            if (nud != null && !nud.inputBox.IsKeyboardFocused && decimal.TryParse((string)args.NewValue, out newValue))
            {
                nud.inputBox.Text = nud.formatDecimal(newValue);
            }
        }

        public event RoutedPropertyChangedEventHandler<string> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }
        protected virtual void OnValueChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            RaiseEvent(args);
        }
        /// <summary>
        /// Rewrites Value in the DecimalPlaces format when it parses, e.g. "3" becomes "3.00" with
        /// two places. Setting Value runs OnValueChanged again and raises ValueChanged; an
        /// unparsable Value is left unchanged.
        /// </summary>
        private void formatDecimalControl()
        {
            decimal currentValueNumeric;
            if (decimal.TryParse(this.Value, out currentValueNumeric))
            {
                this.Value = formatDecimal(currentValueNumeric);
            }
        }
        /// <summary>
        /// Fixed-point format in the current culture, rounded to DecimalPlaces digits: with
        /// DecimalPlaces 1, 2.46 gives "2.5" and 2 gives "2.0".
        /// </summary>
        private string formatDecimal(decimal d)
        {
            return d.ToString("F" + this.DecimalPlaces.ToString());
        }

        #endregion

        #region Event Handling
        private void upButton_Click(object sender, EventArgs e)
        {
            // Up writes to inputBox.Text rather than Value. Empty or unparsable text restarts at
            // MinValue + Interval (e.g. "1" for Min 0, Interval 1), while parsable text steps
            // through addInterval.
            if (this.inputBox.Text.Equals(""))
            {
                this.inputBox.Text = this.formatDecimal(this.MinValue + this.Interval);
                return;
            }

            decimal newValue;
            if (decimal.TryParse(this.inputBox.Text, out newValue))
            {
                this.inputBox.Text = this.formatDecimal(addInterval(newValue, false));
            }
            else
            {
                this.inputBox.Text = this.formatDecimal(MinValue + Interval);
            }
        }

        private void downButton_Click(object sender, EventArgs e)
        {
            if (inputBox.Text.Equals(""))
            {
                inputBox.Text = formatDecimal(MinValue);
                return;
            }

            decimal newValue;
            // The empty check looks at the text box, but this parse reads Value. Empty text or an
            // unparsable Value falls back to MinValue itself, not one step above it.
            if (decimal.TryParse(this.Value, out newValue))
            {
                this.inputBox.Text = this.formatDecimal(addInterval(newValue, true));
            }
            else
            {
                this.inputBox.Text = this.formatDecimal(MinValue);
            }
        }

        /// <summary>
        /// Intervalの値を加算(減算)して返す。
        /// </summary>
        /// <param name="x">入力値</param>
        /// <param name="negative">減算のときtrue</param>
        /// <returns>Intervalの値を加算(減算)した値</returns>
        private decimal addInterval(decimal x, bool negative)
        {
            //1.現在の値がIntervalの値の整数倍(0,Interval*2,Interval*5など)で、現在の値が変更されたとき加減算方向に加算したり減算したり。
            decimal fixedValue = x - (x % Interval);

            // Worked with Interval 0.5: for x 1.25, x % Interval is 0.25, so fixedValue is 1.0;
            // down snaps to 1.0 and up gives 1.5. For x -1.25 the remainder keeps the dividend's
            // sign (-0.25), so fixedValue is -1.0; up snaps to -1.0 and down gives -1.5. For an
            // exact multiple such as 2, both tests fail and a full Interval is added or subtracted
            // before Clamp with MinValue and MaxValue.
            if ((!negative && fixedValue > x) || (negative && fixedValue < x))
            {
                //2.現在の値がIntervalの値の整数倍でなく(1.25など)、現在の値が変更されたとき加減算方向に丸められる
                return fixedValue.Clamp(MinValue, MaxValue);
            }
            else
            {
                //3.現在の値がIntervalの値の整数倍で、現在の値が変更されずに加減算される
                fixedValue += negative ? -Interval : Interval;
                return fixedValue.Clamp(MinValue, MaxValue);
            }
        }

        /// <summary>
        /// The Up and Down arrow keys reuse the button handlers. The key event is not marked
        /// handled, so it continues to other handlers.
        /// </summary>
        private void inputBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                this.upButton_Click(this, EventArgs.Empty);
            }
            else if (e.Key == Key.Down)
            {
                this.downButton_Click(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
