/*
 * Group box that a bindable IsVisible flag collapses: false hides it with zero height, and true
 * shows it again at a height stored in a shared field.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// ControlsGroupBox.xaml の相互作用ロジック
    /// </summary>
    public partial class ControlsGroupBox : GroupBox
    {
        /// <summary>
        /// Defaults to true, and SetVisibility runs only when the value changes, so an instance
        /// that is never toggled keeps its XAML height.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(ControlsGroupBox), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(SetVisibility)));

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        /// <summary>
        /// Static, so one value serves all instances: each constructor overwrites it with the
        /// Height of its element named GroupBox.
        /// </summary>
        private static double groupBoxHeight;

        public ControlsGroupBox()
        {
            InitializeComponent();

            groupBoxHeight = this.GroupBox.Height;
        }

        private static void SetVisibility(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                ((ControlsGroupBox)obj).Visibility = System.Windows.Visibility.Visible;
                ((ControlsGroupBox)obj).Height = groupBoxHeight;
            }
            else
            {
                ((ControlsGroupBox)obj).Visibility = System.Windows.Visibility.Hidden;
                ((ControlsGroupBox)obj).Height = 0;
            }
        }
    }
}
