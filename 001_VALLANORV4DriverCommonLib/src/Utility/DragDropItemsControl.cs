using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;

namespace VALLANOR.V4DriverCommonLib.Utility
{
    /// <summary>
    /// The drag and drop of My Tab editing: a setting dragged by its handle out of a column of the
    /// All tab switches the window to My Tab, where a placeholder follows the pointer through My
    /// Tab's two columns until the drop adds the setting there. The views register their controls;
    /// the handlers are attached while edit mode is on (AddDragDropFunction) and detached when it
    /// ends (RemoveDragDropFunction).
    /// The controls are kept as object: PrintSettingsManager holds this controller and is loaded
    /// where WPF is not.
    /// </summary>
    public class DragDropItemsControl
    {
        // Pixels from the top or bottom edge of My Tab's scroll viewer where a drag scrolls it.
        private const double AutoScrollMargin = 30d;
        private const double AutoScrollStep = 10d;

        private object _mainItemsControl;
        private ICommand _goToMyTabCommand;
        // Tab name -> the left and right column of that tab of the All tab.
        private Dictionary<string, object[]> _functionItemsControls = new Dictionary<string, object[]>();
        private object _myTabScrollViewer;
        private object _myTabItemsControl;
        private object _myTabViewModel;
        private bool _isDragDropOn;
        // The DragInfo of the grab that may start a drag.
        private object _dragInfo;
        private bool _isDragging;

        /// <summary>
        /// The right pane of the main window, which hosts the tabs. A drop is refused anywhere in
        /// it but on My Tab's list.
        /// </summary>
        public void DragDrop_SetMainWindow(ItemsControl rightPaneItemsControl)
        {
            DetachMainWindow();
            _mainItemsControl = rightPaneItemsControl;
            if (_isDragDropOn)
            {
                AttachMainWindow();
            }
        }

        /// <summary>
        /// The All tab's list of sections and the command that shows My Tab. The settings are
        /// dragged from the sections' columns, which each section registers itself through
        /// DragDrop_AddFunctionItemsControl.
        /// </summary>
        public void DragDrop_AllTabItemsControl(ItemsControl functionItemsControl, ICommand goToMyTabCommand)
        {
            _goToMyTabCommand = goToMyTabCommand;
        }

        /// <summary>
        /// The two columns of one section of the All tab, whose settings can be dragged to My Tab.
        /// A section registered again replaces its earlier columns.
        /// </summary>
        public void DragDrop_AddFunctionItemsControl(string tabName, ItemsControl leftControls, ItemsControl rightControls)
        {
            object[] old;
            if (_functionItemsControls.TryGetValue(tabName, out old))
            {
                foreach (ItemsControl column in old)
                {
                    DetachSource(column);
                }
            }
            _functionItemsControls[tabName] = new object[] { leftControls, rightControls };
            if (_isDragDropOn)
            {
                AttachSource(leftControls);
                AttachSource(rightControls);
            }
        }

        /// <summary>
        /// My Tab's edit list, where dragged settings are dropped, its scroll viewer, and its view
        /// model, which places them.
        /// </summary>
        public void DragDrop_EditMyTabItemsControl(ScrollViewer scrollViewer, ItemsControl itemsControl, MyTabViewModel myTabViewModel)
        {
            DetachTarget();
            _myTabScrollViewer = scrollViewer;
            _myTabItemsControl = itemsControl;
            _myTabViewModel = myTabViewModel;
            if (_isDragDropOn)
            {
                AttachTarget();
            }
        }

        /// <summary>
        /// Edit mode is on: the registered controls take drags and drops.
        /// </summary>
        public void AddDragDropFunction()
        {
            _isDragDropOn = true;
            foreach (object[] columns in _functionItemsControls.Values)
            {
                foreach (ItemsControl column in columns)
                {
                    AttachSource(column);
                }
            }
            AttachTarget();
            AttachMainWindow();
        }

        /// <summary>
        /// Edit mode is off: no control takes drags or drops.
        /// </summary>
        public void RemoveDragDropFunction()
        {
            _isDragDropOn = false;
            _dragInfo = null;
            foreach (object[] columns in _functionItemsControls.Values)
            {
                foreach (ItemsControl column in columns)
                {
                    DetachSource(column);
                }
            }
            DetachTarget();
            DetachMainWindow();
        }

