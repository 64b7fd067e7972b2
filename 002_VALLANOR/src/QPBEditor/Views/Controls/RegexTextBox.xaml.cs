using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Windows.Markup;

namespace QPBEditor.Views.Controls
{
    /// <summary>
    /// Lógica de interacción para RegexTextBox.xaml
    /// </summary>
    public partial class RegexTextBox : TextBox
    {
        public RegexTextBox()
        {
            InitializeComponent();

            // Filters each typed composition before it reaches the text, so keys that fail the
            // pattern never appear.
            TextCompositionManager.AddPreviewTextInputUpdateHandler(this, compositionEventHandler);
        }

        public static readonly DependencyProperty RegexProperty =
            DependencyProperty.Register("Regex", typeof(string),
                typeof(RegexTextBox), new FrameworkPropertyMetadata());

        public string Regex
        {
            get { return (string)GetValue(RegexProperty); }
            set { SetValue(RegexProperty, value); }
        }

        public const string POSITIVE_NUMBER = "POSITIVE_NUMBER";
        public const string REGEX = "REGEX";

        public string Type { get; set; }
        public int MinLength { get; set; }


        int oldCaretIndex;
        string oldValidText;

        /// <summary>
        /// Keeps only the parts of the input that match the pattern, joined in order; if nothing
        /// matches, falls back to the last accepted text.
        /// </summary>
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

            Regex regexType = new Regex(Regex);
            MatchCollection mc = regexType.Matches(input);

            StringBuilder finalOutput = new StringBuilder();

            foreach (Match m in mc)
            {
                finalOutput.Append(m.Value);
            }

            // An empty join means every character was rejected, so the last accepted value is
            // restored instead.
            if (mc.Count == 0 || finalOutput.Length == 0)
            {
                return oldValidText;
            }

            return finalOutput.ToString();
        }

        private bool matchesRegex(string input)
        {
            if (Regex == null)
            {
                return true;
            }

            string regexPattern = Regex;
            // Appending '*' repeats the pattern's last element (or the whole pattern, grouped, when
            // it already ends in a quantifier), so a run of several valid characters still passes
            // as one match.
            if (Regex[Regex.Length - 1] != '*')
            {
                regexPattern = "+?}".IndexOf(Regex[Regex.Length - 1]) >= 0 ? "(?:" + Regex + ")*" : regexPattern + "*";
            }

            Regex regexValidation = new Regex(regexPattern);
            Match match = regexValidation.Match(input);

            // The match must cover the whole input; a partial match at the start is rejected.
            return match.Success && match.Length == input.Length;
        }

        private void textChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            string correctedText = correctText(tb.Text);

            // Text that needs no correction is recorded as the fallback, with its caret, and is not
            // reassigned.
            if (correctedText == tb.Text)
            {
                oldValidText = tb.Text;
                oldCaretIndex = tb.CaretIndex;
                return;
            }

            // Assigning Text inside its own TextChanged handler would raise the event again
            // mid-edit; the short delay and dispatcher call apply the correction afterwards on the
            // UI thread.
            Task.Delay(1).ContinueWith(t => {
                tb.Dispatcher.Invoke(new Action(() =>
                {
                    tb.Text = correctedText;
                    oldValidText = correctedText;
                    // Restores the caret from before the rejected edit, since replacing Text moves
                    // it.
                    tb.CaretIndex = oldCaretIndex;
                }));
            });

            return;
        }

        private void selectionChanged(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            oldCaretIndex = tb.CaretIndex;
        }

        private void compositionEventHandler(object sender, TextCompositionEventArgs e)
        {
            if (Regex == null)
            {
                return;
            }

            Regex regexType = new Regex(Regex);
            string input = e.TextComposition.CompositionText;
            
            if(!matchesRegex(input))
            {
                e.Handled = true;
                return;
            }

            e.Handled = false;
        }
    }
}
