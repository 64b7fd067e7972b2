using System;
using System.Windows.Data;

namespace VALLANOR.V4PrinterExtension.Converters
{
    /// <summary>
    /// The left pane's paper view shows the preview pane view model twice: as the page preview and
    /// as the settings list, which the window's item style tells apart by their alternation index.
    /// </summary>
    internal class PaperViewPanelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == null ? new object[0] : new[] { value, value };
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