        #region Attach and detach

        private void AttachSource(ItemsControl column)
        {
            if (column == null)
            {
                return;
            }
            DetachSource(column);
            column.PreviewMouseLeftButtonDown += Source_PreviewMouseLeftButtonDown;
            column.PreviewMouseMove += Source_PreviewMouseMove;
            column.PreviewMouseLeftButtonUp += Source_PreviewMouseLeftButtonUp;
        }

        private void DetachSource(ItemsControl column)
        {
            if (column == null)
            {
                return;
            }
            column.PreviewMouseLeftButtonDown -= Source_PreviewMouseLeftButtonDown;
            column.PreviewMouseMove -= Source_PreviewMouseMove;
            column.PreviewMouseLeftButtonUp -= Source_PreviewMouseLeftButtonUp;
        }

        private void AttachTarget()
        {
            DetachTarget();
            ItemsControl target = _myTabItemsControl as ItemsControl;
            if (target != null)
            {
                target.AllowDrop = true;
                target.DragOver += Target_DragOver;
                target.Drop += Target_Drop;
            }
            ScrollViewer scrollViewer = _myTabScrollViewer as ScrollViewer;
            if (scrollViewer != null)
            {
                scrollViewer.AllowDrop = true;
                scrollViewer.PreviewDragOver += ScrollViewer_PreviewDragOver;
            }
        }

        private void DetachTarget()
        {
            ItemsControl target = _myTabItemsControl as ItemsControl;
            if (target != null)
            {
                target.AllowDrop = false;
                target.DragOver -= Target_DragOver;
                target.Drop -= Target_Drop;
            }
            ScrollViewer scrollViewer = _myTabScrollViewer as ScrollViewer;
            if (scrollViewer != null)
            {
                scrollViewer.AllowDrop = false;
                scrollViewer.PreviewDragOver -= ScrollViewer_PreviewDragOver;
            }
        }

        private void AttachMainWindow()
        {
            DetachMainWindow();
            ItemsControl main = _mainItemsControl as ItemsControl;
            if (main != null)
            {
                main.AllowDrop = true;
                main.DragOver += Main_DragOver;
            }
        }

        private void DetachMainWindow()
        {
            ItemsControl main = _mainItemsControl as ItemsControl;
            if (main != null)
            {
                main.AllowDrop = false;
                main.DragOver -= Main_DragOver;
            }
        }

        #endregion

        #region Drag source (All tab)

        private void Source_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a grab on a setting's handle (a Rectangle) of a setting not yet on My Tab
            // gives a SelectedItem.
            DragInfo info = new DragInfo(sender, e);
            if (string.IsNullOrEmpty(info.SelectedItem))
            {
                _dragInfo = null;
                return;
            }
            info.GrabPoint = e.GetPosition(null);
            _dragInfo = info;
        }

