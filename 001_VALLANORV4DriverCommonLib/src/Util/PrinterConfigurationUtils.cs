/*
 * Checks whether the current user may administer a named printer by asking the Windows print
 * spooler to open it with full access, closing the handle at once if it opens.
 */
using System;
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public static class PrinterConfigurationUtils
    {
        /// <summary>
        /// The winspool full-access mask, which joins the standard required rights with the printer
        /// administer and use rights.
        /// </summary>
        private const int PRINTER_ALL_ACCESS = 0x000F000C;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct PRINTER_DEFAULTS
        {
            public IntPtr pDatatype;
            public IntPtr pDevMode;
            public int DesiredAccess;
        }

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, ref PRINTER_DEFAULTS pDefault);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        /// <summary>
        /// Tells whether the current user may administer the printer: the print system opens it
        /// with full access only for its administrators. Any failure counts as no.
        /// </summary>
        public static bool IsUserAdmin(string printerName)
        {
            try
            {
                // The data type and device mode stay null, so only the access level asked for
                // decides the result.
                PRINTER_DEFAULTS defaults = new PRINTER_DEFAULTS { DesiredAccess = PRINTER_ALL_ACCESS };
                IntPtr printer;
                if (!OpenPrinter(printerName, out printer, ref defaults))
                {
                    return false;
                }
                // The handle is needed only for the access test, so it is closed at once and that
                // call's result is not checked.
                ClosePrinter(printer);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
