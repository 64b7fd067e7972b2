/*
 * Tests dialog view models on a PrintSettingsCollection filled by hand with the settings each
 * dialog reads. The constructor points ServiceLocator at ServiceProvider, adds a string lookup
 * that echoes ids and a message collector, makes the PrintHelper over the sample printer, and
 * hands the still-empty collection to PrintSettingsManager. A test then adds its settings, builds
 * the view model, drives it, and checks both the view model and the collection it saves into.
 */
using System;
using System.Collections.Generic;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using Xunit;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.Tests
{
    /// <summary>
    /// The dialogs' jobs through their view models, over the sample printer and settings made as
    /// the driver's capabilities would make them.
    /// </summary>
    public class DialogViewModelTests : IDisposable
    {
        /// <summary>
        /// Returns every id unchanged and ignores format arguments, so shown texts are the resource
        /// ids themselves.
        /// </summary>
        private class Strings : ILocalizedStringLookup
        {
            public string GetString(string id) { return id; }
            public string GetFormattedString(string id, params object[] args) { return id; }
        }

        /// <summary>
        /// Keeps the range errors the dialogs show.
        /// </summary>
        private class Messages : IMessageHandler
        {
            /// <summary>
            /// Every overload appends its message; only the out-of-range one first formats it with
            /// the minimum and maximum.
            /// </summary>
            public readonly List<string> Shown = new List<string>();
            public void ShowMessage(string message, string title, MessageButtonStyle messageButtonStyle = MessageButtonStyle.OK, MessageIconStyle messageIconStyle = MessageIconStyle.None, MessageDialogResultHandler handler = null) { Shown.Add(message); }
            public void ShowMessage(string message, string title, MessageDialogResultHandler handler) { Shown.Add(message); }
            public void ShowMessage(string message, string title, MessageButtonStyle messageButtonStyle, MessageDialogResultHandler handler) { Shown.Add(message); }
            public void ShowWarningMessage(string message, string title) { Shown.Add(message); }
            public void ShowWarningMessage(string message, string title, MessageDialogResultHandler handler) { Shown.Add(message); }
            public void ShowInformationMessage(string message, string title) { Shown.Add(message); }
            public void ShowYesNoMessage(string message, string title, MessageDialogResultHandler handler) { Shown.Add(message); }
            public void ShowYesNoMessageWithInfoIcon(string message, string title, MessageDialogResultHandler handler) { Shown.Add(message); }
            public void ShowInputErrorNoInputMessage(string message) { Shown.Add(message); }
            public void ShowInputErrorNoInputMessage(string message, MessageDialogResultHandler handler) { Shown.Add(message); }
            /// <summary>
            /// In the custom-size test, 90 mm is 3.543 inch and 297 mm is 11.693 inch; the expected
            /// text shows 3.55 and 11.69, bounds that lie inside the range.
            /// </summary>
            public void ShowInputErrorOutOfRangeMessage(string message, decimal min, decimal max) { Shown.Add(string.Format(message, min, max)); }
            public void ShowMessageFormatted(string message, string title, string[] AdditionalInfo) { Shown.Add(message); }
            public void ShowInformationMessage(object parentWindow, string message, string title) { Shown.Add(message); }
        }

        private readonly Messages _messages = new Messages();
        private readonly PrintSettingsCollection _settings = new PrintSettingsCollection();

        public DialogViewModelTests()
        {
            ServiceLocator.Default = ServiceProvider.Default;
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new Strings());
            ServiceProvider.Default.AddService<IMessageHandler>(_messages);
            var printer = new SamplePrinter(SamplePrinter.DataFolder);
            PrintHelper.MakePrintHelper(new PrinterExtensionEventArgs(printer, PrinterExtensionReason.PrintPreferences));
            // The collection is still empty here; each test adds its settings afterwards, before
            // it builds the view model.
            PrintSettingsManager.GetInstance().InitializePrinterSettingsUT(_settings, null, null);
        }

        public void Dispose()
        {
            ServiceProvider.Default.Clear();
        }

        /// <summary>
        /// Each option's id doubles as its display name; the first one is selected, so at least one
        /// option must be given.
        /// </summary>
        private static Feature MakeFeature(string name, params string[] options)
        {
            var feature = new Feature(name);
            foreach (string option in options)
            {
                feature.AddOption(new Option(option, option, null));
            }
            feature.SetCurrentlySelectedOption(feature.OptionList[0], false);
            return feature;
        }

        /// <summary>
        /// Bounds and value are integers in the setting's own unit, micrometres in the custom-size
        /// test.
        /// </summary>
        private void AddSize(string name, int min, int max, int value)
        {
            var size = new CustomPaperSizeSetting(name, ValueDataType.INTEGER) { MinValue = min, MaxValue = max };
            size.SetCurrentValue(value);
            _settings.AddSetting(size);
        }

        [Fact]
        public void CustomPaperSizeConvertsTheUnitChecksTheRangeAndSavesMicrometres()
        {
            // 210000 µm is 210 mm, inside 90000...297000; the dialog shows the range in
            // millimetres with one decimal.
            AddSize(KW.CUSTOM_SIZE_IN.WIDTH, 90000, 297000, 210000);
            AddSize(KW.CUSTOM_SIZE_IN.LENGTH, 140000, 431800, 297000);
            _settings.AddSetting(MakeFeature(KW.CUSTOM_SIZE_IN.UNIT, "ns0000:MM", "ns0000:Inch"));
            _settings.AddSetting(new CustomValueSetting("ns0000:JobCustomInPaperDetails", ValueDataType.STRING));

            var vm = new CustomInPaperSizeWindowViewModel(null);
            Assert.Equal("210", vm.Width.DisplayValue);
            Assert.Equal("[90.0...297.0]", vm.Width.MinMaxValueString);

            // Switching to inch converts the shown value: 210 / 25.4 = 8.2677, shown as 8.27.
            vm.UnitSetting.CurrentlySelectedOption = vm.UnitSetting["ns0000:Inch"];
            Assert.Equal("8.27", vm.Width.DisplayValue);
            Assert.Equal("inch", vm.Width.UnitName);

            // 12 inches is past the 297 mm width: the range is shown and nothing is saved.
            vm.Width.DisplayValue = "12";
            // 12 inch is 304800 µm, above 297000, so Save shows the range and leaves the width at
            // 210000.
            vm.Save();
            Assert.Equal(new[] { "PageMediaSizePSWidth: 3.55 - 11.69 inch" }, _messages.Shown);
            Assert.Equal(210000, _settings.SettingsList[KW.CUSTOM_SIZE_IN.WIDTH].GetCurrentValue());

            // The length went through the inch display (11.69 inch), so it is saved from that value.
            vm.Width.DisplayValue = "8.5";
            // 8.5 inch is 8.5 × 25400 = 215900 µm, inside the range, so Save succeeds.
            vm.Save();
            Assert.Equal(WindowResult.OK, vm.Result);
            Assert.Equal(215900, _settings.SettingsList[KW.CUSTOM_SIZE_IN.WIDTH].GetCurrentValue());
            Assert.Equal("ns0000:Inch", _settings.SettingsList[KW.CUSTOM_SIZE_IN.UNIT].GetCurrentValue());
            // The details string joins width, length and unit with commas.
            Assert.Equal("215900,296920,ns0000:Inch", _settings.SettingsList["ns0000:JobCustomInPaperDetails"].GetCurrentValue());
        }
    }
}
