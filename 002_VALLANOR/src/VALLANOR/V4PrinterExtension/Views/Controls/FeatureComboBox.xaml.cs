using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// Interaction logic for FeatureComboBox.xaml
    /// </summary>
    public partial class FeatureComboBox
    {
        /// <summary>
        /// Is true only between a key press and its release or the opening of the custom window,
        /// so a selection change made in that window counts as coming from the keyboard.
        /// </summary>
        private bool keyFlag = false;

        /// <summary>
        /// Loads the XAML markup, which wires selectionChanged to this control's selection event.
        /// </summary>
        public FeatureComboBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raises the flag before the base handler runs, because the base handler may change the
        /// selection and fire selectionChanged straight away.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            this.keyFlag = true;

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Keeps SelectedValue in step with SelectedItem, and opens the feature's custom window
        /// only when the change came from the keyboard.
        /// </summary>
        private void selectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only assigns when the two differ, so the write does not fire a fresh change for a
            // value that is already set.
            if(this.SelectedValue != this.SelectedItem)
            {
                this.SelectedValue = this.SelectedItem;
            }

            // Mouse selection leaves the flag false, so only keyboard changes reach the command.
            // If the DataContext is not a Feature, or it has no command, nothing happens.
            if (this.keyFlag)
            {
                this.keyFlag = false;
                (this.DataContext as Feature)?.OpenCustomWindowCommand?.Execute(null);
            }
        }

        /// <summary>
        /// Clears the flag so later selection changes that do not come from a key press do not open
        /// the custom window.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            this.keyFlag = false;

            base.OnKeyUp(e);
        }
    }
}
