/*
 * Code-behind for the LabelFeatureHeightConstComboBox2 user control; its constructor only loads
 * the control tree defined in its XAML.
 */
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    public partial class LabelFeatureHeightConstComboBox2 : UserControl
    {
        public LabelFeatureHeightConstComboBox2()
        {
            InitializeComponent();
        }
    }
}
