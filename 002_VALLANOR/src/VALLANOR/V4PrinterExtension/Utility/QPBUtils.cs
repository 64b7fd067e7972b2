/*
 * Reads printer information by running PowerShell commands: Get-PrinterProperty, Get-Printer piped
 * into Select-Object, and Get-ItemProperty on the Standard TCP/IP Port registry key. Each query
 * opens its own runspace pool and disposes it afterwards, so calls share no PowerShell state. The
 * async variants run the pipeline inside Task.Run, and the sync variants run it on the caller's
 * thread. Any exception in a pipeline is swallowed and returned as null; the string wrappers turn
 * that null into "" (async) or a thrown Exception (sync). RetrieveIpAddressFromPrinterName chains
 * the sync helpers in order: printer name, then port name, then port properties text, then its
 * HostName field.
 */
using System;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Reflection;
using VALLANOR.V4DriverCommonLib.Util;
using System.Runtime.CompilerServices;

namespace VALLANOR.V4PrinterExtension.Utility
{       
    [Obfuscation(Exclude = true)]
    ///QuickPrintBox Utility Class
    internal sealed class QPBUtils
    {
        /// <summary>
        /// Returns every property of the printer named by PrintHelper.GetInstance(), or null if
        /// creating, opening or invoking the pipeline throws.
        /// </summary>
        internal static Task<Collection<PSObject>> GetPrinterPropertiesAsync()
        {
            return Task.Run(() =>
            {
                try
                {
                    // The pool is created and disposed on every call, so each query pays the full
                    // runspace start-up cost.
                    using(RunspacePool r = RunspaceFactory.CreateRunspacePool())
                    {
                        r.Open();
                        using(PowerShell p = PowerShell.Create())
                        {
                            p.RunspacePool = r;
                            
                            p.AddCommand("Get-PrinterProperty").AddParameter("PrinterName", PrintHelper.GetInstance().PrinterName);
                            return p.Invoke();
                        }
                    }
                }
                catch
                {
                    return null;
                }

            });
        }

        /// <summary>
        /// The argument is used as a printer name. The method throws if the printer has no port or
        /// the port has no registry key. It returns "" when the properties text has no HostName
        /// field.
        /// </summary>
        internal static string RetrieveIpAddressFromPrinterName(string sIpAddress)
        {
            return GetHostNameFromPortPropertiesString( GetPrinterPortPropertiesSync( GetPrinterPortSync(sIpAddress)));
        }

        internal static Task<Collection<PSObject>> GetPrinterPortAsync(string printerName)
        {
            
            return Task.Run(() =>
            {
                try
                {
                    using (RunspacePool r = RunspaceFactory.CreateRunspacePool())
                    {
                        r.Open();
                        using (PowerShell p = PowerShell.Create())
                        {
                            p.RunspacePool = r;

                            // ExpandProperty makes each output object the PortName value itself
                            // rather than an object wrapping it, so ToString on the first result
                            // gives the plain port name.
                            p.AddCommand("Get-Printer").AddParameter("Name", printerName)
                             .AddCommand("Select-Object").AddParameter("ExpandProperty", "PortName");
                            return p.Invoke();
                        }
                    }
                }
                catch
                {
                    return null;
                }

            });
        }

        /// <summary>
        /// Takes only the first port name. It throws when the query failed (null) or matched no
        /// printer (empty collection), unlike GetPrinterPortName, which returns "".
        /// </summary>
        internal static string GetPrinterPortSync(string printerName)
        {
            
            
            Collection<PSObject> humm = getPrinterPortSync(printerName);
            if (humm != null && humm.Count > 0)
            {
                string wumm = humm[0].ToString();
                return wumm;
            }
            throw new Exception("GetPrinterPortSync error");
        }

        /// <summary>
        /// Runs the same pipeline as GetPrinterPortAsync, but synchronously on the calling thread.
        /// </summary>
        internal static Collection<PSObject> getPrinterPortSync(string printerName)
        {

            try
            {
                using (RunspacePool r = RunspaceFactory.CreateRunspacePool())
                {
                    r.Open();
                    using (PowerShell p = PowerShell.Create())
                    {
                        p.RunspacePool = r;

                        p.AddCommand("Get-Printer").AddParameter("Name", printerName)
                         .AddCommand("Select-Object").AddParameter("ExpandProperty", "PortName");
                        return p.Invoke();
                    }
                }
            }
            catch
            {
                return null;
            }
        }


        internal static Task<Collection<PSObject>> GetPrinterPortPropertiesAsync(string portName)
        {
            return Task.Run(() =>
            {
                try
                {
                    using (RunspacePool r = RunspaceFactory.CreateRunspacePool())
                    {
                        r.Open();
                        using (PowerShell p = PowerShell.Create())
                        {
                            p.RunspacePool = r;
                            // The port name is appended as a subkey of the Standard TCP/IP Port
                            // Ports key. A port stored elsewhere has no key here, which normally
                            // ends as an empty result rather than a caught exception, because
                            // PowerShell reports a missing path as a non-terminating error.
                            p.AddCommand("Get-ItemProperty").AddParameter("Path", "HKLM:\\SYSTEM\\CurrentControlSet\\Control\\Print\\Monitors\\Standard TCP/IP Port\\Ports\\" + portName);
                            return p.Invoke();
                        }
                    }
                }
                catch
                {
                    return null;
                }

            });
        }

