using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4PrinterExtension.Views.Tabs
{
    /// <summary>
    /// QualityTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class QualityTabView : DockPanel
    {
        /// <summary>
        /// A parameterless void delegate that wraps the size-change lambda for
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void GetActualWidthHeight();

        public QualityTabView()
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

                // Compares the view model's CurrentWindowSizeWidth, not e.NewSize: 959.99 gives
                // one column, and 960.0 gives two.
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

        private void QualityExpander_Expanded(object sender, RoutedEventArgs e)
        {
            // Both checks are needed: the accordion is reported only when DataContext is a
            // BasicTabViewModel.
            if (this.DataContext != null)
            {
                BasicTabViewModel? basicTabViewModel = this.DataContext as BasicTabViewModel;
                if (basicTabViewModel != null)
                { 
                    basicTabViewModel.AccordionOpened();
                }
            }
        }

        private void DockPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // A non-null DataContext of another type is not checked before IsDeleteVisible is
            // read.
            if(this.DataContext != null && (this.DataContext as BasicTabViewModel)!.IsDeleteVisible)
            {
                PrintSettingsManager.GetInstance().DnDItemsController.DragDrop_AddFunctionItemsControl("QualityTab", QualityLeftControls, QualityRightControls);
            }
        }
    }
}
