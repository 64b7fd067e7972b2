/*
 * User control built around a PasswordBox that exposes four dependency properties, each registered
 * with a change callback that runs when the value changes from code or from a binding. Only the
 * width callback reaches into the inner PasswordBox, and it assigns that box's Width. BindPassword
 * and BoundPassword bind two-way by default, so a plain binding in markup also pushes their values
 * back to the source.
 */
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Views.Controls
{
    public partial class LabelPasswordBox : UserControl
    {
        /// <summary>
        /// No default is given, so the value starts at 0.0. The callback runs only on a change, so
        /// the inner box keeps its own width until a different value is set.
        /// </summary>
        public static readonly DependencyProperty PasswordBoxWidthProperty =
            DependencyProperty.Register("PasswordBoxWidth", typeof(double), typeof(LabelPasswordBox), new FrameworkPropertyMetadata(SetPasswordBoxWidth));
        /// <summary>
        /// Registered with no default, so it starts at 0.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register("MaxLength", typeof(int), typeof(LabelPasswordBox), new FrameworkPropertyMetadata(SetMaxLength));
        /// <summary>
        /// Defaults to true and binds two-way unless a binding says otherwise.
        /// </summary>
        public static readonly DependencyProperty BindPasswordProperty =
            DependencyProperty.Register("BindPassword", typeof(bool), typeof(LabelPasswordBox), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SetBindPassword));
        /// <summary>
        /// Defaults to an empty string rather than null, and binds two-way unless a binding says
        /// otherwise, so values set here flow back to the bound source.
        /// </summary>
        public static readonly DependencyProperty BoundPasswordProperty =
            DependencyProperty.Register("BoundPassword", typeof(string), typeof(LabelPasswordBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SetBoundPassword));

        /// <summary>
        /// PasswordBoxの幅を受け取る
        /// </summary>
        public double PasswordBoxWidth
        {
            get { return (double)GetValue(PasswordBoxWidthProperty); }
            set { SetValue(PasswordBoxWidthProperty, value); }
        }

        /// <summary>
        /// パスワードの最大値を受け取る
        /// </summary>
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
        /// <summary>
        /// パスワードをバインドするか受け取る
        /// </summary>
        public bool BindPassword
        {
            get { return (bool)GetValue(BindPasswordProperty); }
            set { SetValue(BindPasswordProperty, value); }
        }

        /// <summary>
        /// バインドされたパスワードを受け取る
        /// </summary>
        public string BoundPassword
        {
            get { return (string)GetValue(BoundPasswordProperty); }
            set { SetValue(BoundPasswordProperty, value); }
        }

        /// <summary>
        /// PasswordBoxのwidthを設定する
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void SetPasswordBoxWidth(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((LabelPasswordBox)obj).PasswordBox.Width = (double)e.NewValue;
        }

        /// <summary>
        /// パスワードの最大値を設定する
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void SetMaxLength(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((LabelPasswordBox)obj).MaxLength = (int)e.NewValue;
        }

        /// <summary>
        /// パスワードをバインドするか設定する
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void SetBindPassword(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((LabelPasswordBox)obj).BindPassword = (bool)e.NewValue;
        }

        /// <summary>
        /// バインドされたパスワードを設定する
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void SetBoundPassword(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
        }

        public LabelPasswordBox()
        {
            // Loads the XAML, which creates the named PasswordBox that the width callback casts to
            // and assigns.
            InitializeComponent();
        }
    }
}
