/*
 * Shows modal message dialogs through MessageBoxEx behind the IMessageHandler interface. It maps
 * the interface's button and icon styles to WPF MessageBox values, and maps the chosen button back
 * to a MessageDialogResult for an optional callback. All overloads funnel into the six-argument
 * ShowMessage. The warning, information, yes/no and input-error variants only fix the buttons,
 * icon, title or text before delegating. The dialog is posted to the caller's
 * SynchronizationContext, so each call returns at once, and the result arrives only through the
 * handler.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Utility
{
    internal sealed class AppMessageHandler : IMessageHandler
    {
        public void ShowMessage(string message, string title, MessageButtonStyle messageButtonStyle, MessageIconStyle messageIconStyle, MessageDialogResultHandler handler)
        {
            ShowMessage(null, message, title, messageButtonStyle, messageIconStyle, handler);
        }
        /// <summary>
        /// The calling thread must have a current SynchronizationContext, since Post is called on
        /// it directly. Everything inside the lambda, including the handler call, runs later on
        /// that context.
        /// </summary>
        public void ShowMessage(object parentWindow, string message, string title, MessageButtonStyle messageButtonStyle, MessageIconStyle messageIconStyle, MessageDialogResultHandler handler)
        {
            SynchronizationContext.Current.Post(
                (state) => {
                    MessageBoxButton msgButton = MessageBoxButton.OK;
                    // Button styles not listed keep the OK default set above.
                    switch (messageButtonStyle)
                    {
                        case MessageButtonStyle.OK:
                            msgButton = MessageBoxButton.OK;
                            break;
                        case MessageButtonStyle.OKCancel:
                            msgButton = MessageBoxButton.OKCancel;
                            break;
                        case MessageButtonStyle.YesNo:
                            msgButton = MessageBoxButton.YesNo;
                            break;
                        case MessageButtonStyle.YesNoCancel:
                            msgButton = MessageBoxButton.YesNoCancel;
                            break;
                    }
                    MessageBoxImage msgIcon = MessageBoxImage.None;
                    switch (messageIconStyle)
                    {
                        case MessageIconStyle.Asterisk:
                            msgIcon = MessageBoxImage.Asterisk;
                            break;
                        case MessageIconStyle.Error:
                            msgIcon = MessageBoxImage.Error;
                            break;
                        case MessageIconStyle.Exclamation:
                            msgIcon = MessageBoxImage.Exclamation;
                            break;
                        case MessageIconStyle.Hand:
                            msgIcon = MessageBoxImage.Hand;
                            break;
                        case MessageIconStyle.Information:
                            msgIcon = MessageBoxImage.Information;
                            break;
                        case MessageIconStyle.None:
                            msgIcon = MessageBoxImage.None;
                            break;
                        case MessageIconStyle.Question:
                            msgIcon = MessageBoxImage.Question;
                            break;
                        case MessageIconStyle.Stop:
                            msgIcon = MessageBoxImage.Stop;
                            break;
                        case MessageIconStyle.Warning:
                            msgIcon = MessageBoxImage.Warning;
                            break;
                    }
                    // With a parent, the dialog is shown through the overload that takes an owner
                    // window, with the parent cast to Window.
                    MessageBoxResult msgResult;
                    if (parentWindow == null)
                    {
                        msgResult = MessageBoxEx.Show(message, title, msgButton, msgIcon);
                    }
                    else
                    {
                        msgResult = MessageBoxEx.Show(parentWindow as Window, message, title, msgButton, msgIcon);
                    }
                    // Results outside the five listed map to None, the same as a
                    // dismissed dialog.
                    MessageDialogResult dlgResult = MessageDialogResult.None;
                    switch (msgResult)
                    {
                        case MessageBoxResult.Cancel:
                            dlgResult = MessageDialogResult.Cancel;
                            break;
                        case MessageBoxResult.No:
                            dlgResult = MessageDialogResult.No;
                            break;
                        case MessageBoxResult.None:
                            dlgResult = MessageDialogResult.None;
                            break;
                        case MessageBoxResult.OK:
                            dlgResult = MessageDialogResult.OK;
                            break;
                        case MessageBoxResult.Yes:
                            dlgResult = MessageDialogResult.Yes;
                            break;
                    }
                    // A null handler means the result is computed and dropped.
                    if (handler != null)
                    {
                        handler(dlgResult);
                    }
                }, null);
        }
        /// <summary>
        /// Defaults to an OK button and no icon.
        /// </summary>
        public void ShowMessage(string message, string title, MessageDialogResultHandler handler)
        {
            ShowMessage(message, title, MessageButtonStyle.OK, MessageIconStyle.None, handler);
        }
        /// <summary>
        /// Fills in no icon, so a yes/no dialog from ShowYesNoMessage has no icon either.
        /// </summary>
        public void ShowMessage(string message, string title, MessageButtonStyle messageButtonStyle, MessageDialogResultHandler handler)
        {
            ShowMessage(message, title, messageButtonStyle, MessageIconStyle.None, handler);
        }
        public void ShowWarningMessage(string message, string title)
        {
            // Passes the two-character sequence backslash-n as the separator and a real newline as
            // the joiner.
            string c = StringUtils.SplitAndConcatenate(message, new[] { @"\n" }, "\n");
            ShowMessage(c, title, MessageButtonStyle.OK, MessageIconStyle.Warning, null);
        }
        public void ShowWarningMessage(string message, string title, MessageDialogResultHandler handler)
        {
            string c = StringUtils.SplitAndConcatenate(message, new[] { @"\n" }, "\n");
            ShowMessage(c, title, MessageButtonStyle.OK, MessageIconStyle.Warning, handler);
        }
        public void ShowInformationMessage(string message, string title)
        {
            ShowMessage(message, title, MessageButtonStyle.OK, MessageIconStyle.Information, null);
        }
        public void ShowInformationMessage(object parent, string message, string title)
        {
            ShowMessage(parent, message, title, MessageButtonStyle.OK, MessageIconStyle.Information, null);
        }
        public void ShowInputErrorNoInputMessage(string message)
        {
            // The resource alert comes first, then a blank line, then the caller's message. The
            // combined text goes through the warning path, so backslash-n handling also applies to
            // it.
            ShowWarningMessage(LocalizationLibraryQPBEdit.Properties.Resources.NOINPUT_ALERT + "\n\n" + message, LocalizationLibraryQPBEdit.Properties.Resources.TITLE_INPUT_ERROR);
        }
        public void ShowInputErrorNoInputMessage(string message, MessageDialogResultHandler handler)
        {
            ShowWarningMessage(LocalizationLibraryQPBEdit.Properties.Resources.NOINPUT_ALERT + "\n\n" + message, LocalizationLibraryQPBEdit.Properties.Resources.TITLE_INPUT_ERROR, handler);
        }
        /// <summary>
        /// Message is a composite format string in which {0} is min and {1} is max. For example,
        /// "Enter {0} to {1}" with 1 and 10 gives "Enter 1 to 10".
        /// </summary>
        public void ShowInputErrorOutOfRangeMessage(string message, decimal min, decimal max)
        {
            string c = string.Format(message, min, max);
            // Unlike the no-input variant, the alert and title are looked up by key through the
            // service locator rather than read from the resource class.
            var str = StringUtils.SplitAndConcatenate(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OUTOFRANGE_ALERT"), new[] { @"\n" }, "\n");
            ShowWarningMessage(str + "\n\n" + c, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
        }
        public void ShowYesNoMessage(string message, string title, MessageDialogResultHandler handler)
        {
            ShowMessage(message, title, MessageButtonStyle.YesNo, handler);
        }
        public void ShowYesNoMessageWithInfoIcon(string message, string title, MessageDialogResultHandler handler)
        {
            ShowMessage(message, title, MessageButtonStyle.YesNo, MessageIconStyle.Information, handler);
        }

        public void ShowMessageFormatted(string message, string title, string[] AdditionalInfo)
        {
            // Message and title are keys to look up, not display text. The message is formatted
            // with AdditionalInfo, and the dialog gets an OK button, no icon and no handler.
            var str1 = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetFormattedString(message, AdditionalInfo);
            var str2 = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(title);
            ShowMessage(str1, str2, null);
        }
    }
}
