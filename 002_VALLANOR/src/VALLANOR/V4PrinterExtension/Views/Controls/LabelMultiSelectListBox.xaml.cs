/*
 * Keeps the ValueList of the EnhancedServerStaticMultipleSelectionControl used as DataContext in
 * step with the inner list box's selection on each selection change.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelMultiSelectListBox.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelMultiSelectListBox : UserControl
    {
        public LabelMultiSelectListBox()
        {
            InitializeComponent();
        }

        public void ListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The DataContext must be that type; otherwise the cast gives null and the first
            // ValueList access throws.
            var enhancedServerStaticMultipleSelectionControl = this.DataContext as EnhancedServerStaticMultipleSelectionControl;
            // Adds each currently selected item missing from ValueList, so repeated events never
            // add duplicates.
            foreach (var selectedItem in ListBox.SelectedItems)
            {
                var enhancedServerSelectionItem = selectedItem as EnhancedServerSelectionItem;
                if (!enhancedServerStaticMultipleSelectionControl.ValueList.Contains(enhancedServerSelectionItem))
                {
                    enhancedServerStaticMultipleSelectionControl.ValueList.Add(enhancedServerSelectionItem);
                }
            }

            // Then removes the items this event deselected; for example, selecting C while A stays
            // selected adds C and removes nothing.
            foreach (var RemovedItem in e.RemovedItems)
            {
                var enhancedServerSelectionItem = RemovedItem as EnhancedServerSelectionItem;
                if (enhancedServerStaticMultipleSelectionControl.ValueList.Contains(enhancedServerSelectionItem))
                {
                    enhancedServerStaticMultipleSelectionControl.ValueList.Remove(enhancedServerSelectionItem);
                }
            }
        }
    }
}
