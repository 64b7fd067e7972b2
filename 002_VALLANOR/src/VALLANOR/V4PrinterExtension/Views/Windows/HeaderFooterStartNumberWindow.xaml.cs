/*
 * Code-behind that only loads its XAML markup, with the view's content declared in the markup.
 */
using System.Windows.Controls;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    public partial class HeaderFooterStartNumberWindow
    {
        #region | Constructors |

        public HeaderFooterStartNumberWindow()
        {
            // Builds the element tree from the markup; any constructor code added later that
            // touches named controls must follow this call.
            InitializeComponent();
        }

        #endregion | Constructors |
    }
}
