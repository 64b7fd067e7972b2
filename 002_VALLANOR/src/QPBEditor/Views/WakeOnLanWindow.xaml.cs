/*
 * Restricts text boxes to hex digits and the separators colon, hyphen and period. MacAddressInput
 * rejects disallowed typed text, and textChangedEventHandler strips disallowed characters from
 * text that arrives by other routes, such as pasting.
 */
using QPBEditor.ViewModels;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QPBEditor.Views
{
    /// <summary>
    /// WakeOnLanWindow.xaml の相互作用ロジック
    /// </summary>
    [Obfuscation(Exclude = true)]
    public partial class WakeOnLanWindow : ViewModelCancellableWindowQPB
    {
        public WakeOnLanWindow()
        {
            InitializeComponent();
        }

        private void MacAddressInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("^[0-9A-Fa-f:\\-.]+$");
            // Setting Handled to true drops the whole typed chunk if any character in it is
            // disallowed.
            e.Handled = !regex.IsMatch(e.Text);            
        }

        private void textChangedEventHandler(object sender, TextChangedEventArgs args)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                Regex regex = new Regex("^[0-9A-Fa-f:\\-.]+$");
                string txt = tb.Text;
                string ret = "";
                // Each character is tested on its own, so only allowed characters survive, in
                // order; for example "AB-zz:01" becomes "AB-:01".
                for (int i = 0; i < txt.Length; i++)
                {
                    if (regex.IsMatch(txt[i].ToString()))
                    {
                        ret += txt[i].ToString();
                    }
                }
                // Text is reassigned only when something was removed, because setting Text raises
                // this handler again; that second pass finds nothing to strip and stops.
                if (ret != txt)
                {
                    int caret = tb.CaretIndex;
                    int removedBefore = 0;
                    // Counts the disallowed characters before the caret; with the caret at 5 in
                    // "AB-zz:01", two 'z's precede it, so it moves to 3.
                    for (int j = 0; j < caret && j < txt.Length; j++)
                    {
                        if (!regex.IsMatch(txt[j].ToString()))
                        {
                            removedBefore++;
                        }
                    }
                    tb.Text = ret;
                    // Replacing Text moves the caret, so it is put back where it was, less the stripped characters before it.
                    tb.CaretIndex = caret - removedBefore;
                }
            }
        }
    }
}
