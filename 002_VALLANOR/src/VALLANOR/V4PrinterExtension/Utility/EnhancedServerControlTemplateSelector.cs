/*
 * Picks the WPF DataTemplate for an enhanced server control from its Type, and for string and
 * numeric controls also from their DisplayType. The templates come in through the settable
 * properties, usually from XAML, and are returned as they are, so an unset property yields null.
 * Items that are not EnhancedServerControl get no template.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Utility
{
  internal class EnhancedServerControlTemplateSelector : DataTemplateSelector
  {
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // A failed cast leaves es null, which returns null below and lets WPF fall back to its
      // default presentation.
      var es = item as EnhancedServerControl;

      if (es == null)
      {
        return null;
      }

      switch (es.Type)
      {
        case ControlType.String:
          {
            // The Type value alone doesn't give the display type, so the item is cast to its
            // concrete control class to read DisplayType.
            var strControl = item as EnhancedServerStringControl;
            return GetDataTemplateFromDisplayType(strControl.DisplayType);
          }
        case ControlType.Numeric:
          {
            var numControl = item as EnhancedServerNumericControl;
            return GetDataTemplateFromDisplayType(numControl.DisplayType);
          }
        // Toggle, DateTime, Text and the two selection types map to one template each, whatever
        // their display type.
        case ControlType.Toggle:
          return LabelRadioButtonTemplate;
        case ControlType.DateTime:
          return LabelDateTimeTemplate;
        case ControlType.Text:
          return LabelStaticTextTemplate;
        case ControlType.StaticSelection:
          return LabelStaticSelectionTemplate;
        case ControlType.StaticMultipleSelection:
          return LabelStaticMultipleSelectionTemplate;
        // Any other type shares the regex text box template.
        default:
          return LabelRegexTextBoxTemplate;
      }
    }

    private DataTemplate GetDataTemplateFromDisplayType(DisplayType displayType)
    {
      // Only the masked (asterisk) display type gets a password box; every other display type is shown as a
      // regex text box.
      if (displayType == DisplayType.Asterisk)
      {
        return LabelPasswordBoxTemplate;
      }

      return LabelRegexTextBoxTemplate;
    }

    /// <summary>
    /// Also the fallback for non-masked string and numeric controls and for every unlisted control
    /// type.
    /// </summary>
    public DataTemplate LabelRegexTextBoxTemplate { get; set; }
    public DataTemplate LabelPasswordBoxTemplate { get; set; }
    public DataTemplate LabelRadioButtonTemplate { get; set; }
    public DataTemplate LabelDateTimeTemplate { get; set; }
    public DataTemplate LabelStaticTextTemplate { get; set; }
    public DataTemplate LabelStaticSelectionTemplate { get; set; }
    public DataTemplate LabelStaticMultipleSelectionTemplate { get; set; }
  }
}
