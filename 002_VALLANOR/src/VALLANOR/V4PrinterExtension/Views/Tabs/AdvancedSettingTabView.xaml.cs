/*
 * Keeps this view's tab control in step with its AdvancedSettingTabViewModel. After each selection
 * change, a deferred call sets the control's selected value back to the view model's
 * SelectedTabViewModel.
 */
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using System;
using System.Windows.Controls;
using System.Windows.Threading;
namespace VALLANOR.V4PrinterExtension.Views.Tabs
{
    /// <summary>
    /// AdvancedSettingTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class AdvancedSettingTabView : DockPanel
    {
        public AdvancedSettingTabView()
        {
            InitializeComponent();
        }

        private void TabChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            // Queued at ContextIdle so it runs after pending layout and binding work. It needs
            // DataContext to be an AdvancedSettingTabViewModel, and does nothing while the control
            // has no items or SelectedIndex is -1.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    if (((TabControl)sender).Items.Count > 0 && ((TabControl)sender).SelectedIndex != -1)
                    {
                        TabControl tabControl = (TabControl)sender;
                        AdvancedSettingTabViewModel? advancedSettingTabView = DataContext as AdvancedSettingTabViewModel;
                        tabControl.SelectedValue = advancedSettingTabView!.SelectedTabViewModel!;
                    }
                }),
                DispatcherPriority.ContextIdle,
                null
            );
        }
    }
}
