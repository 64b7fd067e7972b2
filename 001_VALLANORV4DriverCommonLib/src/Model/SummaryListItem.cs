/*
 * Pairs a setting's control id with its indent level, the same two values a FeatureSummary also
 * carries.
 */
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.Model
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class SummaryListItem
    {
        public SummaryListItem(string setting, int indent)
        {
            ControlId = setting;
            IndentValue = indent;
        }
        public string ControlId { get; set; }
        public int IndentValue { get; set; }
    }
}
