/*
 * Constructs the window from its XAML definition and adds no logic of its own beyond what
 * ViewModelCancellableWindowQPB provides.
 */
using Newtonsoft.Json;
using QPBEditor.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Views
{
    /// <summary>
    /// ObtainSettingWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ObtainSettingsWindow : ViewModelCancellableWindowQPB
    {
        public ObtainSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
