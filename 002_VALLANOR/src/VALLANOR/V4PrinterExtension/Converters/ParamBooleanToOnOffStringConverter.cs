/*
 * Maps a boolean to a localized on/off label. Convert picks the OnString or OffString key and
 * resolves it through the ILocalizedStringLookup service. ConvertBack maps a value equal to either
 * key back to "On" or "Off".
 */
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Globalization;
using System.Windows.Data;

namespace VALLANOR.V4PrinterExtension.Converters
{
  sealed class ParamBooleanToOnOffStringConverter : IValueConverter
  {
    public string OnString { get; set; }
    public string OffString { get; set; }

    /// <summary>
    ///   ParamBooleanToOnOffStringConverter Constructor : sets the default text keys used
    ///   to convert boolean into "ON/OFF" string which can then be displayed
    /// </summary>
    public ParamBooleanToOnOffStringConverter()
    {
      OnString = "LABEL_SLIDER_ON";
      OffString = "LABEL_SLIDER_OFF";
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A value that is not a bool, null included, returns the raw OffString key without looking
      // it up.
      if (!(value is bool))
      {
        return OffString;
      }


      return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString((bool)value ? OnString : OffString);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (Object.Equals(value, OnString))
      {
        return "On";
      }
      if (Object.Equals(value, OffString))
      {
        return "Off";
      }
      // Any other value, including an already localized label, gives null.
      return null;
    }
  }
}
