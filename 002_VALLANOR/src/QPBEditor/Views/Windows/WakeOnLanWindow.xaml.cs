/*
 * Window whose text input accepts only hexadecimal digits, colon, hyphen and dot. Typed text is
 * checked before it is inserted, and disallowed characters are stripped from the box whenever its
 * text changes.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QPBEditor.Views.Windows
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public partial class WakeOnLanWindow : ViewModelCancellableWindowQPB
    {
        public WakeOnLanWindow()
        {
            InitializeComponent();
        }
        private void MacAddressInput(object sender, TextCompositionEventArgs e)
        {
            //テキストボックスに許可する文字はMacアドレスに出現する0~9、a~f、A~F、”:”、”-”と”.”だけ
            Regex regex = new Regex("^[0-9A-Fa-f:\\-.]+$");
            // The pattern needs at least one character, so empty input is rejected too; setting
            // Handled to true stops the text from being inserted.
            e.Handled = !regex.IsMatch(e.Text);
        }

        private void textChangedEventHandler(object sender, TextChangedEventArgs args)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                //テキストボックスに許可する文字はMacアドレスに出現する0~9、a~f、A~F、”:”、”-”と”.”だけ
                Regex regex = new Regex("^[0-9A-Fa-f:\\-.]+$");

                string text = tb.Text;
                string selectText = "";
                for (int i = 0; i < text.Length; i++)
                {
                    if (regex.IsMatch(text[i].ToString()))
                    {
                        selectText += text[i].ToString();
                    }
                }

                if (selectText != text)
                {
                    int caret = tb.CaretIndex;
                    int removedBefore = 0;
                    // Counts the removed characters that sit before the caret. For "AA:zB" with
                    // the caret at 5, one character is removed, so the caret moves to 4.
                    for (int j = 0; j < caret && j < text.Length; j++)
                    {
                        if (!regex.IsMatch(text[j].ToString()))
                        {
                            removedBefore++;
                        }
                    }
                    // This assignment raises the text-changed event again, but the new text has
                    // nothing left to strip, so the handler makes no further change.
                    tb.Text = selectText;
                    // Replacing Text moves the caret, so it is put back where it was, less the
                    // stripped characters before it.
                    tb.CaretIndex = caret - removedBefore;
                }
            }
        }
    }
}
