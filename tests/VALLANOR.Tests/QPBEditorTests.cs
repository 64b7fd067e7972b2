using System;
using System.Collections.Generic;
using System.Linq;
using QPBEditor.Utility;
using QPBEditor.ViewModels;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using Xunit;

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
        /// <summary>Records the messages the editor shows.</summary>
        private sealed class Messages : IMessageHandler
        {
            public readonly List<string> Shown = new List<string>();
            public void ShowMessage(string message, string title, MessageButtonStyle messageButtonStyle = MessageButtonStyle.OK, MessageIconStyle messageIconStyle = MessageIconStyle.None, MessageDialogResultHandler handler = null) { Shown.Add(message); }
            public void ShowMessage(string message, string title, MessageDialogResultHandler handler) { Shown.Add(message); }
            public void ShowMessage(string message, string title, MessageButtonStyle messageButtonStyle, MessageDialogResultHandler handler) { Shown.Add(message); }
            public void ShowWarningMessage(string message, string title) { Shown.Add(message); }
            public void ShowWarningMessage(string message, string title, MessageDialogResultHandler handler) { Shown.Add(message); }
            public void ShowInformationMessage(string message, string title) { Shown.Add(message); }
            public void ShowYesNoMessage(string message, string title, MessageDialogResultHandler handler) { Shown.Add(message); }
            public void ShowYesNoMessageWithInfoIcon(string message, string title, MessageDialogResultHandler handler) { Shown.Add(message); }
            public void ShowInputErrorNoInputMessage(string message) { Shown.Add(message); }
            public void ShowInputErrorNoInputMessage(string message, MessageDialogResultHandler handler) { Shown.Add(message); }
            public void ShowInputErrorOutOfRangeMessage(string message, decimal min, decimal max) { Shown.Add(message); }
            public void ShowMessageFormatted(string message, string title, string[] AdditionalInfo) { Shown.Add(message); }
            public void ShowInformationMessage(object parentWindow, string message, string title) { Shown.Add(message); }
        }

        private readonly Messages _messages = new Messages();
        private readonly PropertyListViewModel _properties;
        private readonly ConfigureTabViewModel _configureTab;

        /// <summary>
        /// The start as the editor makes it: services, the helper for the printer and the port's
        /// host, the queue bag read into the property list, the configuration tab filled.
        /// </summary>
        public QPBEditorTests()
        {
            ServiceLocator.Default = ServiceProvider.Default;
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new AppStringLookup());
            ServiceProvider.Default.AddService<IMessageHandler>(_messages);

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

        [Fact]
        public void StartUpReadsTheQueueBagAndSetsTheInstallableOptions()
        {
            Assert.Equal("127.0.0.1", PrintHelper.GetInstance().IPAddress);
            Assert.Equal("VALLANOR Sample 1", _properties.GetProperty("Config_Model").Value);
            Assert.IsType<BooleanProperty>(_properties.GetProperty("WakeOnLanSetting_Flag"));
            Assert.NotNull(_properties.GetProperty("PopupAuthenticationDialog_Flag"));

            // The options of the series, each on the value the bag holds.
            Assert.Equal(new[] { "Config_Finisher", "Config_Model", "Config_PunchUnit" }, _configureTab.DeviceOptions.Select(o => o.PropertyName).OrderBy(n => n));
            Assert.Equal(new[] { "Finisher", "Model", "Punch Unit" }, _configureTab.DeviceOptions.Select(o => o.DisplayName).OrderBy(n => n));
            Assert.Equal("FS-Sample", Option("Config_Finisher").SelectedOption.Name);
            Assert.Equal("PK-Sample", Option("Config_PunchUnit").SelectedOption.Name);
            Assert.True(Option("Config_PunchUnit").IsEnabled);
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

        [Fact]
        public void PassphraseIsCheckedOnlyWhenSwitchedOn()
        {
            Assert.True(_configureTab.CheckPassphraseIsValid());

            _configureTab.EncryptionPassphraseFlag.Checked = true;
            _configureTab.EncryptionPassphrase.Value = "";
            Assert.False(_configureTab.CheckPassphraseIsValid());
            Assert.Single(_messages.Shown);

            _configureTab.EncryptionPassphrase.Value = "Secret-1";
            Assert.True(_configureTab.CheckPassphraseIsValid());
            Assert.Single(_messages.Shown);
        }

        [Fact]
        public void SaveWritesTheChangedPropertiesWithThePassphraseEncrypted()
        {
            Option("Config_Finisher").SetCurrentlySelectedOption("None");
            _configureTab.EncryptionPassphraseFlag.Checked = true;
            _configureTab.EncryptionPassphrase.Value = "Secret-1";

            // SaveProperties below the window: the paper per tray, the device options, then every
            // changed property through the property setter.
            _properties.GetProperty("PaperSettingsPerTray").Value = _configureTab.GetPaperSettingsJSON();
            _configureTab.SaveDeviceOptionList(_properties);
            var setter = new QPBPropertySetter();
            foreach (Property property in _properties.PropertyList.Where(p => p.IsDirty))
            {
                if (property.IsValueTypeJsonString)
                    property.Value = PrintHelper.GetInstance().reassembleJsonStringForPowerShell(property.Value);
                setter.AddProperty(property);
            }
            Assert.True(setter.SavePropertiesToPowerShellAsync(PrintHelper.GetInstance().PrinterName).Result);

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
    }
}
