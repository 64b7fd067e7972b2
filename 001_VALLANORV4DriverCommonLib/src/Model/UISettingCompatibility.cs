/*
 * Holds several control types, and each dialog-type key maps to a list of strings instead of one.
 */
using System.Collections.Generic;


namespace VALLANOR.V4DriverCommonLib.Model
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class UISettingCompatibility
    {
        public List<string> controlType { get; set; }
        public Dictionary<string, List<string>> dialogType { get; set; }
    }
}
