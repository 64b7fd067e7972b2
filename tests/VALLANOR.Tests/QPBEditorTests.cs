using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using QPBEditor.Utility;
using QPBEditor.ViewModels;
using QPBEditor.ViewModels.Settings;
using QPBEditor.ViewModels.Windows;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility.Snmp;
using VALLANOR.V4PrinterExtension;
using Xunit;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.Tests
{
    /// <summary>
    /// The device-settings editor below its window, with the sample printer: the start-up steps of
    /// QPBEditWindowViewModel.InitializeViewModel after the PowerShell port query (the port's host
    /// is the sample printer's address), the configuration tab, and the save path into the queue
    /// property bag.
    /// </summary>
    public class QPBEditorTests
    {
        /// <summary>The messages the editor shows.</summary>
        private readonly List<string> _messages = new List<string>();
        private readonly PropertyListViewModel _properties;
        private readonly ConfigureTabViewModel _configureTab;

        /// <summary>
        /// The start as the app and the editor make it: services, the helper for the printer and
        /// the port's host, the queue bag read into the property list, the configuration tab filled.
        /// </summary>
        public QPBEditorTests()
        {
            PrinterExtensionStart.RegisterServices();
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new AppStringLookup());
            ServiceProvider.Default.AddService<IMessageHandler>(new SettingDialogTests.Messages { Log = _messages });

            var args = new PrinterExtensionEventArgs(new SamplePrinter(SamplePrinter.DataFolder), PrinterExtensionReason.PrintPreferences);
            PrintHelper.MakePrintHelper(args);
            string printerName = PrintHelper.GetInstance().PrinterName;
            string port = PrintHelper.GetInstance().QueryDriverProperty_async(printerName, "PortName").Result;
            string host = QPBUtils.GetHostNameFromPortPropertiesString(port);
            PrintHelper.QPBEditor_MakePrintHelper(printerName, string.IsNullOrEmpty(host) ? port : host, args);

            _properties = QPBUtils.PopulatePropertyListViewModel();
            PrintHelper.GetInstance().PopulateProperties(_properties.PropertyList.ToDictionary(p => p.PropertyName, p => p.Value));
            PrintHelper.GetInstance().QPBEditor_SetModel(_properties.GetProperty("Config_Model").Value, "SampleSeries", "4.0");

            _configureTab = new ConfigureTabViewModel();
            _configureTab.PopulatePropertyList(_properties, null).Wait();
        }

        private DeviceOption Option(string name)
        {
            return _configureTab.DeviceOptions.Single(o => o.PropertyName == name);
        }

        /// <summary>
        /// SaveProperties below the window, with the paper trays shown: the paper per tray, the
        /// device options, every changed property through the property setter, and the
        /// administrator customization when it was changed.
        /// </summary>
        private static void Save(PropertyListViewModel properties, ConfigureTabViewModel configureTab)
        {
            properties.GetProperty("PaperSettingsPerTray").Value = configureTab.GetPaperSettingsJSON();
            configureTab.SaveDeviceOptionList(properties);
            var setter = new QPBPropertySetter();
            foreach (Property property in properties.PropertyList.Where(p => p.IsDirty))
            {
                if (property.IsValueTypeJsonString)
                    property.Value = PrintHelper.GetInstance().reassembleJsonStringForPowerShell(property.Value);
                setter.AddProperty(property);
            }
            if (QPBSettingViewModelFactory.GetInstance().IsUpdated)
                PrintHelper.GetInstance().SetQueuePropertyBagString("AdministratorCustomize", QPBSettingViewModelFactory.GetInstance().AdminCustomizeQPB);
            Assert.True(setter.SavePropertiesToPowerShellAsync(PrintHelper.GetInstance().PrinterName).Result);
        }

        /// <summary>Calls a view model's private step that its window's handler calls.</summary>
        private static object Private(object viewModel, string method, params object[] arguments)
        {
            return viewModel.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, arguments);
        }

        [Fact]
        public void StartUpReadsTheQueueBagAndSetsTheInstallableOptions()
        {
            Assert.Equal("127.0.0.1", PrintHelper.GetInstance().IPAddress);
            Assert.Equal("VALLANOR Sample 1", _properties.GetProperty("Config_Model").Value);
            Assert.IsType<BooleanProperty>(_properties.GetProperty("WakeOnLanSetting_Flag"));
            Assert.NotNull(_properties.GetProperty("PopupAuthenticationDialog_Flag"));

            // The options of the series, each on the value the bag holds.
            Assert.Equal(new[] { "Config_Finisher", "Config_HardDisk", "Config_Model", "Config_PunchUnit" }, _configureTab.DeviceOptions.Select(o => o.PropertyName).OrderBy(n => n));
            Assert.Equal(new[] { "Finisher", "Hard Disk", "Model", "Punch Unit" }, _configureTab.DeviceOptions.Select(o => o.DisplayName).OrderBy(n => n));
            Assert.Equal("FS-Sample", Option("Config_Finisher").SelectedOption.Name);
            Assert.Equal("PK-Sample", Option("Config_PunchUnit").SelectedOption.Name);
            Assert.True(Option("Config_PunchUnit").IsEnabled);
        }

        /// <summary>
        /// The Auto button (ObtainDeviceOptions): the installed options, finishers and storage that
        /// the SNMP stand-in answers from stubs/device-data.txt select the installable options.
        /// </summary>
        [Fact]
        public void AutoSelectsTheOptionsTheDeviceHasInstalled()
        {
            foreach (var option in _configureTab.DeviceOptions.Where(o => o.PropertyName != "Config_Model"))
            {
                option.SetCurrentlySelectedOption("None");
            }
            var done = new ManualResetEventSlim();
            _configureTab.PropertyChanged += (s, e) => { if (e.PropertyName == "DeviceOptions") done.Set(); };

            _configureTab.ObtainDeviceOptionsCommand.Execute(null);

            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            Assert.Empty(_messages);
            // The finisher by its option entry, the punch unit by its option entry and the punch
            // function of the finisher, the hard disk by a storage row of nonzero size.
            Assert.Equal(new[] { "FS-Sample", "PK-Sample", "Installed" }, new[] { "Config_Finisher", "Config_PunchUnit", "Config_HardDisk" }.Select(name => Option(name).SelectedOption.Name));
            Assert.Equal("PK-Sample", DeviceSettingsCollection.GetInstance().AutoSettingsList["Config_PunchUnit"]);
        }

        [Fact]
        public void InstallableOptionConstraintsFollowTheSelection()
        {
            // "(Config_Finisher == 'None') -> /DISABLE PunchUnit": no finisher greys the punch unit out.
            Option("Config_Finisher").SetCurrentlySelectedOption("None");
            DeviceSettingsCollection.GetInstance().DoConstraints(null, false);
            Assert.False(Option("Config_PunchUnit").IsEnabled);

            Option("Config_Finisher").SetCurrentlySelectedOption("FS-Sample");
            DeviceSettingsCollection.GetInstance().DoConstraints(null, false);
            Assert.True(Option("Config_PunchUnit").IsEnabled);

            // An option the series does not list is hidden from the choice, and a name that is not
            // offered falls back to the first option shown.
            DeviceSettingsCollection.GetInstance().AvailableOptionList["SampleSeries"]["Config_PunchUnit"] = new List<string> { "None" };
            DeviceSettingsCollection.GetInstance().ResetSettingsList("SampleSeries");
            Assert.Equal(new[] { "None" }, Option("Config_PunchUnit").DisplayOptionList.Select(o => o.Name));
            Option("Config_PunchUnit").SetCurrentlySelectedOption("PK-Sample");
            Assert.Equal("None", Option("Config_PunchUnit").SelectedOption.Name);
        }

        /// <summary>
        /// The wake-on-LAN dialog's Default (its OK names WPF's message box, which Mono does not
        /// load): it clears the flag and the address, and a list without the flag property has
        /// nothing to clear.
        /// </summary>
        [Fact]
        public void WakeOnLanDefaultClearsTheFlagAndTheAddress()
        {
            var window = new WakeOnLanWindowViewModel(_properties);
            window.WakeOnLanFlag.Checked = true;
            window.WakeOnLanMACAddress.Value = "00-1A-2B-3C-4D-5E";
            window.Default();
            Assert.False(window.WakeOnLanFlag.Checked);
            Assert.Equal("", window.WakeOnLanMACAddress.Value);

            new WakeOnLanWindowViewModel(new PropertyListViewModel()).Default();
        }

        [Fact]
        public void PassphraseIsCheckedOnlyWhenSwitchedOn()
        {
            Assert.True(_configureTab.CheckPassphraseIsValid());

            _configureTab.EncryptionPassphraseFlag.Checked = true;
            _configureTab.EncryptionPassphrase.Value = "";
            Assert.False(_configureTab.CheckPassphraseIsValid());
            Assert.Single(_messages);

            _configureTab.EncryptionPassphrase.Value = "Secret-1";
            Assert.True(_configureTab.CheckPassphraseIsValid());
            Assert.Single(_messages);
        }

        [Fact]
        public void SaveWritesTheChangedPropertiesWithThePassphraseEncrypted()
        {
            Option("Config_Finisher").SetCurrentlySelectedOption("None");
            _configureTab.EncryptionPassphraseFlag.Checked = true;
            _configureTab.EncryptionPassphrase.Value = "Secret-1";

            Save(_properties, _configureTab);

            IPrinterPropertyBag bag = PrintHelper.GetInstance().GetQueue().GetProperties();
            Assert.Equal("None", bag.GetString("Config_Finisher"));
            Assert.Equal(1, bag.GetInt32("encryptionPassphrase_Flag"));
            string stored = bag.GetString("encryptionPassphrase");
            Assert.NotEqual("Secret-1", stored);
            Assert.Equal("Secret-1", EncryptionPInvoke.DecryptString(stored));
            // The trays as the paper settings read them back, with single quotes for PowerShell.
            Assert.DoesNotContain("\"", bag.GetString("PaperSettingsPerTray"));
            Assert.NotEmpty(new DevicePaperSettingsCollection().GetPaperSettingsPerTray(bag.GetString("PaperSettingsPerTray")));
            Assert.Equal("VALLANOR Sample 1", bag.GetString("Config_Model"));
        }

        [Fact]
        public void DeviceModelComesFromTheSysObjectIdOrIsBaseline()
        {
            // The SNMP stand-in (libkmbd) answers for the device of stubs/device-data.txt.
            PrintHelper.GetInstance().SnmpSettings.Port = 161;
            Property autoConfig = _properties.GetProperty("AutoConfig");
            PrintHelper.GetInstance().QPBEditor_SetModel("NotSpecified", "SampleSeries", null);

            Assert.Equal("VALLANOR Sample 1", ObtainDeviceUtil.UpdateDeviceModel(autoConfig, null, "127.0.0.1"));
            Assert.Equal("VALLANOR Sample 1", PrintHelper.GetInstance().CurrentModel);

            var other = new Property("AutoConfig");
            other.Value = autoConfig.Value.Replace("18334.1.2.1.2.100", "18334.1.2.1.2.999");
            Assert.Equal("Baseline", ObtainDeviceUtil.UpdateDeviceModel(other, null, "127.0.0.1"));
        }

        /// <summary>
        /// The Auto button's matching of the device's units against AutoConfig: a unit named by
        /// several parts needs them all, a unit with more of the device's functions wins over a
        /// single-function one listed before it, and a unit listed without functions ends no scan.
        /// </summary>
        [Fact]
        public void AutoMatchesEveryPartOfAUnitAndPrefersTheUnitWithMoreFunctions()
        {
            var autoConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, List<AutoConfigItem>>>(
                "{'Config_SaddleKit':[{'Name':'Both','KeyValues':[{'Key':'OptionType','Value':'FinisherOption'},{'Key':'OptionName','Value':'PK-X|PK-B'}]}]," +
                "'Config_PunchUnit':[{'Name':'NoFunctions','KeyValues':[{'Key':'OptionType','Value':'FinisherOption'},{'Key':'OptionName','Value':'PK-C'}]}," +
                "{'Name':'Punch','KeyValues':[{'Key':'OptionType','Value':'FinisherOption'},{'Key':'OptionName','Value':'PK-A'},{'Key':'Functions','Value':'BDCFIN_PUNCH2'}]}," +
                "{'Name':'PunchZFold','KeyValues':[{'Key':'OptionType','Value':'FinisherOption'},{'Key':'OptionName','Value':'PK-B'},{'Key':'Functions','Value':'BDCFIN_PUNCH2|BDCFIN_ZFOLD'}]}]}");
            autoConfig["Config_PunchZFoldUnit"] = autoConfig["Config_PunchUnit"];
            var options = new[] { "PK-A", "PK-B" }.Select(name => new BDC3_OPTION { OptionType = BDC3_OPTION_TYPE.BDC3_OPTION_TYPE_FINISHEROPTION, OptionName = name }).ToArray();
            var finishers = new List<BDC3_FINISHER> { new BDC3_FINISHER { Functions = BDC3_FIN.BDCFIN_PUNCH2 | BDC3_FIN.BDCFIN_ZFOLD } };

            Assert.Empty(ObtainDeviceUtil.getOptionFromDevice("Config_SaddleKit", options, autoConfig));
            Assert.Equal("PunchZFold", ObtainDeviceUtil.getPunchUnitOptionFromDevice("Config_PunchUnit", options, finishers, autoConfig).Single().Name);
            Assert.Equal("PunchZFold", ObtainDeviceUtil.getZFoldOptionFromDevice("Config_PunchZFoldUnit", options, finishers, autoConfig).Single().Name);
        }

        /// <summary>
        /// Cancel in the paper tray dialog of a series that shows only some trays gives each tray
        /// back its own settings.
        /// </summary>
        [Fact]
        public void CancellingThePaperTraysKeepsEachTraysSettings()
        {
            Property customize = _properties.GetProperty("QPBEditorCustomizeSettings");
            customize.Value = customize.Value.Replace("\"SNMPSettings\"", "\"SupportedTrays\":[\"" + PaperSettingsManager.GetInstance().GetPageInputBinFromMIB(2) + "\"],\"SNMPSettings\"");
            List<PaperSettingsProperty> trays = _configureTab.PaperSettings;
            var window = new PaperTraySettingsWindowViewModel(_properties, trays);
            window.DevicePaperSetting[0].selectedPaperSize = "psk:ISOA4";

            window.Cancel();

            PaperSettingsProperty tray2 = trays.Single(t => t.InputTrayIndex == 2);
            Assert.Equal(new[] { "psk:ISOA3", "SEF", "ns0000:Recycled" }, new[] { tray2.selectedPaperSize, tray2.selectedInputDirection, tray2.selectedPaperType });
        }

        /// <summary>
        /// The editor as the Configure button's restart opens it: RestartPE's init file turns the
        /// app's start to the editor branch. The editor window's own start (InitializeViewModel)
        /// and Save (SaveProperties) need WPF, so their steps run here as they run them, and each
        /// dialog's view model is driven as its window drives it.
        /// </summary>
        [Fact]
        public void TheRestartedEditorDetectsTheModelObtainsSetsPaperAndCustomizes()
        {
            // RestartPE's init file, as the preferences window leaves it.
            Directory.CreateDirectory(KW.DEVICE_SETTINGS.GetQPBEditorInitFileLocation());
            File.WriteAllText(KW.DEVICE_SETTINGS.GetQPBEditorInitFilePath(), EncryptionPInvoke.EncryptString(new QPBEditorInitSettings("500", "400", "http://127.0.0.1/").ToString()));
            var printer = new SamplePrinter(SamplePrinter.DataFolder);
            IPrinterPropertyBag bag = printer.Queue.GetProperties();
            // Not configured yet, with SNMP v3 settings saved earlier.
            bag.SetString("Config_Model", "NotSpecified");
            bag.SetString("SNMPSettings", "{'Version':'1','UserName':'reader','SecLevel':'0','PortSetting':'161'}");
            var args = new PrinterExtensionEventArgs(printer, PrinterExtensionReason.PrintPreferences);

            // App: the start, then its editor branch.
            PrinterExtensionStart.RegisterServices();
            PrinterExtensionStart.LoadPrinter(args);
            Assert.True(PrintHelper.GetInstance().IsQPBEditor);
            Assert.Equal("400", PrintHelper.GetInstance().QpbEditorInitSettings.MidTop);
            PrinterExtensionStart.LoadSettings();

            // InitializeViewModel: its services, the helper for the port's host, the queue bag with
            // the saved SNMP settings and destination applied.
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new AppStringLookup());
            ServiceProvider.Default.AddService<IMessageHandler>(new SettingDialogTests.Messages { Log = _messages });
            string port = PrintHelper.GetInstance().QueryDriverProperty_async(printer.Queue.Name, "PortName").Result;
            string host = QPBUtils.GetHostNameFromPortPropertiesString(port);
            PrintHelper.QPBEditor_MakePrintHelper(printer.Queue.Name, string.IsNullOrEmpty(host) ? port : host, args);
            PropertyListViewModel properties = QPBUtils.PopulatePropertyListViewModel();
            PrintHelper.GetInstance().PopulateProperties(properties.PropertyList.ToDictionary(p => p.PropertyName, p => p.Value));
            PrintHelper.GetInstance().SnmpSettings = PrintHelper.GetInstance().ParseSnmpSettings(properties.GetProperty("SNMPSettings").Value);
            Assert.Equal(BDC3_SNMP_VERSION.BDC3_SNMP_V3, PrintHelper.GetInstance().SnmpSettings.SnmpVersion);
            Assert.Equal("reader", PrintHelper.GetInstance().SnmpSettings.SecurityName);

            // No model: Select Model's Auto button asks the device with those settings (its
            // command's async void body names the window; the device query it awaits runs here).
            var select = new SelectModelWindowViewModel(properties, PrintHelper.GetInstance().PortAddress, false);
            Assert.Null(select.SelectedModel);
            ((Task)Private(select, "UpdateDeviceModelAsync", properties.GetProperty("AutoConfig"), properties.GetProperty("OAPIFunctionVersionMapping"), PrintHelper.GetInstance().IPAddress)).Wait();
            select.Save();
            Assert.Equal("VALLANOR Sample 1", properties.GetProperty("Config_Model").Value);
            PrintHelper.GetInstance().QPBEditor_SetModel("VALLANOR Sample 1", "SampleSeries", "4.0");
            var configureTab = new ConfigureTabViewModel();
            configureTab.PopulatePropertyList(properties, null).Wait();

            // Obtain Settings: OK with the typed address.
            var obtain = new ObtainSettingsWindowViewModel(properties);
            obtain.DestinationSettingsPortFlag.Checked = false;
            obtain.DestinationSettingsAddressFlag.Checked = true;
            obtain.DestinationSettingsAddress.Value = "127.0.0.1";
            obtain.Save();
            Assert.True(obtain.IsClosed);
            Assert.Equal("1", properties.GetProperty("DestCustomize").Value);

            // Set Paper, with fewer papers stored than the series has: the Type box's selection
            // and the typed name are what Save writes.
            properties.GetProperty("CustomPaperTypes").Value = "[{'DisplayName':'Custom Paper 1','Type':'psk:Plain'}]";
            var setPaper = new SetPaperWindowViewModel(properties);
            Assert.Equal(3, setPaper.CustomPapers.Count);
            var paperType = (Feature)setPaper.PaperTypeSetting;
            paperType.CurrentlySelectedOption = paperType.OptionList.Single(o => o.OptionName == "ns0000:Thick1");
            Assert.Equal("ns0000:Thick1", paperType.CurrentlySelectedOption.OptionName);
            setPaper.CustomPapers[0].CustomPaperName.SetCurrentValue("Bob's");
            setPaper.Save();

            // Admin Customize, over a stored entry whose mode names no option: the colour locked to grayscale and two-sided made the default,
            // exported, put back to the defaults, and imported again; its OK keeps the result for
            // the editor's Save.
            PrintHelper.GetInstance().SetQueuePropertyBagString("AdministratorCustomize", "{'ns0000:JobKMJobID':{'Mode':'Unknown','Value':'1'},'ns0000:JobBoxFName':{'Mode':'Unknown','Value':''}}");
            var admin = new AdminCustomizeWindowViewModel(properties);
            var colorMode = (Feature)admin.SelectColorAdminSettingViewModel.ColorSettingMode;
            var duplexMode = (Feature)admin.PrintTypeAdminSettingViewModel.PrintTypeSettingMode;
            colorMode.SetCurrentOption("Lock");
            ((Feature)admin.SelectColorAdminSettingViewModel.ColorSetting).SetCurrentOption("psk:Grayscale");
            duplexMode.SetCurrentOption("Default");
            ((Feature)admin.PrintTypeAdminSettingViewModel.PrintTypeSetting).SetCurrentOption("psk:TwoSidedLongEdge");
            // Export writes what this gives through a file dialog, which does not run here.
            string exported = (string)Private(admin, "GetAdminCustomizeSettingJSONString", true, false);
            Assert.Contains("Config_Model", exported);
            admin.Default();
            Assert.Equal("None", colorMode.CurrentlySelectedOption.OptionName);
            Assert.Equal("None", duplexMode.CurrentlySelectedOption.OptionName);
            admin.importAdminCustomProcess(exported);
            Assert.Equal("Lock", colorMode.CurrentlySelectedOption.OptionName);
            Assert.Equal("Default", duplexMode.CurrentlySelectedOption.OptionName);
            admin.Save();
            Assert.True(admin.IsClosed);

            // The editor's Save, with the paper trays shown: SetVisibility finds each customize
            // setting.
            QPBEditorCustomizeSettings customize = QPBUtils.GetCustomizeSettings(properties);
            Assert.DoesNotContain(null, new[] { customize.EncryptionPassphrase, customize.SetPaperNameByUser, customize.AuthenticationSettings, customize.SecurePrintSettings });
            Assert.Equal("Enable", customize.PaperTrayInformation);
            Save(properties, configureTab);
            Assert.Equal(1, bag.GetInt32("DestCustomize"));
            Assert.Equal("127.0.0.1", bag.GetString("DestAddress"));
            var customPapers = Newtonsoft.Json.JsonConvert.DeserializeObject<List<VALLANOR.V4DriverCommonLib.Model.JSON.CustomPaperTypeJSON>>(bag.GetString("CustomPaperTypes"));
            Assert.Equal(new[] { "Bob's", "ns0000:Thick1" }, new[] { customPapers[0].DisplayName, customPapers[0].Type });
            Assert.NotEmpty(new DevicePaperSettingsCollection().GetPaperSettingsPerTray(bag.GetString("PaperSettingsPerTray")));
            var customized = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, AdminCustomizeSetting>>(bag.GetString("AdministratorCustomize"));
            Assert.Equal("Lock", customized["psk:PageOutputColor"].Mode);
            Assert.Equal("psk:Grayscale", customized["psk:PageOutputColor"].Value);
            Assert.Equal("Default", customized["psk:JobDuplexAllDocumentsContiguously"].Mode);
            Assert.Equal("psk:TwoSidedLongEdge", customized["psk:JobDuplexAllDocumentsContiguously"].Value);
            // The editor ends here; its customization is not kept for the next test.
            configureTab.ConfigureTabCancel();
        }
    }
}
