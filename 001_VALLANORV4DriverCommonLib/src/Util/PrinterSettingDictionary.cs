/*
 * Stores printer settings by name with case-insensitive keys, and returns one shared invalid
 * setting instead of failing when a name is absent.
 */
#region Using Directives

using System;

using VALLANOR.V4DriverCommonLib.Model.Schema;

#endregion

namespace VALLANOR.V4DriverCommonLib.Util
{
    public class PrinterSettingDictionary : ObservableDictionary<string, PrinterSetting>
    {
        /// <summary>
        /// Ordinal ignore-case comparison makes keys that differ only in letter case, such as
        /// "Duplex" and "duplex", the same entry.
        /// </summary>
        public PrinterSettingDictionary()
            : base(StringComparer.OrdinalIgnoreCase)
        {

        }

        public override PrinterSetting this[string key]
        {
            get
            {
                PrinterSetting printerSetting;
                if (this.TryGetValue(key, out printerSetting))
                {
                    return printerSetting;
                }

                // Absent keys fall through to the shared invalid setting.
                return _invalidPrinterSetting;
            }
            set
            {
                base[key] = value;
            }
        }

        /// <summary>
        /// One static instance shared by every dictionary and every missed lookup.
        /// </summary>
        private static InvalidPrinterSetting _invalidPrinterSetting = new InvalidPrinterSetting();
    }
}
