/*
 * Loads the control's content from its XAML through InitializeComponent; the class adds no
 * behaviour of its own in code.
 */
using System.Windows;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// Interaction logic for LabelFeatureComboBox.xaml
    /// </summary>
    public partial class LabelFeatureComboBox
    {
        #region Construction

        public LabelFeatureComboBox()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
