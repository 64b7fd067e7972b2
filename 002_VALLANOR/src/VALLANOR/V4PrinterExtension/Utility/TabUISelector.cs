/*
 * Chooses the DataTemplate for each preference-window tab. SelectTemplate reads TabID from a
 * TabViewModel and returns the template assigned to the matching property. Items that are not a
 * TabViewModel go to the base selector, and an unrecognized ID throws.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;

namespace VALLANOR.V4PrinterExtension.Utility
{
  // Custom Template Selector for each preference window tab

  public class TabUISelector : DataTemplateSelector
  {
    /// <summary>
    /// Each template property stays null until it is assigned, so a recognized tab whose property
    /// was never set gets null back from SelectTemplate.
    /// </summary>
    public DataTemplate FlexiTabTemplate { get; set; }
    public DataTemplate MyTabTemplate { get; set; }
    public DataTemplate AdvancedSettingTabTemplate { get; set; }
    public DataTemplate BasicTabTemplate { get; set; }
    public DataTemplate LayoutTabTemplate { get; set; }
    public DataTemplate FinishingTabTemplate { get; set; }
    public DataTemplate CoverModeTabTemplate { get; set; }
    public DataTemplate StampTabTemplate { get; set; }
    public DataTemplate QualityTabTemplate { get; set; }
    public DataTemplate OtherTabTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var tab = item as TabViewModel;
      if (tab == null)
      {
        // A null item, or any object that is not a TabViewModel, takes this path, so this selector
        // never throws for such items.
        return base.SelectTemplate(item, container);
      }

      // Compare the tab id (unique to each tabs), to identify the type of View to provide the template for.

      switch (tab.TabID)
      {
        // The ID is matched as an exact, case-sensitive string. For example, "BasicTabViewModel"
        // gives BasicTabTemplate, but "basicTabViewModel" reaches the default case.
        case "FlexiTabViewModel":
          return FlexiTabTemplate;
        case "MyTabViewModel":
          return MyTabTemplate;
        case "AdvancedSettingTabViewModel":
          return AdvancedSettingTabTemplate;
        case "BasicTabViewModel":
          return BasicTabTemplate;
        case "LayoutTabViewModel":
          return LayoutTabTemplate;
        case "FinishingTabViewModel":
          return FinishingTabTemplate;
        case "CoverModeTabViewModel":
          return CoverModeTabTemplate;
        case "QualityTabViewModel":
          return QualityTabTemplate;
        case "StampTabViewModel":
          return StampTabTemplate;
        case "OtherTabViewModel":
          return OtherTabTemplate;

        // Because an unknown ID throws instead of returning null, a new tab needs both a case here
        // and a template property before it can be displayed.
        default:
          throw new ArgumentException("Unsupported Tab Type");
      }
    }
  }
}
