/*
 * Connects the finishing tab panel's events to the BasicTabViewModel in DataContext. A size change
 * is queued at SystemIdle and then sets one or two columns by comparing the view model's
 * CurrentWindowSizeWidth with 960. Expanding reports an opened accordion, and the expander
 * becoming visible makes the view model reload its panels. On load, the left and right control
 * columns are registered for drag and drop under "FinishingTab". Every handler does nothing
 * without a BasicTabViewModel.
 */
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4PrinterExtension.Views.Tabs
{
    /// <summary>
    /// FinishingTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class FinishingTabView : DockPanel
    {
        /// <summary>
        /// A parameterless void delegate used only to wrap the size-change lambda for
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void GetActualWidthHeight();

        public FinishingTabView()
        {
            InitializeComponent();
        }

        private void Control_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new GetActualWidthHeight(() =>
            {
                // サイズ変更で2カラム１カラムの表示切り替え
                BasicTabViewModel? basicTabViewModel = this.DataContext as BasicTabViewModel;
                if (basicTabViewModel is null)
                {
                    return;
                }

                // A width of 959 takes the one-column branch, and 960 takes the two-column branch.
                if (basicTabViewModel.CurrentWindowSizeWidth < 960.0)
                {
                    basicTabViewModel.SetAdvancedSettingsControlsOneColumnView();
                }
                else
                {
                    basicTabViewModel.SetAdvancedSettingsControlsTwoColumnView();
                }
            }), DispatcherPriority.SystemIdle, null);
        }

        private void FinishingExpander_Expanded(object sender, RoutedEventArgs e)
        {
            BasicTabViewModel? basicTabViewModel = this.DataContext as BasicTabViewModel;
            if (basicTabViewModel != null)
            {
                basicTabViewModel.AccordionOpened();
            }
        }

        private void FinishingExpander_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reloads only when the expander becomes visible; hiding it does nothing.
            if (sender is Expander expander && expander.IsVisible)
            {
                (this.DataContext as BasicTabViewModel)?.ReloadPanels();
            }
        }

        private void DockPanel_Loaded(object sender, RoutedEventArgs e)
        {
            BasicTabViewModel? basicTabViewModel = this.DataContext as BasicTabViewModel;
            // Registration needs both a BasicTabViewModel and IsDeleteVisible set to true.
            if (basicTabViewModel != null && basicTabViewModel.IsDeleteVisible)
            {
                PrintSettingsManager.GetInstance().DnDItemsController.DragDrop_AddFunctionItemsControl("FinishingTab", FinishingLeftControls, FinishingRightControls);
            }
        }
    }
}
