/*
 * Its constructor only calls InitializeComponent; layout and bindings live in the XAML and the
 * ViewModelCancellableWindowQPB base class.
 */
using QPBEditor.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Views
{
    /// <summary>
    /// PaperTraySettingsWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class PaperTraySettingsWindow : ViewModelCancellableWindowQPB
    {
        public PaperTraySettingsWindow()
        {
            InitializeComponent();
        }
    }
}
