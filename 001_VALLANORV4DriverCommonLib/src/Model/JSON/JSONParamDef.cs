/*
 * Describes a parameter definition with name, model, property type, a Unicode flag and a list of
 * properties; the properties list stays null until assigned.
 */
using System;
using System.Collections.Generic;

using System.Reflection;

namespace VALLANOR.V4DriverCommonLib.Model.JSON
{
    [Obfuscation(Exclude = true)]
    public class JSONParamDef
    {
        public String name { get; set; }
        public String model { get; set; }
        public List<JSONParamDefProp> properties { get; set; }
        public string propertyType { get; set; }
        public bool isUnicode { get; set; }

        public JSONParamDef()
        {

        }
    }
}
