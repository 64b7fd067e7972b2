/*
 * Builds the window from its XAML markup in the constructor; all other behavior comes from the
 * markup or the ViewModelCancellableWindowQPB base class.
 */
using QPBEditor.ViewModels;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace QPBEditor.Views
{
    /// <summary>
    /// AboutWindow.xaml の相互作用ロジック
    /// </summary>
    [Obfuscation(Exclude = true)]
    public partial class AboutWindow : ViewModelCancellableWindowQPB
    {
        public AboutWindow()
        {
            InitializeComponent();
        }
    }
}
