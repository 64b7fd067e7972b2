/*
 * A WPF UserControl, not a window, whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Windows;

public partial class FavFlexiTabView : UserControl
{
    public FavFlexiTabView()
    {
        InitializeComponent();
    }
}
