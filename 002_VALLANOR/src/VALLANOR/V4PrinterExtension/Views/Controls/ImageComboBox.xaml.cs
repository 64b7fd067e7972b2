/*
 * Combo box whose selectionChanged handler copies SelectedItem into SelectedValue, so
 * SelectedValue reports the selected object itself after each change.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// ImageComboBox.xaml の相互作用ロジック
    /// </summary>
    public partial class ImageComboBox : ComboBox
    {
        public ImageComboBox()
        {
            InitializeComponent();
        }

        private void selectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SelectedValue = this.SelectedItem;
        }

    }
}
