/*
 * Code-behind for the full-area settings panel, which links the vertical scroll position of
 * FullScrollView with an AdvancedSettingTabViewModel. On load it hands the view model callbacks
 * that scroll to the top, scroll to an opened accordion, and read the current offset. It then
 * restores the offset the view model has stored. Size changes and accordion scrolling are queued
 * at SystemIdle dispatcher priority, so they run only once layout has settled. Drag and drop for
 * the tab items goes through a controller kept on the PrintSettingsManager singleton, which
 * SelectAreaView uses as well.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using System.Windows.Media.Effects;

namespace VALLANOR.V4PrinterExtension.Views.Area
{
    /// <summary>
    /// Interaction logic for FullAreaView.xaml
    /// </summary>
    public partial class FullAreaView : DockPanel
    {
        // Action for updata basic accordion view
        private V4DriverCommonLib.ViewModel.Tabs.ScrollToOpenedAccordionCommand ScrollToOpenedAccordionMethod;

        public FullAreaView()
        {
            InitializeComponent();
            // The method is stored as a delegate here so the Loaded handler can pass this same
            // instance to every basic tab view model.
            ScrollToOpenedAccordionMethod = ScrollToOpenedAccordion;
        }
         
        private void InitializeFullScrollView()
        {
            if (this.DataContext == null)
            {
                return;
            }
            //Get FullScrollOffset from "MoveFunction"
            //if FullScrollOffset has been changed, we can scroll to the right offset
            AdvancedSettingTabViewModel TabViewModel = this.DataContext as AdvancedSettingTabViewModel;
            // This takes the offset the view model has stored, so a rebuilt view opens at the same
            // scroll position.
            double GetValueFunction = TabViewModel.FullScrollViewOffsetHeight;
            MoveFullScrollViewOffset(GetValueFunction);
        }

        private void MoveFullScrollViewOffset(double offsetHeight = 0)
        {
            // Set offset to FullScrollView
            FullScrollView.ScrollToVerticalOffset(offsetHeight);
        }
         
        private void FullArea_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Queued at SystemIdle so it runs after the resize has been laid out. It re-sends the
            // view model's own stored window size to the tabs and does not use the event's new
            // size.
            this.Dispatcher.BeginInvoke(new GetActualWidthHeight(() =>
            {
                AdvancedSettingTabViewModel ViewModel = this.DataContext as AdvancedSettingTabViewModel;
                if(ViewModel == null)
                {
                    return;
                }
                double CurrentWidth = ViewModel.CurrentWindowSizeWidth;
                double CurrentHeight = ViewModel.CurrentWindowSizeHeight;
                ViewModel.SetCurrentWindowSizeToTabs(CurrentWidth, CurrentHeight);

            }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);
             
        }

        /// <summary>
        /// Get the scrollviewoffset of FullScrillView
        /// </summary>
        /// <returns>It returns "Vertical Offset" of FullScrollView</returns>
        private double GetFullScrollViewOffset()
        {
            return FullScrollView.VerticalOffset;
        }

        private void FullAreaView_Loaded(object sender, RoutedEventArgs e)
        {
            // The wiring below needs the view model, so nothing is registered when the DataContext
            // is missing or of another type.
            if (this.DataContext != null && this.DataContext is AdvancedSettingTabViewModel)
            {

                AdvancedSettingTabViewModel InitViewModel = this.DataContext as AdvancedSettingTabViewModel;

                // Set Action to AdvancedSettingTabViewModel
                InitViewModel.MoveScrollTopViewAction = MoveFullScrollViewOffsetAction;

                // Set ScrollToOpenedAccordion Action to all TabViewModel
                InitViewModel.SetScrollActionToBasicTabViewModel(ScrollToOpenedAccordionMethod);

                // Pass a function
                Func<double> GetValueFunction = () =>
                {
                    return GetFullScrollViewOffset();
                };
                // With this getter the view model can read the live scroll offset whenever it
                // needs it; the view does not have to push every change.
                InitViewModel.SetFunction(GetValueFunction);


                //Set offset to FullScrollView
                double GetValueFunction2 = InitViewModel.FullScrollViewOffsetHeight;
                // The stored offset is applied only after the callbacks are registered. Example: a
                // stored FullScrollViewOffsetHeight of 320 opens the panel scrolled 320 units
                // down.
                MoveFullScrollViewOffset(GetValueFunction2);

                // set tab drag&drop
                if (PrintSettingsManager.GetInstance().DnDItemsController == null)
                {
                    // The controller is created lazily and shared through the singleton, so
                    // whichever area view loads first creates it and later views reuse it.
                    PrintSettingsManager.GetInstance().DnDItemsController = new VALLANOR.V4DriverCommonLib.Utility.DragDropItemsControl();
                }

                PrintSettingsManager.GetInstance().DnDItemsController.DragDrop_AllTabItemsControl(this.FunctionItemsControl, InitViewModel.GoToMyTabCommand);

            }
        }

        /// <summary>
        /// Move FullScrollView offset to TOP
        /// </summary>
        private void MoveFullScrollViewOffsetAction()
        {
            // The view model calls this through MoveScrollTopViewAction to bring the panel back to
            // offset 0.
            MoveFullScrollViewOffset(0);
        }

        private delegate void GetActualWidthHeight();


        /// <summary>
        /// Call this function when tabviemodel.isOpened = true
        /// </summary>
        private void ScrollToOpenedAccordion(TabViewModel OpenedAccordionViewModel)
        {
             
            // basicview not open accordion
            if (OpenedAccordionViewModel == null)
            {
                // A null argument means no accordion is open, so the scroll position stays as it
                // is.
                return;
            }

            // Deferred to SystemIdle so the opened accordion's container exists and has its final
            // position before it is measured.
            this.Dispatcher.BeginInvoke(new ScrollAction(() =>
            {
                // get accordionview by tabviewmodel 
                DependencyObject TargetObject = FunctionItemsControl.ItemContainerGenerator.ContainerFromItem(OpenedAccordionViewModel);

                if (TargetObject == null)
                {
                    // ContainerFromItem returns null when no container has been generated for the
                    // item, and in that case no scroll happens.
                    return;
                }

                //   FullScrollViewOffset = Position(TargetObject) - Position(FullAreaTop), both relative to this view
                Point Point1 = (TargetObject as Visual).TransformToVisual(this).Transform(new Point(0, 0));
                Point Point2 = FullAreaTop.TransformToVisual(this).Transform(new Point(0, 0));
                // Worked example: the accordion top is at Y 850 and FullAreaTop is at Y 50, both
                // relative to this view, so the panel scrolls to offset 800.
                Point1.Y = Point1.Y - Point2.Y;

                FullScrollView.ScrollToVerticalOffset(Point1.Y);

            }), System.Windows.Threading.DispatcherPriority.SystemIdle, null);

        }
         
        private delegate void ScrollAction();


        private void TabMask_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Moving keyboard focus onto the mask takes it away from whatever control held it when
            // the mask was clicked.
            TabMask.Focus();
        }

    }
}
