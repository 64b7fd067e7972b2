/*
 * Builds and caches the view models for the admin customization screen, along with the admin mode
 * settings they bind to. One process-wide instance is reached through GetInstance or replaced by
 * MakeInstance. Reset reads the current print settings and user-control tables from
 * PrintSettingsManager and empties the cache. CreateViewModel looks up a view model by UI type in
 * a static table, runs its Invoke and binds it to the setting stored under the control id. When an
 * id containing "AdminSetting" has no setting, it creates and registers a mode Feature with None,
 * Default and Lock options. SettingViewModelList caches view models by control id between resets.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Util.KW;
using VALLANOR.V4DriverCommonLib.ViewModel;

namespace QPBEditor.ViewModels.Settings
{
    /// <summary>
    /// QPBSettingViewModelFactoryクラス
    /// </summary>
    [Obfuscation(Exclude = true)]
    public sealed class QPBSettingViewModelFactory
    {
        /// <summary>
        /// QPBSettingViewModelFactoryのインスタンスです。.
        /// </summary>
        private static QPBSettingViewModelFactory _instance;

        /// <summary>
        /// 印刷条件.
        /// </summary>
        private PrintSettingsCollection _printSettings;

        /// <summary>
        /// ユーザーコントロール設定保持一覧.
        /// </summary>
        private Dictionary<string, UISetting> _userControlSettings;

        /// <summary>
        /// ユーザーコントロール互換性保持一覧.
        /// </summary>
        private Dictionary<string, UISettingCompatibility> _userControlCompatibility;

        /// <summary>
        /// サポートするUIタイプ.
        /// </summary>
        private List<String> _supportedUITypes;


        /// <summary>
        /// セッティングビューモデルリスト.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public Dictionary<string, SettingViewModel> SettingViewModelList;
        public Dictionary<string, List<AdminCustomizeFeatureList>> AdminCustomizeModelFeatureList;

        /// <summary>
        /// IsUpdated returns true as soon as this holds any non-empty text; nothing in this class
        /// assigns it.
        /// </summary>
        public string AdminCustomizeQPB = "";
        /// <summary>
        /// Factoryに紐づけられたViewModelクラス。
        /// </summary>
        private static readonly Dictionary<string, SettingViewModel> UIType_FunctionControlMapping =
            new Dictionary<string, SettingViewModel>
            {
                {"SelectColorAdminUIType1", new SelectColorAdminSettingViewModel()},
                {"PrintTypeAdminUIType1", new PrintTypeAdminSettingViewModel()},
                {"OutputMethodAdminUIType1", new OutputMethodAdminSettingViewModel()},
                {"SecurePrintAdminSettingUIType1", new SecurePrintAdminSettingViewModel()},
                {"SaveInUserBoxAdminSettingUIType1", new SaveInUserBoxAdminSettingViewModel()},
                {"UserAuthenticationAdminSettingUIType1", new UserAuthenticationAdminSettingViewModel()},
                {"AccountTrackAdminSettingUIType1", new AccountTrackAdminSettingViewModel()},
                {"EnableSingleSignOnAdminSettingUIType1", new EnableSingleSignOnAdminSettingViewModel()}
            };

        /// <summary>
        /// Static initializers run in textual order, so these three labels are looked up once, when
        /// the type is first used. They must stay above AdminCustomOptions_Dictionary, which would
        /// otherwise capture null labels.
        /// </summary>
        private static string Label_None = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_Action_NoSet");
        private static string Label_Default = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_Action_Default");
        private static string Label_Lock = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_Action_Fix");
        /// <summary>
        /// Option names paired with their display labels. AddAdminModeOptions turns each pair into
        /// one Option, so every mode Feature built by MakeAdminModeFeatureSetting gets these three
        /// choices.
        /// </summary>
        private static readonly Dictionary<string, string> AdminCustomOptions_Dictionary =
            new Dictionary<string, string>
            {
                {"None", Label_None},
                {"Default", Label_Default},
                {"Lock", Label_Lock}
            };

        #region コンストラクタ

        /// <summary>
        /// インスタンスを初期化します。.
        /// </summary>
        public QPBSettingViewModelFactory()
        {
            // Reset does all the initialization, so a new instance and a reset instance start from
            // the same state.
            Reset();
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// 設定適用フラグ
        /// はい  :true
        /// いいえ:false
        /// </summary>
        public bool IsUpdated
        {
            get
            {
                // Example: after AdminCustomizeQPB is given any non-empty JSON text this returns
                // true; for null or "" it returns false.
                return (!string.IsNullOrEmpty(AdminCustomizeQPB));
            }
        }

        #endregion

        #region パブリックメソット

        /// <summary>
        /// リセットする。
        /// </summary>
        public void Reset()
        {
            // Each field takes what PrintSettingsManager reports at the time of this call.
            _printSettings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            _userControlSettings = PrintSettingsManager.GetInstance().UserControlSettings;
            _userControlCompatibility = PrintSettingsManager.GetInstance().UserControlCompatibility;

            // The supported UI types are exactly the keys of the static type table, so adding a
            // view model to that table also makes its type supported here.
            _supportedUITypes = new List<string>();
            _supportedUITypes.AddRange(UIType_FunctionControlMapping.Keys);

            // A fresh dictionary drops every view model cached by CreateSettingViewModel or
            // AddSettingViewModelToList before this reset.
            SettingViewModelList = new Dictionary<string, SettingViewModel>();

        }

        /// <summary>
        /// QPBSettingViewModelFactoryをインスタンスを初期化します。
        /// </summary>
        public static void MakeInstance()
        {
            // Replaces any existing instance unconditionally. Callers still holding the old
            // instance keep its cache, while GetInstance returns the new, empty one.
            _instance = new QPBSettingViewModelFactory();
        }
        /// <summary>
        /// インスタンスを取得します。.
        /// </summary>
        /// <returns>インスタンス.</returns>
        public static QPBSettingViewModelFactory GetInstance()
        {
            // The instance is created lazily on first use; MakeInstance can replace it later.
            if (_instance == null)
            {
                _instance = new QPBSettingViewModelFactory();
            }

            return _instance;
        }

        /// <summary>
        /// ViewModelを作成する
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="controlId">controlId</param>
        /// <returns></returns>
        public SettingViewModel CreateViewModel(string type, string controlId)
        {

            SettingViewModel result = new SettingViewModel();
            // The table holds one shared view-model object per UI type, so every call for the same
            // type returns and re-initializes that same object. An unknown type makes the
            // dictionary indexer throw KeyNotFoundException.
            result = UIType_FunctionControlMapping[type];
            // Invoke runs the type's own initialization before DisplayType and ControlId are
            // assigned.
            result.Invoke();
            result.DisplayType = type;
            result.ControlId = controlId;
            // A setting already stored under this control id is bound directly.
            if (PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList.ContainsKey(controlId))
            {
                result.SettingContext = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList[controlId];
            }
            else
            {
                // ペアリング未設定は表示しないが、設定値を保持するために
                // AdminSettingのFeatureクラスにControlIdとPrinterSettingを保持させる。
                // もしくはControlTypeを生成

                if (controlId.Contains("AdminSetting"))
                {
                    // Example: an unpaired id containing "AdminSetting" gets a Feature with None,
                    // Default and Lock options, with None selected. Storing it through SetSetting
                    // lets the next call for the same id take the branch above.
                    PrinterSetting setting = MakeAdminModeFeatureSetting(controlId);
                    PrintSettingsManager.GetInstance().CurrentPrintSettings.SetSetting(controlId, setting);
                    result.SettingContext = setting;
                }
                else
                {
                    // Other unpaired ids are only cached through CreateSettingViewModel, and this
                    // branch does not assign SettingContext.
                    CreateSettingViewModel(controlId);
                }
            }

            return result;
        }

        /// <summary>
        /// SettingViewModelを作成する
        /// </summary>
        /// <param name="controlId"></param>
        private SettingViewModel CreateSettingViewModel(string controlId)
        {
            // Puts controlId into the controlType field of a one-field JSON object and reads it
            // back through the registered parser, so controlType is the id as the parser decodes
            // it.
            string controlType = ServiceLocator.Default.GetService<IJSONParser>().Parse<UISetting>("{\"controlType\":\"" + controlId + "\"}").controlType;
            SettingViewModel result = new SettingViewModel();

            // Ids whose type is not in the table get a fresh SettingViewModel that is not cached.
            if (UIType_FunctionControlMapping.ContainsKey(controlType))
            {
                // An id that is already cached returns its earlier view model without running
                // Invoke again.
                if (SettingViewModelList.ContainsKey(controlId))
                {
                    result = SettingViewModelList[controlId];
                }
                else
                {
                    result = UIType_FunctionControlMapping[controlType];
                    result.Invoke();
                    result.DisplayType = controlType;
                    result.ControlId = controlId;
                    // Caching under controlId makes later calls with the same id skip
                    // initialization.
                    SettingViewModelList.Add(controlId, result);
                }
            }

            return result;
        }

        /// <summary>
        /// SettingViewModelをリストに追加する
        /// </summary>
        /// <param name="controlId"></param>
        public void AddSettingViewModelToList(string controlId, SettingViewModel viewModel)
        {
            // Dictionary.Add throws ArgumentException if controlId is already cached, for example
            // after CreateSettingViewModel has stored it.
            SettingViewModelList.Add(controlId, viewModel);
        }

        /// <summary>
        /// Admin用のCandidateSettingを作成する
        /// </summary>
        /// <returns></returns>
        public PrinterSetting MakeAdminModeFeatureSetting(string featureName)
        {
            Feature setting = new Feature(featureName);
            // New admin mode settings start on the None option.
            string selectedOption = "None";

            AddAdminModeOptions(setting, selectedOption);

            return setting;
        }

        /// <summary>
        /// Admin用のCandidateSettingを作成する。
        /// </summary>
        /// <returns></returns>
        public PrinterSetting MakeAdminFeatureSetting(string featureName)
        {
            // Unlike MakeAdminModeFeatureSetting, this Feature gets no options and no selection.
            return new Feature(featureName);
        }

        /// <summary>
        /// Admin設定のFeatureオプションを追加する
        /// </summary>
        /// <param name="feature"></param>
        /// <param name="SelectedOptionFromTicket"></param>
        private void AddAdminModeOptions(Feature feature, string SelectedOptionFromTicket)
        {
            foreach (KeyValuePair<string, string> kvp in AdminCustomOptions_Dictionary)
            {
                // The third constructor argument is an empty string for every option.
                Option option = new Option(kvp.Key, kvp.Value, "");

                feature.AddOption(option);

                // Only the option whose name matches is selected; if none matches, this loop
                // selects nothing.
                if (kvp.Key == SelectedOptionFromTicket)
                {
                    feature.SetCurrentlySelectedOption(option, false);
                }
            }
        }
        #endregion

    }
}
