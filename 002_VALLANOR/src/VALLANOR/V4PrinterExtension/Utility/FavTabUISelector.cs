/*
 * Maps a favorites tab view model to its DataTemplate by its TabID string, using templates
 * assigned through the properties. The TabID match is exact and case-sensitive. Any unknown ID
 * gets the basic tab template, and items that are not TabViewModel go to the base selector.
 */
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Utility
{
  public class FavTabUISelector : DataTemplateSelector
  {
    public DataTemplate FavBasicTabTemplate { get; set; }
    public DataTemplate FavLayoutTabTemplate { get; set; }
    public DataTemplate FavFinishTabTemplate { get; set; }
    public DataTemplate FavCoverModeTabTemplate { get; set; }
    public DataTemplate FavStampTabTemplate { get; set; }
    public DataTemplate FavQualityTabTemplate { get; set; }
    public DataTemplate FavFlexiTabTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      TabViewModel tvm = item as TabViewModel;

      if (tvm == null)
      {
        // The base DataTemplateSelector returns null, so WPF uses its default template for such
        // items.
        return base.SelectTemplate(item, container);
      }

      switch (tvm.TabID)
      {
        case "FavBasicTabViewModel":
          return FavBasicTabTemplate;
        case "FavLayoutTabViewModel":
          return FavLayoutTabTemplate;
        // The ID uses "Finishing" while the property says "Finish"; both name the same tab.
        case "FavFinishingTabViewModel":
          return FavFinishTabTemplate;
        case "FavCoverModeTabViewModel":
          return FavCoverModeTabTemplate;
        case "FavStampTabViewModel":
          return FavStampTabTemplate;
        case "FavQualityTabViewModel":
          return FavQualityTabTemplate;
        case "FavFlexiTabViewModel":
          return FavFlexiTabTemplate;
        // An unrecognised TabID never yields null; it is shown with the basic tab.
        default:
          return FavBasicTabTemplate;
      }
    }
  }
}
