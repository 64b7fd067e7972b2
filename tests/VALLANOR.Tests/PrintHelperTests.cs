/*
 * Drives PrintHelper against the sample printer: reading ticket defaults, capabilities and display
 * names, writing options and user property-bag values back, and parsing port strings. A helper is
 * built from a PrintPreferences event on a SamplePrinter. Changes reach the printer only through
 * Save, and for the ticket also through validate and commit. A second helper built on the same
 * printer then reads back what the first one wrote. Display names also depend on
 * ServiceProvider.Default, which is shared state, so the test that fills it empties it again.
 */
using System.Collections.Generic;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.V4DriverCommonLib.Util;
using Xunit;

namespace VALLANOR.Tests
{
    public class PrintHelperTests
    {
        /// <summary>
        /// A fresh event on the same SamplePrinter lets a second helper see what an earlier one
        /// saved or committed.
        /// </summary>
        private static PrinterExtensionEventArgs PreferencesEvent(SamplePrinter printer)
        {
            return new PrinterExtensionEventArgs(printer, PrinterExtensionReason.PrintPreferences);
        }

        /// <summary>
        /// Only the bare name "PageMediaSize" has a string here; every other id gets null. For
        /// psk:PageMediaSize to show as "Papier", the helper must look the name up without its
        /// prefix.
        /// </summary>
        private class Strings : ILocalizedStringLookup
        {
            public string GetString(string id) { return id == "PageMediaSize" ? "Papier" : null; }
            public string GetFormattedString(string id, params object[] args) { return null; }
        }

        [Fact]
        public void ReadsTheSampleTicketAndCapabilities()
        {
            // The handler keeps the event's arguments, and the helper is built from them after
            // EnableEvents returns. This works only if EnableEvents raises the event before it
            // returns; otherwise args is still null.
            PrinterExtensionEventArgs args = null;
            var manager = new PrinterExtensionManager();
            manager.OnDriverEvent += (s, e) => args = e;
            manager.EnableEvents(System.Guid.Empty);
            PrintHelper helper = PrintHelper.MakePrintHelper(args);

            Assert.Equal("127.0.0.1", helper.IPAddress);
            Assert.Equal("psk:ISOA4", helper.GetDefault("psk:PageMediaSize"));
            Assert.Equal("1", helper.GetDefault("psk:JobCopiesAllDocuments"));
            Assert.Equal("psk:Portrait", helper.GetSelectedOption("psk:PageOrientation"));
            Assert.Equal(new List<string> { "psk:NorthAmericaLetter", "psk:ISOA4", "psk:ISOA3" }, helper.GetOptionOrder("psk:PageMediaSize"));
            int width, height;
            helper.GetPaperSize("psk:ISOA4", out width, out height);
            // Sizes come back in micrometres: A4's 210 × 297 mm reads as 210000 × 297000.
            Assert.Equal(new[] { 210000, 297000 }, new[] { width, height });

            // Names: the registered strings first, the printer's own display names next.
            ServiceLocator.Default = ServiceProvider.Default;
            // Any lookup registered here must be removed in the finally below, or it stays in
            // ServiceProvider.Default for later tests.
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new Strings());
            try
            {
                Assert.Equal("Papier", helper.GetPrintSettingDisplayName("psk:PageMediaSize"));
                Assert.Equal("Staple", helper.GetPrintSettingDisplayName("psk:JobStapleAllDocuments"));
                Assert.Equal("Letter", helper.GetFeatureOptionDisplayName("psk:PageMediaSize", "psk:NorthAmericaLetter"));
                Assert.Equal("FinishingTabViewModel", helper.GetFeatureTabName("psk:JobStapleAllDocuments"));
            }
            finally
            {
                // Removes the lookup even when an assertion fails.
                ServiceProvider.Default.Clear();
            }
        }

