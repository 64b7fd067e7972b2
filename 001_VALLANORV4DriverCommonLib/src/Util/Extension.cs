/*
 * Turns an enhanced server control into its setting string by switching on the control's Type and
 * casting it to the matching control class. Single-value controls return their Value as is.
 * Date-time and multiple-selection controls are written out as XML text built with LINQ to XML.
 */
namespace VALLANOR.V4DriverCommonLib.Util
{
    using System;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Extension.
    /// </summary>
    internal static class Extension
    {
        /// <summary>
        /// Get the setting of an EnhancedServerControl.
        /// </summary>
        /// <param name="control">Control.</param>
        /// <returns>Setting.</returns>
        public static string getEnhancedServerControlSetting(this EnhancedServerControl control)
        {
            // The cast in each case relies on Type matching the object's runtime class. An `as`
            // cast to the wrong class yields null.
            switch (control.Type)
            {
                case ControlType.String:
                    return (control as EnhancedServerStringControl).Value;
                case ControlType.Numeric:
                    return (control as EnhancedServerNumericControl).Value;
                case ControlType.Toggle:
                    return (control as EnhancedServerToggleControl).Value;
                case ControlType.DateTime:
                    EnhancedServerDateTimeControl dateControl = (control as EnhancedServerDateTimeControl);
                    // The wrapper element is only a container for building the children. It is not
                    // part of the returned text.
                    var dateSetting = new XElement("Value",
                        new XElement("Year", dateControl.Year),
                        new XElement("Month", dateControl.Month),
                        new XElement("Day", dateControl.Day),
                        new XElement("Hour", dateControl.Hour),
                        new XElement("Minute", dateControl.Minute),
                        new XElement("TimeZone",
                            new XElement("Hour", dateControl.TimeZoneHour),
                            new XElement("Minute", dateControl.TimeZoneMinute)
                        )
                    );
                    string strDateSetting = "";
                    // Only the child elements are joined, with no root element. The result looks
                    // like
                    // "<Year>…</Year><Month>…</Month>…<TimeZone><Hour>…</Hour><Minute>…</Minute></TimeZone>".
                    foreach (var s in dateSetting.Elements())
                        strDateSetting = strDateSetting + s.ToString();
                    return strDateSetting;
                case ControlType.Text:
                    return (control as EnhancedServerTextControl).Value;
                case ControlType.StaticSelection:
                    EnhancedServerStaticSelectionControl staticControl = (control as EnhancedServerStaticSelectionControl);
                    // With no selection the setting is an empty string, not null.
                    return staticControl.Value != null ? staticControl.Value.Id : "";
                case ControlType.StaticMultipleSelection:
                    EnhancedServerStaticMultipleSelectionControl staticListControl = (control as EnhancedServerStaticMultipleSelectionControl);
                    // ArraySize comes first and is followed by one Value per item. For example,
                    // items with Ids "a" and "b" give ArraySize 2, then Value "a" and Value "b",
                    // inside ValueList.
                    var staticListSetting = new XElement("ValueList", new XElement("ArraySize", staticListControl.ValueList.Count));
                    foreach (var item in staticListControl.ValueList)
                        staticListSetting.Add(new XElement("Value", item.Id));
                    return staticListSetting.ToString();
                case ControlType.StringSelection:
                    EnhancedServerStringSelectionControl selectionControl = (control as EnhancedServerStringSelectionControl);
                    // This case alone checks the cast and returns null when the control is not a
                    // string-selection control.
                    if (selectionControl != null)
                    {
                        return selectionControl.Value;
                    }
                    return null;
                case ControlType.SearchString:
                    return (control as EnhancedServerSearchStringControl).Value;
                // Unlisted types are read as string controls.
                default:
                    return (control as EnhancedServerStringControl).Value;
            }
        }
    }
}
