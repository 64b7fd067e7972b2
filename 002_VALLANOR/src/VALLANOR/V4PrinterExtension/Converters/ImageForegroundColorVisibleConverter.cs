/*
 * Turns a boolean into an application resource found by key, for a favorite-delete button picture.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VALLANOR.V4PrinterExtension.Converters
{
    /// <summary>
    /// The favorite-delete picture of an enabled button, and its unpressed picture otherwise.
    /// </summary>
    internal class ImageForegroundColorVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a boxed true picks "FavoriteDelete"; false, null or any non-bool value picks
            // "FavoriteDeleteNotPress", and a missing key gives null.
            return Application.Current.TryFindResource(value is bool && (bool)value ? "FavoriteDelete" : "FavoriteDeleteNotPress");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
