/*
 * Connects the basic tab panel's events to the BasicTabViewModel in DataContext. A size change is
 * deferred to SystemIdle and then sets one or two columns from the view model's stored window
 * width. Expanding the expander reports an opened accordion, and the expander becoming visible
 * reloads the panels. On load, the left and right columns are registered for drag and drop under
 * "BasicTab".
 */
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4PrinterExtension.Views.Tabs
{
    /// <summary>
    /// BasicTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class BasicTabView : DockPanel
    {
        /// <summary>
        /// A parameterless void delegate that gives the size-change lambda a concrete type, because
        /// Dispatcher.BeginInvoke takes a Delegate.
        /// </summary>
        private delegate void GetActualWidthHeight();

        public BasicTabView()
        {
            InitializeComponent();
        }

        private void Control_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new GetActualWidthHeight(() =>
            {
                // サイズ変更で2カラム１カラムの表示切り替え
                BasicTabViewModel? basicTabViewModel = this.DataContext as BasicTabViewModel;

                if(basicTabViewModel is null)
                {
                    return;
                }

                // Uses the view model's CurrentWindowSizeWidth, not e.NewSize: 959.9 gives one
                // column, while 960 or more gives two.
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

        private void BasicExpander_Expanded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
            {
                ((TabViewModel)(this.DataContext as BasicTabViewModel)).AccordionOpened();
            }
        }

        private void BasicExpander_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(sender is Expander expander && expander.IsVisible)
            {
                (this.DataContext as BasicTabViewModel)?.ReloadPanels();
            }
        }

        private void DockPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Registration happens only when the view model's IsDeleteVisible is true; otherwise
            // neither column gets drag and drop.
            if(this.DataContext != null && (this.DataContext as BasicTabViewModel)!.IsDeleteVisible)
            {
                PrintSettingsManager.GetInstance().DnDItemsController.DragDrop_AddFunctionItemsControl("BasicTab", BasicLeftControls, BasicRightControls);
            }
        }
    }
}
