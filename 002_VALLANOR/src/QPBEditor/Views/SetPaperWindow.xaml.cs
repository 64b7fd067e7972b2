using QPBEditor.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Views
{
    /// <summary>
    /// SetPaperWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SetPaperWindow : ViewModelCancellableWindowQPB
    {
        public SetPaperWindow()
        {
            InitializeComponent();
        }
    }
}
