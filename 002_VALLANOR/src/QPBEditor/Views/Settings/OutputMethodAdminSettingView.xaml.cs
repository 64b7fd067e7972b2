/*
 * Code-behind for an admin setting view; the constructor only loads the XAML, so layout and
 * bindings live in markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Views.Settings
{
    /// <summary>
    /// OutputMethodAdminSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class OutputMethodAdminSettingView : UserControl
    {
        public OutputMethodAdminSettingView()
        {
            InitializeComponent();
        }
    }
}
