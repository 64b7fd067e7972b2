using System;
using System.Linq;
using System.Windows;

namespace VALLANOR.V4PrinterExtension.Utility
{
  /// <summary>
  ///   AppStyleLookup Class : To find and apply control styles for a window from main application resource dictionary
  /// </summary>
  static class AppStyleLookup
  {
    /// <summary>
    ///   FindStyleDouble Method : To find style value from main resource dictionary
    /// </summary>
    /// <param name="searchKey"> Parameter used in the search </param>
    /// <returns> Returns double value with the result of search operation </returns>
    public static double FindStyleDouble(String searchKey)
    {
      // Only merged dictionaries are searched. Keys placed directly in
      // Application.Current.Resources are not seen.
      try
      {
        foreach (ResourceDictionary resourceDictionary in Application.Current.Resources.MergedDictionaries)
        {
          // This loop only visits String keys; keys of other types, such as implicit style
          // type keys, are skipped.
          foreach (String strKey in resourceDictionary.Keys.OfType<String>())
          {
            if (strKey == searchKey)
            {
              // The resource is parsed through its ToString text using the current culture, so a
              // value such as "12.5" depends on the decimal separator. A parse failure is also
              // reported as not found.
              return Double.Parse(resourceDictionary[strKey].ToString());
            }
          }
        }

        throw new Exception(searchKey + "not found in resources");
      }
      catch
      {
        throw new Exception(searchKey + "not found in resources");
      }
    }
  }
}
