/*
 * Records where a mouse or touch drag began on an ItemsControl: the source column, the grabbed
 * setting item and the visual elements around it. Each constructor first walks up the logical
 * parents of the event source to find an outer container. Only when one is found does it read the
 * sender's name and pass the hit element to SetParentFeatureName, which fills the item fields from
 * a SettingViewModel. If no item results, the column and item are set to empty strings.
 */
using VALLANOR.V4DriverCommonLib.ViewModel;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace VALLANOR.V4DriverCommonLib.Utility
{
    [Obfuscation(Exclude = true)]
    class DragInfo
    {
        public DragInfo(object sender, MouseEventArgs e)
        {
            // An ItemsControl inside a Grid yields the Grid's parent. One inside a UserControl
            // counts only when that UserControl sits in a StackPanel, and yields the StackPanel's
            // parent. Otherwise ParentVisualSource stays null and no other field is set.
            if (e.Source is ItemsControl &&
                ((ItemsControl)(e.Source)).Parent is Grid)
                this.ParentVisualSource = ((Grid)((ItemsControl)(e.Source)).Parent).Parent as UIElement;
            else if (e.Source is ItemsControl &&
                ((ItemsControl)(e.Source)).Parent is UserControl)
            {
                if (((UserControl)((ItemsControl)(e.Source)).Parent).Parent is StackPanel)
                    this.ParentVisualSource = ((StackPanel)((UserControl)((ItemsControl)(e.Source)).Parent).Parent).Parent as UIElement;
            }

            if (ParentVisualSource != null)
            {
                // Effects start at None and are not changed in this class.
                this.Effects = DragDropEffects.None;
                if (sender is ItemsControl)
                {
                    ItemsControl parent = (ItemsControl)sender;
                    // OriginalSource is the innermost element that was hit, such as a Rectangle in
                    // an item template, whereas Source is the ItemsControl.
                    UIElement item = (UIElement)e.OriginalSource;
                    this.SourceColumn = parent.Name;
                    this.SetParentFeatureName(item);

                    // SelectedItem stays null when the hit element is not a matching Rectangle,
                    // and is "" for an IsMyTabItem item. Either way the column is blanked as well.
                    if (this.SelectedItem == null || this.SelectedItem == String.Empty)
                    {
                        this.SourceColumn = String.Empty;
                        this.SelectedItem = String.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same steps as the mouse constructor, for a touch press.
        /// </summary>
        public DragInfo(object sender, TouchEventArgs e)
        {
            if (e.Source is ItemsControl && ((ItemsControl)(e.Source)).Parent is Grid)
                this.ParentVisualSource = ((Grid)((ItemsControl)(e.Source)).Parent).Parent as UIElement;
            else if (e.Source is ItemsControl && ((ItemsControl)(e.Source)).Parent is UserControl)
            {
                if (((UserControl)((ItemsControl)(e.Source)).Parent).Parent is StackPanel)
                    this.ParentVisualSource = ((StackPanel)((UserControl)((ItemsControl)(e.Source)).Parent).Parent).Parent as UIElement;
            }

            if (ParentVisualSource != null)
            {
                this.Effects = DragDropEffects.None;
                if (sender is ItemsControl)
                {
                    ItemsControl parent = (ItemsControl)sender;
                    UIElement item = (UIElement)e.OriginalSource;
                    this.SourceColumn = parent.Name;
                    this.SetParentFeatureName(item);

                    if (this.SelectedItem == String.Empty)
                    {
                        this.SourceColumn = String.Empty;
                        this.SelectedItem = String.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Handles two layouts. In the first, a Rectangle in a Grid in a Grid whose DataContext is
        /// a SettingViewModel, the outer Grid becomes VisualSource. In the second, the Rectangle's
        /// own DataContext type name matches and its direct parent becomes VisualSource. In both,
        /// ParentVisualSource is replaced by the Rectangle's parent Grid, or null if that parent is
        /// not a Grid.
        /// </summary>
        private void SetParentFeatureName(UIElement item)
        {
            if (item is Rectangle)
            {
                var type = ((Rectangle)item).DataContext.GetType();
                if (((Rectangle)item).Parent is Grid && ((Grid)((Rectangle)item).Parent).Parent is Grid &&
                    ((Grid)((Grid)((Rectangle)item).Parent).Parent).DataContext is SettingViewModel)
                {
                    this.itemSvm = ((Grid)((Grid)((Rectangle)item).Parent).Parent).DataContext as SettingViewModel;
                    // An item flagged IsMyTabItem sets SelectedItem to "", so the constructor
                    // clears the drag.
                    if (!itemSvm.IsMyTabItem)
                    {
                        this.SelectedItem = itemSvm.ControlId;
                        this.SelectedItemDisplayName = itemSvm.DisplayName;
                        this.VisualSource = ((Grid)((Rectangle)item).Parent).Parent as UIElement;
                        this.ParentVisualSource = ((Rectangle)item).Parent as Grid;
                    }
                    else
                        this.SelectedItem = "";
                }
                else if (type.Name.Contains("SettingsViewModel") || type.Name.Contains("SettingViewModel"))
                {
                    this.itemSvm = ((Rectangle)item).DataContext as SettingViewModel;
                    if (!itemSvm.IsMyTabItem)
                    {
                        this.SelectedItem = itemSvm.ControlId;
                        this.SelectedItemDisplayName = itemSvm.DisplayName;
                        this.VisualSource = ((Rectangle)item).Parent as UIElement;
                        this.ParentVisualSource = ((Rectangle)item).Parent as Grid;
                    }
                    else
                        this.SelectedItem = "";
                }
            }
        }

        public DragDropEffects Effects { get; set; }
        public string SelectedItem { get; private set; }
        public string SelectedItemDisplayName { get; set; } 
        public string SourceColumn { get; private set; }
        /// <summary>
        /// Holds the grabbed item's view model, or null when no Rectangle layout matched.
        /// </summary>
        public SettingViewModel itemSvm { get; private set; }
        /// <summary>
        /// GrabPoint is not set in this class.
        /// </summary>
        public Point GrabPoint { get; set; }
        /// <summary>
        /// The constructors first use this as a check on the outer container, and
        /// SetParentFeatureName may then overwrite it with the item's parent Grid.
        /// </summary>
        public UIElement ParentVisualSource { get; private set; }
        public UIElement VisualSource { get; set; }
    }
}
