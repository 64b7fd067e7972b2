/*
 * Code-behind for a text input control in sub dialogs whose only code-defined property,
 * MaxValueString, is a two-way string defaulting to empty; its change callback stores each new
 * value back into the same property.
 */
using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
	public partial class LabelSurrogateTextBoxForSubDialog
	{
		public static readonly DependencyProperty MaxValueStringProperty = DependencyProperty.Register(
			"MaxValueString", typeof(string), typeof(LabelSurrogateTextBoxForSubDialog),
			new FrameworkPropertyMetadata(
				"",
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
				OnMaxValueStringChanged));

		public string MaxValueString
		{
			get { return (string)GetValue(MaxValueStringProperty); }

			set { SetValue(MaxValueStringProperty, value); }
		}

		public static void OnMaxValueStringChanged(DependencyObject obj,
			DependencyPropertyChangedEventArgs e)
		{
			var c = (LabelSurrogateTextBoxForSubDialog)obj;
			c.MaxValueString = (string)e.NewValue;
		}

		/// <summary>
		/// InitializeComponent builds the XAML content and must run before the control is used.
		/// </summary>
		public LabelSurrogateTextBoxForSubDialog()
		{
			InitializeComponent();
		}
	}
}
