using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// A custom control that creates a textbox where the input is limited by a regular expression.
    /// </summary>
    public partial class RegexTextBox : TextBox
    {

        public const string POSITIVE_NUMBER = "POSITIVE_NUMBER";
        public const string REGEX = "REGEX";

        /// <summary>
        /// The regex that determines what input is acceptable.
        /// </summary>

        public static readonly DependencyProperty RegexProperty
            = DependencyProperty.Register("Regex",
                                           typeof(string),
                                           typeof(RegexTextBox),
                                           new FrameworkPropertyMetadata());

        public string Regex
        {
            get { return (string)GetValue(RegexProperty); }
            set { SetValue(RegexProperty, value); }
        }

        public string Type { get; set; }
		
		public int MinLength { get; set; }
		
        /// <summary>
        /// The constructor.
        /// </summary>
        public RegexTextBox()
        {
            InitializeComponent();
            
            // Listens for composition updates, such as IME input, so characters still being
            // composed are also checked against the pattern.
            this.AddHandler(TextCompositionManager.PreviewTextInputUpdateEvent, new TextCompositionEventHandler(compositionEventHandler));

        }

        /// <summary>
        /// This method corrects a string that doesn't match a specified regex.
        /// </summary>
        /// <param name="input">The string that is corrected (if it doesn't match the regex).</param>
        /// <returns>The input if it matches the regex. Or a string with all illegal characters removed.</returns>
        private string correctText(string input)
        {
            if (Regex == null)
            {
                return input;
            }

            if (input == string.Empty)
            {
                return input;
            }

            Regex r = new Regex(Regex);
            MatchCollection matches = r.Matches(input);

            StringBuilder outputBuilder = new StringBuilder();

            foreach (Match match in matches)
            {
                outputBuilder.Append(match.Value);
            }

            // When nothing matches, the last accepted text is returned instead of an empty string.
            if (matches.Count == 0 || outputBuilder.Equals(string.Empty))
            {
                return oldValidText;
            }

            return outputBuilder.ToString();
        }

        /// <summary>
        /// This method corrects a string that doesn't match a specified regex.
        /// </summary>
        /// <param name="input">The string that is corrected (if it doesn't match the regex).</param>
        /// /// <param name="correctedText">Textbox contet without wrong chars.</param>
        /// /// <param name="correctedIndex">Index of the first wrong char.</param>
        /// <returns>True if the input matches the regex. Else false.</returns>
        private bool correctText(TextBox input,out String correctedText, out int correctedIndex)
        {

            if (Regex == null)
            {
                correctedText = null;
                correctedIndex = -1;
                return true;
            }

            if (input.Text == string.Empty)
            {
                correctedText = null;
                correctedIndex = -1;
                return true;
            }

            Regex r = new Regex(Regex);
            MatchCollection matches = r.Matches(input.Text);

            string outputBuilder = "";

            foreach (Match match in matches)
            {
                outputBuilder += match.Value;
            }

            if (input.Text == outputBuilder)
            {
                correctedText = null;
                correctedIndex = -1;
                return true;
            }

            // The caret moves left by the number of removed characters; if that is zero or less,
            // it goes to the end of the corrected text.
            correctedIndex = GetFirstBreakIndex(input.Text, outputBuilder, input.CaretIndex);

            correctedText = outputBuilder;

            return false;
        }

        /// <summary>
        /// Sets the next Caret position depending on the edited and corrected String
        /// </summary>
        /// <param name="a">Edited String of the Textbox</param>
        /// <param name="b">Corrected String of the Textbox</param>
        /// <param name="caretIndex">Position where the chars were deleted</param>
        /// <returns></returns>
        public int GetFirstBreakIndex(string a,string b, int caretIndex)
        {
            // Example: "12a3" with the caret after 'a' (3) corrected to "123" gives 3 - 1 = 2.
            int newCaretIndex = caretIndex - (a.Length - b.Length);
            newCaretIndex = newCaretIndex > 0 ? newCaretIndex : b.Length;
            return newCaretIndex;
        }
        /// <summary>
        /// Checks if an input matches the regex
        /// </summary>
        /// <param name="input">The input string to be checked</param>
        /// <returns>True if it matches the regex. Else false.</returns>
        private bool matchesRegex(string input)
        {
            if (Regex == null)
            {
                return true;
            }

            // Regex.IsMatch("abc", "^[abc]*$") We have to append a star if the entered char is the last one
            String tempRegex = Regex;
            // A '*' is added when missing so the pattern can match the whole input; the match must
            // cover every character to count.
            if(Regex[Regex.Length-1] != '*')
            {
                tempRegex = "(?:" + Regex + ")*";
            }


            System.Text.RegularExpressions.Regex r = new Regex(tempRegex);
            System.Text.RegularExpressions.Match match = r.Match(input);
            return match.Success && match.Length == input.Length;
            
        }
        private string _correctedText = "";
        string oldValidText;
        int oldCaretIndex = 0;
        private void textChanged(object sender, TextChangedEventArgs e)
        {
           //Store the new focus
           //set focus to the old focus, delete wrong chars and all is fine
            TextBox tb = sender as TextBox;

            if (tb == null)
            {
                return;
            }
            // Text equal to the last accepted text is skipped, so the delayed correction writing
            // that text back does not loop.
            if (tb.Text == oldValidText)
            {
                return;
            }

            string correctedText;
            int correctTextIndex;
            if (correctText(tb,out correctedText,out correctTextIndex))
            {
                oldCaretIndex = tb.CaretIndex;
                oldValidText = tb.Text;
            }
            else
            {
                // The correction is delayed and then run on the UI thread, so the text is replaced
                // after the current change has finished; the caret index is saved first because
                // setting Text moves it.
                oldCaretIndex = correctTextIndex;
                _correctedText = correctedText;
                // Grob gehackt, bitte hier nicht an den Schrauben drehen :)
                // Wer dran schrauben will MUSS informiert werden, oder gefälligst selbst ans Werk gehen.
                Task.Delay(1).ContinueWith(
                    t =>
                    {
                        tb.Dispatcher.Invoke(new Action(() =>
                        {
                            int tempsavedindex = oldCaretIndex;
                            tb.Text = _correctedText;
                            oldValidText = _correctedText;
                            oldCaretIndex = tempsavedindex;
                            tb.CaretIndex = oldCaretIndex;

                        }));
                    });
            }
        }

        private void compositionEventHandler(object sender, TextCompositionEventArgs e)
        {
            if (Regex == null)
            {
                return;

            }
            Regex r = new Regex(Regex);
                string input = e.TextComposition.CompositionText;

                if (!matchesRegex(input))
                {
                    e.Handled = true;
                    return;
                }
                else
                {
                    e.Handled = false;
                    return;
                }

            
        }
    }
}
