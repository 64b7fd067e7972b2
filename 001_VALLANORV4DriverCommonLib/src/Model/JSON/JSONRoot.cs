/*
 * Top-level container holding the feature list and the parameter definition list, both created
 * empty by the constructor so neither starts null.
 */
using System.Collections.Generic;

using System.Reflection;

namespace VALLANOR.V4DriverCommonLib.Model.JSON
{
    [Obfuscation(Exclude = true)]
    public class JSONRoot
    {
        public List<JSONFeature> features { get; set; }
        public List<JSONParamDef> parameterDefs { get; set; }

        public JSONRoot()
        {
            features = new List<JSONFeature>();
            parameterDefs = new List<JSONParamDef>();
        }
    }
}
