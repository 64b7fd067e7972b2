/*
 * Provides a WPF window base whose closing is governed by its WindowViewModel data context, along
 * with helpers that place the window on a screen or over its owner. It also provides a wrapper
 * that turns a preferences-window save into a validated and committed print ticket for a printer
 * extension request. The window refuses to close when the view model's CanClose is false, and
 * after it closes it cancels a view model that has not recorded its own close. The placement
 * helpers convert a Forms Screen's device-pixel bounds into WPF units through ScreenBound, so they
 * give real results only once the window has a presentation source. In the wrapper, Save checks
 * scaling, copies, fold pages and chapter, saves the settings and starts an asynchronous ticket
 * validation; that completion starts a commit on the UI dispatcher. The commit's completion clears
 * PrintHelper's IsPTWriteOngoing flag and, when the view model asks to close the window, completes
 * the request and closes the view model.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4PrinterExtension.Views.Windows;
using VALLANOR.V4PrinterExtension.Utility;
using System.Windows.Interop;
using Screen = System.Windows.Forms.Screen;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.PrinterExtensionLibrary.Types;
using System.Resources;
using System.Windows.Threading;

namespace VALLANOR.V4PrinterExtension.Views
{
    /// <summary>
    /// Base window for dialogs whose DataContext is a WindowViewModel; the view model decides
    /// whether a close may happen and is cancelled when the window goes away without it.
    /// </summary>
    public class ViewModelCancellableWindow : Window
    {
        /// <summary>
        /// Protected Win32 values that pair with the GetSystemMenu and EnableMenuItem imports
        /// below; nothing in this class calls them.
        /// </summary>
        protected const uint SC_CLOSE = 0xF060; //command to close window
        protected const uint MF_BYCOMMAND = 0x00000000; //do command in MF_BYCOMMAND
        protected const uint MF_GRAYED = 0x00000001; //disable X button

        /// <summary>
        /// Screen kept for derived windows; GetCurrentScreen refreshes it through UpdateScreen when
        /// no screen contains the window, and uses the window handle while it is null. Nothing in
        /// this class assigns it.
        /// </summary>
        protected System.Windows.Forms.Screen currentScreen;

        [DllImport("user32.dll")]
        protected static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        protected static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        /// <summary>
        /// Both close handlers are attached here, so every derived window gets the view-model close
        /// rules; the icon is read from a pack resource in the extension assembly.
        /// </summary>
        public ViewModelCancellableWindow()
        {
            Closing += new System.ComponentModel.CancelEventHandler(ViewModelCancellableWindow_Closing);
            Closed += new EventHandler(ViewModelCancellableWindow_Closed);
            this.Background = Brushes.WhiteSmoke;
            this.Icon = BitmapFrame.Create(Application.GetResourceStream(new Uri("/VALLANOR.V4PrinterExtension;Component/Resources\\ico\\icon\\i_app_b.ico", UriKind.RelativeOrAbsolute)).Stream);

        }

        /// <summary>
        /// Runs after the window has gone. If the view model's IsClosed is still false, it is told
        /// to Cancel; a DataContext that is not a WindowViewModel is ignored.
        /// </summary>
        protected void ViewModelCancellableWindow_Closed(object sender, EventArgs e)
        {
            WindowViewModel vm = this.DataContext as WindowViewModel;
            if (vm != null && !vm.IsClosed)
                vm.Cancel();
        }

        /// <summary>
        /// Refreshed on every read of Layout and holds only the last value read.
        /// </summary>
        FlowDirection _Layout;
        /// <summary>
        /// Cancels the close when CanClose is false. Any exception in the block is caught and
        /// discarded, including the mismatch exception and a null DataContext cast, so on its own
        /// it never stops the close.
        /// </summary>
        void ViewModelCancellableWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (!(this.DataContext as WindowViewModel).CanClose)
                {
                    e.Cancel = true;
                }

                // Make sure the dialog viewmodel and the window is the same. if not, could cause unexpected problem returning unexpected result
                // ideally, just assert.
                // but because UILoadingWindow is a special case (treated as child of everything), need to escape when it is the case.

                if (WindowViewModelStackController.Current.Top != null && WindowViewModelStackController.Current.Top.Window.Handle != this &&
                    !(this is UILoadingWindow))
                    throw new Exception("FATAL: ViewModel and Window mismatch!!!");
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Reads the flow direction from the PrintHelper singleton on each access; no change
        /// notification is raised here, so a binding sees a new value only when it reads again.
        /// </summary>
        public FlowDirection Layout
        {
            get
            {
                _Layout = PrintHelper.GetInstance().FlowDirection;
                return _Layout;
            }
        }


        /// <summary>
        /// Returns the first screen, in AllScreens order, whose WPF-unit bounds contain the
        /// window's horizontal center and its Top edge. Example: Left 1800 and Width 400 give X
        /// 2000, which falls on a second monitor spanning 1920 to 3840. Screens are skipped while
        /// ScreenBound returns null.
        /// </summary>
        protected System.Windows.Forms.Screen GetCurrentScreen()
        {
            //get screen that has window's center coordination. if found, return
            double currentX = Left + Width / 2;
            double currentY = Top + Height / 2;

            foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
            {
                //get screen boundary based on dpi
                Rect? rect = ScreenBound(screen);

                if (rect.HasValue)
                {
                    bool xBetween = IsBetween(currentX, rect.Value.Left, rect.Value.Right);
                    bool yBetween = IsBetween(Top, rect.Value.Top, rect.Value.Bottom);
                    if (xBetween && yBetween)
                    {
                        return screen;
                    }
                }
            }

            // Nothing matched: the window is outside every screen, or it has no presentation
            // source yet.
            if (currentScreen == null)
            {
                //means our app is pro-cess added so get the screen via Windows Handle
                IntPtr thisPtr = new WindowInteropHelper(this).Handle;
                // WindowInteropHelper gives IntPtr.Zero until the window's native handle exists.
                return System.Windows.Forms.Screen.FromHandle(thisPtr);
            }
            else
            {
                // The stored screen is looked up again, so the caller gets an entry from the
                // current display list.
                return UpdateScreen(currentScreen);
            }
        }

        /// <summary>
        /// Centers using Width and Height, not the actual size. ScreenBound must be non-null, so
        /// call this only after the window has a presentation source, or reading Value throws.
        /// Example: bounds 0,0,1920,1080 and an 800x600 window give Left 560 and Top 240. Only Top
        /// is floored at zero.
        /// </summary>
        protected void MoveToScreenCenter(System.Windows.Forms.Screen screen)
        {
            Rect? screenBound = ScreenBound(screen);

            //set pos and size
            Left = screenBound.Value.Left + ((screenBound.Value.Width - this.Width) / 2);
            double y = screenBound.Value.Top + ((screenBound.Value.Height - this.Height) / 2);
            if (y < 0)
                y = 0;

            Top = y;
        }

        /// <summary>
        /// TransformFromDevice converts pixels to WPF units, so at 150% scaling a 2880x1620 pixel
        /// screen becomes 1920x1080. Returns null while the window has no presentation source, for
        /// example before it has been shown.
        /// </summary>
        protected Rect? ScreenBound(System.Windows.Forms.Screen screen)
        {
            System.Windows.PresentationSource ps = System.Windows.PresentationSource.FromVisual(this);

            if (ps != null && ps.CompositionTarget != null)
            {
                Matrix transform = ps.CompositionTarget.TransformFromDevice;
                Point bottomRight = transform.Transform(new Point(screen.Bounds.Right, screen.Bounds.Bottom));
                Point topLeft = transform.Transform(new Point(screen.Bounds.Left, screen.Bounds.Top));
                return new Rect(topLeft, bottomRight);
            }

            return null;
        }

        /// <summary>
        /// Inclusive at both ends, so a point on an edge shared by two screens matches whichever
        /// screen is checked first.
        /// </summary>
        private bool IsBetween(double value, double lower, double upper)
        {
            return (lower <= value && value <= upper);
        }

        /// <summary>
        /// Matches by DeviceName alone against the current AllScreens list. If no device has that
        /// name, for example after a monitor is removed, the primary screen is returned.
        /// </summary>
        protected System.Windows.Forms.Screen UpdateScreen(System.Windows.Forms.Screen s)
        {
            foreach (System.Windows.Forms.Screen s2 in System.Windows.Forms.Screen.AllScreens)
            {
                //find screen that matches device name and also are of same screen area
                if (s2.DeviceName == s.DeviceName)
                    return s2;
            }

            return System.Windows.Forms.Screen.PrimaryScreen;
        }

        /// <summary>
        /// fit into the screen better.
        /// </summary>
        protected void recenterWindow(System.Windows.Forms.Screen currentScreen)
        {
            double left = 0;
            double top = 0;
            double y = 0;
            double parentLeft;
            double parentTop;
            double parentWidth;
            double parentHeight;

            parentLeft = Owner.Left;
            parentTop = Owner.Top;
            parentWidth = Owner.Width;
            parentHeight = Owner.Height;

            // Owner center example: Left 100 and Width 800 give 500, so a 400-wide window starts
            // at left 300.
            double parentCenterX = parentLeft + (parentWidth / 2);
            y = parentTop + (parentHeight / 2);

            var windowWidth = this.ActualWidth;
            var windowHeight = this.ActualHeight;
            double parentCenterY = y;

            left = parentCenterX - (windowWidth / 2);
            top = parentCenterY - (windowHeight / 2);

            var screenLeft = left;
            var screenRight = left + windowWidth;
            var screenTop = top;
            var screenBottom = top + windowHeight;

            // The screen's bounds in WPF units, the units of left and top, at any scaling; before
            // the window has a presentation source, its pixel bounds.
            Rect screenBound = ScreenBound(currentScreen) ?? new Rect(currentScreen.Bounds.X, currentScreen.Bounds.Y, currentScreen.Bounds.Width, currentScreen.Bounds.Height);
            var physicalScreenLeft = screenBound.Left;
            var physicalScreenRight = screenBound.Right;
            var physicalScreenTop = screenBound.Top;
            var physicalScreenBottom = screenBound.Bottom;

            var physicalScreenCenterX = currentScreen.Bounds.X + (currentScreen.Bounds.Width / 2);
            var physicalScreenCenterY = currentScreen.Bounds.Y + (currentScreen.Bounds.Height / 2); ;

            // Left overflow is checked before right overflow, so a window wider than the screen is
            // aligned to the screen's left edge. Example: screen 0 to 1920, owner center 1900 and
            // a 500-wide window give left 1650 and right 2150, so left becomes 1420.
            if (screenLeft < physicalScreenLeft)
            {
                // window is out of the screen on left
                left = physicalScreenLeft;
            }
            else if (screenRight > physicalScreenRight)
            {
                // window is out of the screen on right
                left = physicalScreenRight - windowWidth;
            }

            // Same rule vertically: a window taller than the screen is aligned to the screen's
            // top.
            if (screenTop < physicalScreenTop)
            {
                // window is out of the screen on top
                top = physicalScreenTop;
            }
            else if (screenBottom > physicalScreenBottom)
            {
                // window is out of the screen on bottom
                top = physicalScreenBottom - windowHeight;
            }

            this.Left = left;
            // Top is floored at 0 even when the screen's own Top bound is negative.
            if (top < 0)
                top = 0;

            Top = top;
        }
    }

    /// <summary>
    /// Adapts one printer extension event to the context interface the preferences view model
    /// calls. Save validates and commits the ticket, and Cancel cancels the request; _vm is set by
    /// Save and read again when the commit finishes.
    /// </summary>
    internal class WPFPrinterExtensionEventArgsWrapper : PrinterExtensionContextInterface
    {
        /// <summary>
        /// True once a save that closes the window has passed validation; a later Save reaching the
        /// guard then returns without saving. Every failed check clears it.
        /// </summary>
        private bool _savePressed = false;
        private V4DriverCommonLib.ViewModel.Windows.PrintPreferenceWindowViewModel _vm;
        private PrinterExtensionEventArgs _eventArgs;

        /// <summary>
        /// Checks run in a fixed order (scaling, copies, fold pages, chapter) and stop at the first
        /// failure. Each failure resets IsValidating, _savePressed and IsPTWriteOngoing before
        /// returning, so no ticket work starts.
        /// </summary>
        public void Save(PrintPreferenceWindowViewModel vm)
        {
            _vm = vm;
            PrinterSetting psPageScalingMode = (PrinterSetting)PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:PageScaling"];
            PrinterSetting psPageScaling = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:PageScalingVal"] as PrinterSetting;
            // PageScalingVal is converted to int; its allowed range is the CustomValueSetting's
            // MinValue to MaxValue, inclusive.
            int newScale = Convert.ToInt32(psPageScaling.GetCurrentValue());


            // The scale value is range-checked only when the mode's current value is Manual.
            if (psPageScalingMode.GetCurrentValue().ToString() == "ns0000:Manual")
            {
                if (newScale < (psPageScaling as CustomValueSetting).MinValue || newScale > (psPageScaling as CustomValueSetting).MaxValue)
                {
                    // When the feature's selected option is Auto, an out-of-range scale is
                    // replaced with the PageScalingVal default instead of raising an error, and
                    // validation continues.
                    if ((psPageScalingMode as Feature).CurrentlySelectedOption.OptionName == "ns0000:Auto")
                    {
                        decimal ps = Decimal.Parse(PrintHelper.GetInstance().GetDefault("ns0000:PageScalingVal"));
                        psPageScaling.SetCurrentValue(ps);
                    }
                    else
                    {
                        // The message format takes the minimum and maximum as {0} and {1}; for
                        // scaling it is labelled with the mode's display name.
                        string errorMessage = psPageScalingMode.DisplayName + ": {0} - {1} ";
                        ServiceLocator.Default.GetService<IMessageHandler>()
                            .ShowInputErrorOutOfRangeMessage(errorMessage, (psPageScaling as CustomValueSetting).MinValue, (psPageScaling as CustomValueSetting).MaxValue);
                        vm.IsValidating = false;
                        _savePressed = false;
                        PrintHelper.GetInstance().IsPTWriteOngoing = false;
                        return;
                    }
                }
            }

            PrinterSetting psNumberofCopies = (PrinterSetting)PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:JobCopiesAllDocuments"];
            // newScale is reused for the copy count with the same inclusive test; with a range of
            // 1 to 999, say, both 0 and 1000 are rejected.
            newScale = Convert.ToInt32(psNumberofCopies.GetCurrentValue());
            if (newScale < (psNumberofCopies as CustomValueSetting).MinValue || newScale > (psNumberofCopies as CustomValueSetting).MaxValue)
            {
                string errorMessage = psNumberofCopies.DisplayName + ": {0} - {1} ";
                ServiceLocator.Default.GetService<IMessageHandler>()
                    .ShowInputErrorOutOfRangeMessage(errorMessage, (psNumberofCopies as CustomValueSetting).MinValue, (psNumberofCopies as CustomValueSetting).MaxValue);
                vm.IsValidating = false;
                _savePressed = false;
                PrintHelper.GetInstance().IsPTWriteOngoing = false;
                return;
            }

            PrinterSetting psJobFoldPages = (PrinterSetting)PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobFoldPages"];
            // Fold pages is checked only while the setting is available.
            if (psJobFoldPages.IsAvailable == true)
            {
                newScale = Convert.ToInt32(psJobFoldPages.GetCurrentValue());
                if (newScale < (psJobFoldPages as CustomValueSetting).MinValue || newScale > (psJobFoldPages as CustomValueSetting).MaxValue)
                {
                    string errorMessage = psJobFoldPages.DisplayName + ": {0} - {1} ";
                    ServiceLocator.Default.GetService<IMessageHandler>()
                        .ShowInputErrorOutOfRangeMessage(errorMessage, (psJobFoldPages as CustomValueSetting).MinValue, (psJobFoldPages as CustomValueSetting).MaxValue);
                    vm.IsValidating = false;
                    _savePressed = false;
                    PrintHelper.GetInstance().IsPTWriteOngoing = false;
                    return;
                }
            }

            string title = string.Empty;
            string oldtitle = string.Empty;
            // ValidateChapter fills title and oldtitle through ref, and false stops the save. A
            // non-empty title is written to JobChapter as its current value, with oldtitle as its
            // old value.
            if (!PrintSettingsManager.GetInstance().ValidateChapter(ref title, ref oldtitle))
            {
                vm.IsValidating = false;
                _savePressed = false;
                PrintHelper.GetInstance().IsPTWriteOngoing = false;
                return;
            }
            else
            {
                if (!String.IsNullOrEmpty(title))
                {
                    PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobChapter"].SetCurrentValue(title);
                    PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobChapter"].SetCurrentOldValue(oldtitle);
                }
            }

            // Reached only after every check has passed.
            vm.IsValidating = true;
            PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;

            if (_savePressed)
            {
                // Save Button is being double clicked, skip it.
                return;
            }
            // Only a save that closes the window sets the guard, so saves that keep the window
            // open can repeat. Because the guard comes after validation, a repeated click is still
            // validated before it is skipped.
            if (vm.IsCloseWindow)
            {
                _savePressed = true;
            }
            try
            {
                // The settings collection is saved first; the watermark lists are saved only when
                // the watermark dialog's OK was clicked.
                settings.Save();
                if (PrintHelper.GetInstance().IsWatermarkOKClicked)
                {
                    SettingViewModel wvm = SettingViewModelFactory.GetInstance().CreateViewModel("ns0000:JobWatermark");
                    if (wvm != null)
                    {
                        WatermarkWindowViewModel WWVM = new WatermarkWindowViewModel((wvm as WatermarkSettingViewModel));
                        WWVM.saveLists(true);
                    }
                }
                PrintHelper.GetInstance().SaveUserLanguage();
                // The completion handler is attached before Start so it is in place when the
                // operation finishes.
                IPrintSchemaAsyncOperation op = settings.Ticket.ValidateAsync();
                op.Completed += new EventHandler<PrintSchemaAsyncOperationEventArgs>(printTicketValidateCompleted);
                op.Start();
            }

            catch (Exception exception)
            {  
                // A failure anywhere in the try clears IsPTWriteOngoing and shows the exception
                // text; no validation or commit follows.
                PrintHelper.GetInstance().IsPTWriteOngoing = false;
                ServiceLocator.Default.GetService<IMessageHandler>().ShowMessage(exception.Message, string.Empty);
            }
            // Runs after a started validation and after a caught failure, but not after the early
            // returns above.
            WindowHelper.SetForegroundWindow(_eventArgs.WindowParent);
        }

        /// <summary>
        /// Cancels the extension request, passing 1 and a fixed message, then gives focus back to
        /// the parent window; the ticket is left as it is.
        /// </summary>
        public void Cancel()
        {
            _eventArgs.Request.Cancel(1, "User canceled the operation");
            WindowHelper.SetForegroundWindow(_eventArgs.WindowParent);
        }

        /// <summary>
        /// Save, Cancel and the completion handlers all use this args object's Request, Ticket and
        /// WindowParent.
        /// </summary>
        public WPFPrinterExtensionEventArgsWrapper(PrinterExtensionEventArgs args)
        {

            _eventArgs = args;
        }

        /// <summary>
        /// Both branches run their work on the application dispatcher through Invoke, which blocks
        /// this handler until the work finishes. Only a StatusHResult of exactly 262145 commits
        /// directly; every other status goes through handleTicketConstraints.
        /// </summary>
        void printTicketValidateCompleted(object sender, PrintSchemaAsyncOperationEventArgs e)
        {
            if (e.StatusHResult == 262145)
            {
                Application.Current.Dispatcher.Invoke((Action)(() => commitPrintTicketAsync(e.Ticket)));
            }
            else
            {
                Application.Current.Dispatcher.Invoke((Action)(() => handleTicketConstraints(e.Ticket, e.StatusHResult)));
            }
        }

        /// <summary>
        /// The result is not used; the validated ticket is committed the same way as on the direct
        /// path.
        /// </summary>
        void handleTicketConstraints(IPrintSchemaTicket validatedTicket, int result)
        {
            commitPrintTicketAsync(validatedTicket);
        }


        /// <summary>
        /// Starts committing the validated ticket into the request's own ticket and returns at
        /// once; printTicketCommitCompleted runs when the commit finishes.
        /// </summary>
        void commitPrintTicketAsync(IPrintSchemaTicket validatedTicket)
        {
            IPrintSchemaAsyncOperation op = _eventArgs.Ticket.CommitAsync(validatedTicket);
            op.Completed += new EventHandler<PrintSchemaAsyncOperationEventArgs>(printTicketCommitCompleted);
            op.Start();
        }

        /// <summary>
        /// Last step of the chain. It clears IsPTWriteOngoing whatever the commit status, and
        /// finishes the request only when the view model asked to close the window; otherwise the
        /// window stays open after the save. Save must have set _vm beforehand.
        /// </summary>
        void printTicketCommitCompleted(object sender, PrintSchemaAsyncOperationEventArgs e)
        {
            PrintHelper.GetInstance().IsPTWriteOngoing = false;
            if (_vm.IsCloseWindow)
            {
                completeRequest();
            }

        }


        /// <summary>
        /// On the UI dispatcher, the request is completed first and the view model is closed
        /// afterwards.
        /// </summary>
        private void completeRequest()
        {
            Application.Current.Dispatcher.Invoke((Action)(() => { _eventArgs.Request.Complete(); ((WindowViewModel)_vm).Close(); }));
        }
    }
}
