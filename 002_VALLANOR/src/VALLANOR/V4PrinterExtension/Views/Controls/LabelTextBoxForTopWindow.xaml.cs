/*
 * Code-behind that only builds the control's XAML-defined content.
 */
using System.Windows;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
	public partial class LabelTextBoxForTopWindow
	{

		public LabelTextBoxForTopWindow()
		{
			InitializeComponent();
		}
	}
}
