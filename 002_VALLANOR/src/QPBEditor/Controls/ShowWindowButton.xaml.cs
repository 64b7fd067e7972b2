/*
 * Wraps an inner Button and an element named Blank behind three dependency properties, and each
 * property's change callback pushes the new value onto those elements. ButtonContent becomes
 * Button.Content as a string, Command is handed to Button.Command, and IsVisible switches Button
 * and Blank between Visible and Collapsed. WPF runs change callbacks only when a value changes, so
 * the IsVisible default of true never passes through SetVisibility, and the inner elements keep
 * whatever visibility the markup gives them until the property is actually set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QPBEditor.Controls
{
    /// <summary>
    /// ShowWindowButton.xaml の相互作用ロジック
    /// </summary>
    public partial class ShowWindowButton : UserControl
    {
        /// <summary><see cref="DependencyProperty"/> for <see cref="ButtonContent"/>.</summary>
        public static readonly DependencyProperty ButtonContentProperty =
            DependencyProperty.Register(
                "ButtonContent",
                typeof(string),
                typeof(ShowWindowButton),
                new FrameworkPropertyMetadata(SetButtonContent));

        /// <summary><see cref="DependencyProperty"/> for <see cref="Command"/>.</summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(
                "Command",
                typeof(ICommand),
                typeof(ShowWindowButton),
                new FrameworkPropertyMetadata(SetCommand));

        /// <summary><see cref="DependencyProperty"/> for <see cref="IsVisible"/>.</summary>
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register(
                "IsVisible",
                typeof(bool),
                typeof(ShowWindowButton),
                new FrameworkPropertyMetadata(
                    true,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    SetVisibility));

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowWindowButton"/> class.
        /// </summary>
        public ShowWindowButton()
        {
            // Creates Button and Blank from the markup; the static change callbacks dereference
            // these fields, so they must exist before any property value is applied.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets content of button.
        /// </summary>
        public string ButtonContent
        {
            get { return (string)GetValue(ButtonContentProperty); }
            set { SetValue(ButtonContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets command connected to button.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets visibility of button.
        /// </summary>
        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        /// <summary>
        /// Copies a non-null ButtonContent onto the inner Button as text.
        /// </summary>
        private static void SetButtonContent(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Setting ButtonContent back to null skips the assignment, so the button keeps its
            // previous text.
            if (e.NewValue != null)
            {
                ((ShowWindowButton)obj).Button.Content = e.NewValue.ToString();
            }
        }

        private static void SetCommand(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Likewise, setting Command to null leaves the previously assigned command attached to
            // the inner Button.
            if (e.NewValue != null)
            {
                ((ShowWindowButton)obj).Button.Command = (ICommand)e.NewValue;
            }
        }

        private static void SetVisibility(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                return;
            }

            // Button and Blank always change together; for example, IsVisible = false collapses
            // both, so neither takes layout space.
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
