/*
 * Shows Option items in a horizontally scrolling list, refuses selection of options whose
 * IsVisible is false, and keeps the selected item scrolled into view through the list's UI
 * Automation scroll pattern. Selection changes, Loaded, arrow/Home/End keys and type-ahead search
 * all go through HorizontalScrollMoveToItem, which turns item pixel positions into the 0–100
 * scroll percentages the provider uses. The left/right buttons page the view and are shown only
 * while the content is wider than the view; that check is re-run after each panel resize. Mouse
 * wheel input over the list also scrolls an outer ScrollViewer vertically. HorizontalListBoxPanel
 * lays items out left to right with a fixed gap, giving width only to visible options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    public partial class LabelHorizontalListBox : UserControl
    {
        /// <summary>
        /// If nothing is selected yet, the button update returns early and the buttons keep their
        /// XAML visibility until HorizontalListBoxPanel_SizeChanged runs it again.
        /// </summary>
        public LabelHorizontalListBox()
        {
            InitializeComponent();
            HorizontalListBoxScrollButton_VisibleUpdate();
        }

        //////////////////////////////////////////////////////////
        #region Event 処理
        //////////////////////////////////////////////////////////
        private void HorizontalListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is looked at; a non-Option item becomes null here and
            // takes the else branch like a visible option.
            var item = e.AddedItems.Count > 0 ? e.AddedItems[0] as Option : null;
            // A hidden option is not allowed to stay selected: the previous selection is restored,
            // or the first item if there was none. Each assignment raises SelectionChanged again
            // with the restored item as the added item.
            if (item != null && !item.IsVisible)
            {
                var lB = sender as ListView;
                if (e.RemovedItems.Count > 0)
                {
                    lB.SelectedValue = e.RemovedItems[0];
                }
                else
                {
                    if (lB.Items.Count > 0)
                    {
                        lB.SelectedValue = lB.Items[0];
                    }
                }
            }
            else
            {
                //XAML-CLR間の無限ループ抑止（描画速度が下がるため、常に比較はしない）
                if (HorizontalListBox.SelectedValue != HorizontalListBox.SelectedItem)
                {
                    HorizontalListBox.SelectedValue = HorizontalListBox.SelectedItem;
                }
                HorizontalScrollMoveToItem();
            }

            // Focus follows the selection only when keyboard focus is already inside this control,
            // so mouse or code-driven selection does not pull focus in; a container that is not
            // generated yet yields null and is skipped.
            if (this.IsKeyboardFocusWithin)
            {
                //フォーカスを選択された場所へ移動
                if (HorizontalListBox?.SelectedItem != null)
                {
                    (HorizontalListBox.ItemContainerGenerator.ContainerFromItem(HorizontalListBox.SelectedItem) as ListBoxItem)?.Focus();
                }
            }
        }

        /// <summary>
        /// 横スクロール制御を動作させる条件を満たしているかチェック
        /// </summary>
        /// <returns>制御を行う場合はtrue, それ以外はfalse</returns>
        private bool CheckCanHorizontalScrollMove()
        {
            //ItemsSource がnullだった(アイテムがないリスト)
            if (HorizontalListBox.Items == null)
            {
                return false;
            }

            //選択中のアイテムがnull
            if (HorizontalListBox.SelectedItem == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 横スクロールをリストボックス内で任意のアイテムがリストボックス表示の範囲内に収まるようスクロールする
        /// </summary>
        /// <param name="item">指定したアイテムが画面内に入るようにスクロールさせる。nullを指定した場合は現在選択中のアイテム)</param>
        private void HorizontalScrollMoveToItem(object item = null)
        {
            //パラメータを省略した場合は選択中のアイテムを指定して実行
            if (item == null)
            {
                // The check below tests SelectedItem, not item, so even an explicit target is
                // ignored while nothing is selected.
                item = HorizontalListBox.SelectedItem;
            }
            if (!CheckCanHorizontalScrollMove())
            {
                //動作条件を満たしてないため実行しないで返る
                return;
            }

            //横スクロールバーを含んでいる親要素を取得　（横スクロールが不要でスクロールバーが存在しない場合は処理終了）
            var scrollProvider = ((UIElementAutomationPeer)UIElementAutomationPeer.CreatePeerForElement(HorizontalListBox))
                    .GetPattern(PatternInterface.Scroll) as IScrollProvider;
            // HorizontalViewSize and HorizontalScrollPercent from IScrollProvider are percentages
            // (0–100), so all positions below are converted between pixels and percent.
            if (scrollProvider == null || !scrollProvider.HorizontallyScrollable)
            {
                //動作条件を満たしてないため処理を実行しない
                return;
            }

            //アイテムのHorizontalListBox上でのPointを取得する
            var focusedItem = (ListBoxItem)HorizontalListBox.ItemContainerGenerator.ContainerFromItem(item);

            // The first and last containers give the coordinate origin and the full content width;
            // if any of the three containers is not generated, no scroll happens.
            var first = (ListBoxItem)HorizontalListBox.ItemContainerGenerator.ContainerFromItem(HorizontalListBox.Items[0]);
            var last = (ListBoxItem)HorizontalListBox.ItemContainerGenerator.ContainerFromItem(HorizontalListBox.Items[HorizontalListBox.Items.Count - 1]);
            if (focusedItem == null || first == null || last == null)
            {
                //コンテナ未生成のため処理を実行しない
                return;
            }

            //ItemのPointはスクロールで表示できない領域を含んだ座標になっているので、
            //ItemsControlのコンテナからの座標に変換しなければならない
            var focusedItemPoint = focusedItem.TranslatePoint(new Point(0, 0), first);
            // Positions are taken relative to the first item, so X is the distance from the
            // content start, independent of the current scroll offset.
            var lastItemPoint = last.TranslatePoint(new Point(0, 0), first);

            var lastItemWidth = last.ActualWidth;
            // Total content width is the right edge of the last item, e.g. last item at X=900 with
            // width 100 gives 1000.
            var maxViewSize = lastItemPoint.X + lastItemWidth;


            //ビュー幅
            var viewLength = maxViewSize * scrollProvider.HorizontalViewSize / 100;
            //スクロール時の動く幅
            var MaxLength = maxViewSize - viewLength;

            //動かせる相対値
            var moveLength = MaxLength * scrollProvider.HorizontalScrollPercent / 100;
            //現在の画面の最大点X
            var viewMaxPoint = moveLength + viewLength;

            //指定したアイテムが画面上に表示されているかチェック
            var taragetScrollAmount = 0d;
            // Example: content 1000 wide, view size 40% gives viewLength 400 and MaxLength 600;
            // scroll at 50% gives moveLength 300, so the visible window is 300–700. An item at
            // X=250 with width 100 starts left of 300, so it is not fully visible and a new offset
            // is computed.
            if (focusedItemPoint.X >= moveLength && focusedItemPoint.X + focusedItem.ActualWidth <= viewMaxPoint)
            {
                // The item already lies fully inside the visible window, so the scroll position is
                // left unchanged.
                return;
            }

            //画面からアイテム右端がはみ出してる
            if (focusedItemPoint.X + focusedItem.ActualWidth > viewMaxPoint)
            {
                //新しoffset値は 選択アイテムの右端 ⇒ scoll値に変換
                taragetScrollAmount = (focusedItemPoint.X + focusedItem.ActualWidth - viewLength) / MaxLength * 100;
            }
            //画面上のアイテム左が表示されていない場合
            if (focusedItemPoint.X < moveLength)
            {
                //新しoffset値は 選択アイテムの左端にする ⇒ scroll値に変換
                taragetScrollAmount = focusedItemPoint.X / MaxLength * 100;
            }

            //楕円形な数字なので丸めを入れておく
            if (taragetScrollAmount < 0)
            {
                // Right overflow aligns the item's right edge with the view's right edge, e.g.
                // X=750, width 100 gives (850−400)/600·100 = 75%, a window of 450–850. Left
                // overflow aligns the left edge, e.g. X=250 gives 250/600·100 ≈ 41.7%. When both
                // apply (item wider than the view) the left-edge value wins because it is assigned
                // last. Clamping keeps the value inside the 0–100 range that SetScrollPercent
                // accepts.
                taragetScrollAmount = 0.0;
            }
            if (taragetScrollAmount > 100)
            {
                taragetScrollAmount = 100.0;
            }


            //現在制御してるコントロールが使用可能状態の場合のみスクロール値を書き換え
            if (HorizontalListBox.IsEnabled)
            {
                // The current vertical percent is passed back so only the horizontal position
                // changes.
                scrollProvider.SetScrollPercent(taragetScrollAmount, scrollProvider.VerticalScrollPercent);
            }
        }

        /// <summary>
        /// 横スクロール時の戻す移動ボタンの状態を更新
        /// </summary>
        private void HorizontalListBoxScrollButton_VisibleUpdate()
        {
            // With no selection the method returns before touching the buttons, leaving their
            // previous visibility.
            if (!CheckCanHorizontalScrollMove())
            {
                return;
            }

            //横スクロールバーを含んでいる親要素を取得　（横スクロールが不要でスクロールバーが存在しない場合は処理終了）
            var scrollProvider = ((UIElementAutomationPeer)UIElementAutomationPeer.CreatePeerForElement(HorizontalListBox))
                    .GetPattern(PatternInterface.Scroll) as IScrollProvider;
            // The buttons are shown exactly when the content is wider than the view.
            if (!scrollProvider.HorizontallyScrollable)
            {
                ScrollLeftButton.Visibility = Visibility.Collapsed;
                ScrollRightButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                ScrollLeftButton.Visibility = Visibility.Visible;
                ScrollRightButton.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// サイズ変更時にスクロールのサイズの見直し処理を入れ、
        /// 見直しが終わり次第SizeChangedを再生し直し、ボタン状態を更新する
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">SizeChangedParam</param>
        public void HorizontalListBoxPanel_SizeChanged(Object sender, SizeChangedEventArgs e)
        {
            // The update is queued at SystemIdle so it runs after pending layout work, when the
            // scroll provider reports the new HorizontallyScrollable state; the handler itself
            // returns at once.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.HorizontalListBoxScrollButton_VisibleUpdate();
            }), System.Windows.Threading.DispatcherPriority.SystemIdle);
        }

        /// <summary>
        /// 左スクロールボタン処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">送信パラメータ</param>
        private void ScrollLeftButton_Click(object sender, RoutedEventArgs e)
        {
            //データがない場合はスクロールさせない
            if (!CheckCanHorizontalScrollMove())
            {
                return;
            }

            //横スクロールバーを含んでいる親要素を取得　（横スクロールが不要でスクロールバーが存在しない場合は処理終了）
            var scrollProvider = ((UIElementAutomationPeer)UIElementAutomationPeer.CreatePeerForElement(HorizontalListBox))
                    .GetPattern(PatternInterface.Scroll) as IScrollProvider;
            if (!scrollProvider.HorizontallyScrollable)
            {
                return;
            }
            // Pages the view one large step left without changing the selection; NoAmount leaves
            // the vertical position alone.
            scrollProvider.Scroll(ScrollAmount.LargeDecrement, ScrollAmount.NoAmount);
        }

        /// <summary>
        /// 右スクロールボタン処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">送信パラメータ</param>
        private void ScrollRightButton_Click(object sender, RoutedEventArgs e)
        {
            //データがない場合はスクロールさせない
            if (!CheckCanHorizontalScrollMove())
            {
                return;
            }

            //横スクロールバーを含んでいる親要素を取得　（横スクロールが不要でスクロールバーが存在しない場合は処理終了）
            var scrollProvider = ((UIElementAutomationPeer)UIElementAutomationPeer.CreatePeerForElement(HorizontalListBox))
                    .GetPattern(PatternInterface.Scroll) as IScrollProvider;
            if (!scrollProvider.HorizontallyScrollable)
            {
                return;
            }
            // Pages the view one large step right without changing the selection.
            scrollProvider.Scroll(ScrollAmount.LargeIncrement, ScrollAmount.NoAmount);
        }

        /// <summary>
        /// ホイールマウス操作時の挙動を設定
        /// ホイールで横スクロールを行う場合は親ビューのスクロールも同時に行われて
        /// 操作性が悪いため。ホイールマウス操作は親ビューのスクロールのみ行われるようにする
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">送信パラメータ</param>
        private void HorizontalListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Walks up the visual tree from the list and collects the first two ScrollViewer
            // ancestors it meets; the second one found is the view that gets scrolled. The topmost
            // element, which has no parent, is never examined.
            DependencyObject current = ((DependencyObject)sender);
            var viewers = new List<ScrollViewer>();

            while (VisualTreeHelper.GetParent(current) != null)
            {
                if ((current as ScrollViewer) != null)
                {
                    viewers.Add((current as ScrollViewer));
                }
                //親検索を2人見つかれば終了
                if (viewers.Count == 2)
                {
                    break;
                }
                //親の親要素の検索へ移動
                current = (VisualTreeHelper.GetParent(current));
            }

            // With fewer than two viewers nothing is scrolled. Otherwise a negative Delta (wheel
            // turned toward the user) scrolls the outer viewer one line down and a positive Delta
            // one line up, each only when not already at that end. e.Handled is not set, so the
            // event keeps its normal routing.
            if (viewers.Count != 2)
            {
                //2人目の親が見つからないため何もしないで返る
                //（子プロパティウインドウで使用時は、プロパティウインドウがスクロールを行う）
                return;
            }

            //見つけた親の2段上にあるスクロールバー
            var sv = viewers.Last();

            //子コントロール用に
            if (e.Delta < 0 && (sv.VerticalOffset < sv.ScrollableHeight))
            {
                //マウスホイール手前に回す
                sv.LineDown();
            }
            else if (e.Delta > 0 && (0 < sv.VerticalOffset))
            {
                //マウスホイール奥に回す
                sv.LineUp();
            }

        }

        /// <summary>
        /// コントロールの表示(Loaded)時にも横スクロールを行う
        /// （表示前のSelectedItemのスクロールを行う）
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">送信パラメータ</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Scrolls to a selection that was set before the control was shown; if item containers
            // do not exist yet, HorizontalScrollMoveToItem returns without scrolling.
            HorizontalScrollMoveToItem();
        }

        /// <summary>
        /// キーボードキー操作の際に横スクロールと対象選択を行う
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">送信パラメータ</param>
        private void HorizontalListBoxPanel_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key counts as handled unless it reaches the default branch, so navigation
            // keys, letters and digits never get the ListView's own key handling, even when no
            // move is possible.
            e.Handled = true;

            if (Key.A <= e.Key && e.Key <= Key.Z
                || Key.D0 <= e.Key && e.Key <= Key.D9
                || Key.NumPad0 <= e.Key && e.Key <= Key.NumPad9)
            {
                char c;
                if (Key.A <= e.Key && e.Key <= Key.Z)
                {
                    // Key.A to Key.Z and the digit keys are consecutive enum values, so the offset
                    // gives the character, e.g. Key.C − Key.A = 2 gives 'c', and Key.NumPad5 gives
                    // '5'.
                    c = (char)(e.Key - Key.A + 'a');
                }
                else if (Key.D0 <= e.Key && e.Key <= Key.D9)
                {
                    c = (char)(e.Key - Key.D0 + '0');
                }
                else if (Key.NumPad0 <= e.Key && e.Key <= Key.NumPad9)
                {
                    c = (char)(e.Key - Key.NumPad0 + '0');
                }
                else
                {
                    return;
                }
                // Letter and digit keys use the same prefix search as text input.
                HandleStringSelect(c.ToString());
                return;
            }

            switch (e.Key)
            {
                // Scrolling happens before SelectedIndex is set; the SelectionChanged that follows
                // scrolls again, which returns at once since the item is already in view.
                case Key.Home:
                    //選択範囲を一番左(先頭表示可能な項目)に変更
                    if (HorizontalListBox.SelectedIndex != 0)
                    {
                        for (int i = 0; i < HorizontalListBox.Items.Count; i++)
                        {
                            var item = HorizontalListBox.Items[i] as Option;
                            if (item.IsVisible)
                            {
                                HorizontalScrollMoveToItem(item);
                                HorizontalListBox.SelectedIndex = i;
                                return;
                            }
                        }
                    }
                    // If no visible option is found the key is still consumed and the selection
                    // stays as it was.
                    break;
                case Key.End:
                    //選択範囲を一番右(最後に表示可能な項目)に変更
                    if (HorizontalListBox.SelectedIndex != (HorizontalListBox.Items.Count - 1))
                    {
                        for (int i = HorizontalListBox.Items.Count - 1; i >= 0; i--)
                        {
                            var item = HorizontalListBox.Items[i] as Option;
                            if (item.IsVisible)
                            {
                                HorizontalScrollMoveToItem(item);
                                HorizontalListBox.SelectedIndex = i;
                                return;
                            }
                        }
                    }
                    break;
                // Left and Up move the same way because the items form a single row. With no
                // selection (index −1) the loop starts at −2 and selects nothing.
                case Key.Left:
                case Key.Up:
                    //選択範囲の左方向に存在する(表示可能な)項目に移動
                    if (HorizontalListBox.SelectedIndex != 0)
                    {
                        for (int i = HorizontalListBox.SelectedIndex - 1; i >= 0; i--)
                        {
                            var item = HorizontalListBox.Items[i] as Option;
                            if (item.IsVisible)
                            {
                                HorizontalScrollMoveToItem(item);
                                HorizontalListBox.SelectedIndex = i;
                                return;
                            }
                        }
                    }
                    break;
                // With no selection (index −1) the loop starts at 0, so Right or Down selects the
                // first visible option; on an empty list −1 equals Count−1 and nothing happens.
                case Key.Right:
                case Key.Down:
                    //選択範囲の右方向に存在する(表示可能な)項目に移動
                    if (HorizontalListBox.SelectedIndex != (HorizontalListBox.Items.Count - 1))
                    {
                        for (int i = HorizontalListBox.SelectedIndex + 1; i < HorizontalListBox.Items.Count; i++)
                        {
                            var item = HorizontalListBox.Items[i] as Option;
                            if (item.IsVisible)
                            {
                                HorizontalScrollMoveToItem(item);
                                HorizontalListBox.SelectedIndex = i;
                                return;
                            }
                        }
                    }
                    break;
                default:
                    // Other keys are left unhandled so they continue to normal ListView handling
                    // and text input.
                    e.Handled = false;
                    break;
            }
        }

        /// <summary>
        /// 文字列入力検索に対する対象選択処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">送信パラメータ</param>
        private void HorizontalListBoxPanel_TextInput(object sender, TextCompositionEventArgs e)
        {
            // The typed text is consumed here so the ListView's own text search does not also run.
            e.Handled = true;
            HandleStringSelect(e.Text);
        }

        /// <summary>
        /// 文字列入力検索 選択処理
        /// </summary>
        /// <param name="str">入力文字列</param>
        private void HandleStringSelect(string str)
        {
            // Matches are options whose DisplayName starts with the typed text, compared
            // case-insensitively with the invariant culture.
            var items = HorizontalListBox.Items.OfType<Option>().ToList();
            var startsWithItems = items
                .Where(o => o.DisplayName.StartsWith(str, StringComparison.InvariantCultureIgnoreCase))
                .ToList();

            if (startsWithItems.Count == 0)
            {
                return;
            }

            // Each repeat of the same key cycles through the matches: with matches [A4, A5] and A4
            // selected, IndexOf gives 0 and n = 1, selecting A5; pressing again wraps to A4. If
            // the current selection is not a match, IndexOf is −1 and n = 0, the first match.
            int n = (startsWithItems.IndexOf((Option)HorizontalListBox.SelectedItem) + 1) % startsWithItems.Count;

            var selected = startsWithItems[n];
            HorizontalScrollMoveToItem(selected);
            // The index is looked up in the full item list because indices in the filtered match
            // list differ.
            HorizontalListBox.SelectedIndex = items.IndexOf(selected);
        }
        #endregion Event 処理
    }

    /// <summary>
    /// Panel that places its children side by side from x = 0. Every child must be a ContentControl
    /// whose Content is an Option, or the cast chain in both overrides throws.
    /// </summary>
    public class HorizontalListBoxPanel : Panel
    {
        /// <summary>
        /// Gap inserted between consecutive visible items.
        /// </summary>
        private double HorizontalItemMargin = 8.0;

        public HorizontalListBoxPanel() : base()
        {
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double x = 0;
            foreach (UIElement child in InternalChildren)
            {
                // Hidden options are still arranged at their desired size but do not advance x, so
                // they share a position with the next item. Example widths 60, 80, hidden, 50
                // place items at 0, 68, 156 and 156.
                child.Arrange(new Rect(new Point(x, 0), child.DesiredSize));
                // 表示される要素をカウントしてMarginを追加
                if (((child as ContentControl).Content as Option).IsVisible)
                {
                    x += child.DesiredSize.Width + HorizontalItemMargin;
                }
            }

            if (x > 0)
            {
                // The gap added after the last visible item is removed, so the example above is
                // 206 wide; with no visible items the width stays 0.
                x -= HorizontalItemMargin;
            }

            // Height is whatever the parent offered, not the children's height.
            return new Size(x, finalSize.Height);
        }

        /// <summary>
        /// Measures every child with the full available size and sums the widths of visible ones
        /// plus gaps, using the same rule as ArrangeOverride so measured and arranged widths agree.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            double x = 0;
            double y = 0;
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(availableSize);
                // 表示される要素をカウントしてMarginを追加
                if (((child as ContentControl).Content as Option).IsVisible)
                {
                    x += child.DesiredSize.Width + HorizontalItemMargin;

                    // Heightは表示されない要素の場合は異なる高さが返ってくるため、マージンを足さずに返す
                    y = child.DesiredSize.Height;
                }
            }

            if (x > 0)
            {
                x -= HorizontalItemMargin;
            }

            // The height is that of the last visible child measured, not the tallest one, and 0
            // when none is visible.
            return new Size(x, y);
        }
    }
}