        /// <summary>
        /// Runs the same registry read as GetPrinterPortPropertiesAsync, but synchronously.
        /// </summary>
        internal static Collection<PSObject> getPrinterPortPropertiesSync(string portName)
        {
            try
            {
                using (RunspacePool r = RunspaceFactory.CreateRunspacePool())
                {
                    r.Open();
                    using (PowerShell p = PowerShell.Create())
                    {
                        p.RunspacePool = r;
                        p.AddCommand("Get-ItemProperty").AddParameter("Path", "HKLM:\\SYSTEM\\CurrentControlSet\\Control\\Print\\Monitors\\Standard TCP/IP Port\\Ports\\" + portName);
                        return p.Invoke();
                    }
                }
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Returns "" when the query failed or found nothing, so callers cannot tell a failure from
        /// a missing printer.
        /// </summary>
        internal static async Task<string> GetPrinterPortName(string printerName)
        {
            Collection<PSObject> le = await GetPrinterPortAsync(printerName);
            string result = "";
            if (le != null && le.Count > 0)
            {
                result = le[0].ToString();
            }
            return result;
        }

        /// <summary>
        /// ToString on the first result gives PowerShell's text form of the whole property set,
        /// which is the shape GetHostNameFromPortPropertiesString parses.
        /// </summary>
        internal static async Task<string> GetPrinterPortProperties(string portName)
        {
            Collection<PSObject> le = await GetPrinterPortPropertiesAsync(portName);
            string result = "";
            if (le != null && le.Count > 0)
            {
                result = le[0].ToString();
            }
            return result;

        }

        /// <summary>
        /// Sync counterpart of GetPrinterPortProperties that throws instead of returning "", which
        /// makes RetrieveIpAddressFromPrinterName throw for ports without a registry key.
        /// </summary>
        internal static string GetPrinterPortPropertiesSync(string portName)
        {

            Collection<PSObject> le = getPrinterPortPropertiesSync(portName);
            if (le != null && le.Count > 0)
            {
                string result = le[0].ToString();
                return result;
            }
            throw new Exception("Printer Port Properties Not Found");

        }

        /// <summary>
        /// Query the printer configuration with printer properties
        /// </summary>
        /// <param name="propertyName">Target Printer properties name (e.g. PowerSave)</param>
        /// <returns></returns>
        internal static Task<Collection<PSObject>> GetPrinterPropertyAsync(string propertyName)
        {
            // Same pipeline as GetPrinterPropertiesAsync, but with the cmdlet filtering by
            // PropertyName, so usually at most the requested entry comes back.
            return Task.Run(() =>
            {
                try
                {
                    using (RunspacePool r = RunspaceFactory.CreateRunspacePool())
                    {
                        r.Open();
                        using (PowerShell p = PowerShell.Create())
                        {
                            p.RunspacePool = r;
                            p.AddCommand("Get-PrinterProperty").AddParameter("PrinterName", PrintHelper.GetInstance().PrinterName)
                             .AddParameter("PropertyName", propertyName);
                            return p.Invoke();
                        }
                    }
                }
                catch
                {
                    return null;
                }

            });
        }

        /// <summary>
        /// Get printer property string
        /// </summary>
        /// <param name="propertyName">query property name</param>
        /// <returns></returns>
        internal static async Task<string> GetPropertyString(string propertyName)
        {
            // The empty result covers both a failed query (null collection) and a query in which
            // no entry matches the requested name.
            string output = string.Empty;

            Collection<PSObject> p = await GetPrinterPropertyAsync(propertyName);
            if (p == null)
            {
                return output;
            }
            // The name is compared again on each result, and the first exact, case-sensitive match
            // wins.
            foreach (PSObject ps in p)
            {
                string s = ((PSPropertyInfo)ps.Properties["PropertyName"]).Value.ToString();
                if (propertyName == s)
                {
                    // The Value member is cast to string, so a non-string value throws here and
                    // faults the returned task.
                    return (string)((PSPropertyInfo)ps.Properties["Value"]).Value;
                }
            }

            return output;
        }

        /// <summary>
        /// Extracts the HostName value from a port properties string
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static string GetHostNameFromPortPropertiesString(string sInput)
        {
            // A null or empty input returns "" before any parsing.
            if (string.IsNullOrEmpty(sInput))
            {
                return string.Empty;
            }

            // Trimming '@', '{' and '}' from both ends removes the wrapper PowerShell adds, for
            // example "@{HostName=prn01; PortNumber=9100}" becomes "HostName=prn01;
            // PortNumber=9100".
            char[] delimiterCharsBraces = { '@', '{', '}' };
            string sinput = sInput.TrimEnd(delimiterCharsBraces)
                                  .TrimStart(delimiterCharsBraces);

            char[] delimiterCharsSemiCol = { ';' };
            // Continuing the example, splitting on ';' gives "HostName=prn01" and "
            // PortNumber=9100". Any leading space stays on the field and is handled by the Trim in
            // the comparison below.
            string[] fields = sinput.Split(delimiterCharsSemiCol);

            char[] delimiterCharsEqual = { '=' };
            // A field that is exactly "HostName" with no '=' splits into one element, so values[1]
            // throws. The catch turns that into the "" returned below.
            try
            {
                foreach(string field in fields)
                {
                    string[] values = field.Split(delimiterCharsEqual);
                    if (values[0].Trim() == "HostName")
                    {
                        // Returns the text between the first and second '=' without trimming it,
                        // so "HostName=prn01" yields "prn01", and a value that contains '=' is cut
                        // at that character.
                        return values[1];
                    }
                }
            }
            catch
            {

            }

            return string.Empty;
        }


    }
}
