/*
 * Holds one control-type string and a string-to-string dictionary of dialog types.
 */
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Model
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class UISetting
    {
        public string controlType { get; set; }
        public Dictionary<string, string> dialogType { get; set; }
    }   
}
