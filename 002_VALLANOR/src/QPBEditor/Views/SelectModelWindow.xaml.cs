/*
 * Shows a list in ModelListView that the user sorts by clicking column headers, and can optionally
 * be shown without the title-bar system menu. HideCloseButton is read in the Loaded handler, so it
 * must be set before the window loads; the constructor argument does this. Header clicks pass the
 * header's Tag as the property name to sort by.
 */
using QPBEditor.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace QPBEditor.Views
{
    /// <summary>
    /// SelectModelWindow.xaml の相互作用ロジック
    /// </summary>
    [Obfuscation(Exclude = true)]
    public partial class SelectModelWindow : ViewModelCancellableWindowQPB
    {
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x00080000;

        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public bool HideCloseButton { get; set; }

        public SelectModelWindow(bool hideCloseButton = false)
        {
            InitializeComponent();
            HideCloseButton = hideCloseButton;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (HideCloseButton)
            {
                // The native handle is only available once the window is loaded, so the style is
                // changed here rather than in the constructor; clearing the WS_SYSMENU bit removes
                // the system menu and its close button.
                IntPtr hWnd = new WindowInteropHelper(this).Handle;
                var defaultValue = GetWindowLong(hWnd, GWL_STYLE);
                SetWindowLong(hWnd, GWL_STYLE, defaultValue & ~WS_SYSMENU);
            }
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (sender as ListView).ScrollIntoView((sender as ListView).SelectedItem);
        }

        private void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader column = sender as GridViewColumnHeader;
            // Each clickable header needs a Tag holding the property name to sort by; a header
            // with a null Tag throws here.
            SortListView(ModelListView, column.Tag.ToString());
        }

        private void SortListView(ListView listView, string headerTagName)
        {
            // An empty list has nothing to sort, so no sort key is recorded.
            if (listView.Items == null || listView.Items.Count == 0)
                return;

            IEnumerable<SortDescription> prevSortDesList = listView.Items.SortDescriptions.Where(x => x.PropertyName == headerTagName);

            ListSortDirection direction = ListSortDirection.Ascending;
            // Clicking the same column again flips its direction, while a new column starts
            // ascending; for example Ascending, then Descending, then Ascending again.
            if (prevSortDesList.Count() != 0)
                direction = prevSortDesList.First().Direction == ListSortDirection.Descending ? ListSortDirection.Ascending : ListSortDirection.Descending;

            // Only one sort key is kept, so the previous column's sort is discarded.
            listView.Items.SortDescriptions.Clear();
            listView.Items.SortDescriptions.Add(new SortDescription(headerTagName, direction));
        }
    }
}
