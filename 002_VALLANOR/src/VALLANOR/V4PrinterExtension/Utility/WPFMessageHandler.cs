/*
 * Implements IMessageHandler with WPF message boxes. It maps the library's button and icon enums
 * to MessageBoxButton and MessageBoxImage, calls MessageBoxEx.Show, and maps the result back
 * before calling an optional handler. Every dialog is posted to the SynchronizationContext
 * captured in the constructor, so each Show method returns at once and the answer arrives only
 * through the handler. The warning variants turn the literal text backslash-n into real line
 * breaks. The input-error helpers build their text from Resources or from the
 * ILocalizedStringLookup service.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using LocalizationLibrary.Properties;
using System.Threading;
using System.Windows;

namespace VALLANOR.V4PrinterExtension.Utility
{
    internal sealed class WPFMessageHandler : IMessageHandler
    {
        /// <summary>
        /// Captured once at construction. The instance must be created on a thread that has a
        /// context, such as the WPF UI thread, or Current is null and every ShowMessage call
        /// throws.
        /// </summary>
        private SynchronizationContext _context;
        public WPFMessageHandler()
        {
            _context = SynchronizationContext.Current;
        }
        public void ShowMessage(string message, string title, MessageButtonStyle messageButtonStyle, MessageIconStyle messageIconStyle, MessageDialogResultHandler handler)
        {

            // Post queues the work and does not wait for it, so the box opens later on the
            // context's thread, and callers needing the answer must use the handler.
            _context.Post(state =>
            {
                // A button style not listed below leaves the default of a single OK button.
                MessageBoxButton button = MessageBoxButton.OK;
                switch (messageButtonStyle)
                {
                    case MessageButtonStyle.OK:
                        button = MessageBoxButton.OK;
                        break;
                    case MessageButtonStyle.OKCancel:
                        button = MessageBoxButton.OKCancel;
                        break;
                    case MessageButtonStyle.YesNo:
                        button = MessageBoxButton.YesNo;
                        break;
                    case MessageButtonStyle.YesNoCancel:
                        button = MessageBoxButton.YesNoCancel;
                        break;
                }

                // An unlisted icon style shows no icon.
                MessageBoxImage icon = MessageBoxImage.None;
                switch (messageIconStyle)
                {
                    case MessageIconStyle.Asterisk:
                        icon = MessageBoxImage.Asterisk;
                        break;
                    case MessageIconStyle.Error:
                        icon = MessageBoxImage.Error;
                        break;
                    case MessageIconStyle.Exclamation:
                        icon = MessageBoxImage.Exclamation;
                        break;
                    case MessageIconStyle.Hand:
                        icon = MessageBoxImage.Hand;
                        break;
                    case MessageIconStyle.Information:
                        icon = MessageBoxImage.Information;
                        break;
                    case MessageIconStyle.None:
                        icon = MessageBoxImage.None;
                        break;
                    case MessageIconStyle.Question:
                        icon = MessageBoxImage.Question;
                        break;
                    case MessageIconStyle.Stop:
                        icon = MessageBoxImage.Stop;
                        break;
                    case MessageIconStyle.Warning:
                        icon = MessageBoxImage.Warning;
                        break;
                }
                MessageBoxResult result = MessageBoxEx.Show(message, title, button, icon);

                MessageDialogResult dialogResult = MessageDialogResult.None;
                switch (result)
                {
                    case MessageBoxResult.Cancel:
                        dialogResult = MessageDialogResult.Cancel;
                        break;
                    case MessageBoxResult.No:
                        dialogResult = MessageDialogResult.No;
                        break;
                    case MessageBoxResult.None:
                        dialogResult = MessageDialogResult.None;
                        break;
                    case MessageBoxResult.OK:
                        dialogResult = MessageDialogResult.OK;
                        break;
                    case MessageBoxResult.Yes:
                        dialogResult = MessageDialogResult.Yes;
                        break;
                }
                // The handler is optional; passing null shows the box without reporting the
                // result.
                if (handler != null)
                {
                    handler(dialogResult);
                }
            }, null);
        }
        /// <summary>
        /// Shorthand for an OK-only box with no icon.
        /// </summary>
        public void ShowMessage(string message, string title, MessageDialogResultHandler handler)
        {
            ShowMessage(message, title, MessageButtonStyle.OK, MessageIconStyle.None, handler);
        }

        public void ShowMessage(string message, string title, MessageButtonStyle messageButtonStyle, MessageDialogResultHandler handler)
        {
            ShowMessage(message, title, messageButtonStyle, MessageIconStyle.None, handler);
        }

		public void ShowWarningMessage(string message, string title)
		{
            // The delimiter is the two-character text backslash-n, not a newline, and a real
            // newline is passed as the joining string. This lets message text store line breaks as
            // escape text.
            string[] delimiter = { "\\n" };
            string adjustedMessage = StringUtils.SplitAndConcatenate(message, delimiter, "\n");
            ShowMessage(adjustedMessage, title, MessageButtonStyle.OK, MessageIconStyle.Exclamation, null);
        }
		public void ShowWarningMessage(string message, string title, MessageDialogResultHandler handler)
        {
            string[] delimiter = { "\\n" };
            string adjustedMessage = StringUtils.SplitAndConcatenate(message, delimiter, "\n");
            ShowMessage(adjustedMessage, title, MessageButtonStyle.OK, MessageIconStyle.Exclamation, handler);
        }
        public void ShowInformationMessage(string message, string title)
        {
            ShowMessage(message, title, MessageButtonStyle.OK, MessageIconStyle.Information, null);
        }
		/// <summary>
		/// The parent argument is ignored, and the box is shown exactly as in the overload without
		/// it.
		/// </summary>
		public void ShowInformationMessage(object parent, string message, string title)
        {
            ShowMessage(message, title, MessageButtonStyle.OK, MessageIconStyle.Information, null);
        }



        public void ShowInputErrorNoInputMessage(string message)
        {
            // The alert text comes from the static Resources class and is combined with the
            // message before ShowWarningMessage applies its backslash-n conversion to the combined
            // text.
            this.ShowWarningMessage(Resources.NOINPUT_ALERT + "\n\n" + message, Resources.TITLE_INPUT_ERROR);
        }

        public void ShowInputErrorNoInputMessage(string message, MessageDialogResultHandler handler)
        {
            this.ShowWarningMessage(Resources.NOINPUT_ALERT + "\n\n" + message, Resources.TITLE_INPUT_ERROR,  handler);
        }

        public void ShowInputErrorOutOfRangeMessage(string message, decimal min, decimal max)
        {
            // The message is a format string: for example, "Enter {0} to {1}" with min 1 and max
            // 99 becomes "Enter 1 to 99".
            string dynamicSupplement = string.Format(message, min, max);
            string[] delimiter = { "\\n" };
            // Unlike ShowInputErrorNoInputMessage, the alert and title here come from the
            // ILocalizedStringLookup service. The alert is converted once here, and the whole text
            // is converted again inside ShowWarningMessage.
            string adjustedMessage = StringUtils.SplitAndConcatenate(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OUTOFRANGE_ALERT"), delimiter, "\n");
            this.ShowWarningMessage(adjustedMessage + "\n\n" + dynamicSupplement, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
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
            // Both arguments are lookup keys, not display text. The message key is formatted with
            // AdditionalInfo, the title key is resolved as a plain string, and the box shows an OK
            // button, no icon and no handler.
            ShowMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetFormattedString(message, AdditionalInfo),
                ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(title), null);
        }
    }
}
