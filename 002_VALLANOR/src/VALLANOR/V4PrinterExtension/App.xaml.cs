using System;
using System.Windows;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4PrinterExtension.Utility;
using VALLANOR.V4PrinterExtension.Views;
using VALLANOR.V4PrinterExtension.Views.QPBEdit;

namespace VALLANOR.V4PrinterExtension
{
    /// <summary>
    /// The printer extension: the print system starts it and raises an event for each printing
    /// preferences request; each one shows the preferences window, or the device-settings editor
    /// when the preferences restarted the extension for it.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The printer driver whose events this extension takes.
        /// </summary>
        private static readonly Guid PrinterDriverId = new Guid("6c2e9a17-5b0d-4a3e-9f61-2d8b0c4e7a15");

        private readonly PrinterExtensionManager _manager = new PrinterExtensionManager();

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            PrinterExtensionStart.RegisterServices();
            _manager.OnDriverEvent += OnDriverEvent;
            _manager.EnableEvents(PrinterDriverId);
        }

        private void OnDriverEvent(object sender, PrinterExtensionEventArgs args)
        {
            if (args.ReasonId != PrinterExtensionReason.PrintPreferences)
            {
                return;
            }
            Dispatcher.Invoke(() => ShowPrintPreferences(args));
        }

        private void ShowPrintPreferences(PrinterExtensionEventArgs args)
        {
            PrinterExtensionStart.LoadPrinter(args);
            PrintHelper.GetInstance().RegisterBidiProcessing(BidiLoading.LoadBidiWindow, BidiLoading.LoadBidiWindowQPB, BidiLoading.CloseBidiWindow);

            if (PrintHelper.GetInstance().IsQPBEditor)
            {
                PrinterExtensionStart.LoadSettings();
                IWindow editor = ServiceLocator.Default.GetService<IWindowFactory>().CreateWindow("QPBEDIT_WINDOW", args);
                ((QPBEditorWindow)editor.Handle).PEEventArgs = args;
                editor.Show();
                return;
            }

            PrinterExtensionStart.ShowPrintPreferences(args.WindowModal);
        }
    }

    /// <summary>
    /// The part of the start below the windows: the services, and the printer of a printing
    /// preferences event.
    /// </summary>
    internal static class PrinterExtensionStart
    {
        internal static void RegisterServices()
        {
            ServiceLocator.Default = ServiceProvider.Default;
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new PrinterExtensionStringLookup());
            // The message handler keeps the synchronization context of the thread that makes it:
            // this runs on the UI thread.
            ServiceProvider.Default.AddService<IMessageHandler>(new WPFMessageHandler());
            ServiceProvider.Default.AddService<IJSONParser>(new WPFJSONUtil());
            ServiceProvider.Default.AddService<IOpenAPI>(new OpenAPIUtilDesktopDllWrapper());
            ServiceProvider.Default.AddService<IFileEnumerator>(new DesktopFileEnumerator());
            ServiceProvider.Default.AddService<IWindowFactory>(new WPFUIServices());
        }

        internal static void LoadPrinter(PrinterExtensionEventArgs args)
        {
            PrintHelper.MakePrintHelper(args);
            BidiUtil.SendBidiQuery(args);
            PrinterExtensionContextManager.Current = new WPFPrinterExtensionEventArgsWrapper(args);
            PrintSettingsManager.GetInstance().InitializePrinterSettings(args);
        }

        /// <summary>
        /// Builds the settings with their constraints and paper size (the window's view model
        /// hears that they are loaded and makes its controls through a factory renewed for them),
        /// then the favorites.
        /// </summary>
        internal static PrintSettingsCollection LoadSettings()
        {
            SettingViewModelFactory.MakeInstance();
            PrintSettingsCollection settings = PrintSettingsManager.GetInstance().MakePrintSettings();
            settings.LoadOtherPrintSettings();
            return settings;
        }

        /// <summary>
        /// The preferences window: its view model hears the settings load, then the window shows.
        /// </summary>
        internal static PrintPreferenceWindowViewModel ShowPrintPreferences(bool modal)
        {
            PrintPreferenceWindowViewModel vm = new PrintPreferenceWindowViewModel();
            LoadSettings();
            vm.ActivateRemainingControls();
            WindowViewModelStackController.Current.Push(vm, modal);
            return vm;
        }
    }
}
