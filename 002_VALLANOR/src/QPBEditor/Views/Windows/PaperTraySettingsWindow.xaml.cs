/*
 * Constructs the paper tray settings window by loading its XAML layout; nothing else.
 */
using System.Windows;

namespace QPBEditor.Views.Windows
{
    public partial class PaperTraySettingsWindow : ViewModelCancellableWindowQPB
    {
        public PaperTraySettingsWindow()
        {
            InitializeComponent();
        }
    }
}
