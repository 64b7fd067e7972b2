using System;
using System.Windows;
using System.Windows.Data;

namespace VALLANOR.V4PrinterExtension.Converters
{
    /// <summary>
    /// Turns values[0] and values[1] into the top and bottom padding. Both must be boxed doubles,
    /// or the cast throws; left and right are always 0.
    /// </summary>
    public class TwoDoubleToUpDownPaddingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new Thickness(0, (double)(values[0]), 0, (double)(values[1]));
        }

        public object[] ConvertBack(object values, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
