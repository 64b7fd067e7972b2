/*
 * Holds one option of a feature: its name, display name and selected option string, set through
 * the parameterless constructor or the three-argument one.
 */
using System;

using System.Reflection;

namespace VALLANOR.V4DriverCommonLib.Model.JSON
{
    [Obfuscation(Exclude = true)]
    public class JSONOption
    {
        public String name { get; set; }
        public String displayName { get; set; }
        public String selectedOption { get; set; }

        public JSONOption()
        {
        }

        public JSONOption(String name, String displayName, String selectedOption)
        {
            this.name = name;
            this.displayName = displayName;
            this.selectedOption = selectedOption;
        }
    }
}
