/*
 * Code-behind for a text input control wrapping RegexSurrogateTextBox, with two-way string
 * properties HeaderString, ValueString and MaxValueString plus an int MaxLength. MaxLength is the
 * only property whose value code copies into the inner box. The callbacks of the string properties
 * store each new value back into the same property, and the inner box's TextChanged is relayed
 * outward.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
	public partial class LabelSurrogateTextBoxForProperty
	{
		public static readonly DependencyProperty MaxValueStringProperty = DependencyProperty.Register(
			"MaxValueString", typeof(string), typeof(LabelSurrogateTextBoxForProperty),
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
			var c = (LabelSurrogateTextBoxForProperty)obj;
			c.MaxValueString = (string)e.NewValue;
		}

		/// <summary>
		/// Registered under the name ValueString, which is the name a binding must use, not the
		/// field name.
		/// </summary>
		public static DependencyProperty ValueProperty = DependencyProperty.Register(
			"ValueString", typeof(string), typeof(LabelSurrogateTextBoxForProperty),
			new FrameworkPropertyMetadata(
				"",
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
				OnValueStringChanged));

		public string ValueString
		{
			get { return (string)GetValue(ValueProperty); }

			set { SetValue(ValueProperty, value); }
		}

		public static void OnValueStringChanged(DependencyObject obj,
			DependencyPropertyChangedEventArgs e)
		{
			var c = (LabelSurrogateTextBoxForProperty)obj;
			c.ValueString = (string)e.NewValue;
		}

		public static DependencyProperty HeaderProperty = DependencyProperty.Register(
			"HeaderString", typeof(string), typeof(LabelSurrogateTextBoxForProperty),
			new FrameworkPropertyMetadata(
				"",
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
				OnHeaderStringChanged));

		public string HeaderString
		{
			get { return (string)GetValue(HeaderProperty); }

			set { SetValue(HeaderProperty, value); }
		}

		public static void OnHeaderStringChanged(DependencyObject obj,
			DependencyPropertyChangedEventArgs e)
		{
			var c = (LabelSurrogateTextBoxForProperty)obj;
			c.HeaderString = (string)e.NewValue;
		}

		/// <summary>
		/// Registered as MaxLength with a default of 0; OnMaxLengthIntChanged copies every change
		/// into RegexSurrogateTextBox.MaxLength, and that is how a binding reaches the inner box.
		/// </summary>
		public static DependencyProperty MaxLenghtProperty = DependencyProperty.Register(
			"MaxLength", typeof(int), typeof(LabelSurrogateTextBoxForProperty),
			new FrameworkPropertyMetadata(
				0,
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
				OnMaxLengthIntChanged));

		/// <summary>
		/// The accessors read and write RegexSurrogateTextBox.MaxLength directly instead of the
		/// dependency property, so a value assigned here from code leaves the registered MaxLength
		/// value as it was.
		/// </summary>
		public int MaxLength
		{
			get { return RegexSurrogateTextBox.MaxLength; }

			set { RegexSurrogateTextBox.MaxLength = value; }
		}

		public static void OnMaxLengthIntChanged(DependencyObject obj,
			DependencyPropertyChangedEventArgs e)
		{
			var c = (LabelSurrogateTextBoxForProperty)obj;
			c.RegexSurrogateTextBox.MaxLength = (int)e.NewValue;
		}

		/// <summary>
		/// Relays the inner box's TextChanged with the inner box as sender and the original
		/// TextChangedEventArgs, so handlers see that box, not this control, as the source.
		/// </summary>
		public event EventHandler TextChanged;

		public LabelSurrogateTextBoxForProperty()
		{
			InitializeComponent();
		}

		private void RegexTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			TextChanged?.Invoke(sender, e);
		}
	}
}
