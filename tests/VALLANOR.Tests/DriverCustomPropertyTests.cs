using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4PrinterExtension;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>
    /// The driver's own settings, which the ticket keeps in its custom properties: written whole at
    /// the first save, in numbered pieces from the second save on.
    /// </summary>
    public class DriverCustomPropertyTests
    {
        [Fact]
        public void TheSecondSaveOfADriverSettingIsReadBack()
        {
            ServiceProvider.Default.Clear();
            PrinterExtensionStart.RegisterServices();
            var args = new PrinterExtensionEventArgs(new SamplePrinter(SamplePrinter.DataFolder), PrinterExtensionReason.PrintPreferences);
            PrinterExtensionStart.LoadPrinter(args);
            PrintSettingsCollection settings = PrinterExtensionStart.LoadSettings();

            settings["ns0000:JobOverlayFilename"].SetCurrentValue("first.ovl");
            settings.Save();
            settings["ns0000:JobOverlayFilename"].SetCurrentValue("second.ovl");
            settings.Save();

            // The settings are read again from the saved ticket.
            PrinterExtensionStart.LoadPrinter(args);
            Assert.Equal("second.ovl", PrinterExtensionStart.LoadSettings()["ns0000:JobOverlayFilename"].GetCurrentValue());
        }
    }
}
