using System;
using System.Windows;
using System.Windows.Data;

namespace VALLANOR.V4PrinterExtension.Converters
{
    /// <summary>
    /// Turns values[0] and values[1] into the top and bottom padding; left and right are always
    /// 0. Until both are doubles (a binding not resolved yet), the result is unset.
    /// </summary>
    public class TwoDoubleToUpDownPaddingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(values[0] is double) || !(values[1] is double))
            {
                return DependencyProperty.UnsetValue;
            }
            return new Thickness(0, (double)(values[0]), 0, (double)(values[1]));
        }

        public object[] ConvertBack(object values, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
