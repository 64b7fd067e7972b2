using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>
    /// Names shown to the user: the localized string of the registered ILocalizedStringLookup first, the
    /// printer's own display name (capabilities) next, the bare keyword last.
    /// </summary>
    public partial class PrintHelper
    {
        private static string Lookup(string id)
        {
            if (ServiceLocator.Default == null || string.IsNullOrEmpty(id))
                return null;
            ILocalizedStringLookup lookup = ServiceLocator.Default.GetService<ILocalizedStringLookup>();
            string text = lookup == null ? null : lookup.GetString(id);
            return string.IsNullOrEmpty(text) ? null : text;
        }

        private string CapabilitiesDisplayName(XElement element)
        {
            XElement property = FindNamed(element, PrintSchemaNamespaceHelper.PSF_PROPERTY, KW.PRINT_SCHEMA_KEYWORDS.PROP_DISPLAY_NAME);
            XElement value = property == null ? null : property.Element(PrintSchemaNamespaceHelper.PSF_VALUE);
            return value == null ? null : value.Value;
        }

        private XElement CapabilitiesFeature(string featureName)
        {
            return capabilitiesDocument == null ? null : FindNamed(capabilitiesDocument.Root, PrintSchemaNamespaceHelper.PSF_FEATURE, featureName)
                ?? FindNamed(capabilitiesDocument.Root, PrintSchemaNamespaceHelper.PSF_PARAMETERDEF, featureName);
        }

        /// <summary>The name of a driver setting: its own string, else the string of its display id.</summary>
        public string GetDisplayName(string name, int dispID)
        {
            return Lookup(name) ?? Lookup(dispID.ToString()) ?? name;
        }

        /// <summary>The name of a feature or parameter (prefixed name).</summary>
        public string GetPrintSettingDisplayName(string featureName)
        {
            return Lookup(RemovePrefix(featureName)) ?? CapabilitiesDisplayName(CapabilitiesFeature(featureName)) ?? RemovePrefix(featureName);
        }

        /// <summary>The name of an option: the string "{feature}_{option}" (no prefixes), else the printer's.</summary>
        public string GetFeatureOptionDisplayName(string featureName, string optionName)
        {
            string text = Lookup(RemovePrefix(featureName) + "_" + RemovePrefix(optionName));
            if (text != null)
                return text;
            XElement feature = CapabilitiesFeature(featureName);
            XElement option = feature == null ? null : FindNamed(feature, PrintSchemaNamespaceHelper.PSF_OPTION, optionName);
            return CapabilitiesDisplayName(option) ?? RemovePrefix(optionName);
        }

        /// <summary>The name of the tab that shows the feature ("FeatureTabs" of the driver data); empty when none does.</summary>
        public string GetFeatureTabName(string featureName)
        {
            string json = GetDriverPropertyBagString("FeatureTabs");
            Dictionary<string, string> tabs = string.IsNullOrEmpty(json) ? new Dictionary<string, string>() : JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            string tab;
            if (!tabs.TryGetValue(featureName, out tab))
                return string.Empty;
            return Lookup(tab) ?? tab;
        }

        public string GetSeriesDisplayName()
        {
            return Lookup(CurrentSeries) ?? CurrentSeries;
        }

        /// <summary>
        /// The tabs' panel layout (the driver bag's FlexPanelLayoutPE): series name -> panels, each
        /// with the features it shows.
        /// </summary>
        public Dictionary<string, List<VALLANOR.V4DriverCommonLib.ViewModel.Tabs.FlexPanelModel>> DeserializeBasicPanelModelList(string json)
        {
            return JsonConvert.DeserializeObject<Dictionary<string, List<VALLANOR.V4DriverCommonLib.ViewModel.Tabs.FlexPanelModel>>>(json);
        }
    }
}
