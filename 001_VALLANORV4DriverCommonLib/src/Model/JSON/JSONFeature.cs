/*
 * Describes one feature with its name, display name, property type and list of options, in a shape
 * a JSON deserializer can fill through the public setters.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace VALLANOR.V4DriverCommonLib.Model.JSON
{
    [Obfuscation(Exclude = true)]
    public class JSONFeature
    {
        public string name { get; set; }
        public string displayName { get; set; }
        public List<JSONOption> options { get; set; }
        public string propertyType { get; set; }

        public JSONFeature(String name, String displayName, string propertyType)
        {
            this.name = name;
            this.displayName = displayName;
            this.propertyType = propertyType;
            this.options = new List<JSONOption>();
        }

        // Required for deserializing
        public JSONFeature()
        {
            // Both constructors start options as an empty list, so callers can Add to it right
            // away.
            this.options = new List<JSONOption>();
        }
    }
}