        [Fact]
        public void AChangedOptionReachesTheCommittedTicket()
        {
            var printer = new SamplePrinter(SamplePrinter.DataFolder);
            PrinterExtensionEventArgs args = PreferencesEvent(printer);
            PrintHelper helper = PrintHelper.MakePrintHelper(args);

            // Only the options set here are changed in the ticket.
            helper.SetFeatureSelectedOption("psk:JobDuplexAllDocumentsContiguously", "psk:TwoSidedLongEdge");
            helper.SetParameterInitValue("psk:JobCopiesAllDocuments", "3", "xsd:integer");
            // Save writes the helper's changes into its Ticket. Without it, validation would see
            // the unchanged ticket.
            helper.Save();

            // As the preferences window commits: validate, then commit the validated ticket.
            IPrintSchemaAsyncOperation validate = helper.Ticket.ValidateAsync();
            // The handler commits the validated ticket, not the helper's own, into the event's
            // ticket, which the next helper on this printer reads.
            validate.Completed += (s, e) =>
            {
                Assert.Equal(0x40001, e.StatusHResult);
                args.Ticket.CommitAsync(e.Ticket).Start();
            };
            // The handler is attached before Start. The reads that follow assume Completed has
            // already run by the time Start returns.
            validate.Start();

            PrintHelper next = PrintHelper.MakePrintHelper(PreferencesEvent(printer));
            Assert.Equal("psk:TwoSidedLongEdge", next.GetSelectedOption("psk:JobDuplexAllDocumentsContiguously"));
            Assert.Equal("3", next.GetParameterInitValueString("psk:JobCopiesAllDocuments"));
            // An option that was not touched keeps its value through the commit.
            Assert.Equal("psk:Portrait", next.GetSelectedOption("psk:PageOrientation"));
        }

        [Fact]
        public void AUserPropertyBagValueSurvivesARoundTrip()
        {
            var printer = new SamplePrinter(SamplePrinter.DataFolder);
            PrintHelper helper = PrintHelper.MakePrintHelper(PreferencesEvent(printer));

            helper.SetUserPropertyBagString("WatermarkList", "1,2", false, false);
            helper.SetUserPropertyBagString("FavoriteSettings", "{\"name\":\"fav\"}", true, false);
            helper.SetUserPropertyBagList("MyTabColumn1", new List<string> { "psk:PageMediaSize" }, false, false);
            // Before Save, the helper's own copy already returns the value.
            Assert.Equal("1,2", helper.GetUserPropertyBagString("WatermarkList"));
            // Not handed to the print system before Save.
            Assert.Equal("", helper.GetUserPropertyBagString("WatermarkList", false, true));
            helper.Save();

            PrintHelper next = PrintHelper.MakePrintHelper(PreferencesEvent(printer));
            // The same read that gave "" before Save now returns the value, so Save is the step
            // that hands the bag to the printer.
            Assert.Equal("1,2", next.GetUserPropertyBagString("WatermarkList", false, true));
            Assert.Equal("{\"name\":\"fav\"}", next.GetUserPropertyBagString("FavoriteSettings", true, false));
            Assert.Equal(new List<string> { "psk:PageMediaSize" }, next.GetUserPropertyBagList("MyTabColumn1", false, false));
            Assert.Equal("en-US", next.UserLanguage);
        }

        /// <summary>
        /// The cases show that an "IP_" prefix, a ":9100" suffix and a URL's scheme, port and path
        /// are all removed. An IPv6 literal still comes back whole, so the colons in "fe80::1" are
        /// not treated as a port separator.
        /// </summary>
        [Theory]
        [InlineData("IP_10.0.0.5", "10.0.0.5")]
        [InlineData("10.0.0.5:9100", "10.0.0.5")]
        [InlineData("http://printer.local:80/wsd", "printer.local")]
        [InlineData("fe80::1", "fe80::1")]
        public void ParsesTheDeviceAddressOfAPort(string port, string address)
        {
            Assert.Equal(address, PrintHelper.GetInstance().ParseIPAddress(port));
        }
    }
}
