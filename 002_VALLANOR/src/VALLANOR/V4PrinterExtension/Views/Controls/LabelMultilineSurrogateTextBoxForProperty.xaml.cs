/*
 * Wraps a multi-line text box (RegexSurrogateTextBox) with header, value and maximum-value strings
 * that bind two-way, and limits what the user can enter by counting text elements rather than char
 * units. The element limit is half of MaxLength. Typed input, Enter, paste and undo/redo are each
 * checked against that limit in their own handler. Every handler reads MaxLength from the inner
 * text box, so a MaxLength of zero or less turns off the typing, Enter and paste checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelMultilineSurrogateTextBoxForProperty.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelMultilineSurrogateTextBoxForProperty : UserControl
    {
        public LabelMultilineSurrogateTextBoxForProperty()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stored with an empty-string default and bound two-way. No code in this class reads it;
        /// the element limit comes from MaxLength instead.
        /// </summary>
        public static readonly DependencyProperty MaxValueStringProperty =
            DependencyProperty.Register(
                "MaxValueString",
                typeof(string),
                typeof(LabelMultilineSurrogateTextBoxForProperty),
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
        /// Writes the new value back through the CLR setter. Because it equals the value just
        /// stored, WPF raises no further change and the callback does not run again.
        /// </summary>
        public static void OnMaxValueStringChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            ((LabelMultilineSurrogateTextBoxForProperty)obj).MaxValueString
                = (string)e.NewValue;
        }

        public static DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "ValueString",
                typeof(string),
                typeof(LabelMultilineSurrogateTextBoxForProperty),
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
            ((LabelMultilineSurrogateTextBoxForProperty)obj).ValueString
                = (string)e.NewValue;
        }

        public static DependencyProperty HeaderProperty =
            DependencyProperty.Register(
                "HeaderString",
                typeof(string),
                typeof(LabelMultilineSurrogateTextBoxForProperty),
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
            ((LabelMultilineSurrogateTextBoxForProperty)obj).HeaderString
                = (string)e.NewValue;
        }

        /// <summary>
        /// Registered under the name MaxLength. Its change callback copies the value into the inner
        /// text box, which is where every limit check reads it.
        /// </summary>
        public static DependencyProperty MaxLenghtProperty =
            DependencyProperty.Register(
                "MaxLength",
                typeof(Int32),
                typeof(LabelMultilineSurrogateTextBoxForProperty),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnMaxLengthIntChanged));

        /// <summary>
        /// Reads and writes the inner text box directly instead of the dependency property. A value
        /// set here is therefore not seen by GetValue(MaxLenghtProperty) or by bindings on it.
        /// </summary>
        public int MaxLength
        {
            get { return this.RegexSurrogateTextBox.MaxLength; }
            set { this.RegexSurrogateTextBox.MaxLength = value; }
        }

        public static void OnMaxLengthIntChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            ((LabelMultilineSurrogateTextBoxForProperty)obj).RegexSurrogateTextBox.MaxLength
                = (Int32)e.NewValue;
        }

        public static DependencyProperty MaxLinesProperty =
            DependencyProperty.Register(
                "MaxLines",
                typeof(Int32),
                typeof(LabelMultilineSurrogateTextBoxForProperty),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnMaxLinesIntChanged));

        /// <summary>
        /// Like MaxLength, goes straight to the inner text box and bypasses MaxLinesProperty.
        /// </summary>
        public int MaxLines
        {
            get { return this.RegexSurrogateTextBox.MaxLines; }
            set { this.RegexSurrogateTextBox.MaxLines = value; }
        }

        public static void OnMaxLinesIntChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            ((LabelMultilineSurrogateTextBoxForProperty)obj).RegexSurrogateTextBox.MaxLines
                = (Int32)e.NewValue;
        }

        /// <summary>
        /// If an undo or redo leaves more text elements than half of MaxLength, the same action is
        /// run once more, one step further. Within the limit the change stands. With MaxLength 0
        /// the limit is 0, so any non-empty result is stepped again.
        /// </summary>
        private void textChanged(object sender, TextChangedEventArgs e)
        {
            if (e.UndoAction == UndoAction.Undo || e.UndoAction == UndoAction.Redo)
            {
                TextBox textBox = (TextBox)sender;

                if (new StringInfo(textBox.Text).LengthInTextElements <= (textBox.MaxLength / 2)) { return; }

                if (e.UndoAction == UndoAction.Undo) { textBox.Undo(); }
                if (e.UndoAction == UndoAction.Redo) { textBox.Redo(); }
            }
        }

        private void previewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A zero or negative MaxLength means no element limit for typed input.
            if (this.MaxLength <= 0) { return; }
            int maxLength = this.MaxLength / 2;
            TextBox textBox = (TextBox)sender;
            // Counts elements as if the selection were already replaced, because typed text
            // overwrites it.
            StringInfo stringInfo = new StringInfo(textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength));

            if (stringInfo.LengthInTextElements <= maxLength)
            {
                // Within the limit, input is blocked only when the text is exactly full. For
                // example, with a limit of 10 and 9 elements the input goes through.
                e.Handled = (maxLength == stringInfo.LengthInTextElements);
                return;
            }

            // The text is already over the limit, so the typed input is discarded and the excess
            // elements are cut from just before the caret.
            e.Handled = true;


            // Takes the text before the caret, or the whole text when the caret is at the end.
            StringInfo stringInfo1 = new StringInfo(textBox.SelectionStart == textBox.Text.Length ? textBox.Text : textBox.Text.Remove(textBox.SelectionStart));

            // Removes the overflow from that prefix. Example: limit 5, text abcdefgh, caret at 6
            // and no selection gives 8 elements, which is 3 too many, so the prefix abcdef keeps 3
            // elements.
            int leftLength = stringInfo1.LengthInTextElements - (stringInfo.LengthInTextElements - maxLength);
            // When the overflow is larger than the prefix, the whole prefix is dropped.
            string left = leftLength > 0 ? stringInfo1.SubstringByTextElements(0, leftLength) : "";
            string right = textBox.Text.Remove(0, textBox.SelectionStart);

            // In the example this yields abcgh with the caret at index 3. Select works in char
            // units, which is why left.Length is used rather than an element count.
            textBox.Text = left + right;
            textBox.Select(left.Length, 0);
        }

        private void previewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter is suppressed once fewer than two elements of room remain. With MaxLength 20
            // the limit is 10, so Enter is blocked at 9 or more elements after the selection is
            // removed.
            if (e.Key.ToString() == "Return")
            {
                if (this.MaxLength <= 0) { return; }
                int maxLength = this.MaxLength / 2;
                TextBox textBox = (TextBox)sender;
                StringInfo stringInfo = new StringInfo(textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength));

                e.Handled = stringInfo.LengthInTextElements > maxLength - 2;
            }
        }

        private void previewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Only the Paste command is trimmed; a paste that fits runs normally.
            if (e.Command == ApplicationCommands.Paste)
            {
                if (this.MaxLength <= 0) { return; }
                int maxLength = this.MaxLength / 2;
                TextBox textBox = (TextBox)sender;
                int selectionStart = textBox.SelectionStart;
                int selectionLength = textBox.SelectionLength;
                string text = textBox.Text.Remove(selectionStart, selectionLength);

                StringInfo stringInfo1 = new StringInfo(Clipboard.GetText());

                // Element count after the paste: the text with the selection removed plus the
                // clipboard text.
                int capacity = new StringInfo(text).LengthInTextElements + stringInfo1.LengthInTextElements;

                if (capacity <= maxLength) { return; }

                e.Handled = true;
                // Keeps only as many clipboard elements as fit. Example: limit 10, 7 elements
                // remaining and a 5-element clipboard gives capacity 12, so only the first 3 are
                // pasted.
                int pasteLength = stringInfo1.LengthInTextElements - (capacity - maxLength);
                string paste = pasteLength > 0 ? stringInfo1.SubstringByTextElements(0, pasteLength) : "";
                // Replaces the selection with the trimmed text, then moves the caret after it,
                // counted in char units.
                textBox.SelectedText = paste;
                textBox.Select(selectionStart + paste.Length, 0);
            }
        }
    }
}
