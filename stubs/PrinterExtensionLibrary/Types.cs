// Stand-in for the print system's printer-extension API types (VALLANOR.PrinterExtensionLibrary.Types):
// the print ticket, its capabilities and features, the asynchronous validate/commit operation.
using System;
using System.IO;

namespace VALLANOR.PrinterExtensionLibrary.Types
{
    /// <summary>Print ticket of the print system: an XML document the extension reads, rewrites, validates and commits.</summary>
    public interface IPrintSchemaTicket
    {
        Stream GetReadStream();
        /// <summary>Stream that replaces the ticket's XML when it is closed.</summary>
        Stream GetWriteStream();
        IPrintSchemaCapabilities GetCapabilities();
        /// <summary>Checks the ticket against the capabilities; Completed carries a validated copy and S_PT_NO_CONFLICT or S_PT_CONFLICT_RESOLVED.</summary>
        IPrintSchemaAsyncOperation ValidateAsync();
        /// <summary>Takes the validated ticket's XML as this ticket's and hands it back to the printer.</summary>
        IPrintSchemaAsyncOperation CommitAsync(IPrintSchemaTicket printTicketCommit);
    }

    public interface IPrintSchemaCapabilities
    {
        Stream GetReadStream();
        /// <summary>The feature of that local name and namespace, or null.</summary>
        IPrintSchemaFeature GetFeature(string featureName, string xmlNamespace);
    }

    public interface IPrintSchemaFeature
    {
        string Name { get; }
        string XmlNamespace { get; }
        string DisplayName { get; }
    }

    public interface IPrintSchemaAsyncOperation
    {
        event EventHandler<PrintSchemaAsyncOperationEventArgs> Completed;
        void Start();
        void Cancel();
    }

    public class PrintSchemaAsyncOperationEventArgs : EventArgs
    {
        /// <summary>0x40001: the ticket had no conflict.</summary>
        public const int S_PT_NO_CONFLICT = 0x40001;
        /// <summary>0x40002: options the printer lacks were replaced by its defaults.</summary>
        public const int S_PT_CONFLICT_RESOLVED = 0x40002;

        public PrintSchemaAsyncOperationEventArgs(IPrintSchemaTicket ticket, int statusHResult)
        {
            Ticket = ticket;
            StatusHResult = statusHResult;
        }

        public IPrintSchemaTicket Ticket { get; private set; }
        public int StatusHResult { get; private set; }
    }
}
