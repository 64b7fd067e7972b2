/*
 * Cancellable window whose code-behind only loads its XAML layout.
 */
namespace QPBEditor.Views.Windows
{
    public partial class SetPaperWindow : ViewModelCancellableWindowQPB
    {
        public SetPaperWindow()
        {
            InitializeComponent();
        }
    }
}
