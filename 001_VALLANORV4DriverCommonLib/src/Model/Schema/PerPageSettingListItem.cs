/*
 * Holds the settings that describe one list in the per-page settings and flattens them into either
 * a comma-separated string or a plain string object. PerPageSettingListItem keeps live
 * PrinterSetting references and reads each one's current value through GetCurrentValue only when
 * CompressToString or ConvertToSerializable is called. PerPageSettingListItemSerializable is the
 * string-only counterpart that ConvertToSerializable returns, so later changes to the live
 * settings do not reach an object that has already been converted.
 */
using System;
using System.Xml.Serialization;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    /// <summary>
    /// Each property refers to a PrinterSetting owned elsewhere, so reading a value always reflects
    /// that setting's current selection, not a value captured when the item was built.
    /// </summary>
    public class PerPageSettingListItem
    {
        public PrinterSetting ListName { get; set; }
        public PrinterSetting PaperType { get; set; }
        public PrinterSetting NumberOfTabs { get; set; }
        public PrinterSetting PositionSpaceAbove { get; set; }
        public PrinterSetting PositionSpaceBelow { get; set; }
        public PrinterSetting PositionGap { get; set; }
        public PrinterSetting PositionText { get; set; }
        public int ListNumber { get; set; }

        /// <summary>
        /// Leaves every setting null. All seven must be assigned before CompressToString or
        /// ConvertToSerializable runs, because both dereference each setting without a null check.
        /// </summary>
        public PerPageSettingListItem()
        {

        }

        public PerPageSettingListItem(PrinterSetting ListName,
                                        PrinterSetting PaperType,
                                        PrinterSetting NumberOfTabs,
                                        PrinterSetting PositionSpaceAbove,
                                        PrinterSetting PositionSpaceBelow,
                                        PrinterSetting PositionGap,
                                        PrinterSetting PositionText,
                                        int ListNumber
                                        )
        {
            this.ListName = ListName;
            this.PaperType = PaperType;
            this.NumberOfTabs = NumberOfTabs;
            this.PositionSpaceAbove = PositionSpaceAbove;
            this.PositionSpaceBelow = PositionSpaceBelow;
            this.PositionGap = PositionGap;
            this.PositionText = PositionText;
            this.ListNumber = ListNumber;
        }

        /// <summary>
        /// Fields appear in a fixed order: list number, quoted list name, paper type, tab count,
        /// space above, space below, gap, text. For example, ListNumber 2, name A and paper value
        /// ns0000:X give 2,"A",X,... after the prefix is stripped.
        /// </summary>
        public string CompressToString()
        {
            string CompressedListName = "\"" + this.ListName.GetCurrentValue().ToString() + "\"";
            string CompressedPageType = this.PaperType.GetCurrentValue().ToString();
            string CompressedNumberOfTabs = this.NumberOfTabs.GetCurrentValue().ToString();
            string CompressedSpaceAbove = this.PositionSpaceAbove.GetCurrentValue().ToString();
            string CompressedSpaceBelow = this.PositionSpaceBelow.GetCurrentValue().ToString();
            string CompressedPositionGap = this.PositionGap.GetCurrentValue().ToString();
            string CompressedPositionText = this.PositionText.GetCurrentValue().ToString();

            // Replace runs on the whole joined string, so the ns0000: prefix is removed from every
            // field, including any occurrence inside the quoted list name.
            string Output = String.Format("{0},{1},{2},{3},{4},{5},{6},{7}"
                , this.ListNumber
                , CompressedListName
                , CompressedPageType
                , CompressedNumberOfTabs
                , CompressedSpaceAbove
                , CompressedSpaceBelow
                , CompressedPositionGap
                , CompressedPositionText).Replace("ns0000:", "");
            return Output;
        }

        /// <summary>
        /// Uses the same value reads and quoting as CompressToString, but does not strip the
        /// ns0000: prefix, so these strings can differ from the compressed ones.
        /// </summary>
        public PerPageSettingListItemSerializable ConvertToSerializable()
        {
            string SerializedListName = "\"" + ListName.GetCurrentValue().ToString() + "\"";
            string SerializedPaperType = PaperType.GetCurrentValue().ToString();
            string SerializedNumberOfTabs = NumberOfTabs.GetCurrentValue().ToString();
            string SerializedSpaceAbove = PositionSpaceAbove.GetCurrentValue().ToString();
            string SerializedSpaceBelow = PositionSpaceBelow.GetCurrentValue().ToString();
            string SerializedPositionGap = PositionGap.GetCurrentValue().ToString();
            string SerializedPositionText = PositionText.GetCurrentValue().ToString();
            return new PerPageSettingListItemSerializable(SerializedListName, SerializedPaperType, SerializedNumberOfTabs, SerializedSpaceAbove,SerializedSpaceBelow, SerializedPositionGap,SerializedPositionText,ListNumber);
        }
    }

    /// <summary>
    /// Plain string copy of a list item, with a parameterless constructor and public setters.
    /// ListName keeps the surrounding quotes added by ConvertToSerializable.
    /// </summary>
    public class PerPageSettingListItemSerializable
    {
        public string ListName { get; set; }
        public string PaperType { get; set; }
        public string NumberOfTabs { get; set; }
        public string  PositionSpaceAbove { get; set; }
        public string PositionSpaceBelow { get; set; }
        public string PositionGap { get; set; }
        public string PositionText { get; set; }
        public int ListNumber { get; set; }

        public PerPageSettingListItemSerializable() { }

        public PerPageSettingListItemSerializable(string ListName,
                                        string PaperType,
                                        string NumberOfTabs,
                                        string PositionSpaceAbove,
                                        string PositionSpaceBelow,
                                        string PositionGap,
                                        string PositionText,
                                        int ListNumber
                                        )
        {
            this.ListName = ListName;
            this.PaperType = PaperType;
            this.NumberOfTabs = NumberOfTabs;
            this.PositionSpaceAbove = PositionSpaceAbove;
            this.PositionSpaceBelow = PositionSpaceBelow;
            this.PositionGap = PositionGap;
            this.PositionText = PositionText;
            this.ListNumber = ListNumber;
        }
    }
}
