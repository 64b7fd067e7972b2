/*
 * Loads the control's XAML-defined content in its constructor and adds no code-behind logic.
 */
using System.Windows;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelTextbox.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelTextBox
    {
        public LabelTextBox()
        {
            InitializeComponent();
        }
    }
}
