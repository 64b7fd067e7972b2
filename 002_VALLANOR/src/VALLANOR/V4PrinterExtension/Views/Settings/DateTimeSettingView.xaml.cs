/*
 * UserControl code-behind; the constructor's single call builds the controls declared in markup.
 */
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    public partial class DateTimeSettingView : UserControl
    {
        public DateTimeSettingView()
        {
            this.InitializeComponent();
        }        
    }
}
