/*
 * Code-behind for a ViewModelCancellableWindow that only loads its XAML-declared layout when
 * constructed.
 */
namespace VALLANOR.V4PrinterExtension.Views.Windows;

public partial class CarbonCopySettingsWindow : ViewModelCancellableWindow
{
    public CarbonCopySettingsWindow()
    {
        InitializeComponent();
    }
}
