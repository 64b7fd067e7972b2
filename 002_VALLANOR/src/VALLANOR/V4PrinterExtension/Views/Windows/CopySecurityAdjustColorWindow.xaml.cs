/*
 * Code-behind for a XAML-defined view, adding no behaviour beyond loading the markup that
 * describes its layout.
 */
using System.Windows.Controls;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    public partial class CopySecurityAdjustColorWindow
    {
        #region | Constructors |

        public CopySecurityAdjustColorWindow()
        {
            // Builds the element tree from the markup, so any constructor code added later that
            // touches named elements must come after this call.
            InitializeComponent();
        }

        #endregion | Constructors |
    }
}
