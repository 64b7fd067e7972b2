/*
 * Code-behind for a text input control wrapping RegexTextBox, with two-way string properties
 * HeaderString, ValueString and MaxValueString plus an int MaxLength. Only MaxLength is pushed
 * into the inner box by code. Callbacks of the string properties store each new value back into
 * the same property, and text edits are forwarded through TextChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
	public partial class LabelTextBoxForProperty
	{
		public static readonly DependencyProperty MaxValueStringProperty = DependencyProperty.Register(
			"MaxValueString", typeof(string), typeof(LabelTextBoxForProperty),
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
			var c = (LabelTextBoxForProperty)obj;
			c.MaxValueString = (string)e.NewValue;
		}

		/// <summary>
		/// Bindings must target the registered name ValueString; ValueProperty is only the field
		/// that holds the identifier.
		/// </summary>
		public static DependencyProperty ValueProperty = DependencyProperty.Register(
			"ValueString", typeof(string), typeof(LabelTextBoxForProperty),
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
			var c = (LabelTextBoxForProperty)obj;
			c.ValueString = (string)e.NewValue;
		}

		public static DependencyProperty HeaderProperty = DependencyProperty.Register(
			"HeaderString", typeof(string), typeof(LabelTextBoxForProperty),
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
			var c = (LabelTextBoxForProperty)obj;
			c.HeaderString = (string)e.NewValue;
		}

		/// <summary>
		/// Default 0; every change through this registered MaxLength, such as from a binding, is
		/// copied into RegexTextBox.MaxLength by OnMaxLengthIntChanged.
		/// </summary>
		public static DependencyProperty MaxLenghtProperty = DependencyProperty.Register(
			"MaxLength", typeof(int), typeof(LabelTextBoxForProperty),
			new FrameworkPropertyMetadata(
				0,
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
				OnMaxLengthIntChanged));

		/// <summary>
		/// Bypasses the dependency property: reading returns the inner box's current limit, and
		/// assigning sets it there without updating the registered value.
		/// </summary>
		public int MaxLength
		{
			get { return RegexTextBox.MaxLength; }

			set { RegexTextBox.MaxLength = value; }
		}

		public static void OnMaxLengthIntChanged(DependencyObject obj,
			DependencyPropertyChangedEventArgs e)
		{
			var c = (LabelTextBoxForProperty)obj;
			c.RegexTextBox.MaxLength = (int)e.NewValue;
		}

		public event EventHandler TextChanged;

		public LabelTextBoxForProperty()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Re-raises the inner box's event unchanged, so the sender is RegexTextBox rather than
		/// this control; nothing happens when no handler is attached.
		/// </summary>
		private void RegexTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			TextChanged?.Invoke(sender, e);
		}
	}
}
