using System;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>
    /// PrinterExtensionStringLookup and AppStringLookup do not compile yet (ILocalizedStringLookup in
    /// 001's IServices.cs waits for other classes), so the resources are read here the way those
    /// lookups read them: a ResourceManager on the generated class's assembly, ignoring case.
    /// </summary>
    public class StringResourceTests
    {
        private static ResourceManager Lookup(string baseName, Type resources)
        {
            return new ResourceManager(baseName, resources.Assembly) { IgnoreCase = true };
        }

        private static readonly ResourceManager Extension = Lookup("LocalizationLibrary.Properties.Resources", typeof(LocalizationLibrary.Properties.Resources));
        private static readonly ResourceManager Editor = Lookup("LocalizationLibraryQPBEdit.Properties.Resources", typeof(LocalizationLibraryQPBEdit.Properties.Resources));

        [Fact]
        public void ShownIdsGiveTheirTextAndFormattedOnesAreFilled()
        {
            Assert.Equal("Input Error", Extension.GetString("TITLE_INPUT_ERROR"));
            Assert.Equal("A4", Extension.GetString("pagemediasize_isoa4"));
            Assert.Equal("SNMP Settings", Editor.GetString("LABEL_SNMP_SETTINGS_TITLE"));
            Assert.Null(Extension.GetString("NO_SUCH_ID"));

            string message = string.Format(Extension.GetString("MSG_CONS_CHANGE_CONFIRM"), "\"Copies\"", "\"2\"");
            Assert.Contains("\"Copies\" to \"2\"", message);

            // The message handlers read these through the generated classes.
            Assert.Equal(Extension.GetString("NOINPUT_ALERT"), LocalizationLibrary.Properties.Resources.NOINPUT_ALERT);
            Assert.Equal("Input Error", LocalizationLibraryQPBEdit.Properties.Resources.TITLE_INPUT_ERROR);
        }

        [Fact]
        public void EveryLiteralIdTheCodeAsksForHasText()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "VALLANOR.sln")))
                root = Path.GetDirectoryName(root);

            Assert.Empty(MissingIds(Extension, Path.Combine(root, "001_VALLANORV4DriverCommonLib", "src"), Path.Combine(root, "002_VALLANOR", "src", "VALLANOR")));
            Assert.Empty(MissingIds(Editor, Path.Combine(root, "002_VALLANOR", "src", "QPBEditor")));
        }

        private static string[] MissingIds(ResourceManager resources, params string[] folders)
        {
            var call = new Regex(@"\.Get(?:Formatted)?String\(\s*@?""([^""]+)""\s*[,)]");
            return folders.SelectMany(f => Directory.GetFiles(f, "*.cs", SearchOption.AllDirectories))
                .SelectMany(f => call.Matches(File.ReadAllText(f)).Cast<Match>().Select(m => m.Groups[1].Value))
                .Distinct()
                .Where(id => string.IsNullOrEmpty(resources.GetString(id)))
                .ToArray();
        }
    }
}
