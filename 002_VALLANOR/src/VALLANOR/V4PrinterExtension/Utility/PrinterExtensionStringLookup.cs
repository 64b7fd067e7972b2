/*
 * Looks up localized strings by id in the resources of LocalizationLibrary, and formats them with
 * arguments on request. Any exception becomes an empty string.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System.Reflection;
using System.Resources;

namespace VALLANOR.V4PrinterExtension.Utility
{
  internal sealed class PrinterExtensionStringLookup : ILocalizedStringLookup
  {
    private ResourceManager resourceManager = new ResourceManager("LocalizationLibrary.Properties.Resources", typeof(LocalizationLibrary.Properties.Resources).Assembly);

    public string GetString(string id)
    {
      try
      {
        resourceManager.IgnoreCase = true;
        // ResourceManager.GetString returns null for an unknown id, so a missing id yields null,
        // not an empty string; the lookup ignores case.
        return resourceManager.GetString(id);
      }
      catch
      {
        return string.Empty;
      }
    }

    public string GetFormattedString(string id, params object[] args)
    {
      try
      {
        // A null resource or a bad format string throws, which is caught and turned into an empty
        // string.
        return string.Format(resourceManager.GetString(id),args);
      }
      catch
      {
        return string.Empty;
      }
    }
  }
}
