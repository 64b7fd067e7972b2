/*
 * Holds one page row's fourteen values as plain strings with a parameterless constructor and
 * public setters. It is filled by PerPageSettingPageItem.ConvertToSerializable from that item's
 * prefix-stripped string views, so it no longer depends on live PrinterSetting objects. List
 * number and the multiple page number setting are not carried over.
 */
namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public class PerPageSettingPageItemSerializable
    {
        public string PageNumber { get; set; }
        public string PrintType { get; set; }
        public string TabPaper { get; set; }
        public string PaperTray { get; set; }
        public string Staple { get; set; }
        public string TabPosition { get; set; }
        public string TextOnTab { get; set; }
        public string Orientation { get; set; }
        public string Vertical { get; set; }
        public string Horizontal { get; set; }
        public string FontName { get; set; }
        public string FontStyle { get; set; }
        public string FontColor { get; set; }
        public string FontSize { get; set; }

        public PerPageSettingPageItemSerializable() { }
        /// <summary>
        /// The parameter order is fixed by ConvertToSerializable, with font style before font
        /// color. Values arrive exactly as the page item formats them: page number and tab text
        /// unquoted, and font color already forced to Black on mono printers.
        /// </summary>
        public PerPageSettingPageItemSerializable(string PageNumberString
                                                ,string PagePrintTypeString
                                                ,string PageTabPaperString
                                                ,string PagePaperTrayString
                                                ,string PageStapleString
                                                ,string PageTabPositionString
                                                ,string PageTextOnTabString
                                                ,string TabTextOrientationString
                                                ,string TabTextVerticalString
                                                ,string TabTextHorizontalString
                                                ,string TabFontNameString
                                                , string TabFontStyleString
                                                ,string TabFontTextColorString
                                                ,string TabFontSizeString)
        {
            this.PageNumber = PageNumberString;
            this.PrintType = PagePrintTypeString;
            this.TabPaper = PageTabPaperString;
            this.PaperTray = PagePaperTrayString;
            this.Staple = PageStapleString;
            this.TabPosition = PageTabPositionString;
            this.TextOnTab = PageTextOnTabString;
            this.Orientation = TabTextOrientationString;
            this.Vertical = TabTextVerticalString;
            this.Horizontal = TabTextHorizontalString;
            this.Horizontal = TabTextHorizontalString;
            this.FontName = TabFontNameString;
            this.FontStyle = TabFontStyleString;
            this.FontColor = TabFontTextColorString;
            this.FontSize = TabFontSizeString;
        }
    }
}
