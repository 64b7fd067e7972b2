/*
 * Backs a button that starts the QPB editor as a separate process from the print preferences
 * window. The command first requires the top of the window stack to be a
 * PrintPreferenceWindowViewModel whose unconstrained settings validate. It then disables the main
 * window and asks a Yes/No/Cancel question about saving. Yes starts the editor and saves the
 * preferences, No starts it and cancels them, and Cancel only re-enables the main window.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System.Windows;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class QPBEditorSettingViewModel : SettingViewModel
    {
        DelegateCommand _openWindow;
        /// <summary>
        /// These fields hold the main window's centre point in screen coordinates, computed each
        /// time openWindow gets past validation.
        /// </summary>
        private double _midTop;
        private double _midLeft;

        public QPBEditorSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            IsVisible = true;
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_QPBEDITOR");
        }

        public ICommand OpenSettingWindow
        {
            get
            {
                if (_openWindow == null)
                    _openWindow = new DelegateCommand(
                        (object o) => { openWindow(); }
                    );
                return _openWindow;
            }
        }

        private void openWindow()
        {
            PrintPreferenceWindowViewModel vm = WindowViewModelStackController.Current.Top as PrintPreferenceWindowViewModel;
            // Returns silently if another window is on top or validation fails. In that case no
            // dialog appears and the main window's enabled state is left alone.
            if (vm == null || !vm.ValidateUnconstrainedSettings())
            {
                return;
            }
            // Example: a main window at Top 100 with ActualHeight 600 gives _midTop = 100 + 600 /
            // 2 = 400.
            _midTop = Application.Current.MainWindow.Top + (Application.Current.MainWindow.ActualHeight) / 2;
            _midLeft = Application.Current.MainWindow.Left + (Application.Current.MainWindow.ActualWidth) / 2;

            try
            {
                var msg = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_SAVE_CONFIRM");
                var title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INFORMATION");

                //Bug 59688 - Clicking OK/Cancel opens QPB window twice
                Application.Current.MainWindow.IsEnabled = false;

                ServiceLocator.Default.GetService<IMessageHandler>().ShowMessage(msg, title,
                    MessageButtonStyle.YesNoCancel, (MessageDialogResult result) =>
                    {
                        // The callback runs with the user's answer. Only the Cancel branch sets
                        // the main window's IsEnabled back to true.
                        if (result == MessageDialogResult.Yes)
                        {
                            PrintHelper.GetInstance().StartQPBEditorProcess();
                            if (vm != null)
                                vm.Save();
                        }
                        else if (result == MessageDialogResult.No)
                        {
                            PrintHelper.GetInstance().StartQPBEditorProcess();
                            if (vm != null)
                                vm.Cancel();
                        }
                        // Cancel
                        else if (result == MessageDialogResult.Cancel)
                        {
                            Application.Current.MainWindow.IsEnabled = true; //Bug 59688 - Clicking OK/Cancel opens QPB window twice
                        }
                    });
            }
            catch
            {
                // An exception thrown while the try block runs cancels the printer extension
                // context instead of propagating.
                PrinterExtensionContextManager.Current.Cancel();
            }
        }
    }
}
