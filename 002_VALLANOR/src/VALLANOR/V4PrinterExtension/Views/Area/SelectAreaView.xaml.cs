/*
 * Code-behind for the My Tab selection area, which switches between a one-column and a two-column
 * edit layout as the window size changes. In edit mode it also reports the total height of each
 * column back to the MyTabViewModel. When the edit scroll view loads, it registers its height
 * calculation with the view model, so the view model can request fresh column heights on demand.
 * It also attaches drag and drop for reordering items through the shared PrintSettingsManager
 * controller.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VALLANOR.V4PrinterExtension.Views.Area
{
    /// <summary>
    /// Interaction logic for SelectAreaView.xaml
    /// </summary>
    public partial class SelectAreaView : DockPanel
    {
        public SelectAreaView()
        {
            InitializeComponent();
        }

        private void SelectArea_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Runs at SystemIdle so the layout choice is made after the resize has been laid out.
            // It uses the view model's stored window width.
            this.Dispatcher.BeginInvoke(new GetActualWidthHeightSelectAreaView(() =>
            {
                var TabVM = this.DataContext as V4DriverCommonLib.ViewModel.Tabs.MyTabViewModel;

                if (TabVM == null)
                {
                    return;
                }

                // Example: a stored width of 800 gives the one-column layout, while 960 or more,
                // such as 1200, gives two columns.
                if (TabVM.CurrentWindowSizeWidth < 960)
                {
                    TabVM.SetMyTabControlsOneColumnView(); 

                    var ActualWidth_EditControls = SelectScrollView_edit.Width;
                    // In one-column mode the edit item list takes its width from the edit scroll
                    // view's Width property.
                    MyTabControls_edit.Width = ActualWidth_EditControls;
                }
                else
                {
                    TabVM.SetMyTabControlsTwoColumnView();
                     
                    // The two-column layout uses a fixed width of 667 for the edit item list.
                    MyTabControls_edit.Width = 667;
                } 

            }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
        }

        private delegate void GetActualWidthHeightSelectAreaView();


        private void TabMask_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TabMask.Focus();
        }

        // "SelectScrollView_edit" is only visibility in edit mode
        // get edit scrollviewer panels height
        private void SelectScrollView_edit_Loaded(object sender, RoutedEventArgs e)
        {

            Action GetVMAction = () =>
            {
                GetPanelsHeight();
            };

            V4DriverCommonLib.ViewModel.Tabs.MyTabViewModel TabVM = this.DataContext as V4DriverCommonLib.ViewModel.Tabs.MyTabViewModel;

            // Without a MyTabViewModel the height callback is not registered, but drag and drop is
            // still attached below.
            if (TabVM != null)
                TabVM.SetGetPanelsHeightAction(GetVMAction);

            // set drag&drop
            if (PrintSettingsManager.GetInstance().DnDItemsController == null)
            {
                PrintSettingsManager.GetInstance().DnDItemsController = new VALLANOR.V4DriverCommonLib.Utility.DragDropItemsControl();
            }

            // Drag and drop gets both the items control, which it rearranges, and the view model,
            // which it re-sorts, so the visual order and the data order change together.
            PrintSettingsManager.GetInstance().DnDItemsController.DragDrop_EditMyTabItemsControl(this.SelectScrollView_edit,
                                                                                                 this.MyTabControls_edit, // for rearrange setting item used
                                                                                                 this.DataContext as V4DriverCommonLib.ViewModel.Tabs.MyTabViewModel // for re-sort item used
                                                                                                 );
        }

        private void GetPanelsHeight()
        {
            double LeftPanelHeight = 0;
            double RightPanelHeight = 0;

            // Items that have no generated container, or whose container has zero height, add
            // nothing to either column total.
            foreach (var SettingVM in MyTabControls_edit.Items)
            {
                var TgtPanel = MyTabControls_edit.ItemContainerGenerator.ContainerFromItem(SettingVM) as ContentPresenter;

                if (TgtPanel != null)
                {
                    if (TgtPanel.ActualHeight == 0)
                    {
                        continue;
                    }

                    // ColNumber 0 counts toward the left column and every other value toward the
                    // right. Example: heights 40 in column 0, 60 in column 1 and 30 in column 0
                    // give Left 70 and Right 60.
                    if ((SettingVM as V4DriverCommonLib.ViewModel.SettingViewModel).ColNumber == 0)
                    {
                        LeftPanelHeight += TgtPanel.ActualHeight;
                    }
                    else
                    {
                        RightPanelHeight += TgtPanel.ActualHeight;
                    }
                }
            }

            V4DriverCommonLib.ViewModel.Tabs.MyTabViewModel VM = this.DataContext as V4DriverCommonLib.ViewModel.Tabs.MyTabViewModel;
            if (VM != null)
            {
                VM.LeftPanelHeight = LeftPanelHeight;
                VM.RightPanelHeight = RightPanelHeight;
            }
        }
    }
}
