using VALLANOR.V4DriverCommonLib.Util;
using System;

namespace VALLANOR.V4PrinterExtension.Utility
{
  /// <summary>
  /// This class mixes two libraries. Serialization goes through Newtonsoft.Json, while parsing is
  /// delegated to JsonParser.
  /// </summary>
  internal sealed class WPFJSONUtil : IJSONParser
  {
    JsonParser _jsonParser;
    /// <summary>
    /// Returns json string of given object.
    /// </summary>
    /// <param name="o">Object that needs to be converted to a json string.</param>
    /// <returns>Json string representing the object.</returns>
    public string Deserialize(object o)
    {
      return Newtonsoft.Json.JsonConvert.SerializeObject(o);
    }

    /// <summary>
    /// Constructor of Compatible JSON Parser.
    /// </summary>
    public WPFJSONUtil()
    {
      _jsonParser = new JsonParser();
    }

    /// <summary>
    /// Parses a string into a C# object.
    /// </summary>
    /// <typeparam name="T">Type of object to convert json to.</typeparam>
    /// <param name="input">String containing json text.</param>
    /// <returns>Object representing valid json.</returns>
    /// <exception cref="InvalidJsonFormatException">Thrown when json is malformed.</exception>
    public T Parse<T>(string input)
    {
      return _jsonParser.Parse<T>(input);
    }

    /// <summary>
    /// Parses a string into a C# object.
    /// </summary>
    /// <param name="input">String containing json text.</param>
    /// <returns>Object representing valid json.</returns>
    /// <exception cref="InvalidJsonFormatException">Thrown when json is malformed.</exception>
    public dynamic Parse(string input)
    {
      return _jsonParser.Parse(input);
    }
  }
}
