/*
 * Labelled text box control whose only code exposes RegexTextBoxWidth and copies it onto the inner
 * RegexTextBox's Width whenever that dependency property changes.
 */
using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelRegexSurrogateTextBox.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelRegexSurrogateTextBox : UserControl
    {
        /// <summary>
        /// The metadata sets only a change callback, so the default is 0.0. Because callbacks fire
        /// only on change, the inner box keeps its own width until a different value is assigned.
        /// </summary>
        public static readonly DependencyProperty RegexTextBoxWidthProperty =
            DependencyProperty.Register(
                "RegexTextBoxWidth",
                typeof(double),
                typeof(LabelRegexSurrogateTextBox),
                new FrameworkPropertyMetadata(SetRegexTextboxWidth)
                );

        public LabelRegexSurrogateTextBox()
        {
            InitializeComponent();
        }

        public double RegexTextBoxWidth
        {
            get { return (double)this.GetValue(RegexTextBoxWidthProperty); }
            set { this.SetValue(RegexTextBoxWidthProperty, value); }
        }

        private static void SetRegexTextboxWidth(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var userControl = (LabelRegexSurrogateTextBox)obj;
            userControl.RegexTextBox.Width = (double)e.NewValue;
        }
    }
}
