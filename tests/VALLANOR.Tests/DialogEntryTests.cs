/*
 * Drives the print-preferences dialogs end to end on the sample printer. The constructor registers
 * the program's services, adds a message log and a window factory stub whose callback forwards
 * window view models to script, loads the printer from an event that PrinterExtensionManager
 * raises, and loads the settings. Each test assigns script and then executes a control's open
 * command. SaveAndStartAgain saves, validates and commits the ticket, and builds a new PrintHelper
 * from a fresh event, whose values the test asserts. The Device collection keeps these tests from
 * running in parallel with the others in that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4PrinterExtension;
using Xunit;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.Tests
{
    /// <summary>
    /// Print-preferences dialogs: started as the print system starts the program on the
    /// sample printer, each dialog is opened through the control the factory makes for it, the
    /// user's entries are typed into it, and OK of the main window saves them into the ticket and
    /// the user bag that the next start reads.
    /// </summary>
    [Collection("Device")]
    public class DialogEntryTests : IDisposable
    {
        /// <summary>
        /// Filled by the message stub with the messages the dialogs show; the image-shift test
        /// expects it to stay empty.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// The event the printer was loaded from; SaveAndStartAgain validates and commits its
        /// ticket.
        /// </summary>
        private readonly PrinterExtensionEventArgs args;
        private readonly PrintSettingsCollection settings;
        /// <summary>
        /// Set by each test before it opens a dialog; one script may receive several windows in
        /// turn and tells them apart by type.
        /// </summary>
        private Action<WindowViewModel> script;

        public DialogEntryTests()
        {
            PrinterExtensionStart.RegisterServices();
            ServiceProvider.Default.AddService<IMessageHandler>(new SettingDialogTests.Messages { Log = messages });
            // The lambda reads script only when it is called; passing script itself would hand the
            // stub the null the field holds at this point.
            ServiceProvider.Default.AddService<IWindowFactory>(new SettingDialogTests.Window(vm => script(vm)));
            args = Event();
            PrinterExtensionStart.LoadPrinter(args);
            settings = PrinterExtensionStart.LoadSettings();
        }

        public void Dispose()
        {
            ServiceProvider.Default.Clear();
        }

        private static PrinterExtensionEventArgs Event()
        {
            // Stays null unless OnDriverEvent is raised before EnableEvents returns, since only
            // the handler assigns it.
            PrinterExtensionEventArgs received = null;
            var manager = new PrinterExtensionManager();
            manager.OnDriverEvent += (sender, e) => received = e;
            // The handler is attached before enabling, so an event raised while enabling is
            // caught.
            manager.EnableEvents(Guid.NewGuid());
            return received;
        }

        private T Control<T>(string id) where T : SettingViewModel
        {
            // The factory builds the view model from the setting id; the cast throws
            // InvalidCastException if it builds a type other than T.
            var control = (T)SettingViewModelFactory.GetInstance().CreateViewModel(id);
            control.Invoke();
            return control;
        }

        /// <summary>
        /// OK of the main window: the settings go into the ticket, which the print system validates
        /// and commits, and into the user bag; the next start reads both.
        /// </summary>
        private PrintHelper SaveAndStartAgain()
        {
            // Writes the settings into the ticket and the user bag before the ticket is validated.
            settings.Save();
            IPrintSchemaAsyncOperation validate = args.Ticket.ValidateAsync();
            // Attached before Start so the completion is not missed; the commit takes e.Ticket,
            // the ticket the validation hands back.
            validate.Completed += (s, e) => args.Ticket.CommitAsync(e.Ticket).Start();
            validate.Start();
            // A fresh event stands for the next start, so the helper reads what was just
            // committed.
            return PrintHelper.MakePrintHelper(Event());
        }

        [Fact]
        public void NumbersTypedInTheStartNumberAndQualityDialogsReachTheTicket()
        {
            settings["ns0000:JobHeaderFooter"].SetCurrentValue("ns0000:On");
            // Three windows reach this script: the header/footer window, the start-number window
            // its command opens, and the quality window; each is saved after its entries.
            script = vm =>
            {
                if (vm is HeaderFooterWindowViewModel)
                {
                    ((HeaderFooterWindowViewModel)vm).ShowEditStartNumberWindowCommand.Execute(null);
                }
                else if (vm is HeaderFooterStartNumberWindowViewModel)
                {
                    ((HeaderFooterStartNumberWindowViewModel)vm).HeaderFooterStartNumberSetting.Value = "42";
                }
                else
                {
                    // Any window that is neither header/footer type is taken for the quality
                    // window; another type would throw here.
                    var quality = (QualityAdjustmentWindowViewModel)vm;
                    quality.BrightnessSimple.Setting.Value = "5";
                    quality.ContrastSimple.Setting.Value = "-3";
                    quality.YellowSimple.Setting.Value = "7";
                }
                vm.Save();
            };

            Control<HeaderFooterSettingViewModel>("ns0000:JobHeaderFooter").OpenHeaderFooterSettings.Execute(null);
            Control<QualityAdjustmentViewModel>("QualityAdjustment").OpenSettingWindow.Execute(null);

            PrintHelper next = SaveAndStartAgain();
            // The single start number 42 is expected in both the header and the footer page
            // number; expected values line up with the parameter names by position.
            Assert.Equal(new[] { "42", "42", "5", "-3", "7" }, new[] { "ns0000:JobHeaderPageNumber", "ns0000:JobFooterPageNumber",
                "ns0000:JobBrightness", "ns0000:JobContrast", "ns0000:JobYellow" }.Select(next.GetCustomParamInitValue));
        }

        [Fact]
        public void TheEnhancedServerLoginTypedInTheUserAuthenticationDialogIsTheOneTheLoginSends()
        {
            // Set at the end of the script, so the wait shows that the dialog actually ran.
            var opened = new ManualResetEventSlim();
            script = vm =>
            {
                var dialog = (UserAuthenticationAccountTrackWindowViewModel)vm;
                dialog.UserAuthUserType.SetCurrentValue("ns0000:Private");
                dialog.UserAuthUserName.SetCurrentValue("alice");
                ((EnhancedServerStringControl)dialog.ControlList.Single(c => c.Id == "USERID")).Value = "alice";
                ((EnhancedServerStringControl)dialog.ControlList.Single(c => c.Id == "PASSWORD")).Value = "wonderland";
                dialog.Save();
                opened.Set();
            };

            Control<UserAuthenticationAccountTrackSettingViewModel>("UserAuthenticationAccountTrack").OpenUserAuthenticationAccountTrackWindow.Execute(null);
            // Waits at most 20000 ms; Wait returns false on timeout and the assertion fails.
            Assert.True(opened.Wait(20000));

            PrintHelper next = SaveAndStartAgain();
            // The enhanced-authentication entry of the user bag is a JSON object from control id
            // to value; the script never types SITE, yet S2 is expected in it.
            var login = JsonConvert.DeserializeObject<Dictionary<string, string>>(next.GetUserPropertyBagString(KW.ENHANCED_AUTHENTICATION.SETTING_KEY));
            Assert.Equal(new[] { "alice", "wonderland", "S2" }, new[] { login["USERID"], login["PASSWORD"], login["SITE"] });
            // A user's login reads the device's login screen and fills it from the user bag.
            OpenAPIConfiguration configuration = ServiceProvider.Default.GetService<IOpenAPI>().GetOpenAPIConfigurationSync(next.IPAddress);
            var user = new PrinterConfiguration(UserAuthenticationMode.ON_Enhanced_Server, false, false);
            // The credentials come from the helper of the next start, so the login uses what the
            // dialog saved.
            var authenticator = new AuthenticatorOpenApi(user, configuration, next.getUserCredentials());
            Assert.Equal(OAPIErr.kOAPINoErr, authenticator.LoginAsync(true).Result);
            authenticator.LogoutAsync();
        }

        [Fact]
        public void TheUserBoxDialogOpenedFromItsButtonShowsTheFileNameAndSavesItOnce()
        {
            // The ticket keeps the box file name as a hex string; the script asserts that the
            // dialog shows it decoded.
            string report = StringEncodingUtils.ConvertStringToHexString("Report");
            settings["ns0000:JobBoxFName"].SetCurrentValue(report);
            script = vm =>
            {
                var userBox = (SaveInUserBoxWindowViewModel)vm;
                Assert.Equal("Report", userBox.BoxFilename.GetCurrentValue());
                userBox.BoxNumber.Value = "12";
                userBox.Save();
            };

            Control<SaveInUserBoxSettingViewModel>("SaveInUserBox").OpenSettingWindow.Execute(null);

            PrintHelper next = SaveAndStartAgain();
            // The file name comes back in its hex form, next to the typed box number.
            Assert.Equal(new[] { report, "12" }, new[] { "ns0000:JobBoxFName", "ns0000:JobBoxNum" }.Select(next.GetCustomParamInitValue));
        }

        [Fact]
        public void ThePaperPerTrayDialogOpensOnTheStartedPrinterAndSavesTheTrayType()
        {
            script = vm =>
            {
                var trays = (PaperSettingsPerTrayWindowViewModel)vm;
                // The dialog's Tray0000 entry is saved as the ticket's Tray1 media type.
                trays.JobKM_Tray0000Settings.SetCurrentValue("ns0000:Recycled");
                trays.Save();
            };

            Control<PaperSettingsPerTraySettingViewModel>("PaperSettingsPerTray").OpenPaperSettingsPerTraySettingWindow.Execute(null);

            Assert.Equal("ns0000:Recycled", SaveAndStartAgain().GetSelectedOption("ns0000:JobInputBinTray1_MediaType"));
        }

        [Fact]
        public void TheSmfpImageShiftDialogOpensAndSavesTheShiftInThousandthsOfAnInch()
        {
            // A printer without the lengths-same setting opens the SMFP dialog.
            settings["ns0000:JobImageShift"].SetCurrentValue("ns0000:On");
            settings["ns0000:JobImageShiftLengthSame"].IsAvailable = false;
            script = vm =>
            {
                var shift = (ImageShiftSettingsWindowSmfpViewModel)vm;
                // 5.0 is taken in millimetres; switching to inch shows 5.0 / 25.4 = 0.19685,
                // rounded to 0.197.
                shift.FrontSideHorizontalSetting.Value = "5.0";
                shift.UnitTypeSetting.SetCurrentValue("ns0000:inch");
                Assert.Equal("0.197", shift.FrontSideHorizontalSetting.Value);
                shift.Save();
            };

            Control<ImageShiftSettingViewModel>("ns0000:JobImageShift").OpenImageShiftSettings.Execute(null);

            PrintHelper next = SaveAndStartAgain();
            // No message, such as a range error, was shown while the dialog saved.
            Assert.Empty(messages);
            // The saved length is 0.197 inch in thousandths, 197; the info string has eight
            // comma-separated fields, the first 50 and the rest zero.
            Assert.Equal(new[] { "197", "50,0,0,0,0,0,0,0" }, new[] { "ns0000:JobImageShiftLengthFrontHorizontal", "ns0000:JobImageShiftInfo" }
                .Select(next.GetCustomParamInitValue));
        }

        [Fact]
        public void CopySecurityNamesTheDeviceTintBlocksOnOpeningAndSavesTheChosenOneWithItsDensity()
        {
            settings["ns0000:JobCopySecurity"].SetCurrentValue("ns0000:On");
            script = vm =>
            {
                // The copy-security window opens the adjust-colour window through its command, so
                // both reach this script; the else branch takes the colour window.
                if (vm is CopySecurityWindowViewModel)
                {
                    var copySecurity = (CopySecurityWindowViewModel)vm;
                    // Cast to Feature to look up an option by id; the window is expected to name
                    // MachineSetting1 Confidential.
                    var tints = (Feature)copySecurity.CopySecurityCharacterTypeSetting;
                    Assert.Equal("Confidential", tints["ns0000:MachineSetting1"].DisplayName);
                    tints.SetCurrentValue("ns0000:MachineSetting1");
                    copySecurity.OpenAdjustColorCommand.Execute(null);
                }
                else
                {
                    var colour = (CopySecurityAdjustColorWindowViewModel)vm;
                    colour.CopySecurityDensitySliderSetting.Setting.Value = "2";
                    colour.CopySecurityContrastSliderSetting.Setting.Value = "-1";
                }
                vm.Save();
            };

            Control<CopySecuritySettingViewModel>("ns0000:JobCopySecurity").OpenCopySecuritySettings.Execute(null);

            PrintHelper next = SaveAndStartAgain();
            Assert.Equal("ns0000:MachineSetting1", next.GetSelectedOption("ns0000:JobCopyProtectStringType"));
            Assert.Equal(new[] { "2", "-1" }, new[] { "ns0000:JobCopyProtectDensity", "ns0000:JobCopyProtectPatternContrast" }.Select(next.GetCustomParamInitValue));
            // The device's names are kept in the ObtainDeviceSettings user bag, which is where
            // Confidential is looked for.
            Assert.Contains("Confidential", next.GetUserPropertyBagString("ObtainDeviceSettings", false, true));
        }
    }
}
