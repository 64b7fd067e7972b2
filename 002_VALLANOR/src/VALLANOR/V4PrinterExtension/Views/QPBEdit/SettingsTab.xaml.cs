/*
 * Code-behind for the editor's settings tab, a UserControl whose behaviour is defined entirely by
 * its XAML.
 */
using System.Windows.Controls;
using System.Reflection;
using System.Windows;
using VALLANOR.V4DriverCommonLib.Util;


namespace VALLANOR.V4PrinterExtension.Views.QPBEdit
{
    /// <summary>
    /// Interaction logic for SettingsTab.xaml
    /// </summary>
    [Obfuscation(Exclude = true)]
    public partial class SettingsTab : UserControl
    { 
        public SettingsTab()
        {
            InitializeComponent();
        }
    }
}
