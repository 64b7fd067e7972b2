/*
 * Plain data holders: a named format groups a list of items, each pairing a print item with its
 * header and footer text.
 */
#region


using System.Collections.Generic;
using VALLANOR.V4DriverCommonLib.Util;


#endregion

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public class HeaderFooterFormat
    {
        public string Name { get; set; }

        public List<HeaderFooterFormatItem> ItemList { get; set; }

    }

    public class HeaderFooterFormatItem
    {
        public string PrintItem { get; set; }

        public string Header { get; set; }

        public string Footer { get; set; }
    }
}
