/*
 * Wraps an inner Button and a Blank element in a reusable control whose content, command and
 * visibility are set through three dependency properties. Each property's change callback copies
 * the new value onto the inner elements, so bindings on the outer control drive the inner button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// ShowWindowButton.xaml 的交互逻辑
    /// </summary>
    public partial class ShowWindowButton : UserControl
    {
        public static readonly DependencyProperty ButtonContentProperty =
            DependencyProperty.Register("ButtonContent", typeof(string), typeof(ShowWindowButton), new FrameworkPropertyMetadata(SetButtonContent));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(ShowWindowButton), new FrameworkPropertyMetadata(SetCommand));

        /// <summary>
        /// Defaults to true and binds two-way by default, so a binding needs no explicit Mode. The
        /// callback runs only when the value changes, so the inner elements keep their markup
        /// visibility until the value first becomes false.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register("IsVisible", typeof(bool), typeof(ShowWindowButton),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SetVisibility));

        public ShowWindowButton()
        {
            InitializeComponent();
        }

        public string ButtonContent
        {
            get => (string)GetValue(ButtonContentProperty);
            set => SetValue(ButtonContentProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        private static void SetButtonContent(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A null value is ignored, so clearing ButtonContent leaves the previous text on the
            // inner button.
            if (e.NewValue != null)
            {
                (obj as ShowWindowButton).Button.Content = e.NewValue.ToString();
            }
        }

        private static void SetCommand(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A null command is likewise ignored, so the previously assigned command stays
            // attached to the inner button.
            if (e.NewValue != null)
            {
                (obj as ShowWindowButton).Button.Command = (ICommand)e.NewValue;
            }
        }

        private static void SetVisibility(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                // Hidden rather than Collapsed keeps both elements' layout space, so the
                // surrounding layout does not shift when the button is toggled.
                if ((bool)e.NewValue)
                {
                    (obj as ShowWindowButton).Button.Visibility = Visibility.Visible;
                    (obj as ShowWindowButton).Blank.Visibility = Visibility.Visible;
                }
                else
                {
                    (obj as ShowWindowButton).Button.Visibility = Visibility.Hidden;
                    (obj as ShowWindowButton).Blank.Visibility = Visibility.Hidden;
                }
            }
        }
    }
}
