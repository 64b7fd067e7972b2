namespace VALLANOR.V4PrinterExtension.Views.Area
{
  using VALLANOR.V4DriverCommonLib.Model.JSON;
  using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
  using System;
  using System.Collections.Specialized;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Data;
  using System.Windows.Input;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;

  /// <summary>
  /// Actions for the favorite setting area view
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true)]
  public partial class FavoriteAreaView : DockPanel
  {
    /// <summary>
    /// Track whether the ListView is in edit mode
    /// </summary>
    private bool _isEditMode;

    /// <summary>
    /// Track whether the name or comment is currently being edited
    /// </summary>
    private bool isEditingNameComment;

    /// <summary>
    /// last user input value
    /// </summary>
    private string currNameValue;

    /// <summary>
    /// last user input value
    /// </summary>
    private string currCommentValue;

    private bool promptMessage;
    private bool isFocusLost;

    /// <summary>
    /// Cursor shown over a draggable favorite
    /// </summary>
    private static Cursor GrabCursor;

    /// <summary>
    /// Cursor shown while a favorite is being dragged
    /// </summary>
    private static Cursor GrabbingCursor;

    /// <summary>
    /// Index of the last accepted selection
    /// </summary>
    private int LastSelectedIndex;

    /// <summary>
    /// Text box currently used for editing
    /// </summary>
    private TextBox SelectedTextBox;

    /// <summary>
    /// Set while the selection is being restored
    /// </summary>
    private bool processing;

    /// <summary>
    /// Gets or sets whether the ListView is in edit mode
    /// </summary>
    public bool IsEditMode
    {
      get
      {
        return this._isEditMode;
      }
      set
      {
        this._isEditMode = value;
      }
    }

    /// <summary>
    /// Initializes a new instance of the FavoriteAreaView class
    /// </summary>
    public FavoriteAreaView()
    {
      InitializeComponent();
      this.IsEditMode = false;

      this.isEditingNameComment = false;
      this.isEditingNameComment = false;
      this.currNameValue = "";
    }

    /// <summary>
    /// Add an event to scroll to the end of the list when adding a new favorite
    /// </summary>
    /// <param name="sender">FavoriteListView_List</param>
    /// <param name="e">DataTransferEventArgs</param>
    private void FavoriteListView_List_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
    {
      // TargetUpdated fires whenever the binding replaces ItemsSource, and the handler is added to
      // the new collection each time.
      if (FavoriteListView_List.ItemsSource != null)
      {
        (FavoriteListView_List.ItemsSource as INotifyCollectionChanged).CollectionChanged
          += FavoriteListView_List_CollectionChanged;
      }
    }

    /// <summary>
    /// Add an event to scroll to the end of the list when adding a new favorite
    /// </summary>
    /// <param name="sender">Should be FavoriteList_List</param>
    /// <param name="e">NotifyCollectionChangedEventArgs</param>
    private void FavoriteListView_List_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Only added items are considered, and the view scrolls to the last item. UntitledFS and any
      // DefaultFS entries are excluded, so only a favourite the user added brings the list to its
      // end.
      if (e.Action == NotifyCollectionChangedAction.Add &&
          this.FavoriteListView_List.Items != null &&
          this.FavoriteListView_List.Items.Count > 0 &&
           (this.FavoriteListView_List.Items[FavoriteListView_List.Items.Count - 1] as JSONFavSetting).DefaultFSID != "UntitledFS" &&
           !(this.FavoriteListView_List.Items[FavoriteListView_List.Items.Count - 1] as JSONFavSetting).DefaultFSID.Contains("DefaultFS"))
      {
        this.FavoriteListView_List.ScrollIntoView(this.FavoriteListView_List.Items[FavoriteListView_List.Items.Count - 1]);
      }
    }

    /// <summary>
    /// Add an event to scroll to the end of the list when adding a new favorite
    /// </summary>
    /// <param name="sender">FavoriteListView_Wrap</param>
    /// <param name="e">DataTransferEventArgs</param>
    private void FavoriteListView_Wrap_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
    {
      if (FavoriteListView_Wrap.ItemsSource != null)
      {
        (FavoriteListView_Wrap.ItemsSource as INotifyCollectionChanged).CollectionChanged
          += FavoriteListView_Wrap_CollectionChanged;
      }
    }

    /// <summary>
    /// Add an event to scroll to the end of the list when adding a new favorite
    /// </summary>
    /// <param name="sender">Should be FavoriteList_Wrap</param>
    /// <param name="e">NotifyCollectionChangedEventArgs</param>
    private void FavoriteListView_Wrap_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add &&
          this.FavoriteListView_Wrap.Items != null &&
          this.FavoriteListView_Wrap.Items.Count > 0 &&
          (this.FavoriteListView_Wrap.Items[FavoriteListView_Wrap.Items.Count - 1] as JSONFavSetting).DefaultFSID != "UntitledFS" &&
           !(this.FavoriteListView_Wrap.Items[FavoriteListView_Wrap.Items.Count - 1] as JSONFavSetting).DefaultFSID.Contains("DefaultFS"))
      {
        this.FavoriteListView_Wrap.ScrollIntoView(this.FavoriteListView_Wrap.Items[FavoriteListView_Wrap.Items.Count - 1]);
      }
    }

    /// <summary>
    /// Add an onclick method to change display the different Favorite Listview Stacks (Wrap Mode and List Mode)
    /// </summary>
    /// <param name="sender">The favorite menu button</param>
    /// <param name="e">RoutedEventArgs</param>
    private void FavoriteMenuButton_Click(object sender, RoutedEventArgs e)
    {
      if (!IsEditNameOkay())
      {
        return;
      }

      // The two mode buttons share a column, and exactly one of them is visible. Swapping their
      // visibilities toggles the mode.
      var nextFavoriteMenuVisiblity = FavoriteMatrixModeButton.Visibility;
      FavoriteMatrixModeButton.Visibility = FavoriteListModeButton.Visibility;
      FavoriteListModeButton.Visibility = nextFavoriteMenuVisiblity;

      // Show the list that matches the visible mode button
      if (FavoriteMatrixModeButton.Visibility == Visibility.Visible)
      {
        this.FavoriteListView_List.Visibility = Visibility.Visible;
        this.FavoriteListView_Wrap.Visibility = Visibility.Collapsed;
      }
      else
      {
        this.FavoriteListView_List.Visibility = Visibility.Collapsed;
        this.FavoriteListView_Wrap.Visibility = Visibility.Visible;
      }
    }

    /// <summary>
    /// Handles the Click event for buttonAddFavoriteUserSettings
    /// </summary>
    /// <param name="sender">The favorite area view</param>
    /// <param name="e">RoutedEventArgs</param>
    private void AddFavoriteButton_Click(object sender, RoutedEventArgs e)
    {
      var favSettingViewModel = this.DataContext as FavoriteSettingViewModel;

      if (favSettingViewModel.AddFavoriteUserSettings.CanExecute(null))
      {
        favSettingViewModel.AddFavoriteUserSettings.Execute(null);
      }
    }

    /// <summary>
    /// Set the Favorite Setting Image after a delay
    /// </summary>
    public async void SetViewModelFsImage()
    {
      var vm = this.DataContext as FavoriteSettingViewModel;
      if (vm != null)
      {
        // The short delay lets pending layout of the preview finish before it is captured. Because
        // the method is async void, callers cannot await it or observe its exceptions.
        await System.Threading.Tasks.Task.Delay(50);

        // Set the setting image
        vm.FsImage = GetPreviewImage();
        // The icon is refreshed only after FsImage holds the new PNG bytes.
        vm.ChangeFavSettingIcon();
      }
    }

    /// <summary>
    /// Gets a preview image byte array of the fav setting
    /// </summary>
    /// <returns>byte array of the favorite fav setting image</returns>
    public byte[] GetPreviewImage()
    {
      // Measure and Arrange are run at the current size so that the render reflects the latest
      // preview layout, even though the preview's Border is Hidden.
      Size size = new Size(this.FavPreview.PaperViewImage.ActualWidth, this.FavPreview.PaperViewImage.ActualHeight);
      this.FavPreview.PaperViewImage.Measure(size);
      this.FavPreview.PaperViewImage.Arrange(new Rect(size));

      int w = (Int32)this.FavPreview.PaperViewImage.ActualWidth;
      int h = (Int32)this.FavPreview.PaperViewImage.ActualHeight;

      // At 96 DPI one device-independent unit is one pixel, so the bitmap matches ActualWidth and
      // ActualHeight. Fractional sizes are truncated, and a size of 0 makes the constructor throw.
      RenderTargetBitmap previewImageRenderBitmap =
        new RenderTargetBitmap(w, h, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);

      previewImageRenderBitmap.Render(this.FavPreview.PaperViewImage);
      var bitmapEncoder = new PngBitmapEncoder();
      bitmapEncoder.Frames.Add(BitmapFrame.Create(previewImageRenderBitmap));
      byte[] bit = null;

      using (var stream = new System.IO.MemoryStream())
      {
        bitmapEncoder.Save(stream);
        stream.Position = 0;
        // ToArray copies the whole buffer regardless of Position.
        bit = stream.ToArray();
      }

      return bit;
    }

    /// <summary>
    /// Handles the Click event for EnableEditModeButton
    /// </summary>
    /// <param name="sender">Is FavoriteSettingGrid.EnableEditModeFavoriteModeButton</param>
    /// <param name="e">RoutedEventArgs</param>
    private void EnableEditModeFavoriteModeButton_Click(object sender, RoutedEventArgs e)
    {
      if (!IsEditNameOkay())
      {
        return;
      }

      // The edit-mode list is a separate ListView over the same items. The scroll offset is copied
      // across so the view does not jump when switching.
      this.IsEditMode = !this.IsEditMode;

      // Sync Scroll
      ScrollViewer viewer = GetDescendantByType(this.FavoriteListView_List, typeof(ScrollViewer)) as ScrollViewer;
      ScrollViewer viewerEdit = GetDescendantByType(this.FavoriteListView_List_EditMode, typeof(ScrollViewer)) as ScrollViewer;
      if (this.IsEditMode)
      {
        // Both ScrollViewers are assumed to exist. A null from the search would throw here.
        viewerEdit.ScrollToVerticalOffset(viewer.VerticalOffset);
      }
      else
      {
        viewer.ScrollToVerticalOffset(viewerEdit.VerticalOffset);
      }

      (this.DataContext as FavoriteSettingViewModel).EnableEditModeCommand.Execute(null);
    }

    /// <summary>
    /// Gets a descendant of the given type via a depth-first search of the visual tree
    /// </summary>
    /// <param name="element">Element to start the search from</param>
    /// <param name="type">Type being searched for</param>
    /// <returns>Returns null if there is no element of the type under the element</returns>
    public static Visual GetDescendantByType(Visual element, Type type)
    {
      if (element == null)
      {
        return null;
      }

      // The type must match exactly, so subclasses of the requested type are not found.
      if (element.GetType() == type)
      {
        return element;
      }

      Visual foundElement = null;
      // Applying the template creates the template's children, so the search can reach an
      // element's inner ScrollViewer before it has been shown.
      if (element is FrameworkElement)
      {
        (element as FrameworkElement).ApplyTemplate();
      }

      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
      {
        Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
        foundElement = GetDescendantByType(visual, type);
        if (foundElement != null)
          break;
      }
      return foundElement;
    }

    /// <summary>
    /// Deletes the favorite attached to the clicked button
    /// </summary>
    /// <param name="sender">this.DeleteFavoriteButton</param>
    /// <param name="e">RoutedEventArgs</param>
    private void DeleteFavoriteIcon_Click(object sender, RoutedEventArgs e)
    {
      var settingViewModel = this.DataContext as FavoriteSettingViewModel;
      // The delete button's DataContext is the row's favourite. It becomes the view model's
      // selectedItem before the delete command runs.
      var jsonSetting = (sender as Button).DataContext as JSONFavSetting;
      settingViewModel.selectedItem = jsonSetting;
      settingViewModel.DeleteFavoriteSetting.Execute(null);
    }

    /// <summary>
    /// A text view for each description of FaveSetting (List Mode)
    /// </summary>
    /// <param name="sender">textBlock_NameTextListView</param>
    /// <param name="e">RoutedEventArgs StackPanelList</param>
    private void NameTextListView_Loaded(object sender, RoutedEventArgs e)
    {
      var jsonSetting = (sender as TextBlock).DataContext as JSONFavSetting;

      // A dirty, non-default favourite opens its name for editing as soon as it loads, but only in
      // the layout that is currently visible. This keeps the wrap and list views from both
      // starting an edit.
      if (!jsonSetting.DefaultFSID.Contains("DefaultFS") && !isEditingNameComment && jsonSetting.DirtyFlag && FavoriteMatrixModeButton.IsVisible)
      {
        this.initializeNameEditing(sender);
      }
    }

    /// <summary>
    /// A text view for each description of FaveSetting (Matrix Mode)
    /// </summary>
    /// <param name="sender">textBlock_NameTextBlockWrap</param>
    /// <param name="e">RoutedEventArgs StackPanelWrap</param>
    private void NameTextBlockWrap_Loaded(object sender, RoutedEventArgs e)
    {
      var jsonSetting = (sender as TextBlock).DataContext as JSONFavSetting;

      if (!jsonSetting.DefaultFSID.Contains("DefaultFS") && !isEditingNameComment && jsonSetting.DirtyFlag && !FavoriteMatrixModeButton.IsVisible)
      {
        this.initializeNameEditing(sender);
      }
    }

    /// <summary>
    /// init setting of fav was clicked - textBlock_NameTextBlockWarp and textBlock_NameTextListView
    /// </summary>
    /// <param name="sender">textBlock fav name</param>
    /// <param name="e">RoutedEventArgs</param>
    private void textBlockName_MouseDown(object sender, MouseButtonEventArgs e)
    {
      if (e.ClickCount == 1)
      {
        var jsonSetting = (sender as TextBlock).DataContext as JSONFavSetting;

        if (!jsonSetting.DefaultFSID.Contains("DefaultFS") && !isEditingNameComment)
        {
          this.initializeNameEditing(sender);
        }
      }
    }

    /// <summary>
    /// set focusSelectedTextBox in viewModel
    /// </summary>
    public void focusSelectedTextBox()
    {
      // set focus while rendering
      this.Dispatcher.BeginInvoke((Action)(() =>
      {
        // Focus is deferred to Render priority because the text box has only just been made
        // visible and cannot take focus before layout.
        Keyboard.Focus(SelectedTextBox);
      }), System.Windows.Threading.DispatcherPriority.Render);
      promptMessage = true;
      isFocusLost = false;
    }

    /// <summary>
    /// invokes event when fav setting name is clicked to rename
    /// </summary>
    /// <param name="sender"> textBox_NameTextBlockWarp or textBox_NameTextListView</param>
    private void initializeNameEditing(object sender)
    {
      var settingViewModel = this.DataContext as FavoriteSettingViewModel;
      var jsonSetting = (sender as TextBlock).DataContext as JSONFavSetting;
      // Shared favourites can be renamed only by an admin.
      if (jsonSetting.Sharing && !settingViewModel.IsAdmin)
      {
        return;
      }

      settingViewModel.IsEditingName = true;
      this.isEditingNameComment = true;

      promptMessage = true;
      isFocusLost = false;

      // The original name is kept so that LostFocus can skip EditName when nothing changed.
      this.currNameValue = jsonSetting.DisplayName;
      Grid parent = (Grid)((TextBlock)sender).Parent;
      // This relies on the template order: the Grid holds the TextBlock at index 0 and its TextBox
      // at index 1.
      this.SelectedTextBox = (TextBox)parent.Children[1];

      ((TextBlock)sender).Visibility = Visibility.Collapsed;

      this.SelectedTextBox.Visibility = Visibility.Visible;
      this.SelectedTextBox.SelectAll();

      this.focusSelectedTextBox();
    }

    /// <summary>
    /// onLostFocusTextBox even trieds to update the favorite name
    /// </summary>
    /// <param name="sender">The text box being edited</param>
    /// <param name="e">RoutedEventArgs</param>
    private void textBoxName_LostFocus(object sender, RoutedEventArgs e)
    {
      var settingViewModel = this.DataContext as FavoriteSettingViewModel;
      if (settingViewModel?.IsEditingName == true && this.isEditingNameComment == true)
      {
        this.SelectedTextBox = sender as TextBox;
        TextBlock textBlockName = (TextBlock)((Grid)this.SelectedTextBox.Parent).Children[0];
        var jsonSetting = textBlockName.DataContext as JSONFavSetting;

        var newName = this.SelectedTextBox.Text;
        // The final argument is false. promptMessage decides whether CanEditName may prompt; see
        // IsEditNameOkay.
        var isUpdated = settingViewModel.CanEditName(this.currNameValue, newName, jsonSetting.Sharing, promptMessage, false);

        if (isUpdated)
        {
          if (!newName.Equals(this.currNameValue))
          {
            settingViewModel.EditName(jsonSetting, newName);
          }

          // The text block is restored only when the name is accepted. Otherwise the text box
          // stays open, and callers read that as a rejection.
          textBlockName.Visibility = Visibility.Visible;
          this.SelectedTextBox.Visibility = Visibility.Collapsed;
          this.isEditingNameComment = false;
          settingViewModel.IsEditingName = false;
        }
        // DirtyFlag is cleared even when the name is rejected, so the auto-edit on Loaded does not
        // fire again.
        jsonSetting.DirtyFlag = false;
      }
    }

    /// <summary>
    ///  onKeyDown event for name box
    /// </summary>
    /// <param name="sender">The text box being edited</param>
    /// <param name="e">KeyEventArgs</param>
    private void textBoxName_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      if (e.Key == Key.Return)
      {
        promptMessage = true;
        // Return commits through the same path as losing focus, with null event arguments, which
        // that handler never reads.
        textBoxName_LostFocus(sender, null);

        // If the text box still has focus, the edit stays open, and the next commit attempt
        // prompts again.
        if (SelectedTextBox.IsFocused)
        {
          isFocusLost = false;
          promptMessage = true;
        }
        e.Handled = true;
      }
    }

    /// <summary>
    /// Prevents input above the max character limit from being committed
    /// </summary>
    /// <param name="sender">Text Box Name</param>
    /// <param name="e">System.Windows.Controls.TextChangedEventArgs</param>
    private void textBoxName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
      // Only undo and redo are checked here. Typing and pasting are limited in the preview
      // handlers, but an undo or redo step can bring back text longer than the limit.
      if (e.UndoAction == UndoAction.Undo || e.UndoAction == UndoAction.Redo)
      {
        var textBoxName = (TextBox)sender;
        var inputStringInfo = new System.Globalization.StringInfo(textBoxName.Text);
        if (inputStringInfo.LengthInTextElements <= textBoxName.MaxLength / 2)
        {
          return;
        }

        // When the undone or redone text is over the limit, the same action is applied once more.
        if (e.UndoAction == UndoAction.Undo)
        {
          textBoxName.Undo();
        }

        if (e.UndoAction == UndoAction.Redo)
        {
          textBoxName.Redo();
        }
      }
    }

    /// <summary>
    /// Prevents typed input above the max character limit from being committed
    /// </summary>
    /// <param name="sender">Text Box Name</param>
    /// <param name="e">System.Windows.Input.TextCompositionEventArgs</param>
    private void textBoxName_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
    {
      var textBoxName = (TextBox)sender;
      // This counts the text that would remain once the selection is replaced by the typed input.
      // If that count equals the limit exactly, the input is blocked. Below the limit it passes
      // through.
      var selectedStringInfo = new System.Globalization.StringInfo(
                textBoxName.Text.Remove(textBoxName.SelectionStart, textBoxName.SelectionLength));
      if (selectedStringInfo.LengthInTextElements <= textBoxName.MaxLength / 2)
      {
        e.Handled = textBoxName.MaxLength / 2 == selectedStringInfo.LengthInTextElements;
        return;
      }

      // If the remaining text is already over the limit, the input is dropped and elements just
      // before the caret are trimmed to get back to the limit. For example, with a limit of 32 and
      // 35 remaining, 3 elements before the caret are removed.
      e.Handled = true;

      var stringInfo = new System.Globalization.StringInfo(
                textBoxName.SelectionStart == textBoxName.Text.Length ? textBoxName.Text : textBoxName.Text.Remove(textBoxName.SelectionStart));

      var beginningLength = stringInfo.LengthInTextElements - (selectedStringInfo.LengthInTextElements - textBoxName.MaxLength / 2);
      var beginningText = beginningLength > 0 ? stringInfo.SubstringByTextElements(0, beginningLength) : "";
      var endText = textBoxName.Text.Remove(0, textBoxName.SelectionStart);

      textBoxName.Text = beginningText + endText;
      // The caret goes back to the end of the kept beginning, so it stays where the typing
      // happened.
      textBoxName.Select(beginningText.Length, 0);
    }

    /// <summary>
    /// Prevent oversized pastes from being committed
    /// </summary>
    /// <param name="sender">Text Box Name</param>
    /// <param name="e">System.Windows.Input.ExecutedRoutedEventArgs</param>
    private void textBoxName_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      if (e.Command == ApplicationCommands.Paste)
      {
        var textBoxName = (TextBox)sender;
        var caretIndex = textBoxName.SelectionStart;
        var selectionLength = textBoxName.SelectionLength;
        var inputTextBoxText = textBoxName.Text.Remove(caretIndex, selectionLength);
        var stringInfo = new System.Globalization.StringInfo(inputTextBoxText);
        var pasteContent = System.Windows.Clipboard.GetText();
        var pasteStringInfo = new System.Globalization.StringInfo(pasteContent);

        // This compares the text outside the selection plus the clipboard text against the limit,
        // counted in text elements.
        var combinedStringLength = stringInfo.LengthInTextElements + pasteStringInfo.LengthInTextElements;
        if (combinedStringLength <= textBoxName.MaxLength / 2)
        {
          return;
        }

        // Only the part of the paste that fits is inserted. For example, with a limit of 32, 30
        // existing elements and a paste of 5, the combined count is 35, so 5 - 3 = 2 elements are
        // pasted.
        e.Handled = true;

        var pasteLength = pasteStringInfo.LengthInTextElements - (combinedStringLength - textBoxName.MaxLength / 2);
        var textToPaste = pasteLength > 0 ? pasteStringInfo.SubstringByTextElements(0, pasteLength) : "";

        textBoxName.SelectedText = textToPaste;
        // SelectionStart was captured before SelectedText replaced the selection, so the caret
        // lands right after the inserted text.
        textBoxName.Select(caretIndex + textToPaste.Length, 0);
      }
    }

    /// <summary>
    /// Shows the text box for editing the associated comment
    /// </summary>
    /// <param name="sender">Text Block Comment</param>
    /// <param name="e">System.Windows.Input.MouseButtonEventArgs</param>
    private void textBlockComment_MouseDown(object sender, MouseButtonEventArgs e)
    {
      if (e.ClickCount != 1)
      {
        return;
      }

      var jsonSetting = (sender as TextBlock)?.DataContext as JSONFavSetting;
      var settingViewModel = this.DataContext as FavoriteSettingViewModel;

      // Default favourites are read-only. Only one name or comment edit may be open at a time.
      if (!jsonSetting.DefaultFSID.Contains("DefaultFS") && !isEditingNameComment)
      {
        if (jsonSetting.Sharing && !settingViewModel.IsAdmin)
        {
          return;
        }

        this.isEditingNameComment = true;

        this.currCommentValue = ((TextBlock)sender).Text;
        Grid parent = (Grid)((TextBlock)sender).Parent;
        TextBox tbx = (TextBox)parent.Children[1];
        tbx.SelectAll();

        ((TextBlock)sender).Visibility = Visibility.Collapsed;

        tbx.Visibility = Visibility.Visible;

        // set focus while rendering
        this.Dispatcher.BeginInvoke((Action)(() =>
        {
          Keyboard.Focus(tbx);
        }), System.Windows.Threading.DispatcherPriority.Render);
      }
    }

    /// <summary>
    /// Saves the comment with the textbox has lost focus
    /// </summary>
    /// <param name="sender">Text Box Name</param>
    /// <param name="e">System.Windows.RoutedEventArgs</param>
    private void textBoxComment_LostFocus(object sender, RoutedEventArgs e)
    {
      if (this.isEditingNameComment)
      {
        var settingViewModel = this.DataContext as FavoriteSettingViewModel;
        this.SelectedTextBox = sender as TextBox;
        TextBlock textBlockComm = (TextBlock)((Grid)this.SelectedTextBox.Parent).Children[0];
        var jsonSetting = textBlockComm.DataContext as JSONFavSetting;

        var newComment = this.SelectedTextBox.Text;
        // EditComment is called only when the text changed, so an unchanged comment does not
        // create an undo step.
        if (!newComment.Equals(this.currCommentValue))
        {
          settingViewModel.EditComment(jsonSetting, newComment);
        }

        textBlockComm.Visibility = Visibility.Visible;
        this.SelectedTextBox.Visibility = Visibility.Collapsed;
        this.isEditingNameComment = false;
      }
    }

    /// <summary>
    /// Handles KeyDown events for the textbox
    /// </summary>
    /// <param name="sender">Text Box Name</param>
    /// <param name="e">System.Windows.Input.KeyEventArgs</param>
    private void textBoxComment_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      if (e.Key == Key.Return)
      {
        // Return commits the comment and is marked handled, so the box does not receive a newline
        // or other default handling.
        this.textBoxComment_LostFocus(sender, null);
        e.Handled = true;
      }
    }

    /// <summary>
    /// handle click events on undo button
    /// </summary>
    /// <param name="sender">eFaveUndoButton</param>
    /// <param name="e">RoutedEventArgs</param>
    private void FaveUndoButton_Click(object sender, RoutedEventArgs e)
    {
      (this.DataContext as FavoriteSettingViewModel).PerformUndo();
    }

    /// <summary>
    /// DockPanel Load Event to Scroll to Start of ListView
    /// </summary>
    /// <param name="sender">DockPanel</param>
    /// <param name="e">RoutedEventArgs</param>
    private void DockPanel_Loaded(object sender, RoutedEventArgs e)
    {
      // pass the method to the viewmodel
      var settingViewModel = this.DataContext as FavoriteSettingViewModel;
      if (settingViewModel != null)
      {
        // The view model receives callbacks into this view for refreshing the image and refocusing
        // the rename box.
        Action action = () => this.SetViewModelFsImage();
        settingViewModel.SetSetFsImageAction(action);
        action = () => this.focusSelectedTextBox();
        settingViewModel.SetFocusSelectedTextBoxAction(action);
      }

      if (this.FavoriteListView_List.Items.Count > 0)
      {
        this.FavoriteListView_List.ScrollIntoView(this.FavoriteListView_List.Items[0]);
      }

      // Index 1 is the second merged dictionary in the XAML, which holds the cursor TextBlocks.
      // The cursors are taken from those TextBlocks' Cursor property.
      if (this.Resources.MergedDictionaries != null && this.Resources.MergedDictionaries[1] != null)
      {
        if (this.Resources.MergedDictionaries[1]["GrabCursor"] != null)
        {
          FavoriteAreaView.GrabCursor = ((TextBlock)this.Resources.MergedDictionaries[1]["GrabCursor"]).Cursor;
        }

        if (this.Resources.MergedDictionaries[1]["GrabbingCursor"] != null)
        {
          FavoriteAreaView.GrabbingCursor = ((TextBlock)this.Resources.MergedDictionaries[1]["GrabbingCursor"]).Cursor;
        }
      }
    }

    /// <summary>
    /// Display the GrabbingCursor when the left click is pressed
    /// </summary>
    /// <param name="sender">DragDropMask</param>
    /// <param name="e">MouseButtonEventArgs</param>
    private void DragDropMask_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (GrabbingCursor != null)
      {
        // OverrideCursor applies to the whole application until it is reset to null on mouse up.
        System.Windows.Input.Mouse.OverrideCursor = GrabbingCursor;
      }
    }

    /// <summary>
    /// Restore the default cursor when the left click is released
    /// </summary>
    /// <param name="sender">DragDropMask</param>
    /// <param name="e">MouseButtonEventArgs</param>
    private void DragDropMask_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      System.Windows.Input.Mouse.OverrideCursor = null;
    }

    private bool init_selection = true;
    private void FavoriteListView_List_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var viewer = sender as ListView;
      if (viewer == null)
      {
        return;
      }

      // Restoring the previous index raises SelectionChanged again. The processing flag makes that
      // second call skip the edit check, so it does not loop.
      if (!processing && !IsEditNameOkay())
      {
        processing = true;
        viewer.SelectedIndex = this.LastSelectedIndex;
        return;
      }

      processing = false;

      // This is recorded only after the selection is accepted, so a rejected change always falls
      // back to the last accepted index.
      this.LastSelectedIndex = viewer.SelectedIndex;

      //keep the initial selection on "Untitleds" on the GUI
      if (init_selection)
      {
        init_selection = false;
        // The first selection is assumed to be a JSONFavSetting. A null SelectedItem at this point
        // throws.
        if ((this.FavoriteListView_List.SelectedItem as JSONFavSetting).DefaultFSID == "UntitledFS")
        {
          this.FavoriteListView_List.ScrollIntoView(this.FavoriteListView_List.Items[0]);
          return;
        }
      }

      var jsonSelectedItem = viewer.SelectedItem as JSONFavSetting;

      // The bounds check covers a SelectedIndex of -1, which happens when nothing is selected.
      if (this.LastSelectedIndex > -1 && this.LastSelectedIndex < this.FavoriteListView_List.Items.Count &&
        jsonSelectedItem != null && jsonSelectedItem.DefaultFSID != "UntitledFS")
      {
        this.FavoriteListView_List.ScrollIntoView(this.FavoriteListView_List.Items[LastSelectedIndex]);
      }
    }

    private bool IsEditNameOkay()
    {
      // This runs before switching mode, toggling edit mode or changing selection, and tries to
      // commit a pending name edit first.
      if (this.isEditingNameComment)
      {
        // On the first attempt after editing starts, isFocusLost is false, so promptMessage is
        // cleared and CanEditName is asked without a prompt. Any later attempt in the same edit
        // passes promptMessage as true.
        if (isFocusLost)
        {
          this.promptMessage = true;
        }
        else
        {
          this.promptMessage = false;
          this.isFocusLost = true;
        }

        if (this.SelectedTextBox == null)
        {
          return false;
        }

        this.textBoxName_LostFocus(this.SelectedTextBox, null);

        // A text box that is still visible means CanEditName rejected the name. The caller must
        // then cancel its action so the user stays in the edit.
        if (this.SelectedTextBox.IsVisible)
        {
          return false;
        }
      }

      return true;
    }
  }
}
