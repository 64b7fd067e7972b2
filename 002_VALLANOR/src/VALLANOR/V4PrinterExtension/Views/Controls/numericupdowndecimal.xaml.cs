/*
 * Code-behind for the NumericUpDownDecimal user control; it only loads the control's XAML and adds
 * no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// Interaktionslogik für NumericUpDownDecimal.xaml
    /// </summary>
    public partial class NumericUpDownDecimal : UserControl
    {
        public NumericUpDownDecimal()
        {
            InitializeComponent();

        }
        
    }
}
