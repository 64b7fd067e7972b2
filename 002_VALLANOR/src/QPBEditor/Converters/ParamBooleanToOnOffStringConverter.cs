/*
 * Turns a boolean into localized on or off text for display, and maps that text back to the fixed
 * strings "On" and "Off". Both display strings are looked up when the converter is built and can
 * be replaced afterwards through the properties.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VALLANOR.V4DriverCommonLib.Util;

namespace QPBEditor.Converters
// ReSharper restore CheckNamespace
{
    internal sealed class ParamBooleanToOnOffStringConverter : IValueConverter
    {
        public string OnString
        {
            get;
            set;
        }
        public string OffString
        {
            get;
            set;
        }

        public ParamBooleanToOnOffStringConverter()
        {
            // Each label is resolved through the default service locator at construction, so a
            // lookup service must already be registered when the converter is created, for example
            // when XAML instantiates it.
            OnString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_SLIDER_ON");
            OffString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_SLIDER_OFF");
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, or any value that is not a boolean, shows as the off text instead of failing
            // the binding.
            if (!(value is bool))
            {
                return OffString;
            }
            if (!(bool)value)
            {
                return OffString;
            }
            return OnString;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the literal "On" or "Off" rather than a boolean, and text matching neither
            // label yields null; if both labels are equal, the on branch wins.
            if (object.Equals(value, OnString))
            {
                return "On";
            }
            if (object.Equals(value, OffString))
            {
                return "Off";
            }
            return null;
        }
    }
    // ReSharper restore CheckNamespace
}
