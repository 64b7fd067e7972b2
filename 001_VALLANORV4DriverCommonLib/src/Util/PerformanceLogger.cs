using System.Collections.Generic;
using System.Diagnostics;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>
    /// Timing lines for the debug output. Each step is logged with "START" and "END"; the END line
    /// carries the milliseconds since the START of the same step.
    /// </summary>
    public static class PerformanceLogger
    {
        private static readonly Dictionary<string, Stopwatch> _started = new Dictionary<string, Stopwatch>();
        private static readonly object _lock = new object();

        /// <summary>
        /// General steps, such as the JSON that is read.
        /// </summary>
        public static void DebugLog(string step, string phase)
        {
            Write("Debug", step, phase);
        }

        /// <summary>
        /// Steps of loading and activating the print settings.
        /// </summary>
        public static void DebugLogPrintSettings(string step, string phase)
        {
            Write("PrintSettings", step, phase);
        }

        /// <summary>
        /// Steps of filling the settings collection (constraints, computed values).
        /// </summary>
        public static void FilterLog(string step, string phase)
        {
            Write("Filter", step, phase);
        }

        private static void Write(string category, string step, string phase)
        {
            string key = category + "|" + step;
            string elapsed = string.Empty;
            lock (_lock)
            {
                Stopwatch watch;
                if (phase == "START")
                {
                    _started[key] = Stopwatch.StartNew();
                }
                else if (phase == "END" && _started.TryGetValue(key, out watch))
                {
                    _started.Remove(key);
                    elapsed = " " + watch.ElapsedMilliseconds + " ms";
                }
            }
            Debug.WriteLine(step + " " + phase + elapsed, category);
        }
    }
}
