using System.Windows.Controls;


namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// NumericUpDownRange.xaml の相互作用ロジック
    /// NumericUpDown + 右に最小最大を表示するコントロール
    /// </summary>
    public partial class NumericUpDownRange : UserControl
    {
        /// <summary>
        /// NumericUpDownRange
        /// </summary>
        public NumericUpDownRange()
        {
            // Loads a NumericUpDown with a min/max label to its right.
            InitializeComponent();
        }
    }
}
