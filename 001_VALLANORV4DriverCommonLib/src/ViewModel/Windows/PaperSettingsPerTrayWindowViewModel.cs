/*
 * Lets the user edit the paper type for each input tray on a private copy of the current print
 * settings, next to the paper settings the device reports. The constructor builds the device list
 * and the six per-tray media-type settings, drops trays that the customize settings do not
 * support, picks the tray to show, then runs constraints on the copy. The constraints-completed
 * handler sets each tray setting's enabled state from the matching PageInputBin option. Save
 * writes the copy back to the current print settings and syncs PageMediaType to the chosen tray;
 * Cancel only closes, so the copy is discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Utility.Snmp;
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows;
using System.Security.Principal;
using Newtonsoft.Json;
using VALLANOR.V4DriverCommonLib.Model.JSON;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class PaperSettingsPerTrayWindowViewModel : WindowViewModel
    {
        public const String WINDOW_ID = "PAPER_SETTINGS_WINDOW";
        public PaperSettingsPerTrayWindowViewModel() : base(WINDOW_ID)
        {
            this.PaperSettingsWindowTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_PaperSettingsTitle");
            this.DeviceStatusTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_DeviceStatus");
            this.PaperTypeSettingsTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_PaperTypeSettings_" + PrintHelper.GetInstance().CurrentSeries);
            this.InputTrayTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_Tray");
            this.InputSizeTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_Size");
            this.InputDirectionTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_Direction");
            this.InputPaperTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_PaperType");
            // The device collection is copied, so tray filtering in this window does not change
            // the manager's collection.
            this.PaperSettingsData = new DevicePaperSettingsCollection(PaperSettingsManager.GetInstance().CurrentDevicePaperSettingsCollection);
            if (this.PaperSettingsData == null) return;
            this.DevicePaperSetting = this.PaperSettingsData.GetPaperSettingsPerTrayFromQPB();
            QPBEditorCustomizeSettings tempSetting = PrintHelper.GetInstance().GetCustomizeSettings();
            // A null SupportedTrays means no tray filtering: every device tray is kept.
            if (tempSetting.SupportedTrays != null)
            {
                List<PaperSettingsProperty> temp = new List<PaperSettingsProperty>();
                foreach (PaperSettingsProperty item in this.DevicePaperSetting)
                    if (tempSetting.SupportedTrays.Contains(PaperSettingsManager.GetInstance().GetPageInputBinFromMIB(item.InputTrayIndex)))
                        temp.Add(item);
                this.DevicePaperSetting = temp;
            }
            this.UserPaperSetting = new List<PrinterSetting>();
            // All edits go to this copy, never to CurrentPrintSettings directly, until Save copies
            // it back.
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            _inputBinFeature = copy.SettingsList["psk:PageInputBin"] as Feature;
            this.ReflectDeviceLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_ReflectDeviceStatus");
            // Fields 0000 to 0005 map in order to Tray1 to Tray4, LCT and ManualFeed; the switch
            // below, the constraints handler and Save all rely on this order.
            this.JobKM_Tray0000Settings = copy.SettingsList["ns0000:JobInputBinTray1_MediaType"];
            this.JobKM_Tray0001Settings = copy.SettingsList["ns0000:JobInputBinTray2_MediaType"];
            this.JobKM_Tray0002Settings = copy.SettingsList["ns0000:JobInputBinTray3_MediaType"];
            this.JobKM_Tray0003Settings = copy.SettingsList["ns0000:JobInputBinTray4_MediaType"];
            this.JobKM_Tray0004Settings = copy.SettingsList["ns0000:JobInputBinLCT_MediaType"];
            this.JobKM_Tray0005Settings = copy.SettingsList["ns0000:JobInputBinManualFeed_MediaType"];
            // Runs before the trays are filtered, so even unsupported trays get the custom paper
            // names.
            this.SetCustomPaperNames(this.JobKM_Tray0000Settings);
            this.SetCustomPaperNames(this.JobKM_Tray0001Settings);
            this.SetCustomPaperNames(this.JobKM_Tray0002Settings);
            this.SetCustomPaperNames(this.JobKM_Tray0003Settings);
            this.SetCustomPaperNames(this.JobKM_Tray0004Settings);
            this.SetCustomPaperNames(this.JobKM_Tray0005Settings);
            this.UserPaperSetting.Add(this.JobKM_Tray0000Settings);
            this.UserPaperSetting.Add(this.JobKM_Tray0001Settings);
            this.UserPaperSetting.Add(this.JobKM_Tray0002Settings);
            this.UserPaperSetting.Add(this.JobKM_Tray0003Settings);
            this.UserPaperSetting.Add(this.JobKM_Tray0004Settings);
            this.UserPaperSetting.Add(this.JobKM_Tray0005Settings);
            // Each setting's Name must be a key in JobTrayToPageInputBin, or the dictionary lookup
            // throws.
            if (tempSetting.SupportedTrays != null)
            {
                List<PrinterSetting> temp = new List<PrinterSetting>();
                foreach (PrinterSetting item in this.UserPaperSetting)
                {
                    string pageInputBin = PaperSettingsManager.GetInstance().JobTrayToPageInputBin[item.Name];
                    if (tempSetting.SupportedTrays.Contains(pageInputBin))
                        temp.Add(item);
                }
                this.UserPaperSetting = temp;
            }
            // Selects the tray whose media type is shown. A bin outside the six cases, such as
            // "psk:AutoSelect", falls to the default branch: Tray1 if its bin option is enabled,
            // otherwise manual feed.
            string putPageInputBin = copy.SettingsList["psk:PageInputBin"].GetCurrentValue() as string;
            switch (putPageInputBin)
            {
                case "ns0000:TRAY1":
                    this.SelectedTray = JobKM_Tray0000Settings;
                    break;
                case "ns0000:TRAY2":
                    this.SelectedTray = JobKM_Tray0001Settings;
                    break;
                case "ns0000:TRAY3":
                    this.SelectedTray = JobKM_Tray0002Settings;
                    break;
                case "ns0000:TRAY4":
                    this.SelectedTray = JobKM_Tray0003Settings;
                    break;
                case "ns0000:TRAYLCT":
                    this.SelectedTray = JobKM_Tray0004Settings;
                    break;
                case "psk:MANUAL":
                    this.SelectedTray = JobKM_Tray0005Settings;
                    break;
                default:
                    if (_inputBinFeature.GetOption("ns0000:TRAY1").IsEnabled)
                    {
                        this.SelectedTray = JobKM_Tray0000Settings;
                        break;
                    }
                    this.SelectedTray = JobKM_Tray0005Settings;
                    break;
            }

            // If the manual-feed paper type currently selected is disabled, the first enabled
            // option is selected in its place. The check on the current option repeats for each
            // option, and the loop stops after the first change.
            Feature tempSelectFeature = JobKM_Tray0005Settings as Feature;
            if (tempSelectFeature != null)
            {
                foreach (Option opt in tempSelectFeature.OptionList)
                {
                    if (opt.IsEnabled && !tempSelectFeature.CurrentlySelectedOption.IsEnabled)
                    {
                        tempSelectFeature.SetCurrentlySelectedOption(opt, false);
                        break;
                    }
                }
            }
            // The handler is attached before DoConstraints so that it also runs for this first
            // constraints pass.
            copy.OnConstraintsCompleted += new EventHandler<ConstraintsCompletedEventArgs>(copy_OnConstraintsCompleted);
            copy.DoConstraints(null, true);
            // Labels are hidden on all six settings, including any that were filtered out of
            // UserPaperSetting.
            this.JobKM_Tray0000Settings.ShowLabel = false;
            this.JobKM_Tray0001Settings.ShowLabel = false;
            this.JobKM_Tray0002Settings.ShowLabel = false;
            this.JobKM_Tray0003Settings.ShowLabel = false;
            this.JobKM_Tray0004Settings.ShowLabel = false;
            this.JobKM_Tray0005Settings.ShowLabel = false;
            // Runs last, so the enabled state that comes from the configured paper source unit is
            // applied after the constructor's constraints pass.
            this.SetEnableFromSupported();
        }

        /// <summary>
        /// Gives custom options CustomType01 and up the display names stored as a JSON list in the
        /// queue property "CustomPaperTypes". It is skipped when the property is empty or the
        /// setting is not available, and it only acts on Feature settings.
        /// </summary>
        private void SetCustomPaperNames(PrinterSetting MediaTypeSetting)
        {
            string customPaperTypesString = PrintHelper.GetInstance().GetQueuePropertyBagString("CustomPaperTypes");
            if (string.IsNullOrEmpty(customPaperTypesString))
                return;
            if (!MediaTypeSetting.IsAvailable)
                return;
            if (MediaTypeSetting is Feature)
            {
                List<CustomPaperTypeJSON> customPaperTypes = JsonConvert.DeserializeObject<List<CustomPaperTypeJSON>>(customPaperTypesString);
                List<Option> options = (MediaTypeSetting as Feature).OptionList;
                // For i = 0 the option name is "ns0000:CustomType01" and it takes
                // customPaperTypes[0]. The JSON list must hold at least
                // QPBSupportedCustomMediaTypeNo entries, and each named option must exist, or this
                // line throws.
                for (int i = 0; i < CustomPaperQPBUtil.QPBSupportedCustomMediaTypeNo; i++)
                {
                    var optionName = "ns0000:CustomType" + (i + 1).ToString("D2");
                    options.Find(p => p.OptionName == optionName).DisplayName = customPaperTypes[i].DisplayName;
                }
            }
        }

        /// <summary>
        /// Keeps each tray's media-type setting usable only while its PageInputBin option is
        /// enabled after constraints.
        /// </summary>
        private void copy_OnConstraintsCompleted(object sender, EventArgs e)
        {
            this.JobKM_Tray0000Settings.IsEnabled = _inputBinFeature.GetOption("ns0000:TRAY1").IsEnabled;
            this.JobKM_Tray0001Settings.IsEnabled = _inputBinFeature.GetOption("ns0000:TRAY2").IsEnabled;
            this.JobKM_Tray0002Settings.IsEnabled = _inputBinFeature.GetOption("ns0000:TRAY3").IsEnabled;
            this.JobKM_Tray0003Settings.IsEnabled = _inputBinFeature.GetOption("ns0000:TRAY4").IsEnabled;
            this.JobKM_Tray0004Settings.IsEnabled = _inputBinFeature.GetOption("ns0000:TRAYLCT").IsEnabled;
            this.JobKM_Tray0005Settings.IsEnabled = _inputBinFeature.GetOption("psk:MANUAL").IsEnabled;
            // When the output size is one of the two tab sizes, the Tab paper type is re-enabled
            // on the tray being shown.
            if (copy.ProvideValue("ns0000:PageOutPSize").Equals("ns0000:FBA4TAB") || copy.ProvideValue("ns0000:PageOutPSize").Equals("ns0000:FBLETTERTAB"))
            {
                var _TabOption = (SelectedTray as Feature).GetOption("ns0000:Tab");
                _TabOption.IsEnabled = true;
            }
        }

        /// <summary>
        /// The handler is detached from the copy here, which lets this view model be released when
        /// the window goes away.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            copy.OnConstraintsCompleted -= copy_OnConstraintsCompleted;
        }

        #region Properties
        public String PaperSettingsWindowTitle { get; set; }
        public String DeviceStatusTitle { get; set; }
        public String PaperTypeSettingsTitle { get; set; }
        public String InputTrayTitle { get; set; }
        public String InputSizeTitle { get; set; }
        public String InputDirectionTitle { get; set; }
        public String InputPaperTitle { get; set; }
        public DevicePaperSettingsCollection PaperSettingsData { get; set; }
        public List<PaperSettingsProperty> DevicePaperSetting { get; set; }
        public List<PrinterSetting> UserPaperSetting { get; set; }
        public String ReflectDeviceLabel { get; set; }
        /// <summary>
        /// The working copy of the print settings that every edit in this window goes to.
        /// </summary>
        private PrintSettingsCollection copy;
        /// <summary>
        /// The PageInputBin feature of the copy. Its options' enabled flags decide which tray
        /// settings are enabled.
        /// </summary>
        private Feature _inputBinFeature;
        private PrinterSetting _selectedTray;
        /// <summary>
        /// Raises change notification so the view switches the tray setting it shows.
        /// </summary>
        public PrinterSetting SelectedTray
        {
            get { return _selectedTray; }
            set
            {
                _selectedTray = value;
                OnPropertyChanged("SelectedTray");
            }
        }

        public PrinterSetting JobKM_TrayAutoSettings { get; set; }
        public PrinterSetting JobKM_Tray0000Settings { get; set; }
        public PrinterSetting JobKM_Tray0001Settings { get; set; }
        public PrinterSetting JobKM_Tray0002Settings { get; set; }
        public PrinterSetting JobKM_Tray0003Settings { get; set; }
        public PrinterSetting JobKM_Tray0004Settings { get; set; }
        public PrinterSetting JobKM_Tray0005Settings { get; set; }
        #endregion
        #region Commands
        private DelegateCommand _copySettings;
        /// <summary>
        /// Created lazily. It can always execute, and it copies the device-reported paper types
        /// into the working settings.
        /// </summary>
        public ICommand CopyDeviceSettings
        {
            get
            {
                if (_copySettings == null)
                {
                    _copySettings = new DelegateCommand((o) => { return true; }, (o) => { this.CopySettingsExecute(); });
                }
                return _copySettings;
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Uses the usual two-call pattern. The first call passes a null buffer to get
        /// inputTrayCount, and the second fills an array of that size. A nonzero return from either
        /// call throws.
        /// </summary>
        private BDC3_INPUT_TRAY[] getInputTrayInfoSnmp()
        {
            BDC3_COMM commInfo = KmbdDllWrapper.getDefaultCommInfo(PrintHelper.GetInstance().IPAddress, PrintHelper.GetInstance().SnmpSettings);
            UInt32 inputTrayCount = 0;
            UInt32 outputTrayCount = 0xFFFFFFFF;
            UInt32 getMode = 1; //all input tray data
            // On success this call sets inputTrayCount to the number of trays, which sizes the
            // array below.
            if (0 != KmbdDllWrapper.Bdc3GetInputTrayInfo(ref commInfo, ref inputTrayCount, outputTrayCount, ref getMode, null))
            {
                //get data error
                throw new Exception();
            }

            BDC3_INPUT_TRAY[] trayInfo = new BDC3_INPUT_TRAY[inputTrayCount];

            if (0 != KmbdDllWrapper.Bdc3GetInputTrayInfo(ref commInfo, ref inputTrayCount, outputTrayCount, ref getMode, trayInfo))
            {
                //get data error
                throw new Exception();
            }

            return trayInfo;
        }

        private void CopySettingsExecute()
        {
            CopyDeviceSettingsFromTop();
        }

        /// <summary>
        /// Enables or disables each device tray's setting in the copy, depending on whether its
        /// tray index is in the supported list for the series and the configured paper source unit.
        /// </summary>
        private void SetEnableFromSupported()
        {
            List<Int32> supportedtrays = new List<int>();
            String option = PrintHelper.GetInstance().GetDeviceSettingValue("Config_PaperSourceUnit");
            // For C754Series, "LU204" removes index 5, "LU301" removes index 6, and any other
            // value removes both. For example, with no unit set only the remaining indexes stay
            // enabled.
            if (PrintHelper.GetInstance().CurrentSeries == "C754Series")
            {
                supportedtrays = PaperSettingsManager.GetInstance()._paperSettingsCollection.trayIndexToTray_C754Series.Keys.ToList();
                if (option == "LU204")
                    supportedtrays.Remove(5);
                else if (option == "LU301")
                    supportedtrays.Remove(6);
                else
                {
                    supportedtrays.Remove(5);
                    supportedtrays.Remove(6);
                }
            }
            else
            {
                // For any other series, "PC113" or "PC413" removes index 4, and any other value
                // removes indexes 3 and 4.
                supportedtrays = PaperSettingsManager.GetInstance()._paperSettingsCollection.trayIndexToTray_367Series.Keys.ToList();
                if (option == "PC113")
                    supportedtrays.Remove(4);
                else if (option == "PC413")
                    supportedtrays.Remove(4);
                else
                {
                    supportedtrays.Remove(3);
                    supportedtrays.Remove(4);
                }
            }
            // Only trays that the device reported are touched. Settings for other trays keep
            // whatever enabled state the constraints gave them.
            foreach (PaperSettingsProperty paperSetting in this.DevicePaperSetting)
            {
                string tray = PaperSettingsManager.GetInstance().GetInputTrayFromMIB(paperSetting.InputTrayIndex);
                if (supportedtrays.Contains(paperSetting.InputTrayIndex))
                {
                    this.copy.SettingsList[tray].IsEnabled = true;
                }
                else
                {
                    this.copy.SettingsList[tray].IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// For each tray the device reported, writes that tray's paper type into the matching
        /// setting of the copy.
        /// </summary>
        private void CopyDeviceSettingsFromTop()
        {
            foreach (PaperSettingsProperty paperSetting in this.DevicePaperSetting)
            {
                string tray = PaperSettingsManager.GetInstance().GetInputTrayFromMIB(paperSetting.InputTrayIndex);
                String media = paperSetting.selectedPaperType;
                this.copy.SettingsList[tray].SetCurrentValue(media);
            }
            // Run again after the values change, so that trays the paper source unit does not
            // support end up disabled.
            SetEnableFromSupported();
        }
        #endregion

        /// <summary>
        /// The working copy is simply dropped, so nothing edited here reaches CurrentPrintSettings.
        /// </summary>
        public override void Cancel()
        {
            this.Close();
        }

        public override void Save()
        {
            // The copy is applied first, so the reads below see the values edited in this window.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            string pageInputBin = PrintSettingsManager.GetInstance().CurrentPrintSettings["psk:PageInputBin"].GetCurrentValue().ToString();
            PrinterSetting selectedPaperType = PrintSettingsManager.GetInstance().CurrentPrintSettings["psk:PageMediaType"];
            string medialType = selectedPaperType.GetCurrentValue().ToString();
            // PageMediaType is only synced when a specific tray is chosen. If the bin matches none
            // of the six trays, medialType keeps the current PageMediaType value. For example,
            // "ns0000:TRAY2" copies the Tray2 media type into PageMediaType.
            if (pageInputBin != "psk:AutoSelect")
            {
                if (pageInputBin == "ns0000:TRAY1")
                {
                    medialType = PrintSettingsManager.GetInstance().CurrentPrintSettings["ns0000:JobInputBinTray1_MediaType"].GetCurrentValue().ToString();
                }
                if (pageInputBin == "ns0000:TRAY2")
                {
                    medialType = PrintSettingsManager.GetInstance().CurrentPrintSettings["ns0000:JobInputBinTray2_MediaType"].GetCurrentValue().ToString();
                }
                if (pageInputBin == "ns0000:TRAY3")
                {
                    medialType = PrintSettingsManager.GetInstance().CurrentPrintSettings["ns0000:JobInputBinTray3_MediaType"].GetCurrentValue().ToString();
                }
                if (pageInputBin == "ns0000:TRAY4")
                {
                    medialType = PrintSettingsManager.GetInstance().CurrentPrintSettings["ns0000:JobInputBinTray4_MediaType"].GetCurrentValue().ToString();
                }
                if (pageInputBin == "ns0000:TRAYLCT")
                {
                    medialType = PrintSettingsManager.GetInstance().CurrentPrintSettings["ns0000:JobInputBinLCT_MediaType"].GetCurrentValue().ToString();
                }
                if (pageInputBin == "psk:MANUAL")
                {
                    medialType = PrintSettingsManager.GetInstance().CurrentPrintSettings["ns0000:JobInputBinManualFeed_MediaType"].GetCurrentValue().ToString();            
                }
                selectedPaperType.SetCurrentValue(medialType);
            }
            this.Close();
        }
    }
}
