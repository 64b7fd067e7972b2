/*
 * Builds and caches the view models behind the driver's setting controls. A static table maps each
 * controlType string to one prebuilt SettingViewModel object. CreateViewModel(controlId) looks up
 * the control's UISetting in the PrintSettingsManager's user control settings and checks that its
 * type is a table key. It then hands out the table's object after running Invoke, and records it
 * per controlId in SettingViewModelList so later calls return it without a second Invoke. Reset
 * recaptures the manager's current collections and empties that cache. The two-argument
 * CreateViewModel and CreateStandardViewModel bypass the cache and bind the result to the entry of
 * the current print settings named by controlId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    /// <summary>
    /// The object returned by GetInstance is the one normally used; MakeInstance swaps in a fresh
    /// one whose cache starts empty.
    /// </summary>
    public sealed class SettingViewModelFactory
    {
        /// <summary>
        /// Each value is a single object created once during the class's static initialization and
        /// shared by every caller of both CreateViewModel overloads. Two controlIds with the same
        /// controlType therefore get the same object, and its ControlId and DisplayType hold the
        /// values stamped by the latest creation. Keys that use the same class, such as
        /// OrientationUIType1 and OrientationUIType2 or PaperViewUIType1 and
        /// SettingsSummaryListUIType1, still get separate objects. Because the ZoomUIType1 entry
        /// constructs a ZoomSettingViewModel here, any later direct construction of that class
        /// throws.
        /// </summary>
        public static Dictionary<string, SettingViewModel> UIType_FunctionControlMapping = new Dictionary<string, SettingViewModel>()
        {
            {"ZoomUIType1", new ZoomSettingViewModel()}, // psk:PageScalingRatio - Image size in %
            {"OutputMethodUIType1", new OutputMethodSettingViewModel()},    // Page Output method (IT cannot be controlled for 4007.04 because 4008 does not have corresponding control
            {"CombinationUIType1", new CombinationSettingViewModel()},
            {"PosterUIType1", new PosterSettingViewModel()},
            {"ChapterUIType1", new ChapterSettingViewModel()},
            {"BindingMarginUIType1", new BindingMarginSettingViewModel()},
            {"ImageShiftUIType1", new ImageShiftSettingViewModel()},
            {"FrontCoverUIType1", new FrontCoverSettingViewModel()},
            {"BackCoverUIType1", new BackCoverSettingViewModel()},
            {"TransparencyUIType1", new TransparencySettingViewModel()},
            {"PerPageUIType1", new PerPageSettingViewModel()},
            {"CarbonCopyUIType1", new CarbonCopySettingViewModel()},
            {"SeparatorPageUIType1", new SeparatorPageSettingViewModel()},
            {"WatermarkUIType1", new WatermarkSettingViewModel()},
            {"OverlayUIType1", new OverlaySettingViewModel()},
            {"CopySecurityUIType1", new CopySecuritySettingViewModel()},
            {"DateTimeUIType1", new DateTimeSettingViewModel()},
            {"PageNumberUIType1", new PageNumberSettingViewModel()},
            {"CopyProtectUIType1", new CopyProtectSettingViewModel()},  // Not supported in 4008
            {"HeaderFooterUIType1", new HeaderFooterSettingViewModel()},
            {"ColorMatchingUIType1", new ColorMatchingSettingViewModel()},
            {"ConvertToGrayscaleUIType1", new ConvertToGrayscaleSettingViewModel()},
            {"BlackOverPrintUIType1", new BlackOverPrintSettingViewModel()},
            {"OrientationUIType1", new OrientationSettingViewModel()},
            // OrientationUIType2 is for psk:PageOrientation that is based on Original Size dimensions
            {"OrientationUIType2", new OrientationSettingViewModel()},
            // Page Size - Settings of original size is OriginalSizeUIType1, other one is OutputPaperSizeUIType1
            {"OriginalSizeUIType1", new OriginalSizeSettingViewModel()},
            {"OutputPaperSizeUIType1", new OutputPaperSizeSettingViewModel()},  // Paper size
            {"InputTrayUIType1", new InputTraySettingViewModel()},
            {"MediaTypeUIType1", new MediaTypeSettingViewModel()},
            {"CopiesUIType1", new CopiesSettingViewModel()},
            {"CollateUIType1", new CollateSettingViewModel()},
            {"OffsetUIType1", new OffsetSettingViewModel()},
            {"Rotate180UIType1", new Rotate180SettingViewModel()},
            {"SkipBlankPageUIType1", new SkipBlankPageSettingViewModel()},
            {"PrintTypeUIType1", new DuplexSettingViewModel()}, //Consist of 5 option
            {"PrintTypeUIType2", new DuplexSettingViewModel2()},
            {"PrintTypeUIType3", new DuplexSettingViewModel3()},    //Consist of 2 option
            {"PrintTypeUIType4", new DuplexSettingViewModel4()},    // Print Side (when the setting consists of 3 options)
            {"PrintTypeUIType5", new DuplexSettingViewModel() },    // Print Side (for 1000 which consist of 4 options)
            {"BindingEdgeUIType1", new BindingEdgeSettingViewModel()},
            {"CenterStapleFoldUIType1", new CenterStapleFoldSettingViewModel()},
            {"MaintainOriginalSizeUIType1", new MaintainOriginalSizeSettingViewModel()},
            {"StapleUIType1", new StapleSettingViewModel()},
            {"PunchUIType1", new PunchSettingViewModel()},
            {"FoldUIType1", new FoldSettingViewModel()},
            // Impose to two UI type, Folding Pages is not required and will be deprecated.
            {"FoldingPagesUIType1", new FoldSettingViewModel()},
            {"OutputTrayUIType1", new OutputTraySettingViewModel()},
            {"PaperArrangementUIType1", new PaperArrangementSettingViewModel()},
            {"PIFrontCoverUIType1", new PIFrontCoverSettingViewModel()},    // Front cover setting (Advanced)
            {"PIBackCoverUIType1", new PIBackCoverSettingViewModel()},  // Back cover setting (Advanced)
            {"ColorUIType1", new ColorSettingViewModel()},
            // *Color setting (ColorUIType2 is the implementation at 4008 in which the name of status codes are different)
            {"ColorUIType2", new ColorSettingViewModel2()},
            {"PrintWithBlackUIType1", new PrintWithBlackSettingViewModel()},    // Print with Black in Advaced
            {"ResolutionUIType1", new ResolutionSettingViewModel()},    // Resolution - Print Quality in Advanced
            {"PatternUIType1", new PatternSettingViewModel()},  // Pattern - Print Quality in Advanced
            {"GlossyModeUIType1", new GlossyModeSettingViewModel()},    // Gloss mode - Print Quality in Advanced
            {"TonerSaveUIType1", new TonerSaveSettingViewModel()},  // Toner Save in Advanced
            {"EdgeStrengthUIType1", new EdgeStrengthSettingViewModel()},    // Edge Enhancement - Data Settings in Advanced
            {"ImageCompressionUIType1", new ImageCompressionSettingViewModel()},    // Image Compression - Data Settings in Advanced
            {"EdgeEnhancementUIType1", new EdgeEnhancementSettingViewModel()},  // Edge Enhancement - PDF Settings in Advanced
            {"AutoTrappingUIType1", new AutoTrappingSettingViewModel()},    // Auto Trapping - PDF Settings in Advanced
            {"EditMyTabUIType1", new EditMyTabSettingViewModel()},
            {"OpenCloseAccordionUIType1", new OpenCloseAccordionViewModel()},
            /* Clicking these all tabs, the first tab is activated and Simple tab is activated first */
            {"FavoriteSettingsUIType1", PrintSettingsManager.FavoriteSettingsInstance()}, // Actually this is TabUIType1 and List opening setting specification feature
            {"PaperViewUIType1", new PreviewPaneViewModel()}, // Actually this is an initial setting of PreviewPaneViewModel
            /* Ideal solution is that property changed with print setting changed, and operation of tree view */
            {"SettingsSummaryListUIType1", new PreviewPaneViewModel()},
            {"UserAuthenticationAccountTrackUIType1", new UserAuthenticationAccountTrackSettingViewModel()},
            {"PaperSettingsPerTrayUIType1", new PaperSettingsPerTraySettingViewModel()},
            {"SecurePrintUIType1", new SecurePrintSettingViewModel(null)},
            {"SaveInUserBoxUIType1", new SaveInUserBoxSettingViewModel()},
            {"SaveInUserBoxUIType2", new SaveInUserBoxSettingViewModel2()},
            {"QualityAdjustmentUIType1", new QualityAdjustmentViewModel()}, // Profile ID (OACEM) at About tab
            {"LanguageSettingUIType1", new LanguageSettingsViewModel()},    // Language setting for Control Panel Displayed Message (infoBoardLang)
            {"AboutUIType1", new AboutSettingViewModel()},
            {"ImprovePrintOutUIType1", new ImprovePrintOutSettingViewModel()},
            {"EcoModeUIType1", new EcoModeSettingViewModel()},
            {"DummyFeatureUIType1", new DummyFeatureSettingViewModel()},
            {"QPBEditorUIType1", new QPBEditorSettingViewModel()}
        };

        /// <summary>
        /// Maps a feature name to the names of settings that belong with it, e.g.
        /// psk:PageOutputColor to ns0000:JobTColor and ns0000:JobTColorType. Keys are matched with
        /// ordinal case-insensitive comparison, so "NS0000:PAGESCALING" finds the
        /// ns0000:PageScaling entry; each list keeps the order written here.
        /// </summary>
        public  static Dictionary<string, List<string>> Feature_DefaultMapping = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase)
        {
            {"ns0000:PageScaling", new List<string>{"ns0000:PageScalingVal"}},
            {"ns0000:JobChapterMode", new List<string>{"ns0000:JobChapter"}},
            {"ns0000:JobWatermark", new List<string>{"ns0000:JobWatermarkList"}},
            {"ns0000:JobCopySecurity", new List<string>{"ns0000:JobCopySecurityOption"}},
            {"ns0000:JobHeaderFooter", new List<string>{"ns0000:JobHeaderFooterFormatType"}},
            {"ns0000:JobFCoverMode", new List<string>{"ns0000:JobFCoverTray"}},
            {"ns0000:JobBCoverMode", new List<string>{"ns0000:JobBCoverTray"}},
            {"ns0000:JobOHPInter", new List<string>{"ns0000:JobOHPOpTray"}},
            {"ns0000:JobPerPageSetting", new List<string>{"ns0000:JobPerPageSettingList"}},
            {"psk:PageOutputColor", new List<string>{"ns0000:JobTColor", "ns0000:JobTColorType"}},
            {"ns0000:JobCOLORMATCHINGTYPE", new List<string>{"ns0000:JobExposure"}},
            {"ns0000:JobConvertToGrayScale", new List<string>{"ns0000:JobConvertToGrayScaleThreshold"}},
            {"ns0000:JobBooklet", new List<string>{"ns0000:PageBlType", "ns0000:PageBlBorder"}},
            {"ns0000:JobBopMode", new List<string>{"ns0000:JobBopModeIntent"}},
            {"psk:JobNUpAllDocumentsContiguously", new List<string>{"psk:PresentationDirection", "ns0000:JobNupBorder"}},
            {"psk:PagePoster", new List<string>{"ns0000:PagePostMargin"}}
        };
        /// <summary>
        /// These three references point at the collections the PrintSettingsManager held when Reset
        /// last ran; if the manager replaces its collections later, this factory keeps the old ones
        /// until Reset is called again.
        /// </summary>
        private PrintSettingsCollection _printSettings;
        /// <summary>
        /// Control definitions keyed by controlId; CreateViewModel reads each control's controlType
        /// and dialogType from here.
        /// </summary>
        private Dictionary<string, UISetting> _userControlSettings;
        private Dictionary<string, UISettingCompatibility> _userControlCompatibility;
        /// <summary>
        /// A snapshot of the mapping's keys taken at Reset, used by CreateViewModel to turn away
        /// control types that have no view model; keys added to the public mapping afterwards are
        /// not seen until the next Reset.
        /// </summary>
        private List<string> _supportedUITypes;

        /// <summary>
        /// Construction runs Reset, so the manager must already hold its current settings when the
        /// first factory is built, including the one GetInstance creates lazily.
        /// </summary>
        public SettingViewModelFactory()
        {
            Reset();
        }

        /// <summary>
        /// Cache of handed-out view models keyed by controlId, filled by CreateSettingViewModel and
        /// emptied by Reset; the two-argument CreateViewModel and CreateStandardViewModel neither
        /// read nor fill it.
        /// </summary>
        public Dictionary<string, SettingViewModel> SettingViewModelList;

        /// <summary>
        /// Clearing the cache means the next CreateViewModel for any controlId runs Invoke on the
        /// shared object again.
        /// </summary>
        public void Reset()
        {
            _printSettings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            _userControlSettings = PrintSettingsManager.GetInstance().UserControlSettings;
            _userControlCompatibility = PrintSettingsManager.GetInstance().UserControlCompatibility;
            _supportedUITypes = new List<string>();

            _supportedUITypes.AddRange(UIType_FunctionControlMapping.Keys);
            SettingViewModelList = new Dictionary<string, SettingViewModel>();
        }

        /// <summary>
        /// Process-wide factory: GetInstance creates it on first use and MakeInstance overwrites
        /// it.
        /// </summary>
        private static SettingViewModelFactory _instance;

        /// <summary>
        /// The old factory's cache is dropped, but the shared objects in the static mapping stay
        /// the same and keep whatever state they hold.
        /// </summary>
        public static void MakeInstance()
        {
            _instance = new SettingViewModelFactory();
        }

        public static SettingViewModelFactory GetInstance()
        {
            if (_instance == null)
            {
                _instance = new SettingViewModelFactory();
            }
            return _instance;
        }

        /// <summary>
        /// Returns null in four cases: controlId is null; it has no UISetting and is not
        /// DummyFeature; its controlType is not in _supportedUITypes; or any step throws. In the
        /// last case a localized warning ending with controlId is shown first.
        /// </summary>
        public SettingViewModel CreateViewModel(string controlId)
        {
            try
            {
                SettingViewModel settingViewModel = null;
                // TryGetValue replaces this object with its out value, which is the type's default
                // when controlId is not found.
                UISetting uiSetting = new UISetting();
                /* To create a SettingViewModel, UISetting is retrieved */
                if (controlId != null && _userControlSettings.TryGetValue(controlId, out uiSetting))
                {
                    // A defined control whose type has no table entry yields null rather than a
                    // plain view model.
                    if (_supportedUITypes.Contains(uiSetting.controlType))
                    {
                        settingViewModel = this.CreateSettingViewModel(controlId, uiSetting);
                        // dialogType is copied on every call, including when the cached object is
                        // returned.
                        settingViewModel.DialogType = uiSetting.dialogType;
                    }
                }
                /* For finish function button, DummyFeature is used */
                else if (controlId == "DummyFeature")
                {
                    // Reached only when controlId is DummyFeature and not defined in the user
                    // control settings. A one-field JSON UISetting routes it to the
                    // DummyFeatureUIType1 object, which is cached under DummyFeature, and no
                    // DialogType is set.
                    uiSetting = ServiceLocator.Default.GetService<IJSONParser>().Parse<UISetting>(
                        "{\"controlType\":\"DummyFeatureUIType1\"}");
                    settingViewModel = this.CreateSettingViewModel(controlId, uiSetting);
                }

                return settingViewModel;
            }
            catch
            {
                // Any exception from the block above ends here, including one thrown inside a view
                // model's Invoke.
                ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_ERROR_CUSTOM_CONTROL")
                    + " " + controlId,
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
                return null;
            }


        }

        /// <summary>
        /// For a known uiType, returns the object cached for controlId if there is one. Otherwise
        /// it takes the mapping's shared object, runs Invoke, stamps DisplayType and ControlId, and
        /// caches it. An unknown uiType yields a new base SettingViewModel that is not cached.
        /// </summary>
        private SettingViewModel CreateSettingViewModel(string controlId, UISetting uiSetting)
        {
            string uiType = uiSetting.controlType;
            SettingViewModel settingViewModel = new SettingViewModel();

            if (UIType_FunctionControlMapping.ContainsKey(uiType))
            {
                // A cache hit skips Invoke and the stamping below.
                if (SettingViewModelList.ContainsKey(controlId))
                {
                    settingViewModel = SettingViewModelList[controlId];
                }
                else
                {
                    settingViewModel = UIType_FunctionControlMapping[uiType];
                    settingViewModel.Invoke();
                    settingViewModel.DisplayType = uiType;
                    settingViewModel.ControlId = controlId;
                    // The ContainsKey check above keeps Add from throwing on a duplicate
                    // controlId.
                    SettingViewModelList.Add(controlId, settingViewModel);
                }
            }

            return settingViewModel;
        }

        /// <summary>
        /// Indexes the mapping directly, so an unknown type throws KeyNotFoundException to the
        /// caller, since nothing is caught here. Invoke runs on every call.
        /// </summary>
        public SettingViewModel CreateViewModel(string type, string controlId)
        {
            SettingViewModel settingViewModel = new SettingViewModel();
            settingViewModel = UIType_FunctionControlMapping[type];
            settingViewModel.Invoke(); //Restore setting's value from recovery setting file + JOB ticket
            settingViewModel.DisplayType = type;
            settingViewModel.ControlId = controlId;
            // SettingContext is set only when the current print settings hold an entry named
            // controlId; otherwise the shared object keeps whatever context it already had.
            if (PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList.ContainsKey(controlId))
            {
                settingViewModel.SettingContext =
                    PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList[controlId];
            }

            // SetProperties runs last, after DisplayType, ControlId and SettingContext are in
            // place.
            settingViewModel.SetProperties();

            return settingViewModel;
        }

        /// <summary>
        /// Builds a fresh base SettingViewModel on every call, with no table object, no Invoke and
        /// no caching.
        /// </summary>
        public SettingViewModel CreateStandardViewModel(string type, string controlId)
        {
            SettingViewModel settingViewModel = new SettingViewModel();

            settingViewModel.DisplayType = type;
            if (PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList.ContainsKey(controlId))
            {
                settingViewModel.SettingContext =
                    PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList[controlId];
            }
            settingViewModel.SetProperties();
            // ControlId is assigned only after SetProperties has run.
            settingViewModel.ControlId = controlId;

            return settingViewModel;
        }
    }
}
