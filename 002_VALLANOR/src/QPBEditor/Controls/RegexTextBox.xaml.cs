/*
 * Keeps a text box's contents made up only of text matching a regular expression held in the Regex
 * dependency property. Composition text from the TextCompositionManager preview-update hook is
 * checked with a starred form of the pattern, so partial input can pass. After each text change,
 * the text is rebuilt from its matches. When the result differs from the current text, it is
 * written back on the dispatcher. That write restores the last accepted text and caret position,
 * which the text and selection handlers keep in oldValidText and oldCaretIndex.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QPBEditor.Controls
{
    /// <summary>
    /// Interaction logic for RegexTextBox.xaml
    /// </summary>
    public partial class RegexTextBox : TextBox
    {
        public const string POSITIVE_NUMBER = "POSITIVE_NUMBER";
        public const string REGEX = "REGEX";
        /// <summary>
        /// Metadata has no default, so Regex starts as null, and every check below then lets any
        /// input through.
        /// </summary>
        public static readonly DependencyProperty RegexProperty =
        DependencyProperty.Register(
            "Regex", typeof(string), typeof(RegexTextBox),
                new FrameworkPropertyMetadata());

        public string Regex
        {
            get { return (string)this.GetValue(RegexProperty); }
            set { this.SetValue(RegexProperty, value); }
        }

        public string Type
        {
            get;set;
        }

        public int MinLength
        {
            get;set;
        }

        private int oldCaretIndex = 0;
        private string oldValidText;

        public RegexTextBox() : base()
        {
            InitializeComponent();
            TextCompositionManager.AddPreviewTextInputUpdateHandler(this, compositionEventHandler);
        }

        /// <summary>
        /// Builds the corrected text by joining every match of Regex in the input, in order. With
        /// Regex "[0-9]" and input "1a2", the matches "1" and "2" give "12".
        /// </summary>
        private string correctText(string input)
        {
            if (Regex == null) {
                return input;
            }
            if (input == string.Empty) {
                return input;
            }
                
            var re = new Regex(Regex);
            var matches = re.Matches(input);
            var output = "";
            foreach (var match in matches)
            {
                output += match;
            }
            // When nothing in the input matches, the last accepted text is returned instead, so
            // the edit is undone rather than the box being emptied.
            if (matches.Count == 0 || output == string.Empty)
            {
                return oldValidText;
            }
            else
            {
                return output;
            }
        }
        private bool matchesRegex(string input)
        {
            if (Regex == null)
            {
                return true;
            }
            
            var newRegex = Regex;
            // Appends a star so the pattern may repeat its last element (or the whole pattern,
            // grouped, when it already ends in a quantifier), letting partial
            // composition text such as a single digit still match.
            if (Regex[Regex.Length-1] != '*')
            {
                newRegex = "+?}".IndexOf(Regex[Regex.Length-1]) >= 0 ? "(?:" + Regex + ")*" : newRegex + '*';
            }
            var re = new Regex(newRegex);
            var m = re.Match(input);
            // The starred pattern can match empty text, so the first match always starts at index
            // 0. Requiring its length to equal the input's means the whole input must fit. Against
            // "[0-9]*", input "1a" matches only "1" (length 1, not 2) and fails.
            return m.Success && m.Length == input.Length;
        }

        private void textChanged(object sender, TextChangedEventArgs e)
        {
            var tb = (TextBox)sender;
            String correctedText = correctText(tb.Text);

            // Text that needs no correction becomes the new fallback, and its caret position
            // becomes the one restored after a later rejected edit.
            if (correctedText == tb.Text)
            {              
                oldValidText = tb.Text;
                oldCaretIndex = tb.CaretIndex;
                return;
            }
           
            // The write-back is delayed and marshalled to the dispatcher, so it runs after the
            // current change has finished. Setting Text raises a change again, which then finds
            // the corrected text unchanged and records it.
            Task.Delay(1).ContinueWith(t => {
                tb.Dispatcher.Invoke(() => {
                    tb.Text = correctedText;
                    oldValidText = correctedText;
                    tb.CaretIndex = oldCaretIndex;                 
                });
            });
        }

        private void selectionChanged(object sender, RoutedEventArgs e)
        {
            var tb = (TextBox)sender;            
            oldCaretIndex = tb.CaretIndex;
        }

        private void compositionEventHandler(object sender, TextCompositionEventArgs e)
        {
            if (this.Regex == null)
            {
                return;
            }
            var regex = new Regex(this.Regex);

            var textCompositionText = e.TextComposition.CompositionText;
            // Setting Handled to true stops the rejected composition update from reaching the box.
            if (!matchesRegex(textCompositionText))
            {
               
                e.Handled = true;
                return;
            }

            e.Handled = false;
        }
       
    }
  }
