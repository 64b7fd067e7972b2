/*
 * Implements IJSONParser by passing straight through to Newtonsoft.Json for parsing into typed or
 * untyped objects and for producing JSON text.
 */
using VALLANOR.V4DriverCommonLib.Util;
using Newtonsoft.Json;

namespace QPBEditor.Utility
{
    [System.Reflection.Obfuscation(Exclude = true)]
    internal sealed class JSONUtil : IJSONParser
    {
        public T Parse<T>(string input)
        {
            return JsonConvert.DeserializeObject<T>(input);
        }

        public object Parse(string input)
        {
            return JsonConvert.DeserializeObject(input);
        }

        /// <summary>
        /// Serializes o to JSON text.
        /// </summary>
        public string Deserialize(object o)
        {
            return JsonConvert.SerializeObject(o);
        }        
    }
}
