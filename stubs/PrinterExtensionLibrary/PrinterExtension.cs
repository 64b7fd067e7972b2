// Stand-in for the print system's printer-extension API (VALLANOR.PrinterExtensionLibrary): the event
// source that starts the extension, the event it raises, the printer queue with its property bags and
// bidi queries, and the request the extension completes or cancels.
using System;
using System.IO;
using VALLANOR.PrinterExtensionLibrary.Types;

namespace VALLANOR.PrinterExtensionLibrary
{
    /// <summary>Why the print system raised OnDriverEvent.</summary>
    public static class PrinterExtensionReason
    {
        /// <summary>The user asked for the printing preferences.</summary>
        public static readonly Guid PrintPreferences = new Guid("ec8f261f-267c-469f-b5d6-3933023c29cc");
        /// <summary>A driver event (for example a bidi notification).</summary>
        public static readonly Guid DriverEvent = new Guid("23bb1328-63de-4293-915b-a6a23d929acb");
    }

    /// <summary>
    /// The print system's extension manager. EnableEvents registers the extension for a driver; the
    /// stand-in then raises the print-preferences event for its sample printer at once.
    /// </summary>
    public class PrinterExtensionManager
    {
        public event EventHandler<PrinterExtensionEventArgs> OnDriverEvent;

        public void EnableEvents(Guid printerDriverId)
        {
            SamplePrinter printer = SamplePrinter.Load();
            EventHandler<PrinterExtensionEventArgs> handler = OnDriverEvent;
            if (handler != null)
            {
                handler(this, new PrinterExtensionEventArgs(printer, PrinterExtensionReason.PrintPreferences));
            }
        }

        public void DisableEvents()
        {
            OnDriverEvent = null;
        }
    }

    public class PrinterExtensionEventArgs : EventArgs, IPrinterExtensionContext
    {
        private readonly SamplePrinter _printer;

        public PrinterExtensionEventArgs(SamplePrinter printer, Guid reasonId)
        {
            _printer = printer;
            ReasonId = reasonId;
            Ticket = printer.CreateTicket();
            Request = new PrinterExtensionRequest();
        }

        /// <summary>PrinterExtensionReason.PrintPreferences for a print-preferences event.</summary>
        public Guid ReasonId { get; private set; }
        public IPrinterQueue Queue { get { return _printer.Queue; } }
        public IPrintSchemaTicket Ticket { get; private set; }
        public IPrinterPropertyBag DriverProperties { get { return _printer.DriverProperties; } }
        public IPrinterPropertyBag UserProperties { get { return _printer.UserProperties; } }
        public IPrinterExtensionRequest Request { get; private set; }
        /// <summary>Handle of the application window that asked for the preferences (none here).</summary>
        public IntPtr WindowParent { get { return IntPtr.Zero; } }
        public bool WindowModal { get { return true; } }
    }

    public interface IPrinterQueue
    {
        string Name { get; }
        /// <summary>The queue's property bag.</summary>
        IPrinterPropertyBag GetProperties();
        /// <summary>Sends a bidi query; the answer comes through OnBidiResponseReceived.</summary>
        void SendBidiQuery(string bidiQuery);
        event EventHandler<PrinterQueueEventArgs> OnBidiResponseReceived;
    }

    public class PrinterQueueEventArgs : EventArgs
    {
        public PrinterQueueEventArgs(string response, int statusHResult)
        {
            Response = response;
            StatusHResult = statusHResult;
        }

        /// <summary>The bidi response XML.</summary>
        public string Response { get; private set; }
        public int StatusHResult { get; private set; }
    }

    public interface IPrinterPropertyBag
    {
        /// <summary>Throws ArgumentException when the bag has no such property.</summary>
        string GetString(string name);
        void SetString(string name, string value);
        int GetInt32(string name);
        void SetInt32(string name, int value);
        bool GetBool(string name);
        Stream GetReadStream(string name);
    }

    public interface IPrinterExtensionRequest
    {
        void Complete();
        void Cancel(int hr, string logMessage);
    }

    /// <summary>The request of one print-preferences event: completed or cancelled once.</summary>
    public class PrinterExtensionRequest : IPrinterExtensionRequest
    {
        public bool IsCompleted { get; private set; }
        public bool IsCancelled { get; private set; }
        public string CancelMessage { get; private set; }

        public void Complete()
        {
            EnsureOpen();
            IsCompleted = true;
        }

        public void Cancel(int hr, string logMessage)
        {
            EnsureOpen();
            IsCancelled = true;
            CancelMessage = logMessage;
        }

        private void EnsureOpen()
        {
            if (IsCompleted || IsCancelled)
                throw new InvalidOperationException("The request is already finished.");
        }
    }

    /// <summary>Hands the foreground back to the print system's parent window; here there is none.</summary>
    public static class WindowHelper
    {
        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            return hWnd != IntPtr.Zero;
        }
    }
}
