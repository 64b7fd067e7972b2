/*
 * Formats a minimum, maximum and optional unit from a multi-binding into a bracketed range label.
 * For example, the values 1, 10 and "mm" give "[1...10mm]".
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;


namespace VALLANOR.V4PrinterExtension.Converters
{
    public class MinMaxUnitValueFormatConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                // A null values array yields the bool false, not a string.
                return false;
            }

            for (int i = 0; i < values.Length; i++)
            {
                // Any binding that is still unresolved makes the whole result unset, so no partial
                // label is shown.
                if (values[i] == DependencyProperty.UnsetValue)
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            string sUnit = "";
            if (values.Length > 2 && values[2] != null)
                sUnit = values[2].ToString();

            // ToDecimal turns null into 0 and throws on non-numeric text. A missing third value
            // leaves the unit empty, so 1 and 10 give "[1...10]".
            return string.Format("[{0}...{1}{2}]", System.Convert.ToDecimal(values[0]), System.Convert.ToDecimal(values[1]), sUnit);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
