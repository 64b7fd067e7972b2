/*
 * Combo box whose selection handler copies the SelectedValue of the combo box that raised the
 * event onto this control's own SelectedValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Views.Controls
{
    public partial class FeatureComboBox : ComboBox
    {
        public FeatureComboBox()
        {
            InitializeComponent();
        }

        private void selectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox == null)
            {
                return;
            }

            this.SelectedValue = comboBox.SelectedValue;
        }
    }
}
