/*
 * Holds one parameter definition property as name, type and value, all stored as strings.
 */
using System;

using System.Reflection;

namespace VALLANOR.V4DriverCommonLib.Model.JSON
{
    [Obfuscation(Exclude = true)]
    public class JSONParamDefProp
    {
        public String name { get; set; }
        public String type { get; set; }
        public string value { get; set; }
    }
}
