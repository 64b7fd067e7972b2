/*
 * Builds the control from its XAML markup in the constructor; no properties, handlers or other
 * logic are added here.
 */
using System.Windows;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LargeRadioListBox.xaml の相互作用ロジック
    /// </summary>
    public partial class LargeRadioListBox
    {
        #region methods

        public LargeRadioListBox()
        {
            InitializeComponent();
        }

        #endregion
    }
}
