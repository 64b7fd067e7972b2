/*
 * List box whose selectionChanged handler writes SelectedItem into SelectedValue, so SelectedValue
 * reports the selected object itself after each selection change.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// ImageListBox.xaml の相互作用ロジック
    /// </summary>
    public partial class ImageListBox : ListBox
    {
        public ImageListBox()
        {
            InitializeComponent();
        }

        private void selectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SelectedValue = this.SelectedItem;
        }
    }
}
