/*
 * A ViewModelCancellableWindow whose only own logic is loading its XAML on construction.
 */
namespace VALLANOR.V4PrinterExtension.Views.Windows;

public partial class BrowseDeviceOverlayWindow : ViewModelCancellableWindow
{
    public BrowseDeviceOverlayWindow()
    {
        InitializeComponent();
    }
}
