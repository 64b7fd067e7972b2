using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using System.Collections.Generic;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace QPBEditor.ViewModels.Settings
{
    /// <summary>
    /// The single sign-on switch (ns0000:JobSingleSignOn) in the administrator settings. It is
    /// shown when the print settings have it, and takes the saved option when the administrator
    /// settings name one.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    internal class EnableSingleSignOnAdminSettingViewModel : SettingViewModel
    {
        public PrinterSetting SingleSignOn { get; private set; }

        public EnableSingleSignOnAdminSettingViewModel()
        {

        }

        public override void Invoke()
        {
            PrinterSettingDictionary _currentSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            SingleSignOn = _currentSetting.ContainsKey(KW.SINGLE_SIGN_ON.NAME) ? _currentSetting[KW.SINGLE_SIGN_ON.NAME] : null;
            IsAvailable = SingleSignOn != null && SingleSignOn.IsAvailable;
            base.Invoke();
        }

        /// <summary>
        /// A saved entry selects the option its value names; without one the first option is
        /// selected.
        /// </summary>
        public void InitSettingValue(Dictionary<string, AdminCustomizeSetting> AdminCustomizeSettingDict)
        {
            Feature feature = SingleSignOn as Feature;
            if (feature == null)
            {
                return;
            }

            Option option = null;
            if (AdminCustomizeSettingDict.ContainsKey(KW.SINGLE_SIGN_ON.NAME) && AdminCustomizeSettingDict[KW.SINGLE_SIGN_ON.NAME] != null
                && AdminCustomizeSettingDict[KW.SINGLE_SIGN_ON.NAME].Value != null)
            {
                option = feature[AdminCustomizeSettingDict[KW.SINGLE_SIGN_ON.NAME].Value];
            }
            feature.SetCurrentlySelectedOption(option != null ? option : feature.OptionList[0], false);
        }
    }
}
