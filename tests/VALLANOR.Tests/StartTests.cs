using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4PrinterExtension;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>
    /// The start: the services, the printer of the print system's event and its settings, and the
    /// preferences window's view model, as App does them for a printing-preferences event.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void APrintPreferencesEventShowsThePreferencesOfItsPrinter()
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
            // The restart into the device-settings editor names the printer the bidi query went to.
            Assert.Equal(received.Queue.Name, BidiUtil.PrinterName);
            Assert.False(PrintHelper.GetInstance().IsQPBEditor);
            Assert.NotNull(PrinterExtensionContextManager.Current);

            // The window shows once its settings and its remaining controls are loaded.
            var messages = new List<string>();
            ServiceProvider.Default.AddService<IMessageHandler>(new SettingDialogTests.Messages { Log = messages });
            bool loadedWhenShown = false;
            ServiceProvider.Default.AddService<IWindowFactory>(new SettingDialogTests.Window(
                shown => loadedWhenShown = ((PrintPreferenceWindowViewModel)shown).IsFullyLoaded));
            PrintPreferenceWindowViewModel vm = PrinterExtensionStart.ShowPrintPreferences(true);
            Assert.True(loadedWhenShown);
            // Every control shows; only the Edit My Tab button asks WPF for touch tablets, which Mono lacks.
            Assert.Empty(messages.Where(m => !m.EndsWith(" EditMyTab")));

            PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            Assert.Equal("psk:ISOA4", settings["psk:PageMediaSize"].GetCurrentValue());
            // The display names come from the registered string lookup, not the raw ids.
            Assert.NotEqual("psk:PageMediaSize", settings["psk:PageMediaSize"].DisplayName);
            Assert.Equal(new[] { "MyTabViewModel", "AdvancedSettingTabViewModel" }, vm.TabViewModels.Select(t => t.TabID));
            var myTab = (MyTabViewModel)vm.TabViewModels[0];
            Assert.Same(settings["psk:JobCopiesAllDocuments"], myTab.LeftColumnControls.OfType<CopiesSettingViewModel>().Single().CopiesSetting);
            var basicTab = (BasicTabViewModel)((AdvancedSettingTabViewModel)vm.TabViewModels[1]).TabViewModels.Single(t => t.TabID == "BasicTabViewModel");
            Assert.Contains(basicTab.Panels["BasicLeftPanel"], control => control is OriginalSizeSettingViewModel);

            // OK's save through the context (after the favorites' save, whose watermark list uses
            // the WPF mouse) writes the changed setting into the ticket; the commit goes on through
            // the WPF dispatcher, which Mono lacks, and its failure is shown.
            settings["psk:PageMediaSize"].SetCurrentValue("psk:ISOA3");
            PrinterExtensionContextManager.Current.Save(vm);
            Assert.Contains("PresentationFramework", messages.Last());
            XElement media = XDocument.Parse(((PrintSchemaTicket)received.Ticket).Xml).Root.Elements(PrintSchemaNamespaceHelper.PSF_FEATURE)
                .Single(f => (string)f.Attribute("name") == "psk:PageMediaSize");
            Assert.Equal("psk:ISOA3", (string)media.Element(PrintSchemaNamespaceHelper.PSF_OPTION).Attribute("name"));

            // A second event in the same process binds the controls to its own settings.
            manager.EnableEvents(Guid.NewGuid());
            vm = PrinterExtensionStart.ShowPrintPreferences(true);
            Assert.NotSame(settings, PrintSettingsManager.GetInstance().CurrentPrintSettings);
            Assert.Same(PrintSettingsManager.GetInstance().CurrentPrintSettings["psk:JobCopiesAllDocuments"],
                ((MyTabViewModel)vm.TabViewModels[0]).LeftColumnControls.OfType<CopiesSettingViewModel>().Single().CopiesSetting);

            // Cancel goes through the context the start set: the print system's request is cancelled.
            vm.CancelCommand.Execute(null);
            var request = (PrinterExtensionRequest)received.Request;
            Assert.True(request.IsCancelled);
            Assert.False(request.IsCompleted);
        }

        /// <summary>
        /// The start of a printing-preferences event for printer up to the preferences window, with
        /// the messages recorded and the dialogs' windows doing nothing.
        /// </summary>
        internal static PrintPreferenceWindowViewModel OpenPreferences(SamplePrinter printer, List<string> messages)
        {
            ServiceProvider.Default.Clear();
            PrinterExtensionStart.RegisterServices();
            PrinterExtensionStart.LoadPrinter(new PrinterExtensionEventArgs(printer, PrinterExtensionReason.PrintPreferences));
            ServiceProvider.Default.AddService<IMessageHandler>(new SettingDialogTests.Messages { Log = messages });
            ServiceProvider.Default.AddService<IWindowFactory>(new SettingDialogTests.Window(vm => { }));
            return PrinterExtensionStart.ShowPrintPreferences(true);
        }

        [Fact]
        public void AQueueWithNoModelChosenOpensAskingForOne()
        {
            var printer = new SamplePrinter(SamplePrinter.DataFolder);
            printer.Queue.GetProperties().SetString("Config_Model", "NotSpecified");
            PrintPreferenceWindowViewModel window = OpenPreferences(printer, new List<string>());
            Assert.Equal(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_MODEL_SELECT"), window.LogMessage);
            Assert.True(window.IsFullyLoaded);
        }

        [Fact]
        public void AMyTabColumnNeverSavedShowsTheSeriesDefaults()
        {
            ServiceProvider.Default.Clear();
            PrinterExtensionStart.RegisterServices();
            var printer = new SamplePrinter(SamplePrinter.DataFolder);
            printer.UserProperties.SetString("MyTabSavedSettingsRightColumn", null);
            PrinterExtensionStart.LoadPrinter(new PrinterExtensionEventArgs(printer, PrinterExtensionReason.PrintPreferences));
            PrinterExtensionStart.LoadSettings();

            var column = new MyTabColumnViewModel("Right");
            column.Load("MyTabSavedSettingsRightColumn", 1);
            Assert.Equal(EditMyTabWindowViewModel.GetDefault("MyTabRightPanel").Count, column.Settings.Count);
        }
    }
}
