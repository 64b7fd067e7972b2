/*
 * List box that, in its selectionChanged handler, copies SelectedItem into SelectedValue so that
 * SelectedValue holds the selected object after each change.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelImageListBox.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelImageListBox : ListBox
    {
        public LabelImageListBox()
        {
            InitializeComponent();
        }

        private void selectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SelectedValue = this.SelectedItem;
        }
    }
}
