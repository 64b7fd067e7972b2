/*
 * Window that, once loaded, can strip its title-bar system menu and close button through Win32
 * style calls, and then centers itself on its current screen unless the main window is already
 * loaded. Clicking a column header sorts the model list by that header's Tag, flipping the
 * direction on repeat clicks. Changing the selection scrolls the chosen item into view.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace QPBEditor.Views.Windows
{ 
    [System.Reflection.Obfuscation(Exclude = true)]
    public partial class SelectModelWindow : ViewModelCancellableWindowQPB
    {
        #region HideCloseButton
        /// <summary>
        /// Index passed to GetWindowLong and SetWindowLong to read or write the window's style
        /// bits.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x00080000;

        // window style 取得
        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        // window style 設定
        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Set in the constructor and read once in Window_Loaded, so changing it after the window
        /// has loaded has no effect.
        /// </summary>
        public bool HideCloseButton { get; set; }
        #endregion

        public SelectModelWindow(bool hideCloseButton = false)
        {
            InitializeComponent();

            HideCloseButton = hideCloseButton;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (HideCloseButton)
            {
                // The native handle exists by the time Loaded fires, which is why the style is
                // changed here and not in the constructor.
                IntPtr handle = new WindowInteropHelper(this).Handle;
                // Clearing WS_SYSMENU removes the system menu along with the close button; masking
                // the current value keeps every other style bit.
                SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~WS_SYSMENU);
            }
            if (Application.Current.MainWindow.IsLoaded)
            {
                // メインウィンドウが読み込み済みの場合
                // 以下の処理は不要
                return;
            }

            // 現在のスクリーンの中央へ移動する
            currentScreen = GetCurrentScreen();
            MoveToScreenCenter(currentScreen);
        }

        /// <summary>
        /// ListViewItemを自動スクロールする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listView = sender as ListView;
            if (listView != null)
            {
                listView.ScrollIntoView(listView.SelectedItem);
            }
        }

        private void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            var header = sender as GridViewColumnHeader;
            if (header != null)
            {
                // The header's Tag must hold a property name of the list items, because it becomes
                // the SortDescription property name.
                this.SortListView(this.ModelListView, header.Tag.ToString());
            }
        }

        /// <summary>
        /// ListViewの一覧ソート処理
        /// </summary>
        /// <param name="listView"></param>
        /// <param name="headerTagName"></param>
        private void SortListView(ListView listView, string headerTagName)
        {
            if (listView.Items == null || listView.Items.Count == 0)
            {
                return;
            }

            // 現在のソート情報取得
            var currentSortDescriptions = listView.Items.SortDescriptions.Where(x => x.PropertyName == headerTagName);
            ListSortDirection direction = default(ListSortDirection);

            // A column with no current sort starts ascending; otherwise the direction flips. Three
            // clicks on one header therefore give ascending, descending, then ascending.
            if (currentSortDescriptions.Count() == 0)
            {
                direction = ListSortDirection.Ascending;
            }
            else
            {
                direction = (currentSortDescriptions.First().Direction == ListSortDirection.Descending) ? ListSortDirection.Ascending : ListSortDirection.Descending;
            }

            // ソート処理
            listView.Items.SortDescriptions.Clear();
            // Clearing first leaves a single sort key, so clicking another column drops the
            // previous column's order and sorts the new column ascending.
            listView.Items.SortDescriptions.Add(new SortDescription(headerTagName, direction));
        }
    }
}
