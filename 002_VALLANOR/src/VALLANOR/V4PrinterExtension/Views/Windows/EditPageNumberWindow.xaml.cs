/*
 * Code-behind for a XAML view whose only code is the constructor that loads its markup.
 */
using System.Windows.Controls;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    public partial class EditPageNumberWindow
    {
        #region | Constructors |

        public EditPageNumberWindow()
        {
            // Builds the controls from the markup, so constructor code relying on named elements
            // must follow this call.
            InitializeComponent();
        }

        #endregion | Constructors |
    }
}
