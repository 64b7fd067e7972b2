/*
 * Collects Property objects and, on a thread-pool task, writes each one into the print queue's
 * property bag through the PrintHelper singleton; despite its name, the save method does not run
 * PowerShell. BooleanProperty entries are written as integers parsed from their ValueToWrite text,
 * and all others are written as strings. The task result is true whenever the loop finishes; an
 * exception from PrintHelper faults the task instead.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using VALLANOR.V4DriverCommonLib.Util;

namespace QPBEditor.Utility
{
    sealed class QPBPropertySetter
    {
        List<Property> _values;

        public QPBPropertySetter()
        {
            _values = new List<Property>();
        }

        public void AddProperty(Property property)
        {
            _values.Add(property);
        }

        public Task<bool> SavePropertiesToPowerShellAsync(string printerName)
        {
            // 리스트가 비어있다면 잡이 종료된 task 생성하여 리턴
            if (_values.Count == 0)
            {
                return Task.FromResult(true);
            }
            else
            {
                return SavePropertiesToPowerShellAsyncCore(printerName, _values);
            }
        }

        private static Task<bool> SavePropertiesToPowerShellAsyncCore(string printerName, List<Property> list)
        {
            return Task.Run(() =>
            {
                foreach (Property property in list)
                {
                    if (string.IsNullOrEmpty(property.ValueToWrite)) // 값입력 없는 경우 skip
                        continue;

                    if (property is BooleanProperty)
                    {
                        int intValue = 0;
                        // ValueToWrite is "1" or "0" for a checkbox, which parses to 1 or 0; a
                        // blank " " fails to parse, so that property is not written.
                        if ((int.TryParse(property.ValueToWrite, out intValue)))
                        {
                            PrintHelper.GetInstance().SetQueuePropertyBagInt(property.PropertyName, intValue);
                        }
                    }
                    else
                    {
                        PrintHelper.GetInstance().SetQueuePropertyBagString(property.PropertyName, property.ValueToWrite);
                    }
                }
                
                return true;
            });
        }
    }
}
