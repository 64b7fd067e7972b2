/*
 * Code-behind whose constructor loads this window's XAML-defined content, with shared behavior
 * from ViewModelCancellableWindow.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Windows;

public partial class AboutWindow : ViewModelCancellableWindow
{
    public AboutWindow()
    {
        InitializeComponent();
    }
}
