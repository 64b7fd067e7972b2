/*
 * Code-behind for a XAML view whose constructor only loads the markup.
 */
using System.Windows.Controls;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    public partial class HeaderFooterWindow
    {
        #region | Constructors |

        public HeaderFooterWindow()
        {
            // Creates the controls declared in markup, which later constructor code can use only
            // after this call returns.
            InitializeComponent();
        }

        #endregion | Constructors |
    }
}
