using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Settings
{
    /// <summary>
    /// The common base of the setting views that a tab shows for one setting view model (their
    /// DataContext).
    /// </summary>
    public class BaseSettingView : UserControl
    {
    }
}
