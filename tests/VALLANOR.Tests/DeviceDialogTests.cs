/*
 * Opens the header/footer and device-overlay dialogs as their setting view models open them, and
 * plays the user's part in them. Each test fills the current settings with features and custom
 * values, then assigns a script that the window factory runs on the window view model, where it
 * fetches the device's data, checks what is shown, picks an entry and saves. Once the command
 * returns, the test checks that no message was raised and that the chosen value landed in the
 * current settings. The constructor registers the services on the shared provider, and Dispose
 * clears them for the next test.
 */
using System;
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
using Xunit;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.Tests
{
    /// <summary>
    /// Declares the xUnit collection that this class and DeviceTests join: xUnit creates one
    /// DeviceTests.Device for the whole collection, disposes it after the collection's last test,
    /// and runs no two tests of the collection in parallel.
    /// </summary>
    [CollectionDefinition("Device")]
    public class DeviceCollection : ICollectionFixture<DeviceTests.Device>
    {
    }

    /// <summary>
    /// The dialogs that show what the device answers (stubs/device-data.txt), opened as their
    /// setting view models open them, on the sample printer whose port is the device's address.
    /// </summary>
    [Collection("Device")]
    public class DeviceDialogTests : IDisposable
    {
        private readonly List<string> messages = new List<string>();
        private readonly PrintSettingsCollection current = new PrintSettingsCollection();
        private Action<WindowViewModel> script;

        public DeviceDialogTests()
        {
            ServiceLocator.Default = ServiceProvider.Default;
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new SettingDialogTests.Strings());
            ServiceProvider.Default.AddService<IMessageHandler>(new SettingDialogTests.Messages { Log = messages });
            // The lambda reads the script field only when the factory calls it, so each test can
            // assign script after construction; a call while script is still null throws
            // NullReferenceException.
            ServiceProvider.Default.AddService<IWindowFactory>(new SettingDialogTests.Window(vm => script(vm)));
            ServiceProvider.Default.AddService<IOpenAPI>(new OpenAPIUtilDesktopDllWrapper());
            PrintHelper.MakePrintHelper(new PrinterExtensionEventArgs(new SamplePrinter(SamplePrinter.DataFolder), PrinterExtensionReason.PrintPreferences));
            PrintSettingsManager.GetInstance().InitializePrinterSettingsUT(current, null, null);
        }

        public void Dispose()
        {
            ServiceProvider.Default.Clear();
        }

        /// <summary>
        /// Adds a feature whose option ids double as their display names, with selected as its
        /// current option.
        /// </summary>
        private void F(string name, string selected, params string[] options)
        {
            var feature = new Feature(name);
            foreach (string option in options)
            {
                feature.AddOption(new Option(option, option, null));
            }
            feature.SetCurrentValue(selected);
            current.AddSetting(feature);
        }

        /// <summary>
        /// Adds a free-value setting holding value as its current value.
        /// </summary>
        private void V(string name, string value)
        {
            var setting = new CustomValueSetting(name);
            setting.SetCurrentValue(value);
            current.AddSetting(setting);
        }

        [Fact]
        public void HeaderFooterDialogShowsTheDeviceFormatsAndSavesTheChosenNumber()
        {
            F("ns0000:JobHeaderFooter", "ns0000:On", "ns0000:Off", "ns0000:On");
            F("ns0000:JobHeaderFooterFormatType", "ns0000:MachineSetting1", "ns0000:MachineSetting1", "ns0000:MachineSetting2");
            F("ns0000:JobHeaderStartNumberType", "ns0000:Fixed", "ns0000:Fixed");
            V("ns0000:JobHeaderPageNumber", "1");
            V("ns0000:JobHeaderFooterFormat", "");
            var headerFooter = new HeaderFooterSettingViewModel { DialogType = new Dictionary<string, string> { { "HeaderFooter", "HeaderFooterWindowType1" } } };
            headerFooter.Invoke();
            script = vm =>
            {
                var dialog = (HeaderFooterWindowViewModel)vm;
                // Fetches the formats from the loopback device; the lists checked below come from
                // its answer.
                dialog.GetDeviceSettings.Execute(null);
                // Format 1: header ACME with the date and job number, footer "Page" with the serial
                // number and user name; format 2 is off on the device.
                Assert.Equal(new[] { "ACME|Page", "'07/1/23 1:23PM|(No)", "(No)|(Yes)", "(Yes)|(No)", "(No)|(Yes)" },
                    dialog.SelectedFormatItems.Select(i => i.Header + "|" + i.Footer));
                Assert.Equal("*Standard", ((Feature)dialog.HeaderFooterFormatType)["ns0000:MachineSetting1"].DisplayName);
                Assert.All(dialog.HeaderFooterFormatList[1].ItemList, i => Assert.Equal("(No)(No)", i.Header + i.Footer));
                // The start number is expected padded with zeros to eight digits.
                Assert.Equal("00000001", dialog.PreviewStartNumber);
                dialog.HeaderFooterFormatType.SetCurrentValue("ns0000:MachineSetting2");
                dialog.Save();
            };

            headerFooter.OpenHeaderFooterSettings.Execute(null);

            // messages is the message handler's log, so an empty list means the flow raised no
            // message through it.
            Assert.Empty(messages);
            // MachineSetting2, chosen in the script, is saved as the format number padded to five
            // digits: "00002".
            Assert.Equal("00002", current.SettingsList["ns0000:JobHeaderFooterFormat"].GetCurrentValue());
        }

        [Fact]
        public void DeviceOverlayDialogShowsTheDeviceSlotsAndWritesTheChosenSlotBack()
        {
            F("ns0000:JobOverlayPrint", "ns0000:Device", "ns0000:Off", "ns0000:Host", "ns0000:Device");
            F(KW.DEVICE_OVERLAY.PRINT_ON_FRONT_SIDE, "ns0000:On", "ns0000:Off", "ns0000:On");
            F(KW.DEVICE_OVERLAY.PRINT_ON_BACK_SIDE, "ns0000:On", "ns0000:Off", "ns0000:On");
            V(KW.DEVICE_OVERLAY.FRONT_SIDE_OVERLAY_ID, "2");
            V(KW.DEVICE_OVERLAY.BACK_SIDE_OVERLAY_ID, "1");
            var overlay = new OverlaySettingViewModel();
            overlay.Invoke();
            // Before any device query, the summary already names front slot 2 as "*Letterhead" and
            // shows back slot 1 as the machine-setting placeholder label.
            Assert.Equal("LABEL_DEVICE_OVERLAY_FRONT\n    *Letterhead\nLABEL_DEVICE_OVERLAY_BACK\n    <LABEL_DEVICE_OVERLAY_MACHINE_SETTING001>", overlay.OverlayText);
            script = vm =>
            {
                var dialog = (EditDeviceOverlayWindowViewModel)vm;
                // Queries the device for its overlay slots; each row pairs a front value with a
                // back value.
                dialog.RefreshOverlaysCommand.Execute(null);
                // Slot 2 is registered on the device; slot 1 is not.
                Assert.Equal(new[] { "*Letterhead|<LABEL_DEVICE_OVERLAY_MACHINE_SETTING001>", "DevOvlOAPI_A4|LABEL_DEVICE_OVERLAY_NO",
                    "DevOvlOAPI_Portrait|LABEL_DEVICE_OVERLAY_NO", "DevOvlOAPI_FullColor|LABEL_DEVICE_OVERLAY_NO",
                    "DevOvlOAPI_600dpi|LABEL_DEVICE_OVERLAY_NO", "2023/04/05|LABEL_DEVICE_OVERLAY_NO" },
                    dialog.OverlayValues.Select(v => v.FrontValue + "|" + v.BackValue));
                // Picks slot 2 for the back side, which fills row 0's back column with that slot's
                // name.
                dialog.BackOverlay.SetSelectedOverlay(2);
                Assert.Equal("*Letterhead", dialog.OverlayValues[0].BackValue);
                dialog.Save();
            };

            overlay.EditOverlaysCommand.Execute(null);

            Assert.Empty(messages);
            // The back side's id now holds the slot chosen in the script, 2 instead of the 1 set
            // up above.
            Assert.Equal("2", Convert.ToString(current.SettingsList[KW.DEVICE_OVERLAY.BACK_SIDE_OVERLAY_ID].GetCurrentValue()));
            // The summary text reflects the saved choice, now naming Letterhead for the back side
            // as well.
            Assert.EndsWith("LABEL_DEVICE_OVERLAY_BACK\n    *Letterhead", overlay.OverlayText);
        }
    }
}
