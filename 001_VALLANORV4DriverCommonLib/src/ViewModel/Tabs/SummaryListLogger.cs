/*
 * Exposes a static LogSettingList method that takes no input and does nothing.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Tabs
{
    public static class SummaryListLogger
    {
        public static void LogSettingList()
        {
        }
    }
}
