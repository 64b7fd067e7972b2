/*
 * Drives the sample printer's setting controls from loading to saved values. Start clears the
 * service registry, registers the extension's services, then adds the logging message handler and
 * scripted window factory from SettingDialogTests, loads the printer and keeps its settings
 * collection. Each test builds controls through the view model factory and opens their dialogs,
 * usually through Edit, whose script changes the dialog and saves it. It then reads the written
 * values back from the same collection. The script field is the only link between the window
 * factory and a test, so it must be set before any command that shows a dialog runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using System.Xml.Linq;
using Newtonsoft.Json;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4PrinterExtension;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>
    /// Each group of jobs reached from the start on the sample printer: the print system's event
    /// loads the printer and its settings, the factory makes the control a tab shows, and the
    /// control opens its dialog (the script stands for the user), whose OK writes the settings back.
    /// The watermark's dialog holds WPF types, which Mono does not load: its control is made.
    /// </summary>
    [Collection("Device")]
    public class SamplePrinterJobTests : IDisposable
    {
        /// <summary>
        /// Collects the text of each message the registered handler receives, in the order
        /// received.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// Starts as a no-op, so a dialog shown before a test sets its own script is shown and left
        /// unchanged.
        /// </summary>
        private Action<WindowViewModel> script = vm => { };
        /// <summary>
        /// Set by Start and null until then; Value and the tests index into this same collection,
        /// so values a dialog saves are read from here.
        /// </summary>
        private PrintSettingsCollection settings;

        /// <summary>
        /// Runs after each test. Tests in the same xUnit collection never run in parallel, so
        /// clearing here leaves no services for the next test in "Device".
        /// </summary>
        public void Dispose()
        {
            ServiceProvider.Default.Clear();
        }

        /// <summary>The start: the print system's event for its sample printer, or for the given one.</summary>
        private void Start(SamplePrinter printer = null)
        {
            // Cleared first so nothing registered by an earlier test or fixture is still in the
            // registry when the printer loads.
            ServiceProvider.Default.Clear();
            // The extension registers its own services first; the test's message handler and
            // window factory are added after them.
            PrinterExtensionStart.RegisterServices();
            ServiceProvider.Default.AddService<IMessageHandler>(new SettingDialogTests.Messages { Log = messages });
            // The lambda reads the script field at call time, so a later assignment to script
            // takes effect without registering the factory again.
            ServiceProvider.Default.AddService<IWindowFactory>(new SettingDialogTests.Window(vm => script(vm)));
            if (printer != null)
            {
                // A given printer is loaded directly, with the PrintPreferences reason, without
                // going through the manager.
                PrinterExtensionStart.LoadPrinter(new PrinterExtensionEventArgs(printer, PrinterExtensionReason.PrintPreferences));
            }
            else
            {
                // Otherwise the manager's driver event loads whatever printer its args carry.
                // LoadSettings runs right after EnableEvents, so the printer must be loaded by
                // then.
                var manager = new PrinterExtensionManager();
                manager.OnDriverEvent += (sender, args) => PrinterExtensionStart.LoadPrinter(args);
                manager.EnableEvents(Guid.NewGuid());
            }
            settings = PrinterExtensionStart.LoadSettings();
            PrintSettingsManager.GetInstance().FSInitialization = false;
        }

        /// <summary>
        /// Fails the test unless the factory's result is exactly T (Assert.IsType does not accept
        /// derived types), and returns it typed as T.
        /// </summary>
        private T Control<T>(string id) where T : SettingViewModel
        {
            return Assert.IsType<T>(SettingViewModelFactory.GetInstance().CreateViewModel(id));
        }

        /// <summary>
        /// Convert.ToString turns a null current value into an empty string, so an unset setting
        /// compares equal to "".
        /// </summary>
        private string Value(string name)
        {
            return Convert.ToString(settings[name].GetCurrentValue());
        }

        /// <summary>Opens the dialog with the command, sets one of its settings and saves it.</summary>
        private TWindow Edit<TWindow>(ICommand open, Func<TWindow, PrinterSetting> setting, string value) where TWindow : WindowViewModel
        {
            // The script sets the chosen setting of the shown dialog to value; the overload below
            // then saves and waits.
            return Edit<TWindow>(open, w => setting(w).SetCurrentValue(value));
        }

        /// <summary>Opens the dialog with the command, changes it and saves it.</summary>
        private TWindow Edit<TWindow>(ICommand open, Action<TWindow> change) where TWindow : WindowViewModel
        {
            // Some controls open their dialog once the device has answered, on another thread.
            TWindow shown = null;
            Exception error = null;
            bool done = false;
            // The window factory runs this when the dialog is shown, possibly on another thread. A
            // cast to the wrong dialog type or a failed change is caught and kept, so it can fail
            // the test on the test thread instead of being lost.
            script = vm =>
            {
                try
                {
                    shown = (TWindow)vm;
                    change(shown);
                    vm.Save();
                }
                catch (Exception e)
                {
                    error = e;
                }
                // Set after the try/catch so the wait below ends even when the script failed.
                done = true;
            };
            open.Execute(null);
            // Polls for up to 10000 ms; SpinUntil returns false on timeout, which fails the test
            // when no dialog was shown.
            Assert.True(SpinWait.SpinUntil(() => done, 10000));
            // Surfaces any exception the script caught; the assertion's message shows it.
            Assert.Null(error);
            // The dialog the script changed and saved, returned so the test can check more of its
            // state.
            return shown;
        }

        [Fact]
        public void MainWindowAndMyTab()
        {
            Start();
            // My Tab, its Edit control and the summary converter hold WPF types, which Mono does not load: the
            // columns are checked as MyTabViewModel.ReloadColumn makes them.
            Assert.Contains("StampTabViewModel", PrintHelper.GetInstance().GetDisplayAdvancedSettingTabs().Select(t => t.TabName));
            // Each id listed for a column must give a control; a null result fails for that id.
            foreach (string column in new[] { "MyTabSavedSettingsLeftColumn", "MyTabSavedSettingsRightColumn" })
            {
                List<string> ids = PrintHelper.GetInstance().GetUserPropertyBagList(column, false, false);
                Assert.NotEmpty(ids);
                Assert.All(ids, id => Assert.NotNull(SettingViewModelFactory.GetInstance().CreateViewModel(id)));
            }

            var zoom = Control<ZoomSettingViewModel>("ns0000:PageScaling");
            // Assert.Same checks the control holds the collection's own setting object, not a
            // copy.
            Assert.Same(settings["ns0000:PageScaling"], zoom.ScalingSetting);
            Assert.Equal("100", Value("ns0000:PageScalingVal"));

            // Choosing the custom output paper size opens its dialog.
            Control<OutputPaperSizeSettingViewModel>("ns0000:PageOutPSize");
            var outputSize = (Feature)settings["ns0000:PageOutPSize"];
            outputSize.CurrentlySelectedOption = outputSize["ns0000:UserPaper"];
            WindowViewModel shown = null;
            // This script only keeps the view model and does not save, so the settings are left as
            // they were.
            script = vm => shown = vm;
            // The command is run after UserPaper is selected, so the custom size dialog is
            // expected to open.
            outputSize.OpenCustomWindowCommand.Execute(null);
            Assert.IsType<CustomOutPaperSizeWindowViewModel>(shown);
        }

        [Fact]
        public void FavoritesSelectTheFavoriteTheLastTicketApplied()
        {
            // A shared favorite in the queue, and a ticket committed by an earlier OK that names it.
            var printer = new SamplePrinter(SamplePrinter.DataFolder);
            // The shared favorite has one feature, PageOutputColor set to Grayscale.
            var gray = new List<JSONFavSettingFeature> { new JSONFavSettingFeature("psk:PageOutputColor", "psk:Grayscale") };
            string zipped = StringCompressor.Zip(JsonConvert.SerializeObject(new List<JSONFavSetting> { new JSONFavSetting("g1", "Shared", true, "", true, "", gray,
                false, false, false, false, false, false, false, true) }));
            printer.Queue.GetProperties().SetString("SharedFavoriteSettings", JsonConvert.SerializeObject(new Dictionary<string, string> { { "SampleSeries", zipped } }));
            XDocument ticket = XDocument.Parse(printer.DefaultTicketXml);
            // The ticket's custom properties carry a JSON value whose SelectedFSIndex names the
            // favorite "g1".
            ticket.Root.Add(new XElement(ticket.Root.Name.Namespace + "ParameterInit", new XAttribute("name", "ns0000:JobVALLANORJobCustomProperties"),
                new XElement(ticket.Root.Name.Namespace + "Value", "{\"paraminits\":{\"SelectedFSIndex\":\"g1\"},\"features\":{}}")));
            // The ticket is committed before the printer is loaded; the assertion below expects
            // the favorites control to select "g1" from it.
            printer.CreateTicket().CommitAsync(new PrintSchemaTicket(printer, ticket.ToString())).Start();

            // Passing this printer makes Start load it directly instead of through the manager's
            // event.
            Start(printer);
            var favorites = Control<FavoriteSettingViewModel>("ns0000:JobFavoriteSettings");
            Assert.Equal("g1", favorites.selectedItem.DefaultFSID);
        }

        [Fact]
        public void StampsOpenFromTheStampTabAndSaveTheirSettings()
        {
            Start();
            Control<WatermarkSettingViewModel>("ns0000:JobWatermark");
            Assert.Equal("Arial", Value("ns0000:JobWatermarkTextInstalledFontName"));
            // The overlay is switched to Host before its dialog is opened; the dialog's
            // OverlayPages is written to JobOverlayPages, a name that differs from the property's.
            settings["ns0000:JobOverlayPrint"].SetCurrentValue("ns0000:Host");
            Edit<EditOverlayWindowViewModel>(Control<OverlaySettingViewModel>("ns0000:JobOverlayPrint").EditOverlaysCommand, w => w.OverlayPages, "ns0000:FirstPage");
            Assert.Equal("ns0000:FirstPage", Value("ns0000:JobOverlayPages"));

            settings["ns0000:JobHeaderFooter"].SetCurrentValue("ns0000:On");
            var headerFooter = Edit<HeaderFooterWindowViewModel>(Control<HeaderFooterSettingViewModel>("ns0000:JobHeaderFooter").OpenHeaderFooterSettings, w => w.HeaderFooterColor, "ns0000:Red");
            // The header and footer dialog is expected to offer 20 formats.
            Assert.Equal(20, headerFooter.HeaderFooterFormatList.Count);
            Assert.Equal("ns0000:Red", Value("ns0000:JobHeaderFooterColor"));

            settings["ns0000:JobDateTime"].SetCurrentValue("ns0000:On");
            Edit<EditDateTimeWindowViewModel>(Control<DateTimeSettingViewModel>("ns0000:JobDateTime").OpenDateTimeSettings, w => w.Position, "ns0000:BottomRight");
            Assert.Equal("ns0000:BottomRight", Value("ns0000:JobDateTimePosition"));

            settings["ns0000:JobPageNumber"].SetCurrentValue("ns0000:On");
            Edit<EditPageNumberWindowViewModel>(Control<PageNumberSettingViewModel>("ns0000:JobPageNumber").OpenPageNumberSettings, w => w.Position, "ns0000:TopCenter");
            Assert.Equal("ns0000:TopCenter", Value("ns0000:JobPageNumberPosition"));
        }

        [Fact]
        public void CopySecurityAndCopyProtectOpenFromTheStampTab()
        {
            Start();
            settings["ns0000:JobCopySecurity"].SetCurrentValue("ns0000:On");
            // The dialog's text size property is written to JobCopyProtectTextSize, a name unlike
            // the dialog property's.
            Edit<CopySecurityWindowViewModel>(Control<CopySecuritySettingViewModel>("ns0000:JobCopySecurity").OpenCopySecuritySettings,
                w => w.CopySecurityTextSizeSetting, "ns0000:Large");
            Assert.Equal("ns0000:Large", Value("ns0000:JobCopyProtectTextSize"));
            // The copy protect control is only created and its type checked.
            Control<CopyProtectSettingViewModel>("ns0000:JobCopyProtect");
        }

        [Fact]
        public void UserAuthenticationOpensForTheMiddleServerAndKeepsTheLoginForTheUser()
        {
            Start();
            var auth = Control<UserAuthenticationAccountTrackSettingViewModel>("UserAuthenticationAccountTrack");
            // Both values are set in one script, before the single save.
            var window = Edit<UserAuthenticationAccountTrackWindowViewModel>(auth.OpenUserAuthenticationAccountTrackWindow, w =>
            {
                w.UserAuthUserType.SetCurrentValue("ns0000:Private");
                w.UserAuthUserName.SetCurrentValue("alice");
            });
            Assert.True(window.IsUserAuthVisible && window.IsAccountTrackVisible);
            Assert.Equal("alice", Value("ns0000:JobKMUsername"));
            // The second user key must load as a user feature, not as a printer feature.
            Assert.Equal(PrinterSettingType.USER_FEATURE, settings["ns0000:JobKMUserkey2"].PrinterSettingType);
        }

        [Fact]
        public void OutputMethodOpensSecurePrintAndSavesTheId()
        {
            Start();
            var output = Control<OutputMethodSettingViewModel>("ns0000:JobHold");
            // Hold is turned on after the control exists but before its dialog opens.
            settings["ns0000:JobHold"].SetCurrentValue("ns0000:On");
            // "1234" has four digits; the isolated secure print test expects a nine-digit ID to be
            // refused.
            Edit<SecurePrintWindowViewModel>(output.OpenSecurePrintSettingWindow, w => w.SecurePrintID, "1234");
            Assert.Equal("1234", Value("ns0000:JobKMJobID"));
            Control<SaveInUserBoxSettingViewModel2>("SaveInUserBox2");
        }

        [Fact]
        public void PaperAndLayoutDialogsOpenFromTheirControls()
        {
            Start();
            settings["ns0000:JobBindShift"].SetCurrentValue("ns0000:On");
            Edit<BindingMarginWindowViewModel>(Control<BindingMarginSettingViewModel>("ns0000:JobBindShift").OpenBindingMarginSettings, w => w.ShiftModeSetting, "ns0000:Reduce");
            Assert.Equal("ns0000:Reduce", Value("ns0000:JobBSMode"));

            settings["ns0000:JobImageShift"].SetCurrentValue("ns0000:On");
            Edit<ImageShiftSettingsWindowViewModel>(Control<ImageShiftSettingViewModel>("ns0000:JobImageShift").OpenImageShiftSettings, w => w.UnitTypeSetting, "ns0000:inch");
            Assert.Equal("ns0000:inch", Value("ns0000:JobImageShiftUnit"));

            settings["ns0000:JobCarbonCopy"].SetCurrentValue("ns0000:On");
            Edit<CarbonCopySettingsWindowViewModel>(Control<CarbonCopySettingViewModel>("ns0000:JobCarbonCopy").OpenCarbonCopySettings, w => w.CarbonCopyTray2, "ns0000:On");
            Assert.Equal("ns0000:On", Value("ns0000:JobCarbonCopyTray2"));

            // The per-page dialog's OK writes the chosen list (its lists are named by their strings).
            settings["ns0000:JobPerPageSetting"].SetCurrentValue("ns0000:On");
            // Index 1 picks the second list; its value is "ns0000:List2" and its details hold the
            // text "List 2".
            Edit<PerPageWindowViewModel>(Control<PerPageSettingViewModel>("ns0000:JobPerPageSetting").OpenPerPageSettings, w => w.SelectedListItem = w.PerPageSettingLists[1]);
            Assert.Equal("ns0000:List2", Value("ns0000:JobPerPageSettingList"));
            Assert.Contains("List 2", Value("ns0000:JobPerPageListDetails"));

            // The poster dialog is the N-up control's with the poster window type.
            Edit<PosterWindowViewModel>(new DelegateCommand(o => WindowViewModelStackController.Current.Push(
                WindowViewModelFactory.GetWindowViewModel(Control<CombinationSettingViewModel>("Layout.Poster"), "Layout"), true)), w => w.PagePoster, "ns0000:_4");
            Assert.Equal("ns0000:_4", Value("psk:PagePoster"));
        }

        [Fact]
        public void QualityAdjustmentOpensFromTheQualityTab()
        {
            Start();
            Edit<QualityAdjustmentWindowViewModel>(Control<QualityAdjustmentViewModel>("QualityAdjustment").OpenSettingWindow, w => w.QualityAdjustMode, "ns0000:Detail");
            Assert.Equal("ns0000:Detail", Value("ns0000:JobQualityAdjustMode"));
            // The color matching control must hold the collection's own exposure setting object.
            Assert.Same(settings["ns0000:JobExposure"], Control<ColorMatchingSettingViewModel>("ns0000:JobCOLORMATCHINGTYPE").ColorSettings);
        }

        [Fact]
        public void AboutShowsTheDriverAndTheEditorGetsItsSettings()
        {
            Start();
            Control<LanguageSettingsViewModel>("LanguageSetting");
            Control<QPBEditorSettingViewModel>("QPBEditor");
            AboutWindowViewModel about = null;
            // Fails on a dialog of another type and keeps the About view model without saving
            // anything.
            script = vm => about = Assert.IsType<AboutWindowViewModel>(vm);
            Control<AboutSettingViewModel>("About").OpenSettingWindow.Execute(null);
            Assert.Contains("1.0.0.0", about.DriverVersion);
            Assert.Equal("Model: VALLANOR Sample 1", about.Model);
            // Checks a customize setting read through PrintHelper once the printer is loaded.
            Assert.Equal("Enable", PrintHelper.GetInstance().GetCustomizeSettings().SecurePrintSettings);
        }
    }
}
