using System;
using System.Windows.Data;

namespace VALLANOR.V4PrinterExtension.Converters
{
    /// <summary>
    /// The left pane's paper view shows the preview pane view model as its one panel.
    /// </summary>
    internal class PaperViewPanelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == null ? new object[0] : new[] { value };
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
