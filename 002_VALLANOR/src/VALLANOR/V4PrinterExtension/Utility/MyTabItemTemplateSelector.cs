/*
 * Resolves a setting view model's DisplayType to a template resource by name. A static table turns
 * each display type string into a resource key. That key is then looked up with TryFindResource
 * from the container element. So the templates themselves live in XAML resources, and this file
 * only holds their names.
 */
using VALLANOR.V4DriverCommonLib.ViewModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Utility
{
  public static class TabSelectorMapping
  {
    /// <summary>
    /// Keys are matched exactly and case-sensitively. Several keys share a resource, e.g.
    /// OrientationUIType1 and OrientationUIType2 both give OrientationTemplate, and
    /// PrintTypeUIType1 and PrintTypeUIType5 both give DuplexTemplate. The table is a public static
    /// mutable field, so additions made anywhere affect every selector.
    /// </summary>
    public static Dictionary<string, string> typeTemplateMapping = new Dictionary<string, string>()
    {
      { "LABEL_FEATURE_COMBO_BOX", "LabelFeatureComboBoxTemplate"},
      { "LABEL_NUMERIC_UP_DOWN", "LabelNumericUpDownTemplate"},
      { "LABEL_IMAGE_CHECK_BOX", "LabelCheckboxTemplate"},
      { "LABEL_RADIO_LIST_BOX", "LabelRadioButtonTemplate"},
      { "PaperViewUIType1" , "PaperViewTemplate"},
      { "SettingsSummaryListUIType1" , "SettingsListTemplate"},
      { "FavoriteSettingsUIType1" , "FavoriteTemplate"},
      { "EditMyTabUIType1","EditMyTabTemplate"},
      { "OpenCloseAccordionUIType1","OpenCloseAccordionTemplate"},
      { "ZoomUIType1","ZoomTemplate"},
      { "OutputMethodUIType1","OutputMethodTemplate"},
      { "CombinationUIType1","CombinationTemplate"},
      { "PosterUIType1","PosterTemplate"},
      { "ChapterUIType1","ChapterTemplate"},
      { "BindingMarginUIType1","BindingMarginTemplate"},
      { "ImageShiftUIType1","ImageShiftTemplate"},
      { "FrontCoverUIType1","FrontCoverTemplate"},
      { "BackCoverUIType1","BackCoverTemplate"},
      { "TransparencyUIType1","TransparencyTemplate"},
      { "PerPageUIType1","PerPageTemplate"},
      { "CarbonCopyUIType1","CarbonCopyTemplate"},
      { "SeparatorPageUIType1","SeparatorPageTemplate"},
      { "WatermarkUIType1","WatermarkTemplate"},
      { "OverlayUIType1","OverlayTemplate"},
      { "CopySecurityUIType1","CopySecurityTemplate"},
      { "NumberingUIType1","NumberingTemplate"},
      { "DateTimeUIType1","DateTimeTemplate"},
      { "PageNumberUIType1","PageNumberTemplate"},
      { "CopyProtectUIType1" , "CopyProtectTemplate"},
      { "HeaderFooterUIType1","HeaderFooterTemplate"},
      { "ColorUIType2" , "ColorTemplate2"},
      { "ColorMatchingUIType1", "ColorMatchingTemplate"},
      { "ConvertToGrayscaleUIType1","ConvertToGrayscaleTemplate"},
      { "BlackOverPrintUIType1","BlackOverPrintTemplate"},
      { "SecurePrintUIType1","SecurePrintTemplate"},
      { "SaveInUserBoxUIType1","SaveInUserBoxTemplate"},
      { "SaveInUserBoxUIType2","SaveInUserBoxTemplate2"},
      { "UserAuthenticationAccountTrackUIType1","UserAuthenticationAccountTrackTemplate"},
      { "PaperSettingsPerTrayUIType1","PaperSettingsPerTrayTemplate"},
      { "QualityAdjustmentUIType1","QualityAdjustmentTemplate"},
      { "LanguageSettingUIType1","LanguageSettingTemplate"},
      { "AboutUIType1","AboutTemplate"},
      { "DummyFeatureUIType1","DummyFeatureTemplate"},
      { "QPBEditorUIType1","QPBEditorTemplate"},
      { "OrientationUIType1","OrientationTemplate"},
      { "OrientationUIType2","OrientationTemplate"},
      { "OriginalSizeUIType1","OriginalSizeTemplate"},
      { "OutputPaperSizeUIType1","OutputPaperSizeTemplate"},
      { "InputTrayUIType1","InputTrayTemplate"},
      { "MediaTypeUIType1","MediaTypeTemplate"},
      { "CopiesUIType1","CopiesTemplate"},
      { "CollateUIType1","CollateTemplate"},
      { "OffsetUIType1","OffsetTemplate"},
      { "Rotate180UIType1","Rotate180Template"},
      { "SkipBlankPageUIType1","SkipBlankPageTemplate"},
      { "PrintTypeUIType1","DuplexTemplate"},
      { "PrintTypeUIType2","DuplexTemplate2"},
      { "PrintTypeUIType3","DuplexTemplate3"},
      { "PrintTypeUIType4","DuplexTemplate4"},
      { "PrintTypeUIType5","DuplexTemplate"},
      { "BindingEdgeUIType1","BindingEdgeTemplate"},
      { "CenterStapleFoldUIType1","CenterStapleFoldTemplate"},
      { "MaintainOriginalSizeUIType1","MaintainOriginalSizeTemplate"},
      { "StapleUIType1","StapleTemplate"},
      { "PunchUIType1","PunchTemplate"},
      { "FoldUIType1","FoldTemplate"},
      { "FoldingPagesUIType1","FoldingPagesTemplate"},
      { "OutputTrayUIType1","OutputTrayTemplate"},
      { "PaperArrangementUIType1","PaperArrangementTemplate"},
      { "PIFrontCoverUIType1","PIFrontCoverTemplate"},
      { "PIBackCoverUIType1","PIBackCoverTemplate"},
      { "ColorUIType1","ColorTemplate"},
      { "PrintWithBlackUIType1","PrintWithBlackTemplate"},
      { "ResolutionUIType1","ResolutionTemplate"},
      { "PatternUIType1","PatternTemplate"},
      { "GlossyModeUIType1","GlossyModeTemplate"},
      { "TonerSaveUIType1","TonerSaveTemplate"},
      { "EdgeStrengthUIType1","EdgeStrengthTemplate"},
      { "ImageCompressionUIType1","ImageCompressionTemplate"},
      { "EdgeEnhancementUIType1","EdgeEnhancementTemplate"},
      { "AutoTrappingUIType1","AutoTrappingTemplate"},
      { "ImprovePrintOutUIType1","ImprovePrintOutTemplate"},
      { "EcoModeUIType1", "EcoModeTemplate"}
    };
  }
  
  class MyTabItemTemplateSelector : DataTemplateSelector
  {
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // The container is needed as the starting point of the resource search; without a
      // FrameworkElement no template can be found.
      FrameworkElement element = container as FrameworkElement;

      SettingViewModel tabVM = item as SettingViewModel;
      if (tabVM == null)
      {
        return null;
      }

      string displayType = tabVM.DisplayType;

      // The null check comes first because Dictionary.ContainsKey throws on a null key.
      if (displayType != null && TabSelectorMapping.typeTemplateMapping.ContainsKey(displayType))
      {
        string templateStr = TabSelectorMapping.typeTemplateMapping[displayType];
        if (element != null)
        {
          // TryFindResource searches the element's resource tree, then application resources, and
          // returns null instead of throwing when the key is missing; a resource that isn't a
          // DataTemplate also becomes null through the as cast.
          return element.TryFindResource(templateStr) as DataTemplate;
        }
      }
      // Null for an unmapped display type, a missing container or a missing resource lets WPF use
      // its default presentation.
      return null;
    }
  }
}
