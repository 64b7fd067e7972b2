/*
 * Only loads the XAML layout in its constructor, leaving bindings and closing behavior to the
 * markup and the ViewModelCancellableWindowQPB base.
 */
using QPBEditor.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Views
{
    /// <summary>
    /// AuthenticationSettingsWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class AuthenticationSettingsWindow : ViewModelCancellableWindowQPB
    {
        public AuthenticationSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
