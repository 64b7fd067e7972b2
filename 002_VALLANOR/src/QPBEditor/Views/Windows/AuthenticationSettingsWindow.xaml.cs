/*
 * Code-behind that only loads the authentication settings window's XAML layout when constructed.
 */
using System.Windows;

namespace QPBEditor.Views.Windows
{
    public partial class AuthenticationSettingsWindow : ViewModelCancellableWindowQPB
    {
        public AuthenticationSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
