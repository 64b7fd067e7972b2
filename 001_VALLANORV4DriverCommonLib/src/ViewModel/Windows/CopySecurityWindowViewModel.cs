/*
 * Drives the copy-security dialog. The constructor clones the current print settings, binds
 * sixteen copy-protection settings from that clone, and at once runs a quiet fetch of the
 * printer's tint block list. The fetch lets names stored on the machine replace the option display
 * names. It runs getTintBlockList on a pool thread while the caller blocks, and the results come
 * back through the _tintBlockList and _bGetTintBlocklistResult fields. After each fetch attempt,
 * SaveCharacterNames writes names for slots 1 to 8 into the user property bag. Save writes the
 * clone back to the current settings and closes the dialog.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel;
using Newtonsoft.Json.Linq;
using VALLANOR.V4DriverCommonLib.Model.JSON;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class CopySecurityWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "EDIT_COPYSECURITY_WINDOW";

        /// <summary>
        /// Filled by getTintBlockList through a ref argument. Its arraySize bounds the copy loops
        /// in GetTintBlockList and GetTintBlockListDiscreet, and it is set to 0 when the
        /// configuration or the connection fails.
        /// </summary>
        TintBlockList _tintBlockList;
        /// <summary>
        /// Success flag of the last getTintBlockList run. Callers read it only after Wait returns,
        /// and when it is false they leave CharacterNames and the option names untouched.
        /// </summary>
        bool _bGetTintBlocklistResult;
        /// <summary>
        /// The collection this dialog and its sub-dialogs edit. It reaches CurrentPrintSettings
        /// only in Save.
        /// </summary>
        private PrintSettingsCollection copy;
        /// <summary>
        /// Captured once at construction, with null turned into empty so one Equals check covers
        /// both cases. The fetch helpers read PrintHelper's IPAddress again on their own.
        /// </summary>
        private string printerIP;

        /// <summary>
        /// The names fetched from the printer, keyed by option name ("ns0000:MachineSetting3").
        /// </summary>
        public Dictionary<string, string> CharacterNames { get; set; }

        public PrinterSetting CopySecurityTypeSetting { get; set; }
        public PrinterSetting CopySecurityCharacterSetting { get; set; }
        public PrinterSetting CopySecurityCharacterTypeSetting { get; set; }
        public PrinterSetting CopySecurityDateTimeSetting { get; set; }
        public PrinterSetting CopySecurityDateFormatSetting { get; set; }
        public PrinterSetting CopySecurityTimeCheckSetting { get; set; }
        public PrinterSetting CopySecurityTimeFormatSetting { get; set; }
        public PrinterSetting CopySecuritySerialNumberSetting { get; set; }
        public PrinterSetting CopySecurityDistributionNumberSetting { get; set; }
        public PrinterSetting CopySecurityJobNumberSetting { get; set; }
        public PrinterSetting CopySecurityTextSizeSetting { get; set; }
        public PrinterSetting CopySecurityTextAngleSetting { get; set; }
        public PrinterSetting CopySecurityPlacementSetting { get; set; }
        public PrinterSetting CopySecurityPatternSetting { get; set; }
        public PrinterSetting CopySecurityEffectSetting { get; set; }
        public PrinterSetting CopySecurityPasswordSetting { get; set; }

        public CopySecurityWindowViewModel() : base(WINDOW_ID)
        {
            // The dialog edits a copy, so closing without Save leaves the current settings as
            // they were.
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            // The properties below hold the setting objects of copy, not those of the current
            // settings, so edits made through them stay in copy until Save.
            PrinterSettingDictionary settings = copy.SettingsList;
            CopySecurityTypeSetting = settings["ns0000:JobCopySecurityOption"];
            CopySecurityCharacterSetting = settings["ns0000:JobCopyProtectString"];
            CopySecurityCharacterTypeSetting = settings["ns0000:JobCopyProtectStringType"];
            CopySecurityDateTimeSetting = settings["ns0000:JobCopyProtectDateTime"];
            CopySecurityDateFormatSetting = settings["ns0000:JobCopyProtectDateTimeDateFormat"];
            CopySecurityTimeCheckSetting = settings["ns0000:JobCopyProtectDateTimeTimeCheck"];
            CopySecurityTimeFormatSetting = settings["ns0000:JobCopyProtectDateTimeTimeFormat"];
            CopySecuritySerialNumberSetting = settings["ns0000:JobCopyProtectSerialNumber"];
            CopySecurityDistributionNumberSetting = settings["ns0000:JobCopyProtectDistributionNumber"];
            CopySecurityJobNumberSetting = settings["ns0000:JobCopyProtectJobNumber"];
            CopySecurityTextSizeSetting = settings["ns0000:JobCopyProtectTextSize"];
            CopySecurityTextAngleSetting = settings["ns0000:JobCopyProtectTextAngle"];
            CopySecurityPlacementSetting = settings["ns0000:JobCopyProtectPlacement"];
            CopySecurityPatternSetting = settings["ns0000:JobCopyProtectPattern"];
            CopySecurityEffectSetting = settings["ns0000:JobCopyProtectEffect"];
            CopySecurityPasswordSetting = settings["ns0000:JobPWDCOPYKEY"];
            CharacterNames = new Dictionary<string, string>();
            printerIP = PrintHelper.GetInstance().IPAddress ?? string.Empty;
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobCopySecurity"));

            // Runs the quiet fetch during construction. With no IP it does nothing, and when the
            // printer cannot be reached no message box appears, although the loading window is
            // shown while the constructor blocks.
            obtainDeviceSettingsDiscreet(null);
        }

        /// <summary>
        /// The "obtain device settings" button.
        /// </summary>
        public ICommand ObtainDeviceSettingsCommand
        {
            // A new command is built on each get. It runs the fetch with visible warnings and
            // messages.
            get { return new DelegateCommand(obtainDeviceSettings); }
        }

        /// <summary>
        /// Opens the start number dialog on the distribution number settings of this copy.
        /// </summary>
        public ICommand OpenStartNumberCommand
        {
            get
            {
                // The start number dialog gets the distribution-number setting plus the start
                // number type and value, all taken from copy, so its changes stay in copy until
                // Save here.
                return new DelegateCommand(o => WindowViewModelStackController.Current.Push(
                    new CopySecurityStartNumberWindowViewModel(CopySecurityDistributionNumberSetting,
                        copy.SettingsList["ns0000:JobCopyProtectDistributionNumberStartNumberType"],
                        copy.SettingsList["ns0000:JobCopyProtectDistributionNumberStartNumber"]), true));
            }
        }

        /// <summary>
        /// Opens the colour, density and contrast dialog on the settings of this copy.
        /// </summary>
        public ICommand OpenAdjustColorCommand
        {
            get
            {
                // Colour, density and pattern contrast come from copy, together with the
                // copy-security type setting, so that sub-dialog also edits only the clone.
                return new DelegateCommand(o => WindowViewModelStackController.Current.Push(
                    new CopySecurityAdjustColorWindowViewModel(copy.SettingsList["ns0000:JobCopyProtectColor"],
                        copy.SettingsList["ns0000:JobCopyProtectDensity"],
                        copy.SettingsList["ns0000:JobCopyProtectPatternContrast"],
                        CopySecurityTypeSetting), true));
            }
        }

        public override void Save()
        {
            // Writes copy back into CurrentPrintSettings before closing. Closing the dialog any
            // other way drops the edits.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            Close();
        }

        public void obtainDeviceSettings(object o)
        {
            // An empty printerIP means no address was known when the dialog was built. The user
            // gets a warning and no fetch is made.
            if (string.Empty.Equals(printerIP))
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(
                                     ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OBTAIN_SETTINGS_ALERT1"),
                                     ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_WARNING_ALERT"));
                return;
            }
            // SaveCharacterNames runs even when the fetch failed. It then stores whatever names
            // CharacterNames already holds, plus localized defaults for the remaining slots.
            GetTintBlockList();
            SaveCharacterNames(CharacterNames);
        }

        /// <summary>
        /// This function will call when user open the window.
        /// </summary>
        /// <param name="o"></param>
        public void obtainDeviceSettingsDiscreet(object o)
        {
            // Silent counterpart of obtainDeviceSettings: a missing IP shows no warning.
            if (string.Empty.Equals(printerIP))
                return;

            GetTintBlockListDiscreet();
            SaveCharacterNames(CharacterNames);
        }

        /// <summary>
        /// Builds one JSON feature for ns0000:JobCopyProtectStringType with eight options and
        /// stores the serialized text under the ObtainDeviceSettings user property.
        /// </summary>
        public static void SaveCharacterNames(Dictionary<string, string> CharacterNames)
        {
            JSONRoot JSON = new JSONRoot();
            JSONFeature feature = new JSONFeature("ns0000:JobCopyProtectStringType", null, null);

              string OptionNameKeyWord = "ns0000:MachineSetting" ;
            //search key for CopySecurityCharacterTypeSetting option
            Feature copySecurityCharacterTypeOption = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobCopyProtectString"] as Feature;
            // Covers slots 1 to 8 only, so a name fetched for downloadFileID 9 lands in
            // CharacterNames but not in the saved JSON. For i = 3 the key is
            // ns0000:MachineSetting3, and if no name was fetched, the localized string for
            // JobCopyProtectStringType_MachineSetting3 is used.
            for (int i = 1; i < 9; i++)
            {
                string tintBlockName = "";
                string optionNameKeyAdjust = OptionNameKeyWord + i.ToString();
                if (CharacterNames.ContainsKey(optionNameKeyAdjust))
                {
                    tintBlockName = CharacterNames[optionNameKeyAdjust];
                }
                else
                {
                    tintBlockName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("JobCopyProtectStringType_MachineSetting" + i.ToString()));
                }
                JSONOption option = new JSONOption(optionNameKeyAdjust, tintBlockName, null);
                feature.options.Add(option);
            }

            JSON.features.Add(feature);
            string json = JsonConvert.SerializeObject(JSON);
            // Every double quote becomes a single quote before storage, including any inside a
            // fetched name.
            json = json.Replace("\"", "'");
            // save to user property 
            PrintHelper.GetInstance().SetUserPropertyBagString("ObtainDeviceSettings", json, false, false);
        }

        /// <summary>
        /// Connects to the printer's OpenAPI service, reads the tint block list into _tintBlockList
        /// and sets _bGetTintBlocklistResult. It returns no value, so callers read those fields
        /// once the task completes.
        /// </summary>
        public async Task getTintBlockList()
        {
            OpenAPIConfiguration openAPIConfiguration = await ServiceProvider.Default.GetService<IOpenAPI>().GetOpenAPIConfigurationAsync(PrintHelper.GetInstance().IPAddress);
            //Return when authenticator is not valid for printer.
            if (openAPIConfiguration == null)
            {
                // Both failure paths zero the size and clear the flag, so data from an earlier
                // successful run is not reported as current.
                _tintBlockList.arraySize = 0;
                _bGetTintBlocklistResult = false;
                return;
            }
            PrinterConfiguration pConfig = PrintHelper.GetInstance().getPrinterConfiguration();
            UserCredential userCredentilas = PrintHelper.GetInstance().getUserCredentials();
            AuthenticatorOpenApi authenticator = new AuthenticatorOpenApi(pConfig, openAPIConfiguration, userCredentilas);
            if (await authenticator.ConnectAsync() != OAPIErr.kOAPINoErr)
            {
                _tintBlockList.arraySize = 0;
                _bGetTintBlocklistResult = false;
                return;
            }
            // The flag takes the authenticator's result, and logout is started afterwards without
            // being awaited.
            _bGetTintBlocklistResult = await authenticator.getTintBlockList(ref _tintBlockList);
            authenticator.LogoutAsync();
        }

        private void GetTintBlockList()
        {
            if (string.IsNullOrEmpty(PrintHelper.GetInstance().IPAddress))
                return;

            // The loading window is pushed before the blocking wait and is closed on every exit
            // path below, including the catch.
            var BidiMessageWindow = new BidiLoadingWindowViewModel();
            WindowViewModelStackController.Current.Push(BidiMessageWindow, false);

            try
            {
                // Waited for off the UI's context, whose awaits inside would otherwise wait on this thread.
                Task.Run(() => getTintBlockList()).Wait();

                // On failure the user sees a cannot-connect message, and CharacterNames keeps its
                // earlier content.
                if (!_bGetTintBlocklistResult)
                {
                    BidiMessageWindow.Close();
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInformationMessage(
                             ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_PRINTERS_CANNOT_CONNECT"),
                             ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INFORMATION"));
                    return;
                }

                // Only blocks whose entry flag is set are used. Each key is ns0000:MachineSetting
                // plus downloadFileID, so a block with downloadFileID 2 named X sets
                // CharacterNames["ns0000:MachineSetting2"] to X, replacing any earlier name.
                for (int i = 0; i < _tintBlockList.arraySize; i++)
                {
                    TintBlock_in_TintBlockList tintBlock = _tintBlockList.tintBlock[i];
                    if (tintBlock.entry == false)
                        continue;
                    string key = "ns0000:MachineSetting" + tintBlock.downloadFileID.ToString();
                    string value = tintBlock.name;
                    if (CharacterNames.ContainsKey(key))
                        CharacterNames[key] = value;
                    else
                        CharacterNames.Add(key, value);
                }
                // Renames in place the MachineSetting options of the character type setting that
                // have a fetched name; the other options keep their display names.
                IEnumerable<Option> copySecurityTintBlockList = ((CopySecurityCharacterTypeSetting as Feature).OptionList).Where(opt => opt.OptionName.Contains("MachineSetting"));
                foreach (Option opt in copySecurityTintBlockList)
                {
                    if (CharacterNames.ContainsKey(opt.OptionName))
                        opt.DisplayName = CharacterNames[opt.OptionName];
                }
                BidiMessageWindow.Close();
            }
            catch
            {
                BidiMessageWindow.Close();
            }
        }

        /// <summary>
        /// Same fetch as GetTintBlockList but silent on failure; the dialog uses it when it opens.
        /// </summary>
        private void GetTintBlockListDiscreet()
        {
            if (string.IsNullOrEmpty(PrintHelper.GetInstance().IPAddress))
                return;

            var BidiMessageWindow = new BidiLoadingWindowViewModel();
            WindowViewModelStackController.Current.Push(BidiMessageWindow, false);

            try
            {
                Task.Run(() => getTintBlockList()).Wait();

                if (!_bGetTintBlocklistResult)
                {
                    BidiMessageWindow.Close();
                    return;
                }
                for (int i = 0; i < _tintBlockList.arraySize; i++)
                {
                    TintBlock_in_TintBlockList tintBlock = _tintBlockList.tintBlock[i];
                    if (tintBlock.entry == false)
                        continue;
                    string key = "ns0000:MachineSetting" + tintBlock.downloadFileID.ToString();
                    string value = tintBlock.name;
                    if (CharacterNames.ContainsKey(key))
                        CharacterNames[key] = value;
                    else
                        CharacterNames.Add(key, value);
                }
                IEnumerable<Option> copySecurityTintBlockList = ((CopySecurityCharacterTypeSetting as Feature).OptionList).Where(opt => opt.OptionName.Contains("MachineSetting"));
                foreach (Option opt in copySecurityTintBlockList)
                {
                    if (CharacterNames.ContainsKey(opt.OptionName))
                        opt.DisplayName = CharacterNames[opt.OptionName];
                }
                BidiMessageWindow.Close();
            }
            catch
            {
                BidiMessageWindow.Close();
            }
        }
    }
}
