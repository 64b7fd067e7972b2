/*
 * Connects the layout tab panel's events to the BasicTabViewModel in DataContext. A size change is
 * queued at SystemIdle, then one or two columns are chosen from the view model's
 * CurrentWindowSizeWidth against 960. Expanding reports an opened accordion, and the expander
 * becoming visible reloads the panels after a type check. When IsDeleteVisible is set, loading
 * registers the left and right columns for drag and drop under "LayoutTab".
 */
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4PrinterExtension.Views.Tabs
{
    /// <summary>
    /// LayoutTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class LayoutTabView : DockPanel
    {
        /// <summary>
        /// Gives the queued lambda a concrete delegate type, which Dispatcher.BeginInvoke requires.
        /// </summary>
        private delegate void GetActualWidthHeight();

        public LayoutTabView()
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

                // The width comes from the view model rather than the event arguments: 800 gives
                // one column, and 960 gives two.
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

        private void LayoutExpander_Expanded(object sender, RoutedEventArgs e)
        {
            BasicTabViewModel? basicTabViewModel = this.DataContext as BasicTabViewModel;
            if (basicTabViewModel != null)
            {
                basicTabViewModel.AccordionOpened();
            }
        }

        private void LayoutExpander_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(sender is Expander expander && expander.IsVisible)
            {
                // Checks the type first, so a DataContext of another type skips the reload instead
                // of calling through null.
                if (this.DataContext is BasicTabViewModel)
                {
                    (this.DataContext as BasicTabViewModel)!.ReloadPanels();
                }
            }
        }

        private void DockPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Requires DataContext to be a BasicTabViewModel whenever it is non-null.
            if(this.DataContext != null && (this.DataContext as BasicTabViewModel)!.IsDeleteVisible)
            {
                PrintSettingsManager.GetInstance().DnDItemsController.DragDrop_AddFunctionItemsControl("LayoutTab", LayoutLeftControls, LayoutRightControls);
            }
        }
    }
}
