/*
 * Code-behind for the profile management view; it loads its markup and filters typed characters
 * against a fixed list.
 */
using System;
using System.Windows;
using System.Windows.Input;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// ManageProfilesWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ManageProfilesWindow
    {
        public ManageProfilesWindow()
        {
            InitializeComponent(); 
        }

        /// <summary>
        /// Marks text input handled when it is found in the forbidden list, so typing "&lt;" (found
        /// at index 1) goes no further.
        /// </summary>
        private void IgnoreInvalid(object sender, TextCompositionEventArgs e)
        {
            if (("\"" + "<" + ">" + "?" + "\\" + "/" + "," + ":" + ";" + "|")
                    .IndexOf(e.Text) != -1)
            {
                e.Handled = true;
            }
        }
    }
}
