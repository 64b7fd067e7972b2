/*
 * Extends TextBox so that typed, pasted and IME-composed text is held to what the Regex pattern
 * matches and to at most half of MaxLength text elements. After each text change, textChanged
 * joins the pattern's matches; if the result differs from the text, the joined string is written
 * back a moment later on the UI thread with an estimated caret. previewTextInput and the Paste
 * branch of previewExecuted trim new input to the half-MaxLength budget. The composition handlers
 * check IME text with the full-match test in matchesRegex. oldValidText, oldCaretIndex,
 * _correctedText and inputIME carry state between these handlers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
    /// RegexSurrogateTextBox.xaml の相互作用ロジック
    /// </summary>
    public partial class RegexSurrogateTextBox : TextBox
    {
        /// <summary>
        /// 種類名 非負の数値
        /// </summary>
        public const string POSITIVE_NUMBER = "POSITIVE_NUMBER";

        /// <summary>
        /// 種類名 正規表現
        /// </summary>
        public const string REGEX = "REGEX";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RegexSurrogateTextBox()
        {
            InitializeComponent();

            // The start handler clears inputIME when a composition begins, and the update handler
            // rejects composition text that the pattern cannot wholly match.
            TextCompositionManager.AddPreviewTextInputUpdateHandler(this, this.compositionEventHandler);
            TextCompositionManager.AddPreviewTextInputStartHandler(this, this.previewTextInputStartHandler);
        }

        /// <summary>
        /// LINQ正規表現（検索、マッチなどに使用）
        /// </summary>
        public string Regex { get { return (string)GetValue(RegexProperty); } set { SetValue(RegexProperty, value); } }

        /// <summary>
        /// XAMLで用いられている正規表現
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 最小入力文字数
        /// </summary>
        public int MinLength { get; set; }

        /// <summary>
        /// 補正文字列
        /// </summary>
        private string _correctedText = "";

        /// <summary>
        /// 補正（文字列）
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private string correctText(string input)
        {
            // Joins every match of Regex in input and drops the text between matches; with no
            // matches it falls back to oldValidText, the last accepted text.
            if (Regex == null) return input;
            if (input == string.Empty) return input;

            Regex regex = new Regex(Regex);
            MatchCollection matches = regex.Matches(input);

            StringBuilder correctedText = new StringBuilder();

            foreach (Match match in matches)
            {
                correctedText.Append(match.Value);
            }

            if (matches.Count == 0 || correctedText.Equals(string.Empty))
            {
                return this.oldValidText;
            }

            return correctedText.ToString();
        }

        /// <summary>
        /// 補正（TextBox）
        /// </summary>
        /// <param name="input"></param>
        /// <param name="correctedText"></param>
        /// <param name="correctedIndex"></param>
        /// <returns></returns>
        private bool correctText(TextBox input, out string correctedText, out int correctedIndex)
        {
            // Returns true when nothing needs changing: no pattern, empty text, or text already
            // equal to its joined matches. Otherwise it returns false with the joined matches and
            // a caret. Example: pattern [0-9]*, text "12a3", caret 3 gives "123" and caret 2.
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

            Regex regex = new Regex(Regex);
            MatchCollection matches = regex.Matches(input.Text);

            string correctedString = "";

            foreach (Match match in matches)
            {
                correctedString += match.Value;
            }

            if (input.Text == correctedString)
            {
                correctedText = null;
                correctedIndex = -1;
                return true;
            }

            correctedIndex = GetFirstBreakIndex(input.Text, correctedString, input.CaretIndex);
            correctedText = correctedString;

            return false;
        }

        /// <summary>
        /// 文字に変更がかかった後のテキストボックスのインデックス値を推測して返す
        /// </summary>
        /// <param name="a">修正前の文字</param>
        /// <param name="b">修正後の文字</param>
        /// <param name="caretIndex">修正前の文字のキャレット位置</param>
        /// <returns>修正後の文字のキャレットのおおよその位置</returns>
        public int GetFirstBreakIndex(string a, string b, int caretIndex)
        {
            // Moves the caret left by the number of characters removed; a result of 0 or less
            // jumps to the end of b. Example: "12a3" to "123" with caret 3 gives 2; "a1" to "1"
            // with caret 1 gives 0, so the caret goes to 1.
            int idx = caretIndex - (a.Length - b.Length);
            idx = idx > 0 ? idx : b.Length;
            return idx;
        }

        /// <summary>
        /// RegexTextBox用に、LINQ正規表現に完全一致するかチェックする
        /// </summary>
        /// <remarks>
        /// 未設定の場合はtrueが返る
        /// </remarks>
        /// <param name="input">入力文字列</param>
        /// <returns>一致しているか</returns>
        private bool matchesRegex(string input)
        {
            // A null pattern accepts any input.
            if (Regex == null) return true;

            string reg = Regex;
            // A trailing '*' is appended so the pattern can repeat (a pattern that already ends in a
            // quantifier is grouped first), and the whole input must be covered by one match from
            // its start.
            if (Regex[Regex.Length - 1] != '*')
            {
                reg = "+?}".IndexOf(Regex[Regex.Length - 1]) >= 0 ? "(?:" + Regex + ")*" : reg + '*';
            }

            Regex regex = new Regex(reg);
            Match match = regex.Match(input);

            // Match returns the leftmost match, which for a starred pattern starts at 0, so an
            // equal length means the whole input fits. With [0-9], "12" passes, "12a" fails at
            // length 2, and "" passes.
            return match.Success && match.Length == input.Length;
        }

        /// <summary>
        /// テキストに変更がかかった場合に呼ばれる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textChanged(object sender, TextChangedEventArgs e)
        {
            // Set on every text change and cleared again by previewTextInputStartHandler when a
            // composition starts; previewTextInput reads it to decide whether to apply its
            // at-limit block.
            inputIME = true;

            TextBox tb = (sender as TextBox);
            if (tb == null)
            {
                return;
            }
            // Text equal to the last accepted value needs no further check.
            if (tb.Text == oldValidText)
            {
                return;
            }

            //Undo、Redo時、元のテキストデータが半分を超えたら押した時元に戻す
            if (e.UndoAction == UndoAction.Undo || e.UndoAction == UndoAction.Redo)
            {
                //maxLengthここで使用可能
                long halfMaxLength = this.MaxLength / 2;
                StringInfo info = new StringInfo(tb.Text);     // 多バイト文字の長さをカウント
                // StringInfo counts a surrogate pair or combining sequence as one element. With
                // MaxLength 10 the limit is 5, so if an undo restores 6 elements, Undo runs once
                // more.
                if (this.MaxLength > 0 && info.LengthInTextElements > halfMaxLength)
                {
                    if (e.UndoAction == UndoAction.Undo)
                    {
                        tb.Undo();
                    }
                    else if (e.UndoAction == UndoAction.Redo)
                    {
                        tb.Redo();
                    }
                    return;
                }
            }


            string correctedText;
            int correctedIndex;
            bool isCorrectRegex = correctText(tb, out correctedText, out correctedIndex);
            if (isCorrectRegex)
            {
                // 想定された入力
                this.oldCaretIndex = tb.CaretIndex;
                this.oldValidText = tb.Text;
            }
            else
            {
                // 想定されない入力
                oldCaretIndex = correctedIndex;
                this._correctedText = correctedText;
                // The corrected text is applied after a 1 ms delay and marshalled back with
                // Dispatcher.Invoke, so the rewrite runs after this TextChanged call has returned,
                // on the thread that owns tb.
                Task.Delay(1).ContinueWith((t) =>
                {
                    tb.Dispatcher.Invoke(new Action(() =>
                    {
                        // idx is captured before Text is set because that assignment raises
                        // textChanged, whose accepted-input branch overwrites oldCaretIndex with
                        // the current caret; restoring it afterwards places the caret at the
                        // estimated position.
                        int idx = oldCaretIndex;
                        tb.Text = this._correctedText;
                        oldValidText = this._correctedText;
                        oldCaretIndex = idx;
                        tb.CaretIndex = oldCaretIndex;
                    }));
                });
            }
        }

        private int oldCaretIndex;
        /// <summary>
        /// previewTextInput applies its exactly-at-limit block only while this is false, that is,
        /// after a composition has started with no text change since.
        /// </summary>
        private bool inputIME;
        private string oldValidText; //直前に入力された補正されていない文字列

        /// <summary>
        /// 文字が入力された時に入力数をチェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void previewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A MaxLength of 0 or less means no limit, so input passes unchecked.
            if (this.MaxLength <= 0)
            {
                return;
            }

            // Integer division: MaxLength 7 gives a budget of 3 text elements.
            long halfMaxLength = this.MaxLength / 2;

            TextBox tb = (TextBox)sender;

            // 選択部分を除いて多バイト文字の長さをカウント
            StringInfo info = new StringInfo(tb.Text.Remove(tb.SelectionStart, tb.SelectionLength));

            // 入力文字列の長さをチェック
            if (info.LengthInTextElements <= halfMaxLength)
            {
                // Within budget, input passes unless inputIME is false and the remaining text
                // already holds exactly halfMaxLength elements, in which case one more would
                // exceed it.
                if (this.inputIME == true)
                {
                    return;
                }

                // 制限を超えてなかったので入力を許可 (入力できる文字数がちょうどの場合はtrueに)
                e.Handled = halfMaxLength == info.LengthInTextElements;
                return;
            }

            // 制限を超えたので入力不許可
            e.Handled = true;

            // 文字数オーバーで入力されなかった余りの文字列をカット
            StringInfo caretInfo = new StringInfo(tb.SelectionStart == tb.Text.Length ? tb.Text : tb.Text.Remove(tb.SelectionStart));
            // Trims text before the caret until the total is back at the limit. Example: limit 3,
            // "abcde" with caret at 5 keeps "abc"; with caret at 2 nothing before the caret
            // survives and the result is "cde".
            int carLength = caretInfo.LengthInTextElements - (info.LengthInTextElements - (int)halfMaxLength);
            string car = carLength > 0 ? caretInfo.SubstringByTextElements(0, carLength) : "";

            // キャレットより後ろの文字列
            string selectAfter = tb.Text.Remove(0, tb.SelectionStart);

            tb.Text = car + selectAfter;

            tb.Select(car.Length, 0);
        }

        /// <summary>
        /// 直接入力の場合は文字数をチェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void previewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                if (this.MaxLength <= 0)
                {
                    return;
                }

                long halfMaxLength = this.MaxLength / 2;

                TextBox tb = (TextBox)sender;

                //貼り付けによって入力後になる文字をチェック
                int startIdx = tb.SelectionStart;
                int selectLen = tb.SelectionLength;

                string beforeText = tb.Text.Remove(startIdx, selectLen); //入力前の文字列

                StringInfo info = new StringInfo(Clipboard.GetText());   //クリップボードの文字列の要素数
                int totalLen = new StringInfo(beforeText).LengthInTextElements + info.LengthInTextElements;   // 入力後の要素数
                if (totalLen <= halfMaxLength)
                {
                    return; // 要素数オーバーしていない場合はそのまま貼り付く
                }

                // 要素数オーバーした場合は貼り付けをキャンセル
                e.Handled = true;

                // 文字数オーバーで入力されなかった余りの文字列をカット
                int addLength = info.LengthInTextElements - (totalLen - (int)halfMaxLength);
                // Example: limit 5, "abc" with nothing selected and "12345" on the clipboard gives
                // totalLen 8 and addLength 5-3 = 2, so only "12" replaces the selection and the
                // caret lands after it.
                string addText = addLength > 0 ? info.SubstringByTextElements(0, addLength) : "";    //ここが貼り付けされる文字列。
                tb.SelectedText = addText;
                tb.Select(startIdx + addText.Length, 0);
            }
        }

        private void previewTextInputStartHandler(Object sender, TextCompositionEventArgs e)
        {
            this.inputIME = false;
        }

        private void compositionEventHandler(Object sender, TextCompositionEventArgs e)
        {
            if (this.Regex == null)
            {
                return;
            }
            Regex regex = new Regex(this.Regex);
            string compositionString = e.TextComposition.CompositionText;
            // Marks the update handled when the composition text does not wholly fit the pattern,
            // and leaves it unhandled otherwise.
            if (!matchesRegex(compositionString))
            {
                e.Handled = true;
                return;
            }
            e.Handled = false;
        }

        /// <summary>
        /// Registered with no default, so the pattern starts as null and every check treats null as
        /// no restriction.
        /// </summary>
        public static readonly DependencyProperty RegexProperty = DependencyProperty.Register("Regex", typeof(string), typeof(RegexSurrogateTextBox), new FrameworkPropertyMetadata());
    }
}
