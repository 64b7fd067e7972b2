/*
 * A ComboBox whose markup is loaded by its constructor; its selection-change handler copies the
 * SelectedValue of the ComboBox that raised the event into this control's own SelectedValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Controls
{
    /// <summary>
    /// FeatureComboBox.xaml の相互作用ロジック
    /// </summary>
    public partial class FeatureComboBox : ComboBox
    {
        public FeatureComboBox()
        {
            InitializeComponent();
        }

        private void selectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // "SelectedValue" の更新
            SelectedValue = (sender as ComboBox).SelectedValue;
        }
    }
}
