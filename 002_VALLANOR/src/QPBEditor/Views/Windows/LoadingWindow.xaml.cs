/*
 * Shows a window whose closing is refused until the caller allows it, and which can be centered on
 * a given point. Closing is cancelled until IsReadyToClose is set to true, and on load the close
 * item of the system menu is grayed. Setting PETopMid or PELeftMid recalculates the position. That
 * position is applied only while the main window is not yet loaded and both values are present.
 * Loaded repeats this step and then moves the window to the center of the current screen.
 */
using System;
using System.Windows;

namespace QPBEditor.Views.Windows
{
    public partial class LoadingWindow : ViewModelCancellableWindowQPB
    {
        private string? _PETopMid;
        private string? _PELeftMid;

        public LoadingWindow()
        {
            InitializeComponent();

            this.Closing += new System.ComponentModel.CancelEventHandler(LoadingWindow_Closing);
            // Detaches the base class's Closed handler, so that handler does not run for this
            // window.
            this.Closed -= ViewModelCancellableWindow_Closed;
            IsReadyToClose = false;
        }

        public bool IsReadyToClose { get; set; }
        private void LoadingWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every close attempt, including a programmatic Close(), is cancelled while
            // IsReadyToClose is false, so the owner must set it to true first.
            e.Cancel = (IsReadyToClose == false);
        }

        public string? PETopMid
        {
            private get => _PETopMid;
            set
            {
                _PETopMid = value;
                adjustWindowCenter();
            }
        }
        public string? PELeftMid
        {
            private get => _PELeftMid;
            set
            {
                _PELeftMid = value;
                adjustWindowCenter();
            }
        }

        private void adjustWindowCenter()
        {
            // Positioning is skipped once the main window has loaded.
            if (Application.Current.MainWindow.IsLoaded) { return; }
            if (!string.IsNullOrEmpty(PETopMid) && !string.IsNullOrEmpty(PELeftMid))
            {
                double TopVal;
                // Each string is read as the desired center coordinate. For example, PETopMid
                // "500" with a Height of 200 gives a Top of 400. A value that cannot be parsed
                // falls back to centering on the primary screen.
                if (double.TryParse(PETopMid, out TopVal))
                {
                    TopVal -= (this.Height / 2);
                }
                else
                {
                    TopVal = (SystemParameters.PrimaryScreenHeight / 2) - (this.Height / 2);
                }

                double LeftVal;
                if (double.TryParse(PELeftMid, out LeftVal))
                {
                    LeftVal -= (this.Width / 2);
                }
                else
                {
                    LeftVal = (SystemParameters.PrimaryScreenWidth / 2) - (this.Width / 2);
                }

                Top = TopVal;
                Left = LeftVal;
            }
        }

        private void ViewModelCancellableWindow_Loaded(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            adjustWindowCenter();
            if (!string.IsNullOrEmpty(PETopMid) && !string.IsNullOrEmpty(PELeftMid))
            {
                currentScreen = GetCurrentScreen();
                MoveToScreenCenter(currentScreen);
            }

            var hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            if (hwnd == IntPtr.Zero) return;

            var menu = VALLANOR.V4PrinterExtension.Views.ViewModelCancellableWindow.GetSystemMenu(hwnd, false);
            if (menu == IntPtr.Zero) return;

            // Grays out the Close item of this window's system menu.
            VALLANOR.V4PrinterExtension.Views.ViewModelCancellableWindow.EnableMenuItem(menu, SC_CLOSE, MF_GRAYED);
        }
    }
}
