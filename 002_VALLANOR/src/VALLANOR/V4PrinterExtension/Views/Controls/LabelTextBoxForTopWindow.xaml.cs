using System.Windows;
using VALLANOR.V4PrinterExtension.Extensions;
using VALLANOR.V4PrinterExtension.ViewModels.Pages;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
	public partial class LabelTextBoxForTopWindow
	{

		/// <summary>
		/// A label and text box with no extra properties; all behaviour comes from the XAML.
		/// </summary>
		public LabelTextBoxForTopWindow()
		{
			InitializeComponent();
		}
	}
}
