using System;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4PrinterExtension;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>
    /// The start below the window: the services, the printer of the print system's event and its
    /// settings, as App does them for a printing-preferences event.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void APrintPreferencesEventLoadsThePrinterAndItsSettings()
        {
            ServiceProvider.Default.Clear();
            PrinterExtensionStart.RegisterServices();
            Assert.Same(ServiceProvider.Default, ServiceLocator.Default);
            Assert.NotNull(ServiceLocator.Default.GetService<IWindowFactory>());
            Assert.NotNull(ServiceLocator.Default.GetService<IJSONParser>());

            PrinterExtensionEventArgs received = null;
            var manager = new PrinterExtensionManager();
            manager.OnDriverEvent += (sender, args) =>
            {
                received = args;
                PrinterExtensionStart.LoadPrinter(args);
            };
            manager.EnableEvents(Guid.NewGuid());

            Assert.Equal(PrinterExtensionReason.PrintPreferences, received.ReasonId);
            Assert.Equal(received.Queue.Name, PrintHelper.GetInstance().PrinterName);
            Assert.False(PrintHelper.GetInstance().IsQPBEditor);
            Assert.NotNull(PrinterExtensionContextManager.Current);

            PrintSettingsCollection settings = PrinterExtensionStart.LoadSettings();
            Assert.Same(settings, PrintSettingsManager.GetInstance().CurrentPrintSettings);
            Assert.Equal("psk:ISOA4", settings["psk:PageMediaSize"].GetCurrentValue());
            // The display names come from the registered string lookup, not the raw ids.
            Assert.NotEqual("psk:PageMediaSize", settings["psk:PageMediaSize"].DisplayName);

            // Cancel goes through the context the start set: the print system's request is cancelled.
            PrinterExtensionContextManager.Current.Cancel();
            var request = (PrinterExtensionRequest)received.Request;
            Assert.True(request.IsCancelled);
            Assert.False(request.IsCompleted);
        }
    }
}
