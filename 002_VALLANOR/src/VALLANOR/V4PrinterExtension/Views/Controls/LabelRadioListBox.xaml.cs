/*
 * Loads the control's content from its XAML through InitializeComponent, adding no properties,
 * handlers or other behaviour in code.
 */
using System.Windows;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelRadioListBox.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelRadioListBox
    {
        #region methods

        public LabelRadioListBox()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
