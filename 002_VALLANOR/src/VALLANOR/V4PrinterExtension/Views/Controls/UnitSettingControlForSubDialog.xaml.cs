/*
 * Code-behind for a user control that only loads its XAML content and adds no properties or
 * behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// UnitSettingControlForSubDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class UnitSettingControlForSubDialog : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UnitSettingControlForSubDialog()
        {
            InitializeComponent();
        }
    }
}
