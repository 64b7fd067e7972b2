using System;
using System.Windows.Data;

namespace VALLANOR.V4PrinterExtension.Converters
{
    /// <summary>
    /// An image button's picture is shown and hidden together with the button.
    /// </summary>
    internal class ImageButtonVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
