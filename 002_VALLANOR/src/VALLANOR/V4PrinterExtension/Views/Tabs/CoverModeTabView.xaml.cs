/*
 * Connects the cover mode tab panel's events to a BasicTabViewModel held in DataContext. A size
 * change is deferred to SystemIdle and then sets one or two columns from the view model's stored
 * width. Expanding reports an opened accordion, and the expander becoming visible reloads the
 * panels. On load, the left and right columns are registered for drag and drop under
 * "CoverModeTab". Every handler returns quietly when DataContext is not a BasicTabViewModel.
 */
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4PrinterExtension.Views.Tabs
{
    /// <summary>
    /// CoverModeTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class CoverModeTabView : DockPanel
    {
        /// <summary>
        /// Gives the queued lambda a concrete delegate type so that Dispatcher.BeginInvoke can
        /// accept it.
        /// </summary>
        private delegate void GetActualWidthHeight();

        public CoverModeTabView()
        {
            InitializeComponent();
        }

        private void Control_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // SystemIdle lets layout, input and rendering finish first, so the width read inside
            // has already been updated.
            this.Dispatcher.BeginInvoke(new GetActualWidthHeight(() =>
            {
                // サイズ変更で2カラム１カラムの表示切り替え
                BasicTabViewModel? basicTabViewModel = this.DataContext as BasicTabViewModel;
                if (basicTabViewModel is null)
                {
                    return;
                }

                // The threshold is 960.0 in the view model's width, for example 900 gives one
                // column and 1200 gives two.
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

        private void CoverModeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            BasicTabViewModel? basicTabViewModel = this.DataContext as BasicTabViewModel;
            if (basicTabViewModel != null)
            {
                basicTabViewModel.AccordionOpened();
            }
        }

        private void CoverModeExpander_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is Expander expander && expander.IsVisible)
            {
                (this.DataContext as BasicTabViewModel)?.ReloadPanels();
            }
        }

        private void DockPanel_Loaded(object sender, RoutedEventArgs e)
        {
            BasicTabViewModel? basicTabViewModel = this.DataContext as BasicTabViewModel;
            // Drag and drop is set up only when IsDeleteVisible is true.
            if (basicTabViewModel != null && basicTabViewModel.IsDeleteVisible)
            {
                PrintSettingsManager.GetInstance().DnDItemsController.DragDrop_AddFunctionItemsControl("CoverModeTab", CoverModeLeftControls, CoverModeRightControls);
            }
        }
    }
}
