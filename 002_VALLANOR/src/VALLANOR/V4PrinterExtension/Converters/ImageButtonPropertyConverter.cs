using System;
using System.Linq;
using System.Windows.Data;

namespace VALLANOR.V4PrinterExtension.Converters
{
    /// <summary>
    /// Combines a button's state with the same state of its container. With a parameter (IsFocused,
    /// IsMouseOver) either one is enough; without one (IsEnabled) both must hold.
    /// </summary>
    internal class ImageButtonPropertyConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var states = values.OfType<bool>();
            return parameter == null ? states.Any() && states.All(state => state) : states.Any(state => state);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
