/*
 * Code-behind for the about window; its constructor only loads the XAML-defined layout, and the
 * rest comes from its base window.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Effects;

namespace QPBEditor.Views.Windows
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public partial class AboutWindow : ViewModelCancellableWindowQPB
    {
        public AboutWindow()
        {
            InitializeComponent();
        }
    }
}
