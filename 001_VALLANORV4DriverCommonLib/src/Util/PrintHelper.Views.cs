using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>
    /// What PrintHelper gives the settings model and the windows: the options of a feature, the tabs, the
    /// user's credentials, and the bidi loading window the views register.
    /// </summary>
    public partial class PrintHelper
    {
        public delegate void LoadBidiWindowDelegate(WindowViewModel vm);
        public delegate void LoadBidiWindowDelegateQPB(QPBEditorInitSettings settings);
        public delegate void CloseBidiWindowDelegate(WindowViewModel vm);

        // Kept as Delegate, so the class loads without the view model types.
        private Delegate _loadBidiWindow;
        private Delegate _loadBidiWindowQPB;
        private Delegate _closeBidiWindow;

        /// <summary>The views' loading window, shown while the device is asked.</summary>
        public void RegisterBidiProcessing(LoadBidiWindowDelegate load, LoadBidiWindowDelegateQPB loadQPB, CloseBidiWindowDelegate close)
        {
            _loadBidiWindow = load;
            _loadBidiWindowQPB = loadQPB;
            _closeBidiWindow = close;
        }

        /// <summary>Shows the loading window over the view model's window (the main window for null); in the editor, where the editor centres.</summary>
        public void LoadBidiWindow(WindowViewModel vm)
        {
            if (IsQPBEditor && vm == null && _loadBidiWindowQPB != null)
                ((LoadBidiWindowDelegateQPB)_loadBidiWindowQPB)(QpbEditorInitSettings);
            else if (_loadBidiWindow != null)
                ((LoadBidiWindowDelegate)_loadBidiWindow)(vm);
        }

        public void CloseBidiWindow(WindowViewModel vm)
        {
            if (_closeBidiWindow != null)
                ((CloseBidiWindowDelegate)_closeBidiWindow)(vm);
        }

        /// <summary>Adds the feature's options (the printer's, or the driver's own for its features) and selects selectedOption.</summary>
        public void AddOptions(string featureName, Feature feature, string selectedOption)
        {
            FeatureJSON custom;
            if (CustomPropertiesFeatures.TryGetValue(featureName, out custom))
            {
                foreach (OptionJSON option in custom.options ?? new List<OptionJSON>())
                {
                    string optionName = "ns0000:" + option.name;
                    feature.AddOption(new Option(optionName, GetFeatureOptionDisplayName(featureName, optionName), null));
                }
            }
            else
            {
                XElement capFeature = CapabilitiesFeature(featureName);
                if (capFeature != null)
                {
                    foreach (XElement option in capFeature.Elements(PrintSchemaNamespaceHelper.PSF_OPTION))
                    {
                        string optionName = (string)option.Attribute("name");
                        feature.AddOption(new Option(optionName, GetFeatureOptionDisplayName(featureName, optionName), null));
                    }
                }
            }
            if (selectedOption != null)
                feature.SetCurrentOption(selectedOption);
        }

        /// <summary>
        /// The main window's tabs ("DisplayTabs" of the driver data). A tab's display name is the id of
        /// its string (TabViewModel looks the header up), which is the tab's name.
        /// </summary>
        public List<DisplayTab> GetDisplayTabs()
        {
            return MakeDisplayTabs("DisplayTabs");
        }

        /// <summary>The tabs of the all-settings tab ("AdvancedSettingTabs" of the driver data).</summary>
        public List<DisplayTab> GetDisplayAdvancedSettingTabs()
        {
            return MakeDisplayTabs("AdvancedSettingTabs");
        }

        private List<DisplayTab> MakeDisplayTabs(string key)
        {
            return GetDriverPropertyBagString(key).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => t.Trim())
                .Select(t => new DisplayTab { TabName = t, DisplayName = t }).ToList();
        }

        /// <summary>The user's login as the current settings hold it.</summary>
        public UserCredential getUserCredentials()
        {
            return new UserCredential(PrintSettingsManager.GetInstance().CurrentPrintSettings);
        }
    }
}
