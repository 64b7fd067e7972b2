/*
 * Declares a port-kind enumeration and a struct laid out like the Win32 PRINTER_DEFAULTS record,
 * which marshals its data type as a wide string.
 */
using VALLANOR.V4DriverCommonLib.Utility;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public enum BidiPortType
    {
        TCPIP,
        USB,
        WSD,
        INVALID
    };

    public struct PrinterDefaults
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pDatatype;
        /// <summary>
        /// Private and never assigned, so it stays a null pointer.
        /// </summary>
        IntPtr pDevMode;
        public uint DesiredAccess;
    };

} // namespace
