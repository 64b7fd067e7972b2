using System;
using System.Collections.Generic;
using System.Linq;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4PrinterExtension;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>
    /// The watermark chosen in the Stamp tab's list (WatermarkTemplate binds WatermarkComboList and
    /// selectedWatermarkCombo). The watermark dialog's view model asks WPF for touch input in its
    /// constructor, which Mono cannot load, so a choice in the dialog is not run here.
    /// </summary>
    [Collection("PrintSettingsManager")]
    public class WatermarkChoiceTests : IDisposable
    {
        public void Dispose()
        {
            ServiceProvider.Default.Clear();
        }

        [Fact]
        public void AWatermarkChosenInTheListIsWrittenIntoTheSettings()
        {
            ServiceProvider.Default.Clear();
            PrinterExtensionStart.RegisterServices();
            ServiceProvider.Default.AddService<IMessageHandler>(new SettingDialogTests.Messages { Log = new List<string>() });
            PrinterExtensionStart.LoadPrinter(new PrinterExtensionEventArgs(new SamplePrinter(SamplePrinter.DataFolder), PrinterExtensionReason.PrintPreferences));
            PrintSettingsCollection settings = PrinterExtensionStart.LoadSettings();
            var watermark = (WatermarkSettingViewModel)SettingViewModelFactory.GetInstance().CreateViewModel("ns0000:JobWatermark");

            // The series' second preset, the carbon copy: blue, 36 points.
            watermark.selectedWatermarkCombo = watermark.WatermarkComboList.Single(c => c.WatermarkComboID == "ns0000:JobWatermarkID1");
            Assert.Equal("ns0000:On", settings["ns0000:JobWatermark"].GetCurrentValue());
            Assert.Equal("1", Convert.ToString(settings["ns0000:JobWmIndex"].GetCurrentValue()));
            Assert.Equal("ns0000:Blue", settings["ns0000:JobWmColor"].GetCurrentValue());
            Assert.Equal("36", Convert.ToString(settings["ns0000:JobWmSize"].GetCurrentValue()));

            watermark.selectedWatermarkCombo = watermark.WatermarkComboList[0];
            Assert.Equal("ns0000:Off", settings["ns0000:JobWatermark"].GetCurrentValue());
        }
    }
}
