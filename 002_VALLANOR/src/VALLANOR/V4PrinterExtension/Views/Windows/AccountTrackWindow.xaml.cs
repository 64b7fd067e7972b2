/*
 * Builds this window from its XAML markup; everything else comes from ViewModelCancellableWindow.
 */
using System.Windows;

namespace VALLANOR.V4PrinterExtension.Views.Windows;

public partial class AccountTrackWindow : ViewModelCancellableWindow
{
    public AccountTrackWindow()
    {
        InitializeComponent();
    }
}
