namespace VALLANOR.V4PrinterExtension.Views.Area
{
  using VALLANOR.V4DriverCommonLib.Model.JSON;
  using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
  using System.Windows;
  using System.Windows.Input;

  /// <summary>
  /// Reordering the favorites by drag and drop in the edit mode list
  /// </summary>
  public partial class FavoriteAreaView
  {
    /// <summary>
    /// Starts dragging the favorite whose grab mask is pressed
    /// </summary>
    /// <param name="sender">DragDropMask</param>
    /// <param name="e">MouseEventArgs</param>
    private void DragDropMask_MouseMove(object sender, MouseEventArgs e)
    {
      var jsonSetting = (sender as FrameworkElement).DataContext as JSONFavSetting;
      if (e.LeftButton == MouseButtonState.Pressed && jsonSetting != null && IsEditNameOkay())
      {
        DragDrop.DoDragDrop((DependencyObject)sender, jsonSetting, DragDropEffects.Move);
        System.Windows.Input.Mouse.OverrideCursor = null;
      }
    }

    /// <summary>
    /// Moves the dragged favorite to the place of the favorite it is dropped on
    /// </summary>
    /// <param name="sender">FavoriteListView_List_EditMode</param>
    /// <param name="e">DragEventArgs</param>
    private void FavoriteListView_List_EditMode_Drop(object sender, DragEventArgs e)
    {
      var settingViewModel = this.DataContext as FavoriteSettingViewModel;
      var dragged = e.Data.GetData(typeof(JSONFavSetting)) as JSONFavSetting;
      var target = (e.OriginalSource as FrameworkElement)?.DataContext as JSONFavSetting;
      if (settingViewModel != null && dragged != null && target != null)
      {
        settingViewModel.MoveFavorite(dragged, settingViewModel.FSList.IndexOf(target));
      }
    }
  }
}
