/*
 * A ViewModelCancellableWindow whose constructor only calls InitializeComponent to build its
 * XAML-defined content.
 */
using System.Windows;
using VALLANOR.PrinterExtensionLibrary;

namespace VALLANOR.V4PrinterExtension.Views.Windows;

public partial class ColorPicker : ViewModelCancellableWindow
{
    public ColorPicker()
    {
        InitializeComponent();
    }
}
