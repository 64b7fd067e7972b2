/*
 * Wraps a multi-line text box (RegexTextBox) with header, value and maximum-value strings that
 * bind two-way. It forwards MaxLength and MaxLines to the inner box and re-raises the inner box's
 * TextChanged to subscribers of this control. No code here counts text elements or trims input, so
 * length is left to the inner text box's own MaxLength.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelMultilineTextBoxForProperty.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelMultilineTextBoxForProperty : UserControl
    {
        public LabelMultilineTextBoxForProperty()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only stored and exposed for binding; no code in this class reads it.
        /// </summary>
        public static readonly DependencyProperty MaxValueStringProperty =
            DependencyProperty.Register(
                "MaxValueString",
                typeof(string),
                typeof(LabelMultilineTextBoxForProperty),
                new FrameworkPropertyMetadata(
                    "",
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnMaxValueStringChanged));

        public string MaxValueString
        {
            get { return (string)this.GetValue(MaxValueStringProperty); }
            set { this.SetValue(MaxValueStringProperty, value); }
        }

        /// <summary>
        /// Writes the new value back through the CLR setter. Since it matches the stored value, WPF
        /// makes no further change notification.
        /// </summary>
        public static void OnMaxValueStringChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            ((LabelMultilineTextBoxForProperty)obj).MaxValueString
                = (string)e.NewValue;
        }

        public static DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "ValueString",
                typeof(string),
                typeof(LabelMultilineTextBoxForProperty),
                new FrameworkPropertyMetadata(
                    "",
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnValueStringChanged));

        public string ValueString
        {
            get { return (string)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public static void OnValueStringChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            ((LabelMultilineTextBoxForProperty)obj).ValueString
                = (string)e.NewValue;
        }

        public static DependencyProperty HeaderProperty =
            DependencyProperty.Register(
                "HeaderString",
                typeof(string),
                typeof(LabelMultilineTextBoxForProperty),
                new FrameworkPropertyMetadata(
                    "",
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnHeaderStringChanged));

        public string HeaderString
        {
            get { return (string)this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }

        public static void OnHeaderStringChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            ((LabelMultilineTextBoxForProperty)obj).HeaderString
                = (string)e.NewValue;
        }

        /// <summary>
        /// Raised for every TextChanged of the inner text box. Handlers receive the inner text box
        /// as sender, not this control, with the TextChangedEventArgs passed as EventArgs.
        /// </summary>
        public event EventHandler TextChanged;

        private void RegexTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// The change callback copies the value into RegexTextBox.MaxLength. The default 0 is never
        /// pushed there, because callbacks run only when the value changes.
        /// </summary>
        public static DependencyProperty MaxLenghtProperty =
            DependencyProperty.Register(
                "MaxLength",
                typeof(Int32),
                typeof(LabelMultilineTextBoxForProperty),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnMaxLengthIntChanged));

        /// <summary>
        /// Goes straight to the inner text box, so a value set through this property bypasses the
        /// dependency property and its bindings.
        /// </summary>
        public int MaxLength
        {
            get { return this.RegexTextBox.MaxLength; }
            set { this.RegexTextBox.MaxLength = value; }
        }

        public static void OnMaxLengthIntChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            ((LabelMultilineTextBoxForProperty)obj).RegexTextBox.MaxLength
                = (Int32)e.NewValue;
        }

        public static DependencyProperty MaxLinesProperty =
            DependencyProperty.Register(
                "MaxLines",
                typeof(Int32),
                typeof(LabelMultilineTextBoxForProperty),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnMaxLinesIntChanged));

        /// <summary>
        /// Same pattern as MaxLength, backed by RegexTextBox.MaxLines.
        /// </summary>
        public int MaxLines
        {
            get { return this.RegexTextBox.MaxLines; }
            set { this.RegexTextBox.MaxLines = value; }
        }

        public static void OnMaxLinesIntChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            ((LabelMultilineTextBoxForProperty)obj).RegexTextBox.MaxLines
                = (Int32)e.NewValue;
        }
    }
}
