/*
 * Exercises the sample printer's favorite settings through the FavoriteSettingViewModel that
 * PrintSettingsManager hands out. Start clears and re-registers the services, loads the printer
 * and its settings, ends the favorite initialisation phase, and returns that view model. Because
 * the manager's state is shared, the class is in the PrintSettingsManager collection, which xUnit
 * does not run in parallel. The tests add favorites through the add window; apply, rename, move,
 * delete and undo them; and read shared and private favorites from bags prepared on the printer.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4PrinterExtension;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>
    /// The favorites of the sample printer (its preset DefaultFS0, the queue's shared and the user's
    /// private ones) through FavoriteSettingViewModel, as the favorites area and its windows use it.
    /// </summary>
    [Collection("PrintSettingsManager")]
    public class FavoriteSettingTests
    {
        /// <summary>
        /// The printer of the last Start; a test may prepare one and pass it in.
        /// </summary>
        private SamplePrinter _printer;
        private PrintSettingsCollection _settings;

        private FavoriteSettingViewModel Start(SamplePrinter printer = null)
        {
            // Clearing first keeps services of an earlier test from carrying over into this start.
            ServiceProvider.Default.Clear();
            PrinterExtensionStart.RegisterServices();
            _printer = printer ?? new SamplePrinter(SamplePrinter.DataFolder);
            PrinterExtensionStart.LoadPrinter(new PrinterExtensionEventArgs(_printer, PrinterExtensionReason.PrintPreferences));
            _settings = PrinterExtensionStart.LoadSettings();
            // As the first tab does once it is loaded: from now on changes are the user's.
            PrintSettingsManager.GetInstance().FSInitialization = false;
            return PrintSettingsManager.FavoriteSettingsInstance();
        }

        /// <summary>
        /// Saves a favorite the way the add window does; Single throws unless exactly one favorite
        /// has that name and sharing.
        /// </summary>
        private static JSONFavSetting Add(FavoriteSettingViewModel vm, string name, bool sharing)
        {
            var window = new FavoriteSettingsAddWindowViewModel(vm) { name = name };
            window.sharing = sharing;
            window.Save();
            return vm.FSList.Single(fs => fs.DisplayName == name && fs.Sharing == sharing);
        }

        private void SetColor(string option)
        {
            var color = (Feature)_settings["psk:PageOutputColor"];
            // Selects the colour option by id, so the favorites see a change of settings.
            color.SetCurrentlySelectedOption(color[option], true);
        }

        [Fact]
        public void AFreshStartSelectsThePreset()
        {
            // My Tab's watermark control writes the first watermark's name and text while the
            // watermark is off; the preset does not recall the watermark.
            StartTests.OpenPreferences(new SamplePrinter(SamplePrinter.DataFolder), new List<string>());
            Assert.Equal("Factory Default", PrintSettingsManager.FavoriteSettingsInstance().selectedItem.DisplayName);
        }

        [Fact]
        public void AFavoriteAddedFromChangedSettingsIsAppliedBack()
        {
            FavoriteSettingViewModel vm = Start();
            // Single: a fresh start lists only the preset, and it is selected.
            JSONFavSetting preset = vm.FSList.Single();
            Assert.Same(preset, vm.selectedItem);

            // A change leaves the preset: the untitled entry stands for the current settings.
            SetColor("psk:Grayscale");
            Assert.Equal("UntitledFS", vm.selectedItem.DefaultFSID);
            Assert.Equal("UntitledFS", vm.FSList[0].DefaultFSID);

            // Adding replaces the untitled entry and becomes the selection; it stores the changed
            // colour but not the orientation.
            JSONFavSetting gray = Add(vm, "Gray", false);
            Assert.Same(gray, vm.selectedItem);
            Assert.DoesNotContain(vm.FSList, fs => fs.DefaultFSID == "UntitledFS");
            Assert.Contains(gray.Settings, f => f.Name == "psk:PageOutputColor" && f.Value == "psk:Grayscale");
            Assert.DoesNotContain(gray.Settings, f => f.Name == "PhysicalOutputOrientation");

            // Applying the preset restores colour; applying Gray sets grayscale again.
            vm.SelectedFavorite = preset;
            Assert.Equal("psk:Color", _settings["psk:PageOutputColor"].GetCurrentValue());
            vm.SelectedFavorite = gray;
            Assert.Equal("psk:Grayscale", _settings["psk:PageOutputColor"].GetCurrentValue());
            Assert.Same(gray, vm.selectedItem);
        }

        [Fact]
        public void RenameMoveAndDeleteAreUndoneInTurn()
        {
            FavoriteSettingViewModel vm = Start();
            JSONFavSetting a = Add(vm, "A", false);
            JSONFavSetting b = Add(vm, "B", false);
            Assert.Equal(2, PrintSettingsManager.GetInstance().PrivateFavoriteSettingsTotal);

            // Renaming A to B's name is refused; keeping its own name is allowed.
            Assert.False(vm.CanEditName("A", "B", false, false, false));
            Assert.True(vm.CanEditName("A", "A", false, false, false));
            vm.EditName(a, "A2");
            // Moving B to index 0 puts it before the preset: B, Factory Default, A2.
            vm.MoveFavorite(b, 0);
            Assert.Equal(new[] { "B", "Factory Default", "A2" }, vm.FSList.Select(fs => fs.DisplayName));

            // The area selects the row of the delete button first; the applied favorite stays selected.
            vm.selectedItem = a;
            vm.DeleteFavoriteSetting.Execute(null);
            Assert.Equal(new[] { "B", "Factory Default" }, vm.FSList.Select(fs => fs.DisplayName));
            Assert.Equal("B", vm.selectedItem.DisplayName);
            Assert.Equal(1, PrintSettingsManager.GetInstance().PrivateFavoriteSettingsTotal);

            // Undo goes back one step at a time: first the delete, then the move, then the rename,
            // after which nothing is left to undo.
            vm.PerformUndo();
            Assert.Equal(new[] { "B", "Factory Default", "A2" }, vm.FSList.Select(fs => fs.DisplayName));
            Assert.Equal(2, PrintSettingsManager.GetInstance().PrivateFavoriteSettingsTotal);
            vm.PerformUndo();
            Assert.Equal(new[] { "Factory Default", "A2", "B" }, vm.FSList.Select(fs => fs.DisplayName));
            vm.PerformUndo();
            Assert.Equal(new[] { "Factory Default", "A", "B" }, vm.FSList.Select(fs => fs.DisplayName));
            Assert.False(vm.IsUndoEnabled);
        }

        [Fact]
        public void TheEditWindowHandsItsChangesOverAsOneUndoStep()
        {
            FavoriteSettingViewModel vm = Start();
            Add(vm, "A", false);
            // The edit window opens on the selected favorite, the last one added.
            var edit = new FavoriteSettingsEditWindowViewModel(vm);
            Assert.Equal("A", edit.selectedItem.DisplayName);

            edit.selectedItem.DisplayName = "A1";
            edit.MoveUpCommand.Execute(null);
            // Until Save, the edit window's rename and move do not reach the main view model.
            Assert.Equal("A", vm.selectedItem.DisplayName);
            edit.Save();
            Assert.Equal(new[] { "A1", "Factory Default" }, vm.FSList.Select(fs => fs.DisplayName));
            Assert.Equal("A1", vm.selectedItem.DisplayName);

            // One undo reverts both the rename and the move.
            vm.PerformUndo();
            Assert.Equal(new[] { "Factory Default", "A" }, vm.FSList.Select(fs => fs.DisplayName));
        }

        [Fact]
        public void SharedFavoritesComeFromTheQueueAndPrivateOnesFromTheUserInTheirOrder()
        {
            // The bags as PrintPreferenceWindowViewModel.SaveFavoriteSettings writes them.
            _printer = new SamplePrinter(SamplePrinter.DataFolder);
            // Both favorites carry the same colour setting; the shared one goes in the queue's
            // properties, the private one in the user's.
            var gray = new List<JSONFavSettingFeature> { new JSONFavSettingFeature("psk:PageOutputColor", "psk:Grayscale") };
            _printer.Queue.GetProperties().SetString("SharedFavoriteSettings", Bag(new JSONFavSetting("g1", "Shared", true, "", true, "", gray,
                false, false, false, false, false, false, false, true)));
            _printer.UserProperties.SetString("PrivateFavoriteSettings", Bag(new JSONFavSetting("p1", "Private", true, "", false, "", gray,
                false, false, false, false, false, false, false, true)));
            // The order list for the series puts the private favorite first, the preset second and
            // the shared one last.
            _printer.UserProperties.SetString("FavoritesOrderList", "{\"SampleSeries\":[\"p1\",\"DefaultFS0\",\"g1\"]}");

            FavoriteSettingViewModel vm = Start(_printer);
            Assert.Equal(new[] { "Private", "Factory Default", "Shared" }, vm.FSList.Select(fs => fs.DisplayName));
            Assert.Equal(new[] { false, true, true }, vm.FSList.Select(fs => fs.Sharing));
            // One shared and one private favorite are counted.
            Assert.Equal(new[] { 1, 1 }, new[] { PrintSettingsManager.GetInstance().SharedFavoriteSettingsTotal, PrintSettingsManager.GetInstance().PrivateFavoriteSettingsTotal });
            // The defaults of the sample ticket are those of the preset.
            Assert.Equal("DefaultFS0", vm.selectedItem.DefaultFSID);

            // Applying the third entry, the shared favorite, sets grayscale.
            vm.SelectedFavorite = vm.FSList[2];
            Assert.Equal("psk:Grayscale", _settings["psk:PageOutputColor"].GetCurrentValue());
        }

        /// <summary>
        /// Builds a bag value: the favorite list as JSON, zipped by StringCompressor, stored as a
        /// string in a JSON object under the series name SampleSeries.
        /// </summary>
        private static string Bag(JSONFavSetting favorite)
        {
            string zipped = StringCompressor.Zip(JsonConvert.SerializeObject(new List<JSONFavSetting> { favorite }));
            return JsonConvert.SerializeObject(new Dictionary<string, string> { { "SampleSeries", zipped } });
        }
    }
}
