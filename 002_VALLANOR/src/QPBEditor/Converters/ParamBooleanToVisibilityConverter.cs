/*
 * Maps a boolean to one of two configurable Visibility values, Visible and Collapsed by default,
 * and maps those values back to a boolean.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace QPBEditor.Converters
// ReSharper restore CheckNamespace
{
    internal sealed class ParamBooleanToVisibilityConverter : IValueConverter
    {
        // For use in XAML
        // ReSharper disable UnusedAutoPropertyAccessor.Local

        public Visibility TrueValue
        {
            get;
            set;
        }

        public Visibility FalseValue
        {
            get;
            set;
        }

        public ParamBooleanToVisibilityConverter()
        {
            // These defaults hold unless XAML sets the properties; setting FalseValue to Hidden
            // would keep layout space for a false value.
            TrueValue = Visibility.Visible;
            FalseValue = Visibility.Collapsed;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool))
            {
                // Null or a non-boolean input gives null instead of either Visibility value.
                return null;
            }
            return (bool) value ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // TrueValue is tested first, so if both properties are set equal ConvertBack yields
            // true; any other Visibility, such as Hidden under the defaults, yields null.
            if (object.Equals(value, TrueValue))
            {
                return true;
            }
            if (object.Equals(value, FalseValue))
            {
                return false;
            }
            return null;
        }
    }
    // ReSharper restore CheckNamespace
}
