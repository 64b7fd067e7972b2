/*
 * Shows WPF message boxes that read and align right to left when PrintHelper's flow direction is
 * RightToLeft. Each shorter overload fills in defaults (empty title, OK button, no icon, then the
 * main window as owner) and calls the next, ending in the five-argument form.
 */
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>
    /// The message box of the app's windows: shown over the given window, else over the app's
    /// main window, with the flow direction of the user's language.
    /// </summary>
    public static class MessageBoxEx
    {
        public static MessageBoxResult Show(string message)
        {
            return Show(message, string.Empty, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string message, string title, MessageBoxButton button)
        {
            return Show(message, title, button, MessageBoxImage.None);
        }

        public static MessageBoxResult Show(string message, string title, MessageBoxButton button, MessageBoxImage icon)
        {
            return Show(Application.Current != null ? Application.Current.MainWindow : null, message, title, button, icon);
        }

        public static MessageBoxResult Show(Window owner, string message, string title, MessageBoxButton button, MessageBoxImage icon)
        {
            // This is read on every call, so a change to PrintHelper's flow direction affects the
            // next box.
            MessageBoxOptions options = PrintHelper.GetInstance().FlowDirection == FlowDirection.RightToLeft
                ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : MessageBoxOptions.None;
            // An owner that is not visible is treated like a null one.
            if (owner == null || !owner.IsVisible)
            {
                return MessageBox.Show(message, title, button, icon, MessageBoxResult.None, options);
            }
            return MessageBox.Show(owner, message, title, button, icon, MessageBoxResult.None, options);
        }
    }
}
