/*
 * Code-behind for a XAML view that only loads its markup, leaving its layout and bindings to the
 * XAML.
 */
using System.Windows.Controls;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    public partial class CopySecurityStartNumberWindow
    {
        #region | Constructors |

        public CopySecurityStartNumberWindow()
        {
            // Loads and connects the markup; any constructor code added later that uses named
            // elements belongs after this call.
            InitializeComponent();
        }

        #endregion | Constructors |
    }
}
