/*
 * Hosts a RegexTextBox element from the XAML loaded by the constructor and forwards the
 * RegexTextBoxWidth dependency property to that element's Width.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelTextbox.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelRegexTextBox
    {
        #region Dependency Properties

        /// <summary>
        /// No default is given, so the value starts at 0.0 and the callback first runs when a
        /// different width is set.
        /// </summary>
        public static readonly DependencyProperty RegexTextBoxWidthProperty =
            DependencyProperty.Register("RegexTextBoxWidth", typeof(double), typeof(LabelRegexTextBox),
                new FrameworkPropertyMetadata(SetRegexTextboxWidth));

        public double RegexTextBoxWidth
        {
            get { return (double)this.GetValue(RegexTextBoxWidthProperty); }
            set { this.SetValue(RegexTextBoxWidthProperty, value); }
        }

        private static void SetRegexTextboxWidth(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var mydependencyobject = (LabelRegexTextBox)obj;

            // Example: setting RegexTextBoxWidth to 150 passes NewValue 150.0 here, so the inner
            // RegexTextBox becomes 150 wide.
            mydependencyobject.RegexTextBox.Width = (double)e.NewValue;
        }

        #endregion

        #region methods

        public LabelRegexTextBox()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