        private void Source_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _dragInfo = null;
        }

        private void Source_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            DragInfo info = _dragInfo as DragInfo;
            if (info == null || _isDragging || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            Vector moved = e.GetPosition(null) - info.GrabPoint;
            if (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            _dragInfo = null;
            StartDrag(sender as DependencyObject, info);
        }

        private void StartDrag(DependencyObject source, DragInfo info)
        {
            MyTabViewModel myTab = _myTabViewModel as MyTabViewModel;
            if (source == null || myTab == null)
            {
                return;
            }

            // My Tab slides in, and a placeholder as high as the dragged setting opens in its left
            // column; DragOver then moves it under the pointer.
            if (_goToMyTabCommand != null && _goToMyTabCommand.CanExecute(null))
            {
                _goToMyTabCommand.Execute(null);
            }

            double height = 72d;
            FrameworkElement visual = info.VisualSource as FrameworkElement;
            if (visual != null && visual.ActualHeight > 0)
            {
                height = visual.ActualHeight;
            }

            SettingViewModel placeholder = myTab.DummyFeatureViewModel;
            if (placeholder == null)
            {
                return;
            }
            myTab.AddControlToMyTabCommand(placeholder.ControlId, false, height);

            _isDragging = true;
            DragDropEffects result;
            try
            {
                result = DragDrop.DoDragDrop(source, new DataObject(DataFormats.StringFormat, info.SelectedItem), DragDropEffects.Copy);
            }
            finally
            {
                _isDragging = false;
            }

            // A drag that ends anywhere but on My Tab's list takes its placeholder away again.
            if (result == DragDropEffects.None)
            {
                myTab.RemoveControlId(placeholder.ControlId);
            }
        }

        #endregion

        #region Drop target (My Tab)

        private void Main_DragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        private void Target_DragOver(object sender, DragEventArgs e)
        {
            MyTabViewModel myTab = _myTabViewModel as MyTabViewModel;
            ItemsControl target = _myTabItemsControl as ItemsControl;
            if (myTab == null || target == null || !e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            e.Effects = DragDropEffects.Copy;
            e.Handled = true;

            Point point = e.GetPosition(target);
            MovePlaceholder(myTab, target, point);
        }

        private void Target_Drop(object sender, DragEventArgs e)
        {
            MyTabViewModel myTab = _myTabViewModel as MyTabViewModel;
            string controlId = e.Data.GetData(DataFormats.StringFormat) as string;
            if (myTab == null || string.IsNullOrEmpty(controlId))
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            // The setting takes the placeholder's column and order; the placeholder goes.
            myTab.DropControlToMyTab(controlId);
            e.Effects = DragDropEffects.Copy;
            e.Handled = true;
        }

        /// <summary>
        /// Scrolls My Tab while the pointer is near the top or bottom edge of its scroll viewer.
        /// </summary>
        private void ScrollViewer_PreviewDragOver(object sender, DragEventArgs e)
        {
            ScrollViewer scrollViewer = _myTabScrollViewer as ScrollViewer;
            if (scrollViewer == null)
            {
                return;
            }

            double y = e.GetPosition(scrollViewer).Y;
            if (y < AutoScrollMargin)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - AutoScrollStep);
            }
            else if (y > scrollViewer.ActualHeight - AutoScrollMargin)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + AutoScrollStep);
            }
        }

        /// <summary>
        /// Puts the placeholder in the column under the point (left or right half of the list),
        /// before the first setting of that column whose middle lies below the point, and numbers
        /// both columns again from 0.
        /// </summary>
        private void MovePlaceholder(MyTabViewModel myTab, ItemsControl target, Point point)
        {
            SettingViewModel placeholder = myTab.DummyFeatureViewModel;
            if (placeholder == null || MyTabViewModel.AllControls == null || !MyTabViewModel.AllControls.Contains(placeholder))
            {
                return;
            }

            int column = (point.X < target.ActualWidth / 2) ? 0 : 1;

            List<SettingViewModel> others = MyTabViewModel.AllControls
                .Where(i => i.ColNumber == column && i != placeholder)
                .OrderBy(i => i.Order)
                .ToList();

            int order = 0;
            foreach (SettingViewModel svm in others)
            {
                FrameworkElement container = target.ItemContainerGenerator.ContainerFromItem(svm) as FrameworkElement;
                if (container == null || container.ActualHeight == 0)
                {
                    order++;
                    continue;
                }
                Point top = container.TranslatePoint(new Point(0, 0), target);
                if (point.Y < top.Y + container.ActualHeight / 2)
                {
                    break;
                }
                order++;
            }

            if (placeholder.ColNumber == column && placeholder.Order == order)
            {
                return;
            }

            int oldColumn = placeholder.ColNumber;
            others.Insert(order, placeholder);
            placeholder.ColNumber = column;
            for (int i = 0; i < others.Count; i++)
            {
                others[i].Order = i;
            }

            if (oldColumn != column)
            {
                int i = 0;
                foreach (SettingViewModel svm in MyTabViewModel.AllControls.Where(c => c.ColNumber == oldColumn).OrderBy(c => c.Order).ToList())
                {
                    svm.Order = i++;
                }
            }
        }

        #endregion
    }
}
