/*
 * Turns a UserControl into a wrapper around an inner Button and a Blank element, both declared in
 * its XAML. Three dependency properties each forward changes to those elements through a static
 * change callback. ButtonContent and Command are copied onto the inner Button only when the new
 * value is non-null. IsVisible shows or collapses Button and Blank together.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace QPBEditor.Views.Controls
{
    /// <summary>
    /// Lógica de interacción para ShowWindowButton.xaml
    /// </summary>
    public partial class ShowWindowButton : UserControl
    {
        public ShowWindowButton()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty ButtonContentProperty =
          DependencyProperty.Register("ButtonContent", typeof(string),
             typeof(ShowWindowButton),
             new FrameworkPropertyMetadata(
                 new PropertyChangedCallback(SetButtonContent)));

        public static readonly DependencyProperty CommandProperty =
         DependencyProperty.Register("Command", typeof(ICommand),
            typeof(ShowWindowButton),
            new FrameworkPropertyMetadata(
                new PropertyChangedCallback(SetCommand)));

        /// <summary>
        /// IsVisible defaults to true and binds two-way by default, so a plain binding also carries
        /// changes back to its source. A change callback runs only when the value changes, so the
        /// default never triggers SetVisibility, and the control's first look comes from its XAML.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty =
        DependencyProperty.Register("IsVisible", typeof(bool),
         typeof(ShowWindowButton),
         new FrameworkPropertyMetadata(
           true,
           FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
           new PropertyChangedCallback(SetVisibility)));

        public string ButtonContent
        {
            get { return (string)GetValue(ButtonContentProperty); }
            set { SetValue(ButtonContentProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        /// <summary>
        /// The new value is turned into text with ToString before it becomes the inner Button's
        /// content.
        /// </summary>
        private static void SetButtonContent(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                ((ShowWindowButton)obj).Button.Content = e.NewValue.ToString();
            }
        }

        private static void SetCommand(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                ((ShowWindowButton)obj).Button.Command = (ICommand)e.NewValue;
            }
        }

        /// <summary>
        /// Collapsed is used rather than Hidden, so Button and Blank give up their layout space
        /// when hidden and take it back when shown.
        /// </summary>
        private static void SetVisibility(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null) return;

            if ((bool)e.NewValue)
            {
                ((ShowWindowButton)obj).Button.Visibility = Visibility.Visible;
                ((ShowWindowButton)obj).Blank.Visibility = Visibility.Visible;
            }
            else
            {
                ((ShowWindowButton)obj).Button.Visibility = Visibility.Collapsed;
                ((ShowWindowButton)obj).Blank.Visibility = Visibility.Collapsed;
            }
        }
    }
}
