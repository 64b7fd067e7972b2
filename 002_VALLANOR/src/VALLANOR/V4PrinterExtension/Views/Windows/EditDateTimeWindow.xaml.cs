/*
 * Code-behind holding only the constructor that loads the XAML markup, so all visible content
 * comes from the markup.
 */
using System.Timers;
using System.Windows.Controls;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    public partial class EditDateTimeWindow
    {
        #region | Constructors |

        public EditDateTimeWindow()
        {
            // Creates the controls declared in the markup; they do not exist until this call
            // returns.
            InitializeComponent();
        }

        #endregion | Constructors |
    }
}
