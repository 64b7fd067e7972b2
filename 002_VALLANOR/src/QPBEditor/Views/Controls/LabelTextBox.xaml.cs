/*
 * User control whose code-behind only loads its XAML, leaving all layout and behavior to markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Views.Controls
{
    /// <summary>
    /// LabelTextBox.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelTextBox : UserControl
    {
        public LabelTextBox()
        {
            InitializeComponent();
        }
    }
}
