/*
 * Checks the text lookups of the printer extension and of QPBEditor in three ways. First, known
 * ids return their text, and formatted ids have their arguments filled in. Second, every feature,
 * option and tab of the sample printer gets its display name from the extension's lookup. Third,
 * the source folders are scanned for every literal id passed to GetString or GetFormattedString,
 * and each must have text in the matching lookup.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using QPBEditor.Utility;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4PrinterExtension.Utility;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>The text lookups the printer extension (App) and QPBEditor register.</summary>
    public class StringResourceTests
    {
        [Fact]
        public void ShownIdsGiveTheirTextAndFormattedOnesAreFilled()
        {
            ILocalizedStringLookup extension = new PrinterExtensionStringLookup();
            ILocalizedStringLookup editor = new AppStringLookup();

            Assert.Equal("Input Error", extension.GetString("TITLE_INPUT_ERROR"));
            Assert.Equal("A4", extension.GetString("pagemediasize_isoa4"));
            Assert.Equal("SNMP Settings", editor.GetString("LABEL_SNMP_SETTINGS_TITLE"));
            // The two arguments are placed into the confirmation text, so "Copies" and "2" appear
            // with their quotes.
            Assert.Contains("\"Copies\" to \"2\"", extension.GetFormattedString("MSG_CONS_CHANGE_CONFIRM", "\"Copies\"", "\"2\""));

            // A missing id: null from GetString, an empty string from GetFormattedString.
            foreach (ILocalizedStringLookup lookup in new[] { extension, editor })
            {
                Assert.Null(lookup.GetString("NO_SUCH_ID"));
                Assert.Equal(string.Empty, lookup.GetFormattedString("NO_SUCH_ID", 1));
            }

            // The message handlers read these through the generated classes.
            Assert.Equal(extension.GetString("NOINPUT_ALERT"), LocalizationLibrary.Properties.Resources.NOINPUT_ALERT);
            // QPBEditor's generated resource class gives the same title text as the extension's
            // lookup.
            Assert.Equal("Input Error", LocalizationLibraryQPBEdit.Properties.Resources.TITLE_INPUT_ERROR);
        }

        [Fact]
        public void TheSamplePrintersNamesAndTabsHaveTheirText()
        {
            var lookup = new PrinterExtensionStringLookup();
            ServiceProvider.Default.Clear();
            ServiceLocator.Default = ServiceProvider.Default;
            // Registered as the default so the helper's display names come from this lookup; the
            // finally block clears it so later tests start without it.
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(lookup);
            try
            {
                PrintHelper helper = PrintHelper.MakePrintHelper(new PrinterExtensionEventArgs(new SamplePrinter(SamplePrinter.DataFolder), PrinterExtensionReason.PrintPreferences));
                // Each feature, parameter and option is named by its string, not by the printer's name or its keyword.
                XElement root = XDocument.Load(Path.Combine(SamplePrinter.DataFolder, "PrintCapabilities.xml")).Root;
                // For each feature, one key per option joins the prefix-stripped feature and
                // option names with an underscore, and one more key for the feature alone, each
                // paired with the helper's display name.
                var names = root.Elements().SelectMany(feature =>
                {
                    string name = (string)feature.Attribute("name");
                    return feature.Elements(root.Name.Namespace + "Option").Select(o => (string)o.Attribute("name"))
                        .Select(option => Tuple.Create(PrintHelper.RemovePrefix(name) + "_" + PrintHelper.RemovePrefix(option), helper.GetFeatureOptionDisplayName(name, option)))
                        .Concat(new[] { Tuple.Create(PrintHelper.RemovePrefix(name), helper.GetPrintSettingDisplayName(name)) });
                });
                // Lists every key whose lookup text differs from the helper's name, so the
                // assertion fails on any name the helper takes from elsewhere.
                Assert.Empty(names.Where(n => lookup.GetString(n.Item1) != n.Item2).Select(n => n.Item1));

                // Each tab looks its header up by the id the tab list gives it.
                Assert.Empty(helper.GetDisplayTabs().Concat(helper.GetDisplayAdvancedSettingTabs()).Where(t => string.IsNullOrEmpty(lookup.GetString(t.DisplayName))).Select(t => t.TabName));
            }
            finally
            {
                ServiceProvider.Default.Clear();
            }
        }

        [Fact]
        public void EveryLiteralIdTheCodeAsksForHasText()
        {
            // Walks up from the test's output folder to the one holding VALLANOR.sln; if none is
            // found, GetDirectoryName reaches null and Path.Combine throws ArgumentNullException.
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "VALLANOR.sln")))
                root = Path.GetDirectoryName(root);
            string src = Path.Combine(root, "002_VALLANOR", "src");

            // The extension lookup covers the common library and the extension sources; the editor
            // lookup covers the QPBEditor sources only.
            Assert.Empty(MissingIds(new PrinterExtensionStringLookup(), Path.Combine(root, "001_VALLANORV4DriverCommonLib", "src"), Path.Combine(src, "VALLANOR")));
            Assert.Empty(MissingIds(new AppStringLookup(), Path.Combine(src, "QPBEditor")));
        }

        private static string[] MissingIds(ILocalizedStringLookup lookup, params string[] folders)
        {
            // Captures a quoted literal, optionally verbatim, passed as the first argument to
            // .GetString( or .GetFormattedString( and followed by a comma or a closing
            // parenthesis; ids held in variables are not found.
            var call = new Regex(@"\.Get(?:Formatted)?String\(\s*@?""([^""]+)""\s*[,)]");
            // Ids used in several files are checked once, and any id whose lookup gives null or
            // empty text is reported.
            return folders.SelectMany(f => Directory.GetFiles(f, "*.cs", SearchOption.AllDirectories))
                .SelectMany(f => call.Matches(File.ReadAllText(f)).Cast<Match>().Select(m => m.Groups[1].Value))
                .Distinct()
                .Where(id => string.IsNullOrEmpty(lookup.GetString(id)))
                .ToArray();
        }
    }
}
