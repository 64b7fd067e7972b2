/*
 * Builds the flexible tab's panels from the full panel layout for the current series, with no
 * filtering by tab. On first activation it reads the layout dictionary from the driver property
 * bag cache, and on a miss it deserializes the JSON with JsonConvert and caches the result. It
 * then creates one setting view model per feature and groups them by panel name in the static
 * Panels dictionary. Along the way it records in static fields which panel and position hold the
 * watermark, zoom and grayscale view models, and it collects feature and default-mapping names in
 * settingList for LoadDefault.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Tabs
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class FlexiTabViewModel : TabViewModel
    {
        public FavoriteSettingViewModel FavoriteSetting { get; private set; }

        /// <summary>
        /// Raises a change notification on set so a bound view can pick up new preview content.
        /// </summary>
        private ViewModelBase _PreviewPane;

        public ViewModelBase PreviewPane
        {
            get
            {
                return this._PreviewPane;
            }

            set
            {
                this._PreviewPane = value;
                this.OnPropertyChanged("PreviewPane");
            }
        }

        /// <summary>
        /// Panel name and position of the watermark view model, empty and -1 until activation finds
        /// one. The position counts only created view models, so it matches the view model's
        /// position in that panel's Panels list. These fields are static, so all instances share
        /// the last values written, and a later match overwrites an earlier one.
        /// </summary>
        public static string WatermarkPanelName = string.Empty;
        public static int WatermarkSettingViewModelIndex = -1;

        /// <summary>
        /// Same scheme for the zoom view model.
        /// </summary>
        public static string ZoomPanelName = string.Empty;
        public static int ZoomSettingViewModelIndex = -1;

        /// <summary>
        /// Same scheme for the grayscale conversion view model.
        /// </summary>
        public static string ConvertToGrayscalePanelName = string.Empty;
        public static int ConvertToGrayscaleSettingViewModelIndex = -1;

        public List<FlexPanelModel> FlexPanelModels { get; set; }

        /// <summary>
        /// Static and replaced on each activation, so every instance sees the panels of the most
        /// recently activated tab.
        /// </summary>
        public static Dictionary<string, List<SettingViewModel>> Panels { get; set; }

        public List<string> settingList { get; set; }

        public FlexiTabViewModel(string tabName, string displayName)
            : base(tabName, displayName, false)
        {
        }

        public override void OnInitialActivation()
        {
            PrintSettingsManager.GetInstance().FSInitialization = true;

            // BasicTabViewModel uses the same property bag key, so both tabs share one cached
            // layout object.
            string flexpanelMasterLayout = "FlexPanelLayoutPE";
            //
            // Get the flex panel layout from the JSON file
            //
            Dictionary<string, List<FlexPanelModel>> FlexPanelModelDir = PrintHelper.GetInstance().
                GetDriverPropertyBagObject(flexpanelMasterLayout) as Dictionary<string, List<FlexPanelModel>>;

            // No cached object found, load it from JSON file
            if (FlexPanelModelDir == null)
            {
                string FlexPanelMasterLayoutJSONFile = PrintHelper.GetInstance().
                    GetDriverPropertyBagStream(flexpanelMasterLayout);
                FlexPanelModelDir = JsonConvert.DeserializeObject<Dictionary<string,
                    List<FlexPanelModel>>> (FlexPanelMasterLayoutJSONFile);
                //Cache the deserialized object
                PrintHelper.GetInstance().SetDriverPropertyBagObject(flexpanelMasterLayout, FlexPanelModelDir);
            }

            // Throws KeyNotFoundException if the current series has no entry; a series that maps
            // to null yields no panels.
            FlexPanelModels = FlexPanelModelDir[PrintHelper.GetInstance().CurrentSeries];

            Panels = new Dictionary<string, List<SettingViewModel>>();

            settingList = new List<string>();

            //
            // Go through each panel and add panel and setting definitions.
            //
            if (FlexPanelModels != null)
            {
                foreach (FlexPanelModel flexPanelModel in FlexPanelModels)
                {
                    // A new list for each panel; after the loop this property holds the last
                    // panel's list.
                    settingViewModelList = new List<SettingViewModel>();

                    // Generate the Panel -> setting mapping here for creating non-present settings
                    // during schema indexing process
                    int tempIndex = -1;
                    // tempIndex advances only when a view model is created, so it equals that view
                    // model's position in the panel list. For example, with features A, B and a
                    // watermark where the factory returns null for A, the watermark lands at index
                    // 1.
                    foreach (string feature in flexPanelModel.Features)
                    {
                        SettingViewModel settingViewModel = SettingViewModelFactory.GetInstance().
                            CreateViewModel(feature);
                        if (settingViewModel != null)
                        {
                            settingViewModelList.Add(settingViewModel);

                            tempIndex++;
                            settingList.Add(feature);

                            if (SettingViewModelFactory.Feature_DefaultMapping.ContainsKey(feature))
                            {
                                foreach (string defaultValue in SettingViewModelFactory.Feature_DefaultMapping[feature])
                                {
                                    settingList.Add(defaultValue);
                                }
                            }

                            if (settingViewModel is WatermarkSettingViewModel)
                            {
                                WatermarkPanelName = flexPanelModel.Name;
                                WatermarkSettingViewModelIndex = tempIndex;
                            }
                            if (settingViewModel is ZoomSettingViewModel)
                            {
                                ZoomPanelName = flexPanelModel.Name;
                                ZoomSettingViewModelIndex = tempIndex;
                            }
                            if (settingViewModel is ConvertToGrayscaleSettingViewModel)
                            {
                                ConvertToGrayscalePanelName = flexPanelModel.Name;
                                ConvertToGrayscaleSettingViewModelIndex = tempIndex;
                            }
                        }
                    }

                    // Every panel is added, even one whose features all gave null view models, in
                    // which case its list is empty. A duplicate panel name makes Dictionary.Add
                    // throw.
                    Panels.Add(flexPanelModel.Name, settingViewModelList);
                }
            }
            // The base activation runs after Panels and settingList are complete and before
            // FSInitialization is cleared.
            base.OnInitialActivation();
            // Need to ensure that all the feature setting updates are applied from the UI to the schema
            // After Initialization is done
            PrintSettingsManager.GetInstance().FSInitialization = false;
        }

        public List<SettingViewModel> settingViewModelList { get; set; }

        /// <summary>
        /// Resets the schema values for every collected name, then calls Default on each view model
        /// in every panel of the static Panels dictionary.
        /// </summary>
        public override void LoadDefault()
        {
            PrintSettingsManager.GetInstance().LoadDefaults(settingList);

            foreach (KeyValuePair<string, List<SettingViewModel>> panelModel in Panels)
            {
                foreach (SettingViewModel viewmodel in panelModel.Value)
                {
                    viewmodel.Default();
                }
            }
        }
    }
}
