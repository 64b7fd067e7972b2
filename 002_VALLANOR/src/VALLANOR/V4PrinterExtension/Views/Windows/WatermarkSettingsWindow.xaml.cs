using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Threading;
using System.ComponentModel;
using VALLANOR.V4PrinterExtension.Views.Controls;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4PrinterExtension.Utility;
using Microsoft.Win32;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    [Obfuscation(Exclude = true)]
    public partial class WatermarkSettingsWindow : ViewModelCancellableWindow
    {
        #region Fields

        /// <summary>
        /// Static, so every instance shares the cursors read from the last loaded window's
        /// resources; they stay null until a Loaded handler finds them.
        /// </summary>
        private static Cursor GrabCursor;
        private static Cursor GrabbingCursor;
        /// <summary>
        /// True while a preset name is shown in its TextBox; clicks and Loaded events skip starting
        /// a second edit while it is set.
        /// </summary>
        private bool isEditingName = false;
        /// <summary>
        /// Set while the mouse is over the Cancel button, so leaving the name box to press Cancel
        /// does not validate or commit the name.
        /// </summary>
        private bool isCancel = false;
        /// <summary>
        /// Name before editing started; Escape restores it and CanEditName compares against it.
        /// </summary>
        private string currNameValue = null;
        private TextBox SelectedTextBox;
        /// <summary>
        /// Set by UpdateApplicationBounds only when the screen is both at most 800 wide and at most
        /// 600 high.
        /// </summary>
        private bool _bMimimized;
        private double _MaxWidth = 890d;
        private double _MaxHeight = AppStyleLookup.FindStyleDouble("WindowMinimized_MaxHeight");
        private double _MinifiedHeight = AppStyleLookup.FindStyleDouble("WindowMinimized_MaxHeight");
        private double _MinifiedWidth = 600d;

        #endregion

        #region Constructor, Loaded

        /// <summary>
        /// Initializes a new instance of the <see cref="WatermarkSettingsWindow"/> class.
        /// </summary>
        public WatermarkSettingsWindow()
        {
            // Static event, so the window stays referenced until Closed unsubscribes; the handler
            // can also run before Loaded.
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
            this.InitializeComponent();
        }

        /// <summary>
        /// ViewModelCancellableWindow_s the loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ViewModelCancellableWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Size must be fixed before recentering, because recentering uses the new Width and
            // Height.
            currentScreen = GetCurrentScreen();
            UpdateApplicationBounds(currentScreen);

            // Pushes the new size into RenderSize right away so later layout work sees it before
            // the next layout pass.
            RenderSize = new Size(Width, Height);

            if (this._bMimimized)
            {
                MinimizedModeSettings.Visibility = Visibility.Visible;
            }
            else
            {
                WatermarkSettingsRightColumn.Visibility = Visibility.Visible;
                WatermarkSettingsRightColumn.Width = 270d;
            }

            this.recenterWindow(currentScreen);

            // Cursors come from the Cursor property of TextBlock resources (Hand and SizeAll in
            // the XAML); a missing key leaves the old static value.
            if (this.Resources != null)
            {
                if (this.Resources["GrabCursor"] != null)
                {
                    GrabCursor = ((TextBlock)this.Resources["GrabCursor"]).Cursor;
                }
                if ((this.Resources["GrabbingCursor"] != null))
                {
                    GrabbingCursor = ((TextBlock)this.Resources["GrabbingCursor"]).Cursor;
                }
            }

            // The view model triggers focus through these callbacks; a DataContext of another type
            // never gets them.
            var viewModel = this.DataContext as VALLANOR.V4DriverCommonLib.ViewModel.Windows.WatermarkWindowViewModel;
            if (viewModel != null)
            {
                // pass this action to setup the action to use, to viewmodel.
                Action palAction = new Action(() => { this.focusSelectedTextBox(); });
                viewModel.SetFocusSelectedTextBoxAction(palAction);

                palAction = new Action(() => { this.focusWatermarkTextTextBox(); });
                viewModel.SetFocusWmTextTextBoxAction(palAction);
            }


        }

        #endregion

        #region Control Activities

        /// <summary>
        /// Handles the SelectionChanged event of the ListBox control.
        /// 
        /// VALLANOR Defect 12037 : IL 3.0 : Problem with ListBox SelectionChanged propagation in WPF
        /// bubbling up the event to parent because due to user control visualtree nesting
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedValue and marking the event handled keeps this ListView's
            // SelectionChanged from bubbling to parent selectors.
            var listbox = sender as System.Windows.Controls.Primitives.Selector;
            if (listbox != null)
            {
                listbox.SelectedValue = listbox.SelectedItem;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Drag and drop mask, customize cursor when this area is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DragDropMask_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only overrides the cursor if the resource was found; the override is cleared again
            // on mouse-up.
            if (null != GrabbingCursor)
            {
                Mouse.OverrideCursor = GrabbingCursor;
            }
        }

        /// <summary>
        /// Drag and drop mask, restore cursor when this area is released
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DragDropMask_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// VALLANOR Customization Part, # 25742
        /// set focus into the edit field when the edit mode begins
        /// </summary>
        public void focusSelectedTextBox()
        {
            if (null != SelectedTextBox)
            {
                // Focus is deferred to Render priority so the TextBox, just made visible, has been
                // laid out before it takes focus.
                this.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        Keyboard.Focus(SelectedTextBox);
                    }), DispatcherPriority.Render);
            }
        }
        
        /// <summary>
        /// VALLANOR customization part, fixing defect 6446
        /// set focus to watermark text textbox
        /// </summary>
        public void focusWatermarkTextTextBox()
        {
            // WatermarkTextTextBox is a composite control, so the real TextBox is looked up in its
            // visual tree; if none is found Keyboard.Focus gets null.
            TextBox WmTextTextBox = FindChild<TextBox>(WatermarkTextTextBox);
            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    Keyboard.Focus(WmTextTextBox);
                }), DispatcherPriority.Render);
        }

        /// <summary>
        /// Depth-first search that returns the parent itself if it matches, else the first matching
        /// descendant; null when the parent is null or nothing matches.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                return null;

            if (parent is T)
                return parent as T;

            DependencyObject childFound = null;

            // A TextBox has no template children until its template is applied, so it is forced
            // here to let the search reach inside it.
            if (parent is TextBox)
            {
                (parent as TextBox).ApplyTemplate();
            }

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                childFound = FindChild<T>(VisualTreeHelper.GetChild(parent, i));
                if (childFound != null)
                    break;
            }

            return childFound as T;
        }
        #endregion

        #region Contents Editing Activities

        /// <summary>
        /// Texts the block name_ loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void textBlockName_Loaded(object sender, RoutedEventArgs e)
        {
            var item = (sender as TextBlock).DataContext as WatermarkWindowViewModel.WatermarkListBoxItem;
            // Item still marked dirty (an edit not yet finished) when its template reloads, for
            // example after re-virtualization, so editing resumes.
            if (!isEditingName && item.DirtyFlag)
            {
                initializeNameEditing(sender);
            }
        }

        /// <summary>
        /// Texts the block name_ mouse down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void textBlockName_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Single clicks only; a double click's second press has ClickCount 2 and is ignored.
            if (e.ClickCount == 1 && !isEditingName)
            {
                initializeNameEditing(sender);
            }
        }

        /// <summary>
        /// Initializes the name editing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void initializeNameEditing (object sender)
        {
            // Configure all the preparation objects
            this.isEditingName = true;
            var viewModel = this.DataContext as VALLANOR.V4DriverCommonLib.ViewModel.Windows.WatermarkWindowViewModel;
            // Throws if the DataContext is not a WatermarkWindowViewModel; the null check below
            // comes after this use.
            viewModel.SetEditingWatermark(true);
            WatermarkWindowViewModel.WatermarkListBoxItem listBoxItem = (sender as TextBlock).DataContext as WatermarkWindowViewModel.WatermarkListBoxItem;
            listBoxItem.DirtyFlag = true;
            this.currNameValue = listBoxItem.WatermarkName;

            Grid Parent = (Grid)((TextBlock)sender).Parent;
            // Depends on the item template order: Border, Rectangle, TextBlock, TextBox; index 3
            // must stay the TextBox.
            SelectedTextBox = Parent.Children[3] as TextBox;

            if (null != SelectedTextBox && null != viewModel)
            {
                // Local copy for the deferred focus, because SelectedTextBox may be cleared before
                // the dispatcher runs the action.
                var selectedTextBoxLocal = this.SelectedTextBox;
                ((TextBlock)sender).Visibility = Visibility.Collapsed;
                selectedTextBoxLocal.Visibility = Visibility.Visible;
                selectedTextBoxLocal.SelectAll();

                this.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        Keyboard.Focus(selectedTextBoxLocal);
                    }), DispatcherPriority.Render);

                viewModel.EditingWaterMark = true;
            }
        }

        private void textBoxName_LostFocus(object sender, RoutedEventArgs e)
        {
            // The edit is only committed when the name is valid; an invalid name leaves the box
            // open and editing on.
            if (this.isEditingName && !isCancel)
            {
                var viewModel = this.DataContext as VALLANOR.V4DriverCommonLib.ViewModel.Windows.WatermarkWindowViewModel;

                Grid grid = (Grid)((TextBox)sender).Parent;
                // Index 2 must stay the name TextBlock in the item template.
                if (grid.Children[2] is TextBlock)
                {
                    TextBlock txtBlock = (TextBlock)grid.Children[2];
                    WatermarkWindowViewModel.WatermarkListBoxItem listBoxItem = txtBlock.DataContext as WatermarkWindowViewModel.WatermarkListBoxItem;
                    string newValue = ((TextBox)sender).Text;
                    bool isValid = viewModel.CanEditName(this.currNameValue, newValue);
                    if (isValid == true)
                    {
                        // An unchanged name is accepted without calling EditName.
                        if (!newValue.Equals(this.currNameValue))
                        {
                            viewModel.EditName(listBoxItem, newValue);
                        }
                        txtBlock.Visibility = Visibility.Visible;
                        ((TextBox)sender).Visibility = Visibility.Collapsed;
                        this.isEditingName = false;
                        listBoxItem.DirtyFlag = false;
                        this.SelectedTextBox = null;
                        viewModel.SetEditingWatermark(false);
                    }
                    else
                    {
                        // Restore the default cursor if it is not valid
                        Mouse.OverrideCursor = null;
                    }
                }
            }
        }

        /// <summary>
        /// VALLANOR Customization Part, Fixing defect 5789, 6238, 6239 and 6240 by passing sender to the other function
        /// </summary>
        private void textBoxName_KeyDown(object sender, KeyEventArgs e)
        {
            // Return and Escape call the LostFocus handler directly with null args, which it does
            // not read.
            if (null == e)
            {
                return;
            }

            if (e.Key == Key.Return)
            {
                textBoxName_LostFocus(sender, null);
                e.Handled = true;
            }

            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = this.currNameValue;
                textBoxName_LostFocus(sender, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// This method is used to fix defect 6266. The total characters in the watermark name textbox
        /// cannot exceed 40 bytes
        /// </summary>
        private void textBoxName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Undo and Redo skip the input limits, so a restored text longer than half of
            // MaxLength is undone or redone once more. With MaxLength 40 that is a limit of 20
            // text elements.
            if (e.UndoAction == UndoAction.Undo || e.UndoAction == UndoAction.Redo)
            {
                TextBox textBox = (TextBox)sender;

                StringInfo stringInfo = new StringInfo(textBox.Text);
                // MaxLength counts UTF-16 units, but the limit here is half of it in text
                // elements, so a surrogate pair or a base letter with combining marks counts once.
                if (stringInfo.LengthInTextElements <= (textBox.MaxLength / 2))
                {
                    return;
                }

                if (e.UndoAction == UndoAction.Undo)
                {
                    textBox.Undo();
                }
                if (e.UndoAction == UndoAction.Redo)
                {
                    textBox.Redo();
                }
            }
        }

        /// <summary>
        /// This method is used to fix defect 6266. The total characters in the watermark name textbox
        /// cannot exceed 40 bytes
        /// </summary>
        private void textBoxName_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox textBox = (TextBox)sender;

            // Counts text elements as they will be once the typed text replaces the selection.
            StringInfo instr = new StringInfo(textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength));
            if (instr.LengthInTextElements <= (textBox.MaxLength / 2))
            {
                // Input is rejected once the remaining text already reaches the limit; below it,
                // input is let through unchanged.
                e.Handled = ((textBox.MaxLength / 2) == instr.LengthInTextElements ? true : false);
                return;
            }

            e.Handled = true;

            // Text that is still over the limit is trimmed: elements are cut from before the caret
            // until the count is within the limit. For example, with a limit of 20 and 23
            // elements, 3 are dropped from just before the caret.
            StringInfo sinfo = new StringInfo((textBox.SelectionStart == textBox.Text.Length) ? textBox.Text : textBox.Text.Remove(textBox.SelectionStart));
            int newLength = sinfo.LengthInTextElements - (instr.LengthInTextElements - (textBox.MaxLength / 2));
            string newText = newLength > 0 ? sinfo.SubstringByTextElements(0, newLength) : "";
            string remainderText = textBox.Text.Remove(0, textBox.SelectionStart);
            // Remove keeps the text from the caret on, so any selected text is kept; the caret is
            // then put at the cut point.
            textBox.Text = newText + remainderText;
            textBox.Select(newText.Length, 0);
        }

        /// <summary>
        /// This method is used to fix defect 6266. The total characters in the watermark name textbox
        /// cannot exceed 40 bytes
        /// </summary>
        private void textBoxName_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                TextBox textBox = (TextBox)sender;
                int selectionStart = textBox.SelectionStart;
                int selectionLength = textBox.SelectionLength;

                // Removes the selection, because a paste replaces it.
                string str = textBox.Text.Remove(selectionStart, selectionLength);

                // An empty clipboard gives an empty string, so len is just the current length.
                StringInfo stringInfo = new StringInfo(System.Windows.Clipboard.GetText());
                int len = new StringInfo(str).LengthInTextElements + stringInfo.LengthInTextElements;
                if (len <= (textBox.MaxLength / 2))
                {
                    return;
                }
                
                e.Handled = true;

                // Only the leading part of the pasted text that fits is inserted. For example,
                // with a limit of 20, 15 existing elements and 8 pasted, 5 pasted elements go in.
                int pasteLength = stringInfo.LengthInTextElements - (len - (textBox.MaxLength / 2));
                string clipboardText = pasteLength > 0 ? stringInfo.SubstringByTextElements(0, pasteLength) : "";
                textBox.SelectedText = clipboardText;

                textBox.Select(selectionStart + clipboardText.Length, 0);
            }
        }
        #endregion

        #region Application Resize Event related

        /// <summary>
        /// SystemEvents_s the display settings changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            currentScreen = GetCurrentScreen();
            UpdateApplicationBounds(currentScreen);

            // Unlike Loaded, this also collapses the unused panel and clears the right column
            // width, because the display can switch modes either way while the window is open.
            if (this._bMimimized)
            {
                MinimizedModeSettings.Visibility = Visibility.Visible;
                WatermarkSettingsRightColumn.Visibility = Visibility.Collapsed;
                WatermarkSettingsRightColumn.Width = 0d;

                // Only recenters in minimized mode; at full size the window keeps its position.
                recenterWindow(currentScreen);
            }
            else
            {
                MinimizedModeSettings.Visibility = Visibility.Collapsed;
                WatermarkSettingsRightColumn.Visibility = Visibility.Visible;
                WatermarkSettingsRightColumn.Width = 270d;
            }

            RenderSize = new Size(Width, Height);
        }

        /// <summary>
        /// Updates the application bounds.
        /// </summary>
        /// <param name="currentScreen">The current screen.</param>
        private void UpdateApplicationBounds(System.Windows.Forms.Screen currentScreen)
        {
            int nScreenWidth = currentScreen.Bounds.Width;
            // Bounds are in device pixels, not WPF units, so high DPI settings change which branch
            // runs.
            if (nScreenWidth <= 800)
            {
               this.Width = this._MinifiedWidth;
            }
            else
            {
                this.Width = this._MaxWidth;
            }

            int nScreenHeight = currentScreen.Bounds.Height;
            if (nScreenHeight <= 600)
            {
                this.Height = this._MinifiedHeight;
            }
            else
            {
                this.Height = this._MaxHeight;
            }

            // handle the left column's width change
            if ((nScreenWidth <= 800) && (nScreenHeight <= 600))
            {
                this.WatermarkSettingsLeftColumn.Width = 250d;
                _bMimimized = true;
            }
            else
            {
                this.WatermarkSettingsLeftColumn.Width = 270d;
                _bMimimized = false;
            }
        }

        /// <summary>
        /// Windows the closed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ViewModelCancellableWindow_Closed(object sender, EventArgs e)
        {
            SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
        }
        #endregion

        #region Cancel related
        /// <summary>
        /// CancelButton_s the mouse down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void CancelButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clears editing so closing through Cancel does not leave the edit state set.
            this.isEditingName = false;
        }

        /// <summary>
        /// Windows the closing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            this.isEditingName = false;
        }

        /// <summary>
        /// QKM 802 Fixes
        /// Handles the MouseEnter event of the CancelButton control.
        /// This event is to set this window to Cancel mode to avoid throwing an error message box window.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        private void CancelButton_MouseEnter(object sender, MouseEventArgs e)
        {
            this.isCancel = true;
        }

        /// <summary>
        /// Handles the MouseLeave event of the CancelButton control.
        /// This event is set this window to Non-Cancel mode to enable popup an error message box window.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        private void CancelButton_MouseLeave(object sender, MouseEventArgs e)
        {
            this.isCancel = false;
        }

        /// <summary>
        /// Grids the preview mouse down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // While a name is being edited and is invalid, clicks on the preview and settings
            // grids are swallowed, so focus stays on the name box.
            if (this.isEditingName)
            {
                string newValue = SelectedTextBox?.Text;
                // SelectedTextBox may be null; CanEditName then gets a null new value.
                bool isValid = (this.DataContext as VALLANOR.V4DriverCommonLib.ViewModel.Windows.WatermarkWindowViewModel).CanEditName(this.currNameValue, newValue);
                if (false == isValid)
                {
                    e.Handled = true;
                }
            }
        }
        #endregion
    }
}
