/*
 * Loading view that grays out its close command once loaded, then pumps pending messages and
 * dispatcher work so it can paint.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Forms;
using System.Windows.Interop;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// UILoadingWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class UILoadingWindow
    {
        private const uint MF_GRAYED = 0x00000001;

        public UILoadingWindow()
        {
            InitializeComponent();
        }

        private void LoadingMessage_Loaded(object sender, RoutedEventArgs e)
        {
            DisableCloseButton();

            // DoEvents handles waiting Win32 messages; the empty ContextIdle Invoke returns only
            // after higher-priority work, such as rendering, is done.
            System.Windows.Forms.Application.DoEvents();
            this.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(delegate { }));
        }

        private void DisableCloseButton()
        {
            IntPtr hWnd = new WindowInteropHelper(this).Handle;
            // Returns quietly when no window handle or system menu exists yet, leaving the close
            // command enabled.
            if (hWnd == IntPtr.Zero) return;

            IntPtr menu = GetSystemMenu(hWnd, false);
            if (menu == IntPtr.Zero) return;

            EnableMenuItem(menu, SC_CLOSE, MF_GRAYED);
        }
    }
}
