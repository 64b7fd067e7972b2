/*
 * Code-behind whose only member loads the XAML markup, so the view's content and layout are
 * defined there.
 */
using System.Windows.Controls;
using VALLANOR.V4PrinterExtension.Properties;
using Newtonsoft.Json;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    public partial class EnhancedAuthenticationServerWindow
    {
        #region | Constructors |

        public EnhancedAuthenticationServerWindow()
        {
            // Instantiates the elements declared in XAML; any constructor code added later that
            // touches those elements must come after this call.
            InitializeComponent();
        }

        #endregion | Constructors |
    }
}
