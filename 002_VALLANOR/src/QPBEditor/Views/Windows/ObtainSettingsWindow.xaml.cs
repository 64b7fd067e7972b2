/*
 * Constructs the obtain-settings window by loading its XAML layout; it adds no further logic.
 */
using System.Windows;

namespace QPBEditor.Views.Windows
{
    public partial class ObtainSettingsWindow : ViewModelCancellableWindowQPB
    {
        public ObtainSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
