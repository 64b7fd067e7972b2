/*
 * Tests the setting dialogs in isolation against hand-built settings instead of a loaded printer.
 * The constructor points ServiceLocator.Default at ServiceProvider.Default and registers a string
 * lookup that returns each id unchanged. It also registers a handler that logs message texts and
 * Window, which is both the factory and the view and runs the test's script when a dialog is
 * shown. F and V build features and value settings, and Current puts them in a collection handed
 * to the PrintSettingsManager singleton. Because strings are their ids, tests compare the logged
 * messages with resource ids.
 */
using System;
using System.Collections.Generic;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>
    /// Dialogs opened as their setting view models open them; the window shown for
    /// a modal push runs the test's script on the view model, as a user would.
    /// </summary>
    [Collection("PrintSettingsManager")]
    public class SettingDialogTests : IDisposable
    {
        /// <summary>
        /// Holds the id of each message shown, in order, since Strings returns ids unchanged.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// Must be set before any dialog is shown, because the factory's lambda invokes it
        /// directly.
        /// </summary>
        private Action<WindowViewModel> script;

        /// <summary>
        /// Returns the id itself and ignores format arguments, so messages and displayed strings
        /// equal their resource ids.
        /// </summary>
        internal class Strings : ILocalizedStringLookup
        {
            public string GetString(string id) { return id; }
            public string GetFormattedString(string id, params object[] args) { return id; }
        }

        /// <summary>
        /// Each overload only appends the message to Log and invokes no result handler, so no
        /// dialog result ever reaches the caller. Log must be set before the first message.
        /// </summary>
        internal class Messages : IMessageHandler
        {
            public List<string> Log;
            public void ShowMessage(string message, string title, MessageButtonStyle b = MessageButtonStyle.OK, MessageIconStyle i = MessageIconStyle.None, MessageDialogResultHandler h = null) { Log.Add(message); }
            public void ShowMessage(string message, string title, MessageDialogResultHandler h) { Log.Add(message); }
            public void ShowMessage(string message, string title, MessageButtonStyle b, MessageDialogResultHandler h) { Log.Add(message); }
            public void ShowWarningMessage(string message, string title) { Log.Add(message); }
            public void ShowWarningMessage(string message, string title, MessageDialogResultHandler h) { Log.Add(message); }
            public void ShowInformationMessage(string message, string title) { Log.Add(message); }
            public void ShowYesNoMessage(string message, string title, MessageDialogResultHandler h) { Log.Add(message); }
            public void ShowYesNoMessageWithInfoIcon(string message, string title, MessageDialogResultHandler h) { Log.Add(message); }
            public void ShowInputErrorNoInputMessage(string message) { Log.Add(message); }
            public void ShowInputErrorNoInputMessage(string message, MessageDialogResultHandler h) { Log.Add(message); }
            public void ShowInputErrorOutOfRangeMessage(string message, decimal min, decimal max) { Log.Add(message); }
            public void ShowMessageFormatted(string message, string title, string[] info) { Log.Add(message); }
            public void ShowInformationMessage(object parent, string message, string title) { Log.Add(message); }
        }

        /// <summary>
        /// The dialogs' views: showing one runs the test's script on its view model.
        /// </summary>
        internal class Window : IWindow, IWindowFactory
        {
            private readonly Action<WindowViewModel> _show;
            public Window(Action<WindowViewModel> show) { _show = show; }
            /// <summary>
            /// Ignores the identifier and user data: each dialog, whatever its kind, gets a new
            /// Window sharing the same show callback.
            /// </summary>
            public IWindow CreateWindow(string identifier, object userData = null) { return new Window(_show); }
            /// <summary>
            /// Runs the script synchronously on the DataContext, so the script has finished when
            /// ShowDialog returns; a DataContext that is no WindowViewModel throws
            /// InvalidCastException.
            /// </summary>
            public void ShowDialog() { _show((WindowViewModel)DataContext); }
            /// <summary>
            /// Only modal showing runs the script; Show, ReActivate and Close do nothing.
            /// </summary>
            public void Show() { }
            public void ReActivate() { }
            public void Close() { }
            public object DataContext { get; set; }
            public object Handle { get { return this; } }
        }

        /// <summary>
        /// xUnit creates a new instance for each test, so these registrations are made again before
        /// every test.
        /// </summary>
        public SettingDialogTests()
        {
            // Set first so code resolving services through ServiceLocator finds the same provider
            // the lines below fill.
            ServiceLocator.Default = ServiceProvider.Default;
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new Strings());
            ServiceProvider.Default.AddService<IMessageHandler>(new Messages { Log = messages });
            ServiceProvider.Default.AddService<IWindowFactory>(new Window(vm => script(vm)));
        }

        public void Dispose()
        {
            ServiceProvider.Default.Clear();
        }

        /// <summary>
        /// Each option uses its name as both id and display text. The current value is set after
        /// the options are added; for example, F("a", "b", "a", "b") has options a and b with b
        /// selected.
        /// </summary>
        private static Feature F(string name, string selected, params string[] options)
        {
            var feature = new Feature(name);
            foreach (string option in options)
            {
                feature.AddOption(new Option(option, option, null));
            }
            feature.SetCurrentValue(selected);
            return feature;
        }

        /// <summary>
        /// MaxLength is set before the value and defaults to 100. V("x", "", 8) gives an empty
        /// value limited to 8 characters.
        /// </summary>
        private static CustomValueSetting V(string name, string value, int maxLength = 100)
        {
            var setting = new CustomValueSetting(name);
            setting.MaxLength = maxLength;
            setting.SetCurrentValue(value);
            return setting;
        }

        /// <summary>
        /// Each setting is stored under its own name, and the collection is then handed to the
        /// manager singleton the dialogs work against.
        /// </summary>
        private static PrintSettingsCollection Current(params PrinterSetting[] settings)
        {
            var collection = new PrintSettingsCollection();
            foreach (PrinterSetting setting in settings)
            {
                collection.SetSetting(setting.Name, setting);
            }
            PrintSettingsManager.GetInstance().InitializePrinterSettingsUT(collection, null, null);
            return collection;
        }

        private static string Value(PrintSettingsCollection settings, string name)
        {
            return Convert.ToString(settings.SettingsList[name].GetCurrentValue());
        }

        [Fact]
        public void SecurePrintAsksForTheIdUntilItFitsThenWritesItBack()
        {
            // The job ID is limited to 8 characters.
            var current = Current(F("ns0000:JobHold", "ns0000:On", "ns0000:Off", "ns0000:On"),
                V("ns0000:JobKMJobID", "", 8), V("ns0000:JobHoldKey", "", 8), V("ns0000:JobBoxNum", ""), V("ns0000:JobHOLDPASS", ""));
            var outputMethod = new OutputMethodSettingViewModel();
            outputMethod.HoldSetting = current.SettingsList["ns0000:JobHold"];
            outputMethod.DialogType = new Dictionary<string, string> { { "SecurePrint", "SecurePrintWindowType1" } };
            // An empty ID and then a nine-digit one are refused with the dialog left open; "1234"
            // fits within 8 and closes it.
            script = vm =>
            {
                var securePrint = (SecurePrintWindowViewModel)vm;
                securePrint.Save();
                securePrint.SecurePrintID.SetCurrentValue("123456789");
                securePrint.Save();
                Assert.False(securePrint.IsClosed);
                securePrint.SecurePrintID.SetCurrentValue("1234");
                securePrint.Save();
                Assert.True(securePrint.IsClosed);
            };

            // DialogType maps "SecurePrint" to SecurePrintWindowType1, the dialog this call is
            // expected to show.
            outputMethod.ShowSubWindows();

            // One alert for the empty ID and one for the nine-digit ID; the accepted ID logs
            // nothing.
            Assert.Equal(new[] { "SECUREPRINT_ALERT", "SECUREPRINT_ALERT" }, messages);
            Assert.Equal("1234", Value(current, "ns0000:JobKMJobID"));
            Assert.Equal("ns0000:On", outputMethod.PreviousSelection);
        }

        [Fact]
        public void UserBoxType2ChecksTheNumberAndTheNameLengthThenWritesTheNameEncoded()
        {
            // The file name is limited to 30 characters.
            var current = Current(F("ns0000:JobHold", "ns0000:ON_STORE", "ns0000:Off", "ns0000:ON_STORE"),
                V("ns0000:JobBoxFName", "", 30), V("ns0000:JobBoxNum", ""));
            // The first save lacks a box number; the second has number 12 but a 31-character name,
            // one over the limit; "Report" then passes.
            script = vm =>
            {
                var userBox = (SaveInUserBoxWindowViewModel2)vm;
                userBox.Save();
                userBox.BoxNumber.Value = "12";
                userBox.BoxFilename.SetCurrentValue(new string('x', 31));
                userBox.Save();
                Assert.False(userBox.IsClosed);
                userBox.BoxFilename.SetCurrentValue("Report");
                userBox.Save();
            };

            // This control is given no setting here; the asserted values are read from the
            // collection Current registered.
            new SaveInUserBoxSettingViewModel2().OpenSettingWindow.Execute(null);

            Assert.Equal(new[] { "SAVEINUSERBOX_ALERT", "SAVEINUSERBOX_FILENAME_ALERT" }, messages);
            Assert.Equal("12", Value(current, "ns0000:JobBoxNum"));
            // The name is stored as the hex string ConvertStringToHexString makes of "Report", not
            // as plain text.
            Assert.Equal(StringEncodingUtils.ConvertStringToHexString("Report"), Value(current, "ns0000:JobBoxFName"));
        }

        [Theory]
        [InlineData("PosterWindowType1", "psk:PagePoster")]
        [InlineData("CombinationWindowType1", "psk:JobNUpAllDocumentsContiguously")]
        public void TheLayoutDialogOffersNoSingleCountAndWritesTheChosenCountBack(string windowType, string name)
        {
            var current = Current(F("psk:PagePoster", "ns0000:_1", "ns0000:_1", "ns0000:_4", "ns0000:_9"),
                F("psk:JobNUpAllDocumentsContiguously", "ns0000:_1", "ns0000:_1", "ns0000:_2", "ns0000:_9"),
                F("ns0000:PagePostMargin", "ns0000:Off", "ns0000:Off", "ns0000:On"),
                F("psk:PresentationDirection", "ns0000:LeftToRight", "ns0000:LeftToRight", "ns0000:TopToBottom"),
                F("ns0000:JobNupBorder", "ns0000:Off", "ns0000:Off", "ns0000:On"),
                F("psk:PageOrientation", "psk:Portrait", "psk:Portrait", "psk:Landscape"));
            var layout = new CombinationSettingViewModel();
            layout.DialogType = new Dictionary<string, string> { { "Layout", windowType } };
            script = vm =>
            {
                // Picks the count feature of whichever dialog the window type produced.
                Feature count = (Feature)(vm is PosterWindowViewModel ? ((PosterWindowViewModel)vm).PagePoster : ((CombinationSettingsWindowViewModel)vm).CombinationAllDocumentsContiguously);
                // The collection's feature has "_1", but the dialog's feature must lack it, so its
                // indexer gives null.
                Assert.Null(count["ns0000:_1"]);
                count.SetCurrentValue("ns0000:_9");
                vm.Save();
            };

            // Pushing modally shows the dialog through the factory, so the script has run before
            // the assertion reads the collection.
            WindowViewModelStackController.Current.Push(WindowViewModelFactory.GetWindowViewModel(layout, "Layout"), true);

            Assert.Equal("ns0000:_9", Value(current, name));
        }

        [Fact]
        public void PerPageListItemLimitsTheGapByTheNumberOfTabsThenWritesTheListBack()
        {
            string[] tabs = { "ns0000:5", "ns0000:12" };
            // List 1 has 12 tabs on A4, 10 mm above and below, and a gap of 19 mm.
            var list = new PerPageSettingListItem(V("ns0000:JobPerPageListName1", "List 1"), F("ns0000:JobPerPageSettingListPaperSize1", "ns0000:A4", "ns0000:A4", "ns0000:Letter"),
                F("ns0000:JobPerPageSettingListPaperNumberOfTabs1", "ns0000:12", tabs), V("ns0000:JobPerPageListPositionSpaceAbove1", "10"),
                V("ns0000:JobPerPageListPositionSpaceBelow1", "10"), V("ns0000:JobPerPageListPositionGap1", "19"), V("ns0000:JobPerPageListPositionText1", "0"), 1);
            var vm = new PerPageListItemWindowViewModel(list);

            // 12 tabs on A4 leave a gap of at most 30 - 12 = 18 mm; 5 tabs allow 20 mm.
            vm.Save();
            Assert.False(vm.IsClosed);
            // Text that is no number is out of range too.
            vm.SpaceAboveSetting.Value = "x";
            vm.Save();
            Assert.False(vm.IsClosed);
            // With 5 tabs the limit is 20 mm, so the unchanged gap of 19 passes and the dialog
            // closes.
            vm.SpaceAboveSetting.Value = "10";
            vm.NumberOfTabsSetting.SetCurrentValue("ns0000:5");
            vm.Save();

            // One message for the 19 mm gap with 12 tabs and one for the non-numeric text.
            Assert.Equal(2, messages.Count);
            Assert.True(vm.IsClosed);
            Assert.Equal("19", Convert.ToString(list.PositionGap.GetCurrentValue()));
            Assert.Equal("ns0000:5", Convert.ToString(list.NumberOfTabs.GetCurrentValue()));
        }

        [Fact]
        public void PerPagePageItemTakesAFontSizeFrom8To32AndWritesTheTabTextBack()
        {
            // Tab positions "ns0000:0" through "ns0000:16", 17 options.
            string[] positions = new string[17];
            for (int i = 0; i < positions.Length; i++)
            {
                positions[i] = "ns0000:" + i;
            }
            var templates = Current(V("ns0000:JobPerPageSettingPagePageNumber", "3"), V("ns0000:JobPerPageSettingPageMultiplePageNumber", ""),
                F("ns0000:JobPerPageSettingPagePrintType", "ns0000:Simplex", "ns0000:Simplex"), F("ns0000:JobPerPageSettingPageTabPaper", "ns0000:DoNotUse", "ns0000:DoNotUse", "ns0000:Use"),
                F("ns0000:JobPerPageSettingPagePaperTray", "ns0000:Auto", "ns0000:Auto", "ns0000:LCT", "ns0000:PITray1", "ns0000:PITray2"),
                F("ns0000:JobPerPageSettingPageStaple", "ns0000:None", "ns0000:None"), F("ns0000:JobPerPageSettingPageTabPosition", "ns0000:0", positions),
                V("ns0000:JobPerPageSettingPageTextOnTab", "Tab"), F("ns0000:JobPerPageSettingTabOrientation", "ns0000:Normal", "ns0000:Normal", "ns0000:Rotate"),
                F("ns0000:JobPerPageSettingTabVertical", "ns0000:Center", "ns0000:Center", "ns0000:Top"), F("ns0000:JobPerPageSettingTabHorizontal", "ns0000:Center", "ns0000:Center", "ns0000:Left"),
                F("ns0000:JobPerPageSettingTabFontStyle", "ns0000:Regular", "ns0000:Regular", "ns0000:Bold"), F("ns0000:JobPerPageSettingTabFontColor", "ns0000:Black", "ns0000:Black"),
                V("ns0000:JobPerPageSettingTabFontSize", "12"));
            // The font feature is added to the collection after Current has handed that collection
            // to the manager.
            var font = new FontFeature("ns0000:JobPerPageSettingTabFontName");
            font.AddOption(new Option("Arial", "Arial", null));
            font.SetCurrentValue("Arial");
            templates.SetSetting(font.Name, font);
            var page = new PerPageSettingPageItem(2, 5, templates);
            var vm = new PerPagePageItemWindowViewModel(page, "A4", "5");

            // 33 is above 32 and 7 below 8, and "x" is no number: each save is refused with one
            // message, three in all.
            vm.SizeSetting.Value = "33";
            vm.Save();
            vm.SizeSetting.Value = "7";
            vm.Save();
            vm.SizeSetting.Value = "x";
            vm.Save();
            Assert.False(vm.IsClosed);
            // The orientation change and size 20 are written to the page item only by this
            // successful save.
            vm.OrientationSetting.SetCurrentValue("ns0000:Rotate");
            vm.SizeSetting.Value = "20";
            vm.Save();

            Assert.Equal(3, messages.Count);
            Assert.Equal("20", Convert.ToString(page.TabFontSize.GetCurrentValue()));
            Assert.Equal("ns0000:Rotate", Convert.ToString(page.TabTextOrientation.GetCurrentValue()));

            // A tab page whose page number is still empty.
            templates.SettingsList["ns0000:JobPerPageSettingPageTabPaper"].SetCurrentValue("ns0000:Use");
            templates.SettingsList["ns0000:JobPerPageSettingPagePageNumber"].SetCurrentValue("");
            Assert.Equal("", Convert.ToString(new PerPageSettingPageItem(3, 5, templates).PageNumber.GetCurrentValue()));
        }
    }
}
