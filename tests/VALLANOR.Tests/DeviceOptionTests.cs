using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using QPBEditor.Utility;
using QPBEditor.ViewModels;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using VALLANOR.V4PrinterExtension.Utility;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>
    /// The device-settings editor's Auto button (ConfigureTabViewModel.ObtainDeviceOptions) on the
    /// sample printer: the installed options, finishers and storage that the SNMP stand-in answers
    /// from stubs/device-data.txt select the installable options.
    /// </summary>
    public class DeviceOptionTests
    {
        private readonly List<string> _messages = new List<string>();
        private readonly PropertyListViewModel _properties;
        private readonly ConfigureTabViewModel _configureTab = new ConfigureTabViewModel();

        /// <summary>The editor's start as QPBEditorTests makes it.</summary>
        public DeviceOptionTests()
        {
            ServiceLocator.Default = ServiceProvider.Default;
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new AppStringLookup());
            ServiceProvider.Default.AddService<IMessageHandler>(new MissingDialogViewModelTests.Messages { Log = _messages });
            var args = new PrinterExtensionEventArgs(new SamplePrinter(SamplePrinter.DataFolder), PrinterExtensionReason.PrintPreferences);
            PrintHelper.MakePrintHelper(args);
            string printerName = PrintHelper.GetInstance().PrinterName;
            string port = PrintHelper.GetInstance().QueryDriverProperty_async(printerName, "PortName").Result;
            string host = QPBUtils.GetHostNameFromPortPropertiesString(port);
            PrintHelper.QPBEditor_MakePrintHelper(printerName, string.IsNullOrEmpty(host) ? port : host, args);
            PrintHelper.GetInstance().SnmpSettings.Port = 161;
            _properties = QPBUtils.PopulatePropertyListViewModel();
            PrintHelper.GetInstance().PopulateProperties(_properties.PropertyList.ToDictionary(p => p.PropertyName, p => p.Value));
            PrintHelper.GetInstance().QPBEditor_SetModel(_properties.GetProperty("Config_Model").Value, "SampleSeries", "4.0");

            _configureTab.PopulatePropertyList(_properties, null).Wait();
        }

        private string Selected(string name)
        {
            return _configureTab.DeviceOptions.Single(o => o.PropertyName == name).SelectedOption.Name;
        }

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
            Assert.Equal(new[] { "FS-Sample", "PK-Sample", "Installed" }, new[] { Selected("Config_Finisher"), Selected("Config_PunchUnit"), Selected("Config_HardDisk") });
            Assert.Equal("PK-Sample", DeviceSettingsCollection.GetInstance().AutoSettingsList["Config_PunchUnit"]);
        }
    }

    /// <summary>
    /// The enhanced server's login (AuthenticatorOpenApi.LoginEnhancedServerAsync through
    /// OAPILogin) with the login screen that the device answers, as the user authentication
    /// setting builds its controls.
    /// </summary>
    [Collection("Device")]
    public class EnhancedServerLoginTests : IDisposable
    {
        private readonly OpenAPIConfiguration _configuration;

        public EnhancedServerLoginTests(DeviceTests.Device device)
        {
            ServiceLocator.Default = ServiceProvider.Default;
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new PrinterExtensionStringLookup());
            ServiceProvider.Default.AddService<IOpenAPI>(new OpenAPIUtilDesktopDllWrapper());
            PrintHelper.MakePrintHelper(new PrinterExtensionEventArgs(new SamplePrinter(SamplePrinter.DataFolder), PrinterExtensionReason.PrintPreferences));
            _configuration = ServiceProvider.Default.GetService<IOpenAPI>().GetOpenAPIConfigurationSync(device.Printer.Address);
        }

        public void Dispose()
        {
            ServiceProvider.Default.Clear();
        }

        private OAPIErr Login(string user, string password)
        {
            var printer = new PrinterConfiguration(UserAuthenticationMode.ON_Enhanced_Server, false, false);
            var screen = new AuthenticatorOpenApi(printer, _configuration, new UserCredential());
            Assert.Equal(OAPIErr.kOAPINoErr, screen.ConnectSync());
            var setting = new MiddleServerSetting();
            Assert.True(screen.getMiddleServerSettingSync(ref setting));
            screen.LogoutAsync();
            EnhancedServerControlList controls = EnhancedServerControlGenerator.GenerateEnhancedServerControls(setting);
            if (user != null)
            {
                ((EnhancedServerStringControl)controls.Single(c => c.Id == "USERID")).Value = user;
                ((EnhancedServerStringControl)controls.Single(c => c.Id == "PASSWORD")).Value = password;
            }
            var authenticator = new AuthenticatorOpenApi(printer, _configuration, new UserCredential());
            OAPIErr result = authenticator.LoginEnhancedServerAsync(false, controls).Result;
            authenticator.LogoutAsync();
            return result;
        }

        [Fact]
        public void TheEnhancedServerTakesOnlyAUserAndPasswordTheDeviceLists()
        {
            Assert.Equal(OAPIErr.kOAPINoErr, Login("alice", "wonderland"));
            Assert.Equal(OAPIErr.kOAPIOpenAPIErr, Login("alice", "looking-glass"));
            // The screen as the device fills it: user bob, whom the device does not list.
            Assert.Equal(OAPIErr.kOAPIOpenAPIErr, Login(null, null));
        }
    }
}
