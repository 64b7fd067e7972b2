using System;
using System.Collections.Generic;
using System.Linq;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4PrinterExtension;
using Xunit;

namespace VALLANOR.Tests
{
    /// <summary>
    /// My Tab edited on the sample printer: in the Edit My Tab dialog, and in the tab's own edit
    /// mode, through the commands with the parameters that their XAML sends.
    /// </summary>
    [Collection("PrintSettingsManager")]
    public class MyTabEditTests : IDisposable
    {
        private Action<WindowViewModel> script;
        private readonly List<string> messages = new List<string>();

        public void Dispose()
        {
            ServiceProvider.Default.Clear();
        }

        private MyTabViewModel Start()
        {
            ServiceProvider.Default.Clear();
            PrinterExtensionStart.RegisterServices();
            PrinterExtensionStart.LoadPrinter(new PrinterExtensionEventArgs(new SamplePrinter(SamplePrinter.DataFolder), PrinterExtensionReason.PrintPreferences));
            PrinterExtensionStart.LoadSettings();
            ServiceProvider.Default.AddService<IWindowFactory>(new SettingDialogTests.Window(vm => script(vm)));
            // The factory's EditMyTabSettingViewModel asks WPF for touch input in Invoke, which Mono
            // cannot load, so the tab's own Edit My Tab control gives a warning here.
            ServiceProvider.Default.AddService<IMessageHandler>(new SettingDialogTests.Messages { Log = messages });
            var tab = new MyTabViewModel("MyTab", "LABEL_MY_TAB");
            tab.OnActivate();
            return tab;
        }

        private static List<string> Ids(IEnumerable<SettingViewModel> controls)
        {
            return controls.Select(c => c.ControlId).ToList();
        }

        private static List<string> Ids(MyTabColumnViewModel column)
        {
            return column.Settings.Select(s => s.ViewModel.ControlId).ToList();
        }

        /// <summary>
        /// As a click in the setting list does (DialogTemplates.xaml binds its CurrentlySelectedSetting).
        /// </summary>
        private static void Pick(EditMyTabWindowViewModel vm, MyTabColumnSettingItem item)
        {
            vm.SelectedSettingList = item.Parent;
            item.Parent.CurrentlySelectedSetting = item;
        }

        [Fact]
        public void TheEditMyTabDialogAddsMovesSwitchesAndRemovesAsItsButtonsSendThen()
        {
            MyTabViewModel tab = Start();
            List<string> left = Ids(tab.LeftColumnControls), right = Ids(tab.RightColumnControls);
            // In place of the factory's (see Start), with the sample printer's dialog type.
            var button = new EditMyTabSettingViewModel { MainMyTabVM = tab };
            button.DialogType = PrintSettingsManager.GetInstance().UserControlSettings["EditMyTab"].dialogType;
            string a = null, b = null, c = null;
            script = w =>
            {
                var vm = (EditMyTabWindowViewModel)w;
                Assert.Equal(left, Ids(vm.LeftColumnSettings));
                Assert.Equal(right, Ids(vm.RightColumnSettings));
                List<MyTabColumnSettingItem> free = vm.SettingLists.SelectMany(l => l.Settings)
                    .Where(i => !left.Contains(i.ViewModel.ControlId) && !right.Contains(i.ViewModel.ControlId)).ToList();
                a = free[0].ViewModel.ControlId; b = free[1].ViewModel.ControlId; c = free[2].ViewModel.ControlId;

                // The two Add buttons: CommandParameter "0" (left) and "1" (right).
                Pick(vm, free[0]);
                vm.AddSettingToMyTabCommand.Execute("0");
                Pick(vm, free[1]);
                vm.AddSettingToMyTabCommand.Execute("0");
                Pick(vm, free[2]);
                vm.AddSettingToMyTabCommand.Execute("1");
                Assert.Equal(left.Concat(new[] { a, b }), Ids(vm.LeftColumnSettings));
                Assert.Equal(right.Concat(new[] { c }), Ids(vm.RightColumnSettings));

                // The column lists select SelectedMyTabSetting; Up, Switch and Remove act on it.
                vm.SelectedMyTabSetting = vm.LeftColumnSettings.Settings.Single(s => s.ViewModel.ControlId == b);
                vm.MoveSettingUpCommand.Execute(null);
                Assert.Equal(left.Concat(new[] { b, a }), Ids(vm.LeftColumnSettings));
                vm.SwitchSettingCommand.Execute(null);
                vm.SelectedMyTabSetting = vm.LeftColumnSettings.Settings.Single(s => s.ViewModel.ControlId == a);
                vm.RemoveSettingFromMyTabCommand.Execute(null);
                vm.SaveCommand.Execute(null);
            };

            button.OpenEditMyTabCommand.Execute(null);

            // OK saved the columns, and closing reloaded the tab from them.
            Assert.Equal(left, Ids(tab.LeftColumnControls));
            Assert.Equal(right.Concat(new[] { c, b }), Ids(tab.RightColumnControls));
            Assert.Equal(right.Concat(new[] { c, b }), PrintHelper.GetInstance().GetUserPropertyBagList(EditMyTabWindowViewModel.MY_TAB_SAVED_SETTINGS_RIGHT_COLUMN, false, false));
        }

        [Fact]
        public void TheEditButtonTurnsEditModeOnAndOffAndADeleteIsKept()
        {
            PrintPreferenceWindowViewModel window = StartTests.OpenPreferences(new SamplePrinter(SamplePrinter.DataFolder), messages);
            var tab = (MyTabViewModel)window.TabViewModels[0];
            var allTab = (AdvancedSettingTabViewModel)window.TabViewModels[1];
            // The layout's accordion buttons fill the All tab's top bar.
            Assert.True(allTab.IsExistRightTopFunctionArea);
            // In place of the factory's (see Start).
            tab.EditMyTabSettingVM = new EditMyTabSettingViewModel { MainMyTabVM = tab };

            // The Edit button's steps (PrintPreferenceWindowViewModel.OpenEditMyTabExecute, whose
            // wait cursor is WPF's): edit mode on, with a new undo history.
            window.OpenEditMyTab = true;
            tab.ReloadEditMyTabControls(true);
            tab.IsDragDropMode = true;
            tab.ReloadControls();
            allTab.SetTabToEditMode(true);
            Assert.All(allTab.TabViewModels, t => Assert.True(t.IsDragDropMode));

            // The Delete button: Command DeleteFromMyTabCommand, CommandParameter ControlId.
            SettingViewModel first = MyTabViewModel.AllControls.First(s => s.ColNumber == 0);
            List<string> left = Ids(tab.LeftColumnControls);
            first.DeleteFromMyTabCommand.Execute(first.ControlId);
            Assert.DoesNotContain(first, MyTabViewModel.AllControls);
            Assert.False(first.IsMyTabItem);

            // Edit again: edit mode off, the columns saved and shown.
            window.OpenEditMyTab = false;
            tab.IsDragDropMode = false;
            tab.SaveEditMyTab();
            tab.ReloadControls();
            allTab.SetTabToEditMode(false);
            Assert.All(allTab.TabViewModels, t => Assert.False(t.IsDragDropMode));
            List<string> kept = left.Where(id => id != first.ControlId).ToList();
            Assert.Equal(kept, Ids(tab.LeftColumnControls));

            // OK: the user's columns are in the user bag that the next start reads.
            PrinterExtensionContextManager.Current.Save(window);
            Assert.Equal(kept, PrintHelper.GetInstance().GetUserPropertyBagList(EditMyTabWindowViewModel.MY_TAB_SAVED_SETTINGS_LEFT_COLUMN, false, false));
        }
    }
}
