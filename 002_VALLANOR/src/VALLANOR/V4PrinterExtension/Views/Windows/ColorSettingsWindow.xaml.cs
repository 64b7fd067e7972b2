/*
 * Loads this window's XAML markup on construction; the rest comes from ViewModelCancellableWindow.
 */
namespace VALLANOR.V4PrinterExtension.Views.Windows;

public partial class ColorSettingsWindow : ViewModelCancellableWindow
{
    public ColorSettingsWindow()
    {
        InitializeComponent();
    }
}
