/*
 * Keeps the selected row in view: every selection change that leaves an item selected queues a
 * scroll to that item on the dispatcher.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// 選択行へ自動でスクロールする DataGrid
    /// </summary>
    internal class AutoScrollingDataGrid : DataGrid
    {
        public AutoScrollingDataGrid()
        {
            this.SelectionChanged += AutoScrollingDataGrid_SelectionChanged;
        }

        private void AutoScrollingDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.SelectedItem != null)
            {
                // Loaded priority makes this run after queued binding and render work;
                // ScrollToView checks again because the selection may clear before then.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => ScrollToView()));
            }
        }

        private void ScrollToView()
        {
            if (this.SelectedItem != null)
            {
                ScrollIntoView(this.SelectedItem);
            }
        }
    }
}
