/*
 * UserControl code-behind with no behavior beyond construction, when it loads the controls
 * declared in its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    /// <summary>
    /// Interaction logic for PerPageSettingView.xaml
    /// </summary>
    public partial class PerPageSettingView : UserControl
    {
        public PerPageSettingView()
        {
            this.InitializeComponent();
        }
    }
}
