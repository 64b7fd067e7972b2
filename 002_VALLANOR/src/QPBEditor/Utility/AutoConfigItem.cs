/*
 * Named key/value set; DeviceOption matches Name against option names.
 */
using System.Collections.Generic;

namespace QPBEditor.Utility
{
    public class AutoConfigItem
    {
        public string Name { get; set; }
        public List<KeyValuePair<string, string>> KeyValues { get; set; }
    }
}
