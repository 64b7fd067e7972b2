/*
 * Connects the other tab panel's events to the BasicTabViewModel in DataContext. A size change is
 * queued at SystemIdle, then one or two columns are chosen from the view model's stored width
 * against 960. Expanding reports an opened accordion, and loading registers the left and right
 * columns for drag and drop under "OtherTab" when IsDeleteVisible is true.
 */
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4PrinterExtension.Views.Tabs
{
    /// <summary>
    /// OtherTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class OtherTabView : DockPanel
    {
        /// <summary>
        /// Lets the size-change lambda be passed to Dispatcher.BeginInvoke, which takes a Delegate.
        /// </summary>
        private delegate void GetActualWidthHeight();

        public OtherTabView()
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

                // For example, a width of 959.5 selects one column, while 1024 selects two.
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

        private void OtherExpander_Expanded(object sender, RoutedEventArgs e)
        {
            // Any non-null DataContext is treated as a BasicTabViewModel here.
            if (this.DataContext != null)
            {
                (this.DataContext as BasicTabViewModel)!.AccordionOpened();
            }
        }

        private void DockPanel_Loaded(object sender, RoutedEventArgs e)
        {
            if(this.DataContext != null && (this.DataContext as BasicTabViewModel)!.IsDeleteVisible)
            {
                PrintSettingsManager.GetInstance().DnDItemsController.DragDrop_AddFunctionItemsControl("OtherTab", OtherLeftControls, OtherRightControls);
            }
        }
    }
}
