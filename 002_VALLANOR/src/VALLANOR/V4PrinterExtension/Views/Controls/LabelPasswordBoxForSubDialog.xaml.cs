/*
 * Code-behind for a password entry control used in sub dialogs, exposing dependency properties
 * that XAML can set or bind. Only PasswordBoxWidth reaches the inner PasswordBox through code; the
 * other change callbacks either store the new value back into the same property or take no action.
 */
using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
	public partial class LabelPasswordBoxForSubDialog
	{

		/// <summary>
		/// Registered without a default, so it starts at 0.0. WPF calls the change callback only
		/// when the value actually changes, so the inner PasswordBox keeps its XAML width until a
		/// nonzero width is assigned.
		/// </summary>
		public static readonly DependencyProperty PasswordBoxWidthProperty = DependencyProperty.Register(
			"PasswordBoxWidth",
			typeof (double),
			typeof (LabelPasswordBoxForSubDialog),
			new FrameworkPropertyMetadata(
				new PropertyChangedCallback(SetPasswordBoxWidth)));

		public double PasswordBoxWidth
		{
			get { return (double) GetValue(PasswordBoxWidthProperty); }

			set { SetValue(PasswordBoxWidthProperty, value); }
		}


		/// <summary>
		/// No default is given, so the property starts at 0 (no limit). The XAML binds the inner
		/// PasswordBox's MaxLength to it.
		/// </summary>
		public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register(
			"MaxLength",
			typeof(int),
			typeof(LabelPasswordBoxForSubDialog),
			new FrameworkPropertyMetadata(
			new PropertyChangedCallback(SetMaxLength)));

		public int MaxLength
		{
			get { return (int)GetValue(MaxLengthProperty); }
			set { SetValue(MaxLengthProperty, value); }
		}

		/// <summary>
		/// Starts as true and binds two-way unless a binding says otherwise, so a value written
		/// here can flow back to a bound source.
		/// </summary>
		public static readonly DependencyProperty BindPasswordProperty = DependencyProperty.Register(
			"BindPassword",
			typeof(bool),
			typeof(LabelPasswordBoxForSubDialog),
			new FrameworkPropertyMetadata(
			true,
			FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
			new PropertyChangedCallback(SetBindPassword)));

		public bool BindPassword
		{
			get
			{
				return (bool)GetValue(BindPasswordProperty);
			}
			set { SetValue(BindPasswordProperty, value); }
		}

		/// <summary>
		/// Starts as an empty string and binds two-way by default; SetBoundPassword has an empty
		/// body, so a change to this value runs no code here.
		/// </summary>
		public static readonly DependencyProperty BoundPasswordProperty =
			DependencyProperty.Register(
			"BoundPassword",
			typeof(string),
			typeof(LabelPasswordBoxForSubDialog),
			new FrameworkPropertyMetadata(
			string.Empty,
			FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
			new PropertyChangedCallback((SetBoundPassword))));
		public string BoundPassword
		{
			get { return (string)GetValue(BoundPasswordProperty); }
			set { SetValue(BoundPasswordProperty, value); }
		}


		/// <summary>
		/// Registered without a default, so it reads as null until assigned, unlike the
		/// empty-string default used for MaxValueString in the other controls.
		/// </summary>
		public static readonly DependencyProperty MaxValueStringProperty = DependencyProperty.Register(
			"MaxValueString", typeof (string), typeof (LabelPasswordBoxForSubDialog),
			new FrameworkPropertyMetadata(
				new PropertyChangedCallback(OnMaxValueStringChanged)));

		public string MaxValueString
		{
			get { return (string) GetValue(MaxValueStringProperty); }

			set { SetValue(MaxValueStringProperty, value); }
		}

		/// <summary>
		/// InitializeComponent creates the named PasswordBox that SetPasswordBoxWidth writes to, so
		/// it must stay the first step here.
		/// </summary>
		public LabelPasswordBoxForSubDialog()
		{
			InitializeComponent();
		}

		private static void SetPasswordBoxWidth(DependencyObject obj,
			DependencyPropertyChangedEventArgs e)
		{
			var c = (LabelPasswordBoxForSubDialog)obj;
			c.PasswordBox.Width = (double)e.NewValue;
		}


		private static void SetMaxLength(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var c = (LabelPasswordBoxForSubDialog)obj;
			c.MaxLength = (int)e.NewValue;
		}

		/// <summary>
		/// Writes the new value back into BindPassword; the property already holds that value, so
		/// WPF sees no change and does not call this callback again.
		/// </summary>
		private static void SetBindPassword(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			LabelPasswordBoxForSubDialog vld = (LabelPasswordBoxForSubDialog)obj;
			vld.BindPassword = (bool)e.NewValue;
		}

		private static void SetBoundPassword(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
		}


		public static void OnMaxValueStringChanged(DependencyObject obj,
			DependencyPropertyChangedEventArgs e)
		{
			var c = (LabelPasswordBoxForSubDialog)obj;
			c.MaxValueString = (string)e.NewValue;
		}
	}
}
