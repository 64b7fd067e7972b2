/*
 * Code-behind that only loads the admin customization window's XAML layout on construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Views.Windows
{
    public partial class AdminCustomizeWindow : ViewModelCancellableWindowQPB
    {
        public AdminCustomizeWindow()
        {
            InitializeComponent();
        }
    }
}
