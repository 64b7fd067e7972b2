namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    /// <summary>
    /// Required by the constraint evaluation engine to be able to display messages to the user because of failed evaluation.
    /// Headless applications can use a stubbed implementation of this interface.
    /// </summary>
    /// <remarks>Implementors are similar to MessageBoxImage enum; please refer to MSDN.</remarks>
    public enum MessageIconStyle
    {
        /// <summary>
        /// Members are numbered from 0 in declaration order, not with the platform message box
        /// values, so convert by name rather than by cast.
        /// </summary>
        Asterisk
        ,Error
        ,Exclamation
        ,Hand
        ,Information
        ,None
        ,Question
        ,Stop
        ,Warning

    }

    /// <summary>
    /// Required by the constraint evaluation engine to be able to display messages to the user because of failed evaluation.
    /// Headless applications can use a stubbed implementation of this interface.
    /// </summary>
    /// <remarks>Implementors are similar to MessageBoxButton enum; please refer to MSDN</remarks>
    public enum MessageButtonStyle
    {
        /// <summary>
        /// OK is 0, so an unset button style shows a single OK button.
        /// </summary>
        OK //Defines a message box with an OK button. 
        , OKCancel //Defines a message box with OK and Cancel buttons. 
        , YesNoCancel //Defines a message box with Yes, No and Cancel buttons. 
        , YesNo //Defines a message box with Yes and No buttons.
    }

    /// <summary>
    /// Required by the constraint evaluation engine to be able to display messages to the user because of failed evaluation.
    /// Headless applications can use a stubbed implementation of this interface.
    /// </summary>
    /// <remarks>Implementors are similar to MessageBoxResult enum, please refer to MSDN</remarks>
    public enum MessageDialogResult
    {
        /// <summary>
        /// Cancel is 0, so a result that was never assigned reads as Cancel, not None.
        /// </summary>
        Cancel //The message box returns a result value of Cancel. 
        ,No //The message box returns a result value of No. 
        ,None //Nothing is returned from the message box. This means that the message box continues to run. 
        ,OK //The message box returns a result value of OK. 
        ,Yes //The message box returns a result value of Yes. 
    }

    /// <summary>
    /// Receives the button the user chose once the dialog is dismissed.
    /// </summary>
    public delegate void MessageDialogResultHandler(MessageDialogResult result);

    /// <summary>
    /// Methods return nothing. The user's choice comes back only through a
    /// MessageDialogResultHandler, so callers that need it must pass one.
    /// </summary>
    public interface IMessageHandler
    {
        /// <summary>
        /// With no handler the caller gets no result, so this suits plain notices.
        /// </summary>
        void ShowMessage(string message, string title, MessageButtonStyle messageButtonStyle = MessageButtonStyle.OK, MessageIconStyle messageIconStyle = MessageIconStyle.None, MessageDialogResultHandler handler = null);
        void ShowMessage(string message, string title, MessageDialogResultHandler handler);
        void ShowMessage(string message, string title, MessageButtonStyle messageButtonStyle, MessageDialogResultHandler handler);
        void ShowWarningMessage(string message, string title);
        void ShowWarningMessage(string message, string title, MessageDialogResultHandler handler);
        void ShowInformationMessage(string message, string title);
        void ShowYesNoMessage(string message, string title, MessageDialogResultHandler handler);
        void ShowYesNoMessageWithInfoIcon(string message, string title, MessageDialogResultHandler handler);
        void ShowInputErrorNoInputMessage(string message);
        void ShowInputErrorNoInputMessage(string message, MessageDialogResultHandler handler);
        void ShowInputErrorOutOfRangeMessage(string message, decimal min, decimal max);
        void ShowMessageFormatted(string message, string title, string[] AdditionalInfo);
        void ShowInformationMessage(object parentWindow, string message, string title); 
    }
}
