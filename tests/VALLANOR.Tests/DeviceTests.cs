/*
 * Runs the driver's device jobs against the loopback device that the Device fixture starts once
 * for the Device collection: OpenAPI configuration and access through OpenApiDllWrapper, a
 * hand-built SOAP file-info request, logins, the authentication server names and the
 * enhanced-server login controls. The constructor captures the event args that
 * PrinterExtensionManager raises on EnableEvents and builds the print helper from them. It then
 * registers string lookup and OpenAPI services on the shared ServiceProvider, which Dispose
 * clears. Tests that read current settings call Settings() first, because it registers a fresh
 * collection with PrintSettingsManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.Stubs.Device;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using VALLANOR.V4DriverCommonLib.Utility.Snmp;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4PrinterExtension.Utility;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>
    /// The device jobs against the device's stand-ins: the native libraries (stubs/native) and the
    /// loopback device (stubs/device), both answering from stubs/device-data.txt on 127.0.0.1,
    /// the sample printer's port.
    /// </summary>
    [Collection("Device")]
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// Collection fixture: xUnit builds it once for the Device collection, so the listeners on
        /// port 80 and on the OpenAPI port are bound once for all its tests, and disposes it after
        /// the last one. The data file is read from the test output folder.
        /// </summary>
        public sealed class Device : IDisposable
        {
            public readonly LoopbackDevice Printer;

            public Device()
            {
                Printer = new LoopbackDevice(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device-data.txt"));
                Printer.Start();
            }

            public void Dispose()
            {
                Printer.Dispose();
            }
        }

        private readonly string _ip;

        public DeviceTests(Device device)
        {
            _ip = device.Printer.Address;
            PrinterExtensionEventArgs args = null;
            var manager = new PrinterExtensionManager();
            // args is set only if EnableEvents raises OnDriverEvent before it returns; otherwise
            // MakePrintHelper gets null.
            manager.OnDriverEvent += (s, e) => args = e;
            manager.EnableEvents(Guid.Empty);
            PrintHelper.MakePrintHelper(args);
            // Each test registers its services anew; Dispose clears them so one test's services
            // don't carry over into the next.
            ServiceLocator.Default = ServiceProvider.Default;
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new PrinterExtensionStringLookup());
            ServiceProvider.Default.AddService<IOpenAPI>(new OpenAPIUtilDesktopDllWrapper());
        }

        public void Dispose()
        {
            ServiceProvider.Default.Clear();
        }

        /// <summary>
        /// The current settings that the authentication jobs read: the server choice and the user.
        /// </summary>
        private static PrintSettingsCollection Settings()
        {
            var settings = new PrintSettingsCollection();
            var servers = new Feature("ns0000:JobCertSrvNum");
            var boxType = new Feature("ns0000:JobBoxType");
            foreach (string option in new[] { "ns0000:Server01", "ns0000:Server02", "ns0000:Server03" })
            {
                servers.AddOption(new Option(option, option, null));
            }
            boxType.AddOption(new Option("ns0000:Public", "ns0000:Public", null));
            boxType.SetCurrentValue("ns0000:Public");
            settings.SetSetting(servers.Name, servers);
            settings.SetSetting(boxType.Name, boxType);
            foreach (string name in new[] { "ns0000:JobKMUsername", "ns0000:JobKMUserkey2", "ns0000:JobSectName", "ns0000:JobSectKey2" })
            {
                settings.SetSetting(name, new CustomValueSetting(name));
            }
            // Hands the collection to the settings manager for the view models built after this
            // call; tests that call Settings() only for this effect ignore its return value.
            PrintSettingsManager.GetInstance().InitializePrinterSettingsUT(settings, null, null);
            return settings;
        }

        private IntPtr Open()
        {
            var configuration = new OAPIConfiguration();
            // Asks the device which OpenAPI version, port and SSL flag to use, then opens an
            // access handle with them; a zero handle fails the test, and the caller must end the
            // handle with OAPIAccessEnd.
            Assert.Equal(OAPIErr.kOAPINoErr, OpenApiDllWrapper.OAPIConfigurationCheck(OpenApiDllWrapper.OPENAPI_VERSION_AUTO,
                OpenApiDllWrapper.OPENAPIDRVLIB_VERSION, _ip, ref configuration, 2, IntPtr.Zero));
            IntPtr handle = OpenApiDllWrapper.OAPIAccessInit(configuration.oapiVersion, null, null, _ip, configuration.portNo, configuration.ssl, 2, IntPtr.Zero);
            Assert.NotEqual(IntPtr.Zero, handle);
            return handle;
        }

        [Fact]
        public void TheAuthenticationServersTakeTheDevicesNames()
        {
            var window = new ServerSettingsWindowViewModel(Settings());

            // The device names servers 1 and 2, whose options take those names as display names
            // with a leading "*"; Server03 has no device name and keeps its id as its display
            // name.
            Assert.Equal(new[] { "*AuthServer-East", "*AuthServer-West", "ns0000:Server03" },
                ((Feature)window.ServerSetting).OptionList.Select(o => o.DisplayName));
            var servers = new Dictionary<short, string> { { 1, "AuthServer-East" }, { 2, "AuthServer-West" } };
            // The OpenAPI query and the SNMP query must give the same map of server number to
            // name.
            Assert.Equal(servers, window.getServerListOpenApi());
            Assert.Equal(servers, window.getServerListSnmp());
        }

        [Fact]
        public void TheEnhancedServerControlsAreBuiltFromTheMiddleServerSetting()
        {
            Settings();
            // GetControlsList is non-public, so it is reached by reflection; if it is renamed,
            // GetMethod returns null and the Invoke call throws NullReferenceException.
            var controls = (EnhancedServerControlList)typeof(UserAuthenticationAccountTrackSettingViewModel)
                .GetMethod("GetControlsList", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new UserAuthenticationAccountTrackSettingViewModel(), null);

            Assert.Equal("LOGIN01", controls.ScreenId);
            var userId = (EnhancedServerStringControl)controls[0];
            Assert.Equal(new[] { "bob", "User ID*", "32" }, new[] { userId.Value, userId.DisplayName, userId.MaxLength.ToString() });
            Assert.Equal(999, ((EnhancedServerNumericControl)controls[1]).MaxValue);
            var keep = (EnhancedServerToggleControl)controls[2];
            Assert.Equal(new[] { "True", "No" }, new[] { keep.Value, keep.FalseButtonName });
            var site = (EnhancedServerStaticSelectionControl)controls[3];
            Assert.Equal(new[] { "S2", "Branch", "040" }, new[] { site.Value.Id, site.Value.Name, site.Icon });
        }

        [Fact]
        public void TheTintBlockListOfTheDevice()
        {
            IntPtr handle = Open();
            var condition = new ObtainCondition { type = ObtainType.kOffsetList };
            condition.offsetRange.start = 2;
            condition.offsetRange.length = 8;
            var tints = new TintBlockList();
            Assert.Equal(OAPIErr.kOAPINoErr, OpenApiDllWrapper.OAPIGetFileInfoForDriver(handle, "", ref condition, ref tints));
            // The handle is ended before the checks on the result, so a failing check there can't
            // leave it open.
            OpenApiDllWrapper.OAPIAccessEnd(handle);

            Assert.Equal(1, tints.arraySize);
            Assert.Equal(3u, tints.tintBlock[0].downloadFileID);
            Assert.Equal("Copy prohibited", tints.tintBlock[0].name);
        }

        /// <summary>
        /// The request of ManageProfilesWindowViewModel.GetIccProfileList, which filters the answer;
        /// Mono does not load that view model (a field of WPF's Visibility).
        /// </summary>
        [Fact]
        public void IccProfilesOverSoap()
        {
            OpenAPIConfiguration configuration = OpenAPIUtilDesktop.GetOpenAPIConfiguration(_ip);
            // The loopback's device description gives port 50001, major version 4 and no SSL, all
            // read from its data file.
            Assert.Equal(50001, configuration.Port);
            Assert.Equal(4, configuration.VersionMajor);
            Assert.False(configuration.IsSSL);

            var condition = new XElement("ObtainCondition", new XElement("Type", "OffsetList"),
                new XElement("OffsetRange", new XElement("Start", "1"), new XElement("Length", "20")), new XElement("SpecifiedNo", "0"));
            var operatorInfo = new XElement("OperatorInfo", new XElement("UserType", "DriverUser"), new XElement("Password", ""));
            // AppReqGetFileInfoForDriver carries no AuthKey; the loopback checks the key only for
            // AppReqGetFileInfo, so no login has to come first.
            string body = SOAPUtil.CreateSOAPRequest(configuration.VersionMajor, configuration.VersionMinor, "AppReqGetFileInfoForDriver", "IccProfile", condition, operatorInfo);
            string request = SOAPUtil.CreateSoapRequestHeader(configuration.VersionMajor, configuration.VersionMinor, body.Length, configuration.PrinterIP, configuration.Port) + body;
            var reply = SOAPUtil.ParseSOAPResponse(OpenAPIUtilDesktop.SendSOAPRequest(configuration.PrinterIP, configuration.Port, configuration.IsSSL, request));

            // Unqualified names match because the loopback writes its response elements without a
            // namespace.
            var profiles = reply.Descendants("IccProfile").ToList();
            // In the loopback, Start 1 and Length 20 become Skip(0).Take(20) over the icc lines of
            // the data file, so up to 20 come back; three are expected.
            Assert.Equal(3, profiles.Count);
            Assert.Equal("InternalRom", profiles[0].Element("Source").Value);
            Assert.Equal("press_cmyk.icc", profiles[2].Element("FileName").Value);
        }

        [Fact]
        public void TheDeviceRefusesThePublicLogin()
        {
            var authenticator = new AuthenticatorDesktop(OpenAPIUtilDesktop.GetOpenAPIConfiguration(_ip));

            // The loopback treats a login with UserType Public or an empty user name as public,
            // and refuses it with AuthIllegalAccount unless auth.publicUser is "true" in its data
            // file; Login is then expected to give an empty key.
            Assert.Equal("", authenticator.Login());
            Assert.Equal("AuthIllegalAccount", authenticator.GetErrorId());
        }

        [Fact]
        public void TheEnhancedServerLoginSendsTypedBracesAsText()
        {
            Settings();
            var controls = (EnhancedServerControlList)typeof(UserAuthenticationAccountTrackSettingViewModel)
                .GetMethod("GetControlsList", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new UserAuthenticationAccountTrackSettingViewModel(), null);
            ((EnhancedServerStringControl)controls[0]).Value = "{bob}";
            var authenticator = new AuthenticatorDesktop(new PrinterConfiguration(UserAuthenticationMode.ON_Enhanced_Server), OpenAPIUtilDesktop.GetOpenAPIConfiguration(_ip),
                new UserCredential(UserTypeEnum.User));

            // The device answers the login it is sent (it takes no user from a login screen).
            Assert.Equal("", authenticator.LoginEnhancedServer(controls));
            // In the loopback, AuthIllegalAccount answers both a public login and a user name that
            // no user line in the data file matches exactly.
            Assert.Equal("AuthIllegalAccount", authenticator.GetErrorId());
        }

        [Fact]
        public void NoDeviceDescriptionWhereNoDeviceIs()
        {
            Assert.Null(OpenAPIUtilDesktop.GetOpenAPIConfiguration("127.0.0.2"));
        }
    }
}
