using System;
using System.Collections.Generic;
using System.Linq;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>
    /// Merges per-group defaults from the driver, queue and user property bags and caches the
    /// merged result per group name for the life of the instance.
    /// </summary>
    class DefaultsManager
    {
        private PrintHelper printHelper;

        private Dictionary<string, Dictionary<string, string>> cache;

        public DefaultsManager(PrintHelper printHelper)
        {
            this.printHelper = printHelper;
            cache = new Dictionary<string, Dictionary<string, string>>();
        }

        /// <summary>
        /// Gets the values for a defaults group name from the registry.
        /// If the group parameter was already retrieved beforehand, a cached value is returned.
        /// </summary>
        /// <param name="group">The group name under which the requested defaults are listed.</param>
        /// <returns>A Dictionary containing the requested defaults group values.</returns>
        public Dictionary<string, string> GetOverridableValues(string group)
        {
            // Once a group is cached, later changes in any store are not seen by this instance.
            if (cache.ContainsKey(group))
            {
                return cache[group];
            }

            //the code below gets the values from mypage, queue and driver properties.
            var valuesFromUserProfile = this.parseValues(this.printHelper.GetUserPropertyBagString(group, false, false));
            var valuesFromQueueProfile = this.parseValues(this.printHelper.GetQueuePropertyBagString(group));
            var valuesFromDriverProfile = this.parseValues(this.printHelper.GetDriverPropertyBagString(group));

            //Doing this to keep some sort of "isolation" between one dictionary and another.
            Dictionary<string, string> valuesCompleteSet = new Dictionary<string, string>();
            // Order matters: driver first, then queue, then user, so a key set in several stores
            // takes the user value, else the queue value.
            foreach (var entry in valuesFromDriverProfile) valuesCompleteSet[entry.Key] = entry.Value;
            foreach (var entry in valuesFromQueueProfile) valuesCompleteSet[entry.Key] = entry.Value;
            foreach (var entry in valuesFromUserProfile) valuesCompleteSet[entry.Key] = entry.Value;

            // The caller receives the cached dictionary itself, so edits made by the caller show
            // up in later calls for the same group.
            cache[group] = valuesCompleteSet;
            return valuesCompleteSet;
        }

        /// <summary>
        /// Parses "key=value;key=value". A pair without '=', with an empty value or with a blank
        /// key is dropped, and a repeated key keeps its last value.
        /// </summary>
        private Dictionary<string, string> parseValues(string items)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();

            string[] pairs = items.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string pair in pairs)
            {
                // The limit of 2 keeps any further '=' inside the value, so "a=b=c" gives key "a"
                // and value "b=c".
                string[] keyAndValue = pair.Split(new char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);

                if (keyAndValue.Length >= 2)
                {
                    string key = keyAndValue[0].Trim();
                    if (key != string.Empty)
                    {
                        values[key] = keyAndValue[1].Trim();
                    }
                }
            }

            return values;
        }
    }
}
