/*
 * Nothing happens here except loading the XAML-defined layout; any further behavior is inherited
 * from ViewModelCancellableWindowQPB or set in markup.
 */
using QPBEditor.ViewModels;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Views
{
    /// <summary>
    /// SecurePrintSettingsWindow.xaml の相互作用ロジック
    /// </summary>
    [Obfuscation(Exclude = true)]
    public partial class SecurePrintSettingsWindow : ViewModelCancellableWindowQPB
    {
        public SecurePrintSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
