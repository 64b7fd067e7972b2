/*
 * Code-behind for a plain text input control in sub dialogs, exposing MaxValueString as a two-way
 * string property with an empty default, whose change callback writes the new value back onto
 * itself.
 */
using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
	public partial class LabelTextBoxForSubDialog
	{
		/// <summary>
		/// Empty string rather than null is the starting value, so bindings read "" before any
		/// assignment.
		/// </summary>
		public static readonly DependencyProperty MaxValueStringProperty = DependencyProperty.Register(
			"MaxValueString", typeof(string), typeof(LabelTextBoxForSubDialog),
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
			var c = (LabelTextBoxForSubDialog)obj;
			c.MaxValueString = (string)e.NewValue;
		}

		public LabelTextBoxForSubDialog()
		{
			InitializeComponent();
		}
	}
}
