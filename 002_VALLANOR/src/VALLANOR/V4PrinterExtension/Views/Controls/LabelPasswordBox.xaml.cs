/*
 * Hosts a PasswordBox element from the XAML loaded by the constructor and exposes four dependency
 * properties. Only a PasswordBoxWidth change reaches that inner element; the MaxLength and
 * BindPassword callbacks reassign their own property, and the BoundPassword callback does nothing.
 */
using System.Windows;
using System.Windows.Controls;



namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelPasswordBox.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelPasswordBox
    {
        #region Dependency Properties

        /// <summary>
        /// Registered without a default, so the value starts at 0.0; the callback runs only when a
        /// different width is set, and until then the inner box keeps its XAML width.
        /// </summary>
        public static readonly DependencyProperty PasswordBoxWidthProperty =
            DependencyProperty.Register("PasswordBoxWidth", typeof(double), typeof(LabelPasswordBox),
                new FrameworkPropertyMetadata(SetPasswordBoxWidth));

        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register("MaxLength", typeof(int), typeof(LabelPasswordBox),
                new FrameworkPropertyMetadata(SetMaxLength));

        /// <summary>
        /// Binds two-way by default, so a binding on it writes changes back to its source; starts
        /// as true.
        /// </summary>
        public static readonly DependencyProperty BindPasswordProperty = DependencyProperty.Register("BindPassword",
            typeof(bool), typeof(LabelPasswordBox),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(SetBindPassword)));

        /// <summary>
        /// Binds two-way by default and starts as an empty string; its change callback does no
        /// work, so the value is only stored.
        /// </summary>
        public static readonly DependencyProperty BoundPasswordProperty = DependencyProperty.Register("BoundPassword",
            typeof(string), typeof(LabelPasswordBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(SetBoundPassword)));

        public double PasswordBoxWidth
        {
            get { return (double)this.GetValue(PasswordBoxWidthProperty); }
            set { this.SetValue(PasswordBoxWidthProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)this.GetValue(MaxLengthProperty); }
            set { this.SetValue(MaxLengthProperty, value); }
        }

        public bool BindPassword
        {
            get { return (bool)this.GetValue(BindPasswordProperty); }
            set { this.SetValue(BindPasswordProperty, value); }
        }

        public string BoundPassword
        {
            get { return (string)this.GetValue(BoundPasswordProperty); }
            set { this.SetValue(BoundPasswordProperty, value); }
        }

        private static void SetPasswordBoxWidth(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var mydependencyobject = (LabelPasswordBox)obj;

            // Example: setting PasswordBoxWidth to 120 gives NewValue 120.0, which becomes
            // PasswordBox.Width. The cast holds because the property is registered on
            // LabelPasswordBox.
            mydependencyobject.PasswordBox.Width = (double)e.NewValue;
        }

        private static void SetMaxLength(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var mydependencyobject = (LabelPasswordBox)obj;

            // Assigning the value the property already holds raises no second change callback, so
            // this does not recurse.
            mydependencyobject.MaxLength = (int)e.NewValue;
        }

        private static void SetBindPassword(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var mydependencyobject = (LabelPasswordBox)obj;

            mydependencyobject.BindPassword = (bool)e.NewValue;
        }

        private static void SetBoundPassword(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            //Do Nothing
        }

        #endregion

        #region methods

        public LabelPasswordBox()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
