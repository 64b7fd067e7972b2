/*
 * Checks the settings engine against the sample printer's driver data, including its UI constraint
 * rules. Load empties the service registry and builds the print helper from a printing-preferences
 * event. It then resets the shared constraints manager and takes a fresh settings collection from
 * the settings manager; most tests begin there. Tests change options either as the UI does, with
 * SetCurrentlySelectedOption and true, or with SetCurrentOption followed by an explicit
 * DoConstraints pass, and then read the options back. The nested fakes answer a constraint's
 * confirmation dialog without a UI and fail the test if anything is sent to the message handler
 * instead.
 */
using System.Collections.Generic;
using System.Linq;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4PrinterExtension.Utility;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>
    /// The settings engine on the sample printer, whose driver data holds UI constraints
    /// (UICst_/UICstJSON_ of its series): loaded as the program loads it, changed as the UI changes it.
    /// </summary>
    public class SettingsEngineTests
    {
        /// <summary>
        /// Kept after Load so the Save test can reach the event's ticket and build a second helper
        /// over the same printer.
        /// </summary>
        private SamplePrinter _printer;
        private PrinterExtensionEventArgs _args;

        /// <summary>
        /// When services is given, it becomes ServiceLocator.Default so the engine finds that
        /// locator's window factory and message handler; otherwise the shared provider serves both
        /// roles.
        /// </summary>
        private PrintSettingsCollection Load(IServiceLocator services = null)
        {
            ServiceProvider.Default.Clear();
            // The string lookup on the next line goes into ServiceProvider.Default even when a
            // test locator is installed, so with Services the engine's lookups go through
            // Services.GetString instead.
            ServiceLocator.Default = services ?? ServiceProvider.Default;
            // The start registers a string lookup; the watermark's and per-page settings' load asks it.
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new NoStrings());
            _printer = new SamplePrinter(SamplePrinter.DataFolder);
            _args = new PrinterExtensionEventArgs(_printer, PrinterExtensionReason.PrintPreferences);
            // Called for its effect on the printer state; the helper it returns is not kept here.
            PrintHelper.MakePrintHelper(_args);
            // The constraints manager is one shared instance, so its list is reset before
            // InitializePrinterSettings fills it again for this load.
            PrintSettingsCollection.ConstraintsManager.GetInstance().ResetConstraintsList();
            PrintSettingsManager manager = PrintSettingsManager.GetInstance();
            manager.InitializePrinterSettings(_args);
            // The collection returned here is the same object as the manager's
            // CurrentPrintSettings, as the first test asserts.
            return manager.MakePrintSettings();
        }

        private static Feature F(PrintSettingsCollection settings, string name)
        {
            return (Feature)settings[name];
        }

        [Fact]
        public void TheSamplePrinterLoadsWithItsComputedSettingsAndCopies()
        {
            PrintSettingsCollection settings = Load();

            Assert.Same(settings, PrintSettingsManager.GetInstance().CurrentPrintSettings);
            Assert.Equal("psk:ISOA4", settings["psk:PageMediaSize"].GetCurrentValue());
            Assert.Equal("Portrait", settings["PhysicalOutputOrientation"].GetCurrentValue());
            Assert.Equal("Long", settings["BindingLength"].GetCurrentValue());
            var copies = (CustomValueSetting)settings["psk:JobCopiesAllDocuments"];
            // Value, minimum and maximum are compared as a single array, so a failure shows all
            // three: the sample starts at 1 copy within 1 to 9999.
            Assert.Equal(new object[] { 1, 1, 9999 }, new object[] { copies.Value, copies.MinValue, copies.MaxValue });
        }

        [Fact]
        public void AChangeRuleChangesTheOtherFeatureOnlyWhenItsConditionHolds()
        {
            PrintSettingsCollection settings = Load();
            Feature staple = F(settings, "psk:JobStapleAllDocuments");
            Feature size = F(settings, "psk:PageMediaSize");

            // A4: the rule's condition does not hold, the user's choice stays.
            staple.SetCurrentlySelectedOption(staple["psk:StapleDualLeft"], true);
            Assert.Equal("psk:StapleDualLeft", staple.GetCurrentValue());

            // A3 with 2-point stapling: the rule staples in the corner.
            size.SetCurrentlySelectedOption(size["psk:ISOA3"], true);
            // The true argument is how this file makes a change as the UI does: the rules run
            // within this call, so staple changes from dual-left to top-left with no separate
            // DoConstraints.
            Assert.Equal("psk:ISOA3", size.GetCurrentValue());
            Assert.Equal("psk:StapleTopLeft", staple.GetCurrentValue());
        }

        [Fact]
        public void ASettingChangedAgainInOnePassKeepsOneLineUnderTheHeading()
        {
            // A copy starts with an empty change list, as a constraint pass does.
            var settings = new PrintSettingsCollection(new PrintSettingsCollection());
            settings.AddToChangeList("MSG", "Staple", "Paper Size", "A4 => A3");
            settings.AddToChangeList("MSG", "Staple", "Paper Size", "A4 => A3");
            // Three calls under the same heading and setting collapse into one entry, and the last
            // change, A4 => B4, replaces the repeated A4 => A3.
            settings.AddToChangeList("MSG", "Staple", "Paper Size", "A4 => B4");

            // Reads the private changeList field by reflection; if the field is renamed, GetField
            // returns null and the test fails with a NullReferenceException rather than an
            // assertion.
            var changes = (Dictionary<string, string>)typeof(PrintSettingsCollection).GetField("changeList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(settings);
            // The key is the heading, a blank line, then "setting : change" and a newline; the
            // first argument "MSG" does not appear in it.
            Assert.Equal("Staple\n\nPaper Size : A4 => B4\n", changes.Keys.Single());
        }

        [Fact]
        public void DisableHideAndWarningRulesFollowTheirConditions()
        {
            PrintSettingsCollection settings = Load();
            Feature staple = F(settings, "psk:JobStapleAllDocuments");
            Feature size = F(settings, "psk:PageMediaSize");

            F(settings, "psk:JobNUpAllDocumentsContiguously").SetCurrentOption("ns0000:_4");
            size.SetCurrentOption("psk:NorthAmericaLetter");
            F(settings, "psk:JobDuplexAllDocumentsContiguously").SetCurrentOption("psk:TwoSidedLongEdge");
            // The options above are set with SetCurrentOption and then applied by this explicit
            // pass, with null and true as its arguments.
            settings.DoConstraints(null, true);
            Assert.False(staple.IsEnabled);
            Assert.False(staple["psk:StapleDualLeft"].IsVisible);
            Assert.False(size["psk:ISOA3"].IsEnabled);
            // The tooltip names the tab view model and the condition that disables A3, here
            // two-sided long edge.
            Assert.Equal("LayoutTabViewModel - 2-Sided : Long Edge",
                PrintSettingsCollection.ConstraintsManager.GetInstance().GetFeatureTooltip(settings, size, "psk:ISOA3"));

            // The conditions no longer hold: the next pass enables and shows them again.
            F(settings, "psk:JobNUpAllDocumentsContiguously").SetCurrentOption("ns0000:_1");
            size.SetCurrentOption("psk:ISOA4");
            F(settings, "psk:JobDuplexAllDocumentsContiguously").SetCurrentOption("psk:OneSided");
            // A second pass over the same collection must undo the disabling and hiding from the
            // first pass once the conditions no longer hold.
            settings.DoConstraints(null, true);
            Assert.True(staple.IsEnabled);
            Assert.True(staple["psk:StapleDualLeft"].IsVisible);
            Assert.True(size["psk:ISOA3"].IsEnabled);
        }

        [Fact]
        public void TheBuiltInDuplexRuleTurnsLongEdgeIntoShortEdgeForTopBindingInPortrait()
        {
            PrintSettingsCollection settings = Load();
            Feature duplex = F(settings, "psk:JobDuplexAllDocumentsContiguously");

            // Top binding is set without a rule pass, so only the duplex change below triggers
            // one; orientation remains the loaded Portrait checked in the first test.
            F(settings, "psk:DocumentBinding").SetCurrentOption("psk:BindTop");
            duplex.SetCurrentlySelectedOption(duplex["psk:TwoSidedLongEdge"], true);
            // The long-edge choice is replaced within the call: top binding in portrait yields
            // short edge.
            Assert.Equal("psk:TwoSidedShortEdge", duplex.GetCurrentValue());
        }

        [Theory]
        [InlineData("psk:JobNUpAllDocumentsContiguously", typeof(CombinationSettingViewModel), "CombinationUIType1")]
        [InlineData("psk:DocumentBinding", null, null)] // a setting of the printer with no control of its own
        public void TheFactoryMakesTheViewModelOfTheControlTypeThePrinterGivesASetting(string id, System.Type type, string displayType)
        {
            Load();
            // Registered after Load because Load empties the provider; the factory is then made
            // over these services.
            ServiceProvider.Default.AddService<IJSONParser>(new WPFJSONUtil());
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new PrinterExtensionStringLookup());
            SettingViewModelFactory.MakeInstance();
            SettingViewModel vm = SettingViewModelFactory.GetInstance().CreateViewModel(id);

            Assert.Equal(type, vm?.GetType());
            if (vm != null)
            {
                Assert.Equal(new[] { displayType, id }, new[] { vm.DisplayType, vm.ControlId });
                Assert.Equal("CombinationWindowType1", vm.DialogType["Layout"]);
                // The tab shows it through the template its display type names.
                Assert.True(TabSelectorMapping.typeTemplateMapping.ContainsKey(vm.DisplayType));
                // A second request for the same id returns the same instance, so the factory keeps
                // one view model per id.
                Assert.Same(vm, SettingViewModelFactory.GetInstance().CreateViewModel(id));
            }
        }

        /// <summary>
        /// Stands in for the constraint message box: ShowDialog records the question, sets the
        /// test's answer on the box view model and closes it, so the modal question returns at
        /// once.
        /// </summary>
        private class Window : IWindow
        {
            private readonly bool _answer;
            public readonly List<string> Messages = new List<string>();
            public Window(bool answer) { _answer = answer; }
            public void ShowDialog()
            {
                var box = (ConstraintMsgBoxWindowViewModel)DataContext;
                Messages.Add(box.Message);
                box.Answer = _answer;
                box.Close();
            }
            public void Show() { }
            public void ReActivate() { }
            public void Close() { }
            public object DataContext { get; set; }
            public object Handle { get { return this; } }
        }

        /// <summary>
        /// One object acts as locator, window factory and string lookup; every window requested is
        /// the same Box, so its Messages list gathers each question asked.
        /// </summary>
        private class Services : IServiceLocator, IWindowFactory, ILocalizedStringLookup
        {
            public readonly Window Box;
            public Services(bool answer) { Box = new Window(answer); }
            public IWindow CreateWindow(string identifier, object userData = null) { return Box; }
            public string GetString(string id) { return null; }
            public string GetFormattedString(string id, params object[] args) { return null; }
            /// <summary>
            /// Any other interface Services does not implement comes back null through the as cast.
            /// </summary>
            public T GetService<T>() where T : class
            {
                // Any non-null message handler makes the engine ask; the question goes through the window.
                return typeof(T) == typeof(IMessageHandler) ? (T)(object)new Messages() : this as T;
            }
        }

        private class NoStrings : ILocalizedStringLookup
        {
            public string GetString(string id) { return null; }
            public string GetFormattedString(string id, params object[] args) { return null; }
        }

        /// <summary>
        /// Fails the test on any message, so a constraint question must go through the window
        /// factory and never through this handler.
        /// </summary>
        private class Messages : IMessageHandler
        {
            public void ShowMessage(string m, string t, MessageButtonStyle b = MessageButtonStyle.OK, MessageIconStyle i = MessageIconStyle.None, MessageDialogResultHandler h = null) { Assert.Fail(m); }
            public void ShowMessage(string m, string t, MessageDialogResultHandler h) { Assert.Fail(m); }
            public void ShowMessage(string m, string t, MessageButtonStyle b, MessageDialogResultHandler h) { Assert.Fail(m); }
            public void ShowWarningMessage(string m, string t) { Assert.Fail(m); }
            public void ShowWarningMessage(string m, string t, MessageDialogResultHandler h) { Assert.Fail(m); }
            public void ShowInformationMessage(string m, string t) { Assert.Fail(m); }
            public void ShowYesNoMessage(string m, string t, MessageDialogResultHandler h) { Assert.Fail(m); }
            public void ShowYesNoMessageWithInfoIcon(string m, string t, MessageDialogResultHandler h) { Assert.Fail(m); }
            public void ShowInputErrorNoInputMessage(string m) { Assert.Fail(m); }
            public void ShowInputErrorNoInputMessage(string m, MessageDialogResultHandler h) { Assert.Fail(m); }
            public void ShowInputErrorOutOfRangeMessage(string m, decimal min, decimal max) { Assert.Fail(m); }
            public void ShowMessageFormatted(string m, string t, string[] a) { Assert.Fail(m); }
            public void ShowInformationMessage(object p, string m, string t) { Assert.Fail(m); }
        }

        [Theory]
        [InlineData(true, "psk:TwoSidedShortEdge")]
        [InlineData(false, "psk:OneSided")]
        public void AChangeFromTheUIAsksTheUserAndARefusalKeepsTheOldValue(bool answer, string duplexAfter)
        {
            var services = new Services(answer);
            PrintSettingsCollection settings = Load(services);
            Feature duplex = F(settings, "psk:JobDuplexAllDocumentsContiguously");

            F(settings, "psk:DocumentBinding").SetCurrentOption("psk:BindTop");
            duplex.SetCurrentlySelectedOption(duplex["psk:TwoSidedLongEdge"], true);

            Assert.Equal(duplexAfter, duplex.GetCurrentValue());
            // Assert.Single requires exactly one question for the change, whatever the answer.
            Assert.Contains("LayoutTabViewModel - 2-Sided : Long Edge => Short Edge", Assert.Single(services.Box.Messages));
        }

        [Fact]
        public void SaveWritesTheChangedOptionsIntoTheCommittedTicket()
        {
            PrintSettingsCollection settings = Load();
            Feature size = F(settings, "psk:PageMediaSize");
            Feature staple = F(settings, "psk:JobStapleAllDocuments");
            staple.SetCurrentlySelectedOption(staple["psk:StapleDualLeft"], true);
            size.SetCurrentlySelectedOption(size["psk:ISOA3"], true);
            // The staple choice followed by A3 lets the rule move staple to top-left before the
            // save, alongside 3 copies.
            settings["psk:JobCopiesAllDocuments"].SetCurrentValue(3);

            settings.Save();
            IPrintSchemaAsyncOperation validate = _args.Ticket.ValidateAsync();
            // The handler is attached before Start, and it commits e.Ticket, the validated ticket,
            // not the one Save wrote into.
            validate.Completed += (s, e) => _args.Ticket.CommitAsync(e.Ticket).Start();
            validate.Start();

            // A new helper over the same printer reads the committed ticket, so the assertions see
            // what was stored, not the in-memory settings.
            PrintHelper next = PrintHelper.MakePrintHelper(new PrinterExtensionEventArgs(_printer, PrinterExtensionReason.PrintPreferences));
            Assert.Equal("psk:ISOA3", next.GetSelectedOption("psk:PageMediaSize"));
            Assert.Equal("psk:StapleTopLeft", next.GetSelectedOption("psk:JobStapleAllDocuments"));
            // The copies parameter reads back as the string "3", not the integer that was set.
            Assert.Equal("3", next.GetParameterInitValueString("psk:JobCopiesAllDocuments"));
        }
    }
}
