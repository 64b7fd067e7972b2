/*
 * Its constructor loads the window's XAML content; other behavior is inherited from
 * ViewModelCancellableWindow.
 */
namespace VALLANOR.V4PrinterExtension.Views.Windows;

public partial class BrightnessAdjustmentWindow : ViewModelCancellableWindow
{
    public BrightnessAdjustmentWindow()
    {
        InitializeComponent();
    }
}
