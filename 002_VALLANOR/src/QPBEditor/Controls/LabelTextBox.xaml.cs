using System.Windows.Controls;

namespace QPBEditor.Controls
{
    /// <summary>
    /// LabelTextBox.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelTextBox : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LabelTextBox"/> class.
        /// </summary>
        public LabelTextBox()
        {
            // Builds the inner TextBox named in the XAML.
            InitializeComponent();
        }
    }
}
