// Stand-in for the print system's printer-extension context (VALLANOR.PrinterExtensionLibrary.Types):
// what the print system hands the extension for one printer queue.
namespace VALLANOR.PrinterExtensionLibrary.Types
{
    public interface IPrinterExtensionContext
    {
        IPrinterQueue Queue { get; }
        IPrintSchemaTicket Ticket { get; }
        /// <summary>The driver's read-only property bag.</summary>
        IPrinterPropertyBag DriverProperties { get; }
        /// <summary>The property bag of the user on this queue.</summary>
        IPrinterPropertyBag UserProperties { get; }
    }
}
