using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace QPBEditor.Controls
{
    /// <summary>
    /// LabelPasswordBox.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelPasswordBox : UserControl
    {
        /// <summary><see cref="DependencyProperty"/> for <see cref="PasswordBoxWidth"/>.</summary>
        public static readonly DependencyProperty PasswordBoxWidthProperty =
            DependencyProperty.Register(
                "PasswordBoxWidth",
                typeof(double),
                typeof(LabelPasswordBox),
                new FrameworkPropertyMetadata(SetPasswordBoxWidth));

        /// <summary><see cref="DependencyProperty"/> for <see cref="MaxLength"/>.</summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register(
                "MaxLength",
                typeof(int),
                typeof(LabelPasswordBox),
                new FrameworkPropertyMetadata(SetMaxLength));

        /// <summary><see cref="DependencyProperty"/> for <see cref="BindPassword"/>.</summary>
        public static readonly DependencyProperty BindPasswordProperty =
            DependencyProperty.Register(
                "BindPassword",
                typeof(bool),
                typeof(LabelPasswordBox),
                new FrameworkPropertyMetadata(
                    true,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    SetBindPassword));

        /// <summary><see cref="DependencyProperty"/> for <see cref="BoundPassword"/>.</summary>
        public static readonly DependencyProperty BoundPasswordProperty =
            DependencyProperty.Register(
                "BoundPassword",
                typeof(string),
                typeof(LabelPasswordBox),
                new FrameworkPropertyMetadata(
                    string.Empty,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    SetBoundPassword));

        /// <summary>
        /// Initializes a new instance of the <see cref="LabelPasswordBox"/> class.
        /// </summary>
        public LabelPasswordBox()
        {
            // Creates the inner PasswordBox that the width callback writes to, so it must run
            // before any property callback fires.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets <see cref="PasswordBox"/> width.
        /// </summary>
        public double PasswordBoxWidth
        {
            get { return (double)GetValue(PasswordBoxWidthProperty); }
            set { SetValue(PasswordBoxWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum number of characters allowed in the <see cref="PasswordBox"/>.
        /// </summary>
        public int MaxLength
        {
            // No default is given, so this reads 0 until set.
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether binding is enabled.
        /// </summary>
        public bool BindPassword
        {
            // Defaults to true and binds two-way unless a binding says otherwise.
            get { return (bool)GetValue(BindPasswordProperty); }
            set { SetValue(BindPasswordProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text currently appearing in the <see cref="PasswordBox"/>.
        /// </summary>
        public string BoundPassword
        {
            // Binds two-way by default and reads string.Empty until something sets it.
            get { return (string)GetValue(BoundPasswordProperty); }
            set { SetValue(BoundPasswordProperty, value); }
        }

        /// <summary>
        /// Pushes the width to the inner PasswordBox. WPF skips this callback for the default 0.0,
        /// so the inner box keeps its own automatic width until PasswordBoxWidth is set.
        /// </summary>
        private static void SetPasswordBoxWidth(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((LabelPasswordBox)obj).PasswordBox.Width = (double)e.NewValue;
        }

        private static void SetMaxLength(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((LabelPasswordBox)obj).MaxLength = (int)e.NewValue;
        }

        private static void SetBindPassword(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((LabelPasswordBox)obj).BindPassword = (bool)e.NewValue;
        }

        private static void SetBoundPassword(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
