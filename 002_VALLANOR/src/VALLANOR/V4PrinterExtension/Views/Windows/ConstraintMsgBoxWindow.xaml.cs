using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    public partial class ConstraintMsgBoxWindow : ViewModelCancellableWindow
    {
        public ConstraintMsgBoxWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// btnDialogOk_s the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            // The is test already rules out null, so the null check adds nothing.
            if (this.DataContext != null && this.DataContext is ConstraintMsgBoxWindowViewModel)
            {
                (this.DataContext as ConstraintMsgBoxWindowViewModel).Answer = true;
            }
            // Setting DialogResult closes a window shown with ShowDialog; Answer is written first
            // so the view model has it when the dialog returns.
            base.DialogResult = true;
        }

        /// <summary>
        /// btnDialogNo_s the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnDialogNo_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null && this.DataContext is ConstraintMsgBoxWindowViewModel)
            {
                (this.DataContext as ConstraintMsgBoxWindowViewModel).Answer = false;
            }
            base.DialogResult = false;
        }

        /// <summary>
        /// Handles the Loaded event of the ViewModelCancellableWindow control.
        /// Disables the window's close (X in top right) button.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void ViewModelCancellableWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The close item is grayed in the system menu so the dialog can only end through Yes
            // or No.
            this.DisableCloseButton();
            // Pumps pending Windows Forms messages, then waits until the WPF dispatcher has
            // reached ContextIdle, so rendering and input work before it has run.
            System.Windows.Forms.Application.DoEvents();

            this.Dispatcher.Invoke(new Action(() => { }), DispatcherPriority.ContextIdle, null);
        }

        /// <summary>
        /// Disables the CLOSE button.
        /// </summary>
        private void DisableCloseButton()
        {
            IntPtr windowHandle = new WindowInteropHelper(this).Handle;
            // No handle yet means no system menu to change, so the close button stays enabled.
            if (windowHandle == IntPtr.Zero)
            {
                return;
            }

            IntPtr systemMenu = GetSystemMenu(windowHandle, false);
            if (systemMenu == IntPtr.Zero)
            {
                return;
            }

            EnableMenuItem(systemMenu, SC_CLOSE, MF_BYCOMMAND | MF_GRAYED);
        }
    }
}
