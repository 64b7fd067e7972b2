/*
 * Logs in to the device's enhanced server with the login screen the device itself sends. The
 * constructor registers the string lookup and the OpenAPI wrapper, makes the PrintHelper, and
 * reads the device's OpenAPI configuration from the Device fixture's address. Login reads the
 * screen through one authenticator, builds controls from it, optionally overwrites the user and
 * password, and logs in through a second authenticator.
 */
using System;
using System.Linq;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using VALLANOR.V4PrinterExtension.Utility;
using Xunit;

namespace VALLANOR.Tests
{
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
            // Connecting is asserted first; only then is the middle-server setting read.
            Assert.Equal(OAPIErr.kOAPINoErr, screen.ConnectSync());
            var setting = new MiddleServerSetting();
            Assert.True(screen.getMiddleServerSettingSync(ref setting));
            // This first session only reads the screen and is logged out before the real login.
            screen.LogoutAsync();
            EnhancedServerControlList controls = EnhancedServerControlGenerator.GenerateEnhancedServerControls(setting);
            // With a null user the controls keep the values the device filled in.
            if (user != null)
            {
                ((EnhancedServerStringControl)controls.Single(c => c.Id == "USERID")).Value = user;
                ((EnhancedServerStringControl)controls.Single(c => c.Id == "PASSWORD")).Value = password;
            }
            // A new authenticator, so the login does not reuse the session that read the screen.
            var authenticator = new AuthenticatorOpenApi(printer, _configuration, new UserCredential());
            // Result blocks; a refused login comes back as kOAPIOpenAPIErr, which the test expects
            // for a wrong password.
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
