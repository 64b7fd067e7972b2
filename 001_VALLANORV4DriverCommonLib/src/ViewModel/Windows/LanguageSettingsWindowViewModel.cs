/*
 * Lists the supported UI languages for selection and saves the choice as the user language
 * together with a text flow direction. The constructor builds SupportedLanguages as display names
 * in the same order as SupportedCultures, so an index chosen in the list maps straight to a
 * culture in Save.
 */
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility.LanguageManager;
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class LanguageSettingsWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "LANGUAGE_SETTINGS_WINDOW";
        /// <summary>
        /// Kept in the same order as SupportedLanguages; Save indexes it with SelectedIndex.
        /// </summary>
        private List<CultureInfoModel> SupportedCultures = null;
        private bool isLabelTooltipVisible = false;

        public List<string> SupportedLanguages { get; set; }

        public string DisplayName { get; set; }
        /// <summary>
        /// Has no change notification of its own, so Default raises it explicitly.
        /// </summary>
        public int SelectedIndex { get; set; }

        public virtual bool IsLabelTooltipVisible
        {
            get { return isLabelTooltipVisible; }
            set
            {
                isLabelTooltipVisible = value;
                OnPropertyChanged("IsLabelTooltipVisible");
            }
        }

        public LanguageSettingsWindowViewModel() : base(WINDOW_ID)
        {
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LANGUAGE_SETTING_LABEL_TITLE");
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LANGUAGE_DISPLAYNAME");

            var supported = new SupportedLanguages();
            SupportedCultures = supported.SupportedCultureInfo;
            SupportedLanguages = new List<string>();
            var currentLanguage = PrintHelper.GetInstance().UserLanguage;
            var index = 0;
            foreach (var cultureInfo in SupportedCultures)
            {
                // E.g. a culture named en-US looks up LANGUAGE_EN_US; an empty or missing
                // translation falls back to the culture's DisplayName.
                var uiKey = "LANGUAGE_" + cultureInfo.CultureName.ToUpper().Replace("-", "_");
                string languageName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(uiKey);
                if (string.IsNullOrEmpty(languageName))
                {
                    languageName = cultureInfo.DisplayName;
                }
                // Selects the culture that matches the current user language; when none matches,
                // index 0 stays selected.
                if (cultureInfo.CultureName == currentLanguage && SelectedIndex == 0)
                {
                    SelectedIndex = index;
                }
                SupportedLanguages.Add(languageName);
                index++;
            }
        }

        public override void Default()
        {
            SelectedIndex = 0;
            OnPropertyChanged("SelectedIndex");
        }

        public override void Save()
        {
            PrintHelper.GetInstance().UserLanguage = SupportedCultures[SelectedIndex].CultureName;
            // The cached flow direction follows the language: RTL for languages in RTLLanguages,
            // the cached AutoFlowDirection value for auto, and LTR otherwise.
            if (PrintHelper.GetInstance().RTLLanguages.Contains(PrintHelper.GetInstance().UserLanguage))
            {
                PrintHelper.GetInstance().SetUPBStringInCache("FlowDirection", "RTL");
            }
            else if (PrintHelper.GetInstance().UserLanguage == "auto")
            {
                string value = PrintHelper.GetInstance().GetUPBStringInCache("AutoFlowDirection");
                PrintHelper.GetInstance().SetUPBStringInCache("FlowDirection", value);
            }
            else
            {
                PrintHelper.GetInstance().SetUPBStringInCache("FlowDirection", "LTR");
            }

            Close();
        }
    }
}
