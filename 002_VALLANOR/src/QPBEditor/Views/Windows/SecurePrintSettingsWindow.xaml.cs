/*
 * Code-behind for the secure print settings window; its constructor only loads the window's XAML
 * layout.
 */
using System.Reflection;
using System.Windows;

namespace QPBEditor.Views.Windows
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public partial class SecurePrintSettingsWindow : ViewModelCancellableWindowQPB
    {
        public SecurePrintSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
