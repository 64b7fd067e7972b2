/*
 * Wraps a PasswordBox in a user control and exposes its width, a maximum length, a bind flag and a
 * password string as dependency properties. All four are registered in the static constructor,
 * each with a change callback; the width callback forwards the new value to the inner PasswordBox
 * element from the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    public partial class PasswordTextBox : UserControl
    {
        public static readonly DependencyProperty PasswordBoxWidthProperty;
        public static readonly DependencyProperty MaxLengthProperty;
        public static readonly DependencyProperty BindPasswordProperty;
        public static readonly DependencyProperty BoundPasswordProperty;

        public PasswordTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The static readonly fields are assigned here once, before any instance is created.
        /// </summary>
        static PasswordTextBox()
        {
            // PasswordBoxWidth and MaxLength get no explicit default, so they start at 0; since
            // callbacks run only on change, the inner box keeps its XAML width until
            // PasswordBoxWidth is set.
            PasswordBoxWidthProperty = DependencyProperty.Register("PasswordBoxWidth", typeof(double), typeof(PasswordTextBox), new FrameworkPropertyMetadata(SetPasswordBoxWidth));
            MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(PasswordTextBox), new FrameworkPropertyMetadata(SetMaxLength));
            // BindPassword defaults to true and, like BoundPassword, binds two-way by default so a
            // bound source receives changes made on the control.
            BindPasswordProperty = DependencyProperty.Register("BindPassword", typeof(bool), typeof(PasswordTextBox), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SetBindPassword));
            // BoundPassword starts as an empty string rather than null.
            BoundPasswordProperty = DependencyProperty.Register("BoundPassword", typeof(string), typeof(PasswordTextBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SetBoundPassword));
        }

        public double PasswordBoxWidth
        {
            get => (double)GetValue(PasswordBoxWidthProperty);
            set => SetValue(PasswordBoxWidthProperty, value);
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public bool BindPassword
        {
            get => (bool)GetValue(BindPasswordProperty);
            set => SetValue(BindPasswordProperty, value);
        }

        public string BoundPassword
        {
            get => (string)GetValue(BoundPasswordProperty);
            set => SetValue(BoundPasswordProperty, value);
        }

        /// <summary>
        /// Runs only when PasswordBoxWidth changes, applying the new width to the inner PasswordBox
        /// element.
        /// </summary>
        private static void SetPasswordBoxWidth(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PasswordTextBox)obj).PasswordBox.Width = (double)e.NewValue;
        }

        private static void SetMaxLength(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PasswordTextBox)obj).MaxLength = (int)e.NewValue;
        }

        private static void SetBindPassword(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((PasswordTextBox)obj).BindPassword = (bool)e.NewValue;
        }

        private static void SetBoundPassword(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
