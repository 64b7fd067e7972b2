using Newtonsoft.Json;

namespace VALLANOR.V4PrinterExtension.Utility
{
  /// <summary>
  ///   JsonParser Class : Reads JSON text for WPFJSONUtil, through Newtonsoft.Json
  /// </summary>
  internal sealed class JsonParser
  {
    public T Parse<T>(string input)
    {
      return JsonConvert.DeserializeObject<T>(input);
    }

    public object Parse(string input)
    {
      return JsonConvert.DeserializeObject(input);
    }
  }
}
