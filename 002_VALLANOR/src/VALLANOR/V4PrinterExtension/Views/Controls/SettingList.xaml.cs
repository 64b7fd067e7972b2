/*
 * Content control that only loads its XAML layout; the same file also declares Person, a plain
 * holder for a setting name and its current value.
 */
using VALLANOR.V4PrinterExtension.Utility;
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// SettingList.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingList : ContentControl
    {
        public SettingList()
        {
            InitializeComponent();
        }
    }

    
    public class Person
    {
        public string SettingName { get; set; }
        public string CurrentValue { get; set; }
    }
}
