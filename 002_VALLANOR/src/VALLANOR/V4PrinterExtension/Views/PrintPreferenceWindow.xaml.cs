/*
 * Runs the print preferences window. It builds one radio button per tab, and slides the two
 * right-pane tab panels in or out by animating their margins when a button is clicked, the view
 * model asks, or a horizontal touch drag is made. It moves and resizes the window when display
 * settings change, and lays out the tab buttons when the right pane is resized. On close it can
 * relaunch the printer UI elevated, after writing an init file that holds the editor's position
 * and presentation URL. The panel pair cp_show/cp_hide, currentSelected/newSelected and the
 * Swipe/Animation flags are shared by the click, touch and storyboard handlers, so they must be
 * kept consistent.
 */
using Newtonsoft.Json;

using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Utility;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4PrinterExtension.Utility;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;


using WinInterop = System.Windows.Interop;
using Drawers = System.Drawing;
using System.Windows.Threading;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.V4PrinterExtension.Views
{
    /// <summary>
    /// Interaction logic for PrintPreferenceWindow.xaml
    /// </summary>
    public partial class PrintPreferenceWindow : ViewModelCancellableWindow
    {
        /// <summary>
        /// Default width of each generated tab radio button. The size handler goes back to it
        /// whenever the buttons fit.
        /// </summary>
        private readonly double RightPaneRadioButtonInitialWidth = 164;
        private readonly double RightPaneRadioButtonLeftMargin = 8;
        /// <summary>
        /// Sum of width plus left margin of every generated button, built up in the Loaded handler.
        /// Two tabs give 2 * (164 + 8) = 344.
        /// </summary>
        double RightPaneRadioButtonAreaInitialWidth;

        /// <summary>
        /// Cached in the Loaded handler; the touch and Closing handlers read it, so they assume
        /// Loaded has already run.
        /// </summary>
        PrintPreferenceWindowViewModel PrintPreferenceWindowVM;

        /// <summary>
        /// Rebuilt on each animated switch; only sb_show's Completed event drives the follow-up
        /// bookkeeping.
        /// </summary>
        private Storyboard sb_show;
        private Storyboard sb_hide;

        /// <summary>
        /// Index of the tab panel shown now; newSelected is the index being switched to.
        /// </summary>
        public int currentSelected;
        private int newSelected;

        /// <summary>
        /// The panel sliding in (cp_show) and the panel sliding out (cp_hide). Sb_Completed swaps
        /// them after each animation.
        /// </summary>
        private ContentPresenter cp_show;
        private ContentPresenter cp_hide;

        /// <summary>
        /// True when the next slide moves panels left, toward a higher index. Sb_Completed flips it
        /// after each animation.
        /// </summary>
        private bool SwipeDirectionLeft;
        private bool SwipeStarted;
        private bool AnimationStarted;

        /// <summary>
        /// Horizontal drag in pixels: 20 starts a swipe, and 150 triggers the animated switch.
        /// </summary>
        private int MinDragDist = 20;
        private int MinDragTransition = 150;

        const int NumberOfTabs = 2;

        /// <summary>
        /// Touch-down position. An X of 0 means no drag is being tracked, because touch-up and a
        /// finished transition reset it to (0,0).
        /// </summary>
        Point initialpoint;
        /// <summary>
        /// Current drag offset, which also shortens or lengthens the next animation. Sb_Completed
        /// resets it to 0.
        /// </summary>
        double XDiff;

        private delegate void GetActualWidthHeight();

        public PrintPreferenceWindow()
        {
            // SystemEvents is static and holds this handler, so the Closed handler has to remove
            // it again.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged +=
                   new EventHandler(SystemEvents_DisplaySettingsChanged);

            InitializeComponent();
            PrintHelper.GetInstance().MainWindow = this;
        }

        private void TabChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            // Deferred to ContextIdle so it runs after the selection change is done; the tab
            // control's SelectedValue is then put back to the view model's SelectedTabViewModel.
            Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    Selector tabControl = sender as Selector;
                    var vm = this.DataContext as PrintPreferenceWindowViewModel;
                    tabControl.SelectedValue = vm.SelectedTabViewModel;
                }),
                System.Windows.Threading.DispatcherPriority.ContextIdle,
                null);
        }

        private void ConfigureButtonHandler(object sender, RoutedEventArgs e)
        {
            var LocService = ServiceLocator.Default.GetService<ILocalizedStringLookup>();
            var keepPrintWindow = false;

            var vm = this.DataContext as PrintPreferenceWindowViewModel;
            // On failed validation it returns before the try, so the finally block never runs and
            // the window stays open.
            if (vm.ValidateUnconstrainedSettings() == false)
            {
                keepPrintWindow = true;
                return;
            }

            try
            {
                Application.Current.MainWindow.IsEnabled = false;

                // Yes starts the editor, saves and keeps this window. No starts the editor and
                // closes it through the finally block. Cancel re-enables the main window and keeps
                // this one. If an exception is thrown, keepPrintWindow stays false and the window
                // closes.
                MessageBoxResult result = MessageBoxEx.Show(LocService.GetString("MSG_SAVE_CONFIRM"),
                    LocService.GetString("TITLE_INFORMATION"), MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);

                if (result == MessageBoxResult.Yes)
                {
                    PrintHelper.GetInstance().StartQPBEditorProcess();
                    vm.Save();
                    keepPrintWindow = true;
                }
                else if (result == MessageBoxResult.No)
                {
                    PrintHelper.GetInstance().StartQPBEditorProcess();
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    Application.Current.MainWindow.IsEnabled = true;
                    keepPrintWindow = true;
                }
            }
            catch
            {
                // Ignore errors because main window may not be enabled again
            }
            finally
            {
                if (keepPrintWindow == false)
                {
                    this.Close();
                }
            }
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Queued at SystemIdle so the work runs after layout, once ActualWidth and
            // ActualHeight hold the new size.
            GetActualWidthHeight DispatcherSizeChangeAction = () =>
            {
                var vm = this.DataContext as PrintPreferenceWindowViewModel;
                if (vm == null)
                {
                    return;
                }

                var actualWidth = this.ActualWidth;
                var actualHeight = this.ActualHeight;

                vm.SetCurrentWindowSize(actualWidth, actualHeight);
                vm.SetCurrentWindowSizeToTabs(actualWidth, actualHeight);
                vm.UpdateLogMessage();

                // Below 605 pixels the left pane gets 234, otherwise 250. For example, 600 gives
                // 234 and 605 gives 250.
                if (actualWidth < 605)
                {
                    LeftPaneWidth.Width = new GridLength(234);
                }
                else
                {
                    LeftPaneWidth.Width = new GridLength(250);
                }
            };

            this.Dispatcher.BeginInvoke(DispatcherSizeChangeAction, System.Windows.Threading.DispatcherPriority.SystemIdle, null);
        }

        /// <summary>
        /// Inclusive on both ends, so an edge lying exactly on a screen border counts as inside.
        /// </summary>
        private bool IsBetween(double value, double lower, double upper)
        {
            return (lower <= value && value <= upper);
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Acts only when the screen's pixel size changed. The window is then resized, and it
            // is recentered if any of its four edges falls outside the screen bound.
            System.Windows.Forms.Screen newScreen = UpdateScreen(this.currentScreen);
            if (newScreen.Bounds.Width != this.currentScreen.Bounds.Width || newScreen.Bounds.Height != this.currentScreen.Bounds.Height)
            {
                this.currentScreen = newScreen;
                UpdateApplicationBounds(this.currentScreen);

                Rect? bound = this.ScreenBound(this.currentScreen);
                if (!IsBetween(this.Left + this.Width, bound.Value.Left, bound.Value.Right) || !IsBetween(this.Left, bound.Value.Left, bound.Value.Right) ||
                    !IsBetween(this.Top + this.Height, bound.Value.Top, bound.Value.Bottom) || !IsBetween(this.Top, bound.Value.Top, bound.Value.Bottom))
                {
                    this.MoveToScreenCenter(this.currentScreen);
                }
            }
        }

        private void ViewModelCancellableWindow_Closed(object sender, EventArgs e)
        {
            // A new delegate still unsubscribes, because delegates compare equal by target and
            // method.
            SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
            if (PrintHelper.GetInstance().IsRestartPrinterExtension)
            {
                RestartPE();
            }
        }

        private void SetQPBEditorInitializeSettings()
        {
            // The directory is created if it is missing; the file is written only when it does not
            // exist yet, so an existing init file is left unchanged.
            string InitFileLocation = KW.DEVICE_SETTINGS.GetQPBEditorInitFileLocation();

            if (!Directory.Exists(InitFileLocation))
            {
                Directory.CreateDirectory(InitFileLocation);
            }

            if (!File.Exists(KW.DEVICE_SETTINGS.GetQPBEditorInitFilePath()))
            {
                QPBEditorInitSettings InitSetting = new QPBEditorInitSettings(PrintHelper.GetInstance().QpbEditorInitSettings.MidLeft.ToString(),
                                                                              PrintHelper.GetInstance().QpbEditorInitSettings.MidTop.ToString(),
                                                                              PrintHelper.GetInstance().PresentationURL);

                // The serialized settings are encrypted and written as one line, and access to the
                // file is granted while the writer is still open.
                using (StreamWriter sw = File.CreateText(KW.DEVICE_SETTINGS.GetQPBEditorInitFilePath()))
                {
                    var serializedData = InitSetting.ToString();
                    sw.WriteLine(EncryptionPInvoke.EncryptString(serializedData));
                    PrintHelper.GetInstance().GrantAccess(KW.DEVICE_SETTINGS.GetQPBEditorInitFilePath());
                }
            }
        }

        private void ResetQPBEditorInitializeSettings()
        {
            try
            {
                // Any failure, such as the file being in use, is swallowed; a missing file does
                // not throw from File.Delete.
                File.Delete(KW.DEVICE_SETTINGS.GetQPBEditorInitFilePath());
            }
            catch (Exception)
            {
                // Do nothing
            }
        }

        private void RestartPE()
        {
            try
            {
                // The init file is written before launching, so the relaunched UI can read it. If
                // anything throws, including a declined elevation prompt (Win32Exception), the
                // catch deletes the file again.
                SetQPBEditorInitializeSettings();

                ProcessStartInfo psi = new ProcessStartInfo("RUNDLL32");
                // The "runas" verb asks Windows to start RUNDLL32 elevated.
                psi.Verb = "runas";
                // Embedded quotes are escaped so the name stays one quoted argument: My "A"
                // becomes My \"A\". A null name gives an empty quoted name.
                string printerName = (BidiUtil.PrinterName ?? string.Empty).Replace("\"", "\\\"");
                psi.Arguments = string.Format(("PRINTUI.DLL,PrintUIEntry /e /n\"{0}\""), printerName);
                Process.Start(psi);
            }
            catch (Exception)
            {
                ResetQPBEditorInitializeSettings();
            }
        }

        private void ChangeDisplayPaperViewPanel(object sender, RoutedEventArgs e)
        {
            // Only clicks whose original source is of type Button toggle the panels; anything
            // else, a RadioButton for instance, is ignored.
            if (e.OriginalSource.GetType().Name != "Button")
            {
                return;
            }

            // Nothing is toggled unless AlternationCount is above 1.
            if (this.PaperViewPanelItemsControl.AlternationCount <= 1)
            {
                return;
            }

			int index = 0;
            // Flips every container between Visible and Collapsed. With one item visible and one
            // collapsed, the two swap; a Hidden container is left as it is.
            foreach (var itemSource in this.PaperViewPanelItemsControl.ItemsSource)
            {
                ContentPresenter content = this.PaperViewPanelItemsControl.ItemContainerGenerator.ContainerFromIndex(index) as ContentPresenter;
                if (content.Visibility == Visibility.Collapsed)
                {
                    content.Visibility = Visibility.Visible;
                }
                else if (content.Visibility == Visibility.Visible)
                {
                    content.Visibility = Visibility.Collapsed;
                }

                index++;
            }
        }

        private void ViewModelCancellableWindow_LocationChanged(object sender, EventArgs e)
        {
            // Remembers the screen the window is on now, so a later display change compares
            // against that screen.
            this.currentScreen = GetCurrentScreen();
        }

        private void UpdateApplicationBounds(System.Windows.Forms.Screen screen)
        {
            Rect? bound = this.ScreenBound(screen);

            double screenWidth = bound.Value.Width;
            // Width choice: the screen width if it is at least MaxWidth, then the style value
            // WindowMinimized_MaxWidth if it is at least 800, then MinWidth. Height follows the
            // same scheme with 600.
            if (screenWidth >= this.MaxWidth)
            {
                this.Width = this.MaxWidth;
            }
            else if (screenWidth >= 800)
            {
                this.Width = AppStyleLookup.FindStyleDouble("WindowMinimized_MaxWidth");
            }
            else
            {
                this.Width = this.MinWidth;
            }

            double screenHeight = bound.Value.Height;
            if (screenHeight >= this.MaxHeight)
            {
                this.Height = this.MaxHeight;
            }
            else if (screenHeight >= 600)
            {
                this.Height = AppStyleLookup.FindStyleDouble("WindowMinimized_MaxHeight");
            }
            else
            {
                this.Height = this.MinHeight;
            }
        }

        private void PrintPreferenceWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The window is sized before it is centered, so centering uses the final size.
            this.currentScreen = this.GetCurrentScreen();
            this.UpdateApplicationBounds(this.currentScreen);
            this.MoveToScreenCenter(this.currentScreen);

            int i = 0;
            // One radio button per tab, each in a new grid column. Only the first starts checked,
            // and all share "TopGroup" so checking one unchecks the others.
            foreach (var tabItem in RightPaneItemsControl.ItemsSource)
            {
                RadioButton chgbtn = new RadioButton();
                chgbtn.Style = Application.Current.Resources["TabButton"] as Style;
                chgbtn.Content = (tabItem as TabViewModel).Header;
                chgbtn.GroupName = "TopGroup";
                chgbtn.Height = 32;
                chgbtn.Width = this.RightPaneRadioButtonInitialWidth;
                chgbtn.Margin = new Thickness(this.RightPaneRadioButtonLeftMargin, 0, 0, 0);

                if (i == 0)
                {
                    chgbtn.IsChecked = true;
                }
                chgbtn.Click += new RoutedEventHandler(Chgbtn_Click1);

                chgbtn.SetValue(Grid.RowProperty, 0);
                chgbtn.SetValue(Grid.ColumnProperty, i);

                ColumnDefinition colDef = new ColumnDefinition();
                this.RightPaneChanger.ColumnDefinitions.Add(colDef);

                this.RightPaneChanger.Children.Add(chgbtn);
                i++;

                // Keeps the total width needed to show every button at full size, which the
                // right-pane size handler compares with the available width.
                this.RightPaneRadioButtonAreaInitialWidth += this.RightPaneRadioButtonInitialWidth + this.RightPaneRadioButtonLeftMargin;
            }

            PrintPreferenceWindowVM = this.DataContext as PrintPreferenceWindowViewModel;

            // These actions let the view model switch tabs and enable or disable touch swiping
            // without a reference to this window.
            System.Action turnEditModeOnAction = () => { this.TurnEditModeOn(); };
            PrintPreferenceWindowVM.SetTurnEditModeOnAction(turnEditModeOnAction);

            System.Action turnEditModeOffAction = () => { this.TurnEditModeOff(); };
            PrintPreferenceWindowVM.SetTurnEditModeOffAction(turnEditModeOffAction);

            System.Action goToMyTabEditModeAction = () => { this.SwitchToMyTab(); };
            PrintPreferenceWindowVM.SetGoToMyTabEditModeAction(goToMyTabEditModeAction);

            System.Action goToAllTabEditModeAction = () => { this.SwitchToAllTab(); };
            PrintPreferenceWindowVM.SetGoToAllTabEditModeAction(goToAllTabEditModeAction);

            System.Action initAllTabViewAction = () => { this.InitAllTab(); };
            PrintPreferenceWindowVM.SetInitAllTabViewAction(initAllTabViewAction);

            currentSelected = 0;
            SwipeDirectionLeft = true;

            // The drag-and-drop controller lives on the shared PrintSettingsManager. It is created
            // only once and then given this window's right pane.
            if (PrintSettingsManager.GetInstance().DnDItemsController == null)
            {
                PrintSettingsManager.GetInstance().DnDItemsController = new DragDropItemsControl();
            } 
            PrintSettingsManager.GetInstance().DnDItemsController.DragDrop_SetMainWindow(RightPaneItemsControl);
        }

        /// <summary>
        /// Shows at once, without animation, the panel whose header equals the clicked button's
        /// text and collapses the rest. Matching is by header text, so two tabs with the same
        /// header would both match.
        /// </summary>
        private void Chgbtn_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            foreach (var tabItem in RightPaneItemsControl.ItemsSource)
            {
                ContentPresenter content = RightPaneItemsControl.ItemContainerGenerator.ContainerFromIndex(i) as ContentPresenter;
                if ((tabItem as TabViewModel).Header == (e.OriginalSource as System.Windows.Controls.RadioButton).Content.ToString())
                {
                    content.Margin = new Thickness(0);
                    content.Visibility = Visibility.Visible;
                    currentSelected = i;
                }
                else
                {
                    content.Visibility = Visibility.Collapsed;
                }
                i++;
            }
        }

        private void Chgbtn_Click1(object sender, RoutedEventArgs e)
        {
            // With more than two buttons the panels are switched directly. With two, only the
            // animated slide below runs.
            if (this.RightPaneChanger.Children.Count > 2)
            {
                Chgbtn_Click(sender, e);
            }

            int i = 0;
            foreach (var tabItem in RightPaneItemsControl.ItemsSource)
            {
                // When no header matches, newSelected keeps its old value.
                if ((tabItem as TabViewModel).Header == (e.OriginalSource as System.Windows.Controls.RadioButton).Content.ToString())
                {
                    newSelected = i;
                    break;
                }
                i++;
            }

            if (newSelected != currentSelected)
            {
                ShowSelectedTabAnimated();
            } 

        }

        private void SwitchToMyTab()
        {
            SwitchTab(0);
        }

        private void SwitchToAllTab()
        {
            SwitchTab(1);
        }

        /// <summary>
        /// Does nothing if the tab is already shown; otherwise it animates to it.
        /// </summary>
        private void SwitchTab(int TabIndex = 0)
        {

            if (TabIndex == currentSelected)
            {
                return;
            }

            this.newSelected = TabIndex;
            ShowSelectedTabAnimated();
        }

        private void InitAllTab()
        {
            // Uses (currentSelected + 1) % 2, so it pairs the current panel with the other one of
            // exactly two. The incoming panel is made visible 666 to the right and the direction
            // is set to left.
            cp_hide = RightPaneItemsControl.ItemContainerGenerator.ContainerFromIndex(this.currentSelected) as ContentPresenter;
            cp_show = RightPaneItemsControl.ItemContainerGenerator.ContainerFromIndex((this.currentSelected+1) % 2) as ContentPresenter;
            cp_show.Visibility = Visibility.Visible;
            cp_show.Margin = new Thickness(666, 0, -666, 0);
            SwipeDirectionLeft = true;
            DelayToFinishUIRendering();
        }

        public static void DelayToFinishUIRendering()
        {
            if (Application.Current == null)
            {
                return;
            }

            // Invoking an empty action at Background priority blocks until pending work of higher
            // priority, such as layout and render, has been processed.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
        }

        private async void ShowSelectedTabAnimated(object sender = null, RoutedEventArgs e = null)
        {
            // A click or swipe during a running slide is dropped.
            if (AnimationStarted)
            {
                return;
            }

            // Containers that were recycled report "{DisconnectedItem}" as their DataContext, so
            // the pair is rebuilt. If that still fails, the tab is switched directly without
            // animation.
            if (cp_hide == null || cp_show == null 
                || cp_hide.DataContext.ToString() == "{DisconnectedItem}" || cp_show.DataContext.ToString() == "{DisconnectedItem}")
            {
                InitAllTab();
                if (cp_hide == null || cp_show == null)
                {
                    Chgbtn_Click(sender, e);
                    return;
                }
            }

            // Tab buttons ignore input while the slide runs.
            RightPaneChanger.IsHitTestVisible = false;


            AnimationStarted = true;

            this.sb_show = new Storyboard();
            this.sb_hide = new Storyboard();

            ThicknessAnimation animation1, animation2;

            // Duration shrinks as the drag grows: with XDiff 0 it is 0.3 s; with XDiff 150 it is
            // 0.3 * 516 / 666 = 0.23 s; with XDiff -150 it is 0.3 * 816 / 666 = 0.37 s.
            TimeSpan timeSpan = TimeSpan.FromSeconds(Math.Round(0.3*(666-XDiff)/666, 2));
            animation1 = new ThicknessAnimation(new Thickness(0, 0, 0, 0), timeSpan);
            if (SwipeDirectionLeft)
            {
                // The outgoing panel moves to -666 on a left slide and to +666 on a right slide,
                // while the incoming one goes to a margin of 0.
                animation2 = new ThicknessAnimation(new Thickness(-666, 0, 666, 0), timeSpan);
            }
            else
            {
                animation2 = new ThicknessAnimation(new Thickness(666, 0, -666, 0), timeSpan);
            }

            Storyboard.SetTargetProperty(animation1, new PropertyPath(Grid.MarginProperty));
            this.sb_show.Children.Add(animation1);
            Storyboard.SetTarget(sb_show, cp_show);

            Storyboard.SetTargetProperty(animation2, new PropertyPath(Grid.MarginProperty));
            this.sb_hide.Children.Add(animation2);
            Storyboard.SetTarget(sb_hide, cp_hide);


            sb_show.Completed += Sb_Completed;
            sb_show.Begin();
            sb_hide.Begin();

            // Waits for the animation's length instead of its completion event, then syncs the
            // radio buttons. Only indexes 0 and 1 are handled, and currentSelected changes only
            // when newSelected is one of them.
            await System.Threading.Tasks.Task.Delay(timeSpan);

            RightPaneChanger.IsHitTestVisible = true;

            if (currentSelected >= 0 && currentSelected <= 1)
            {
                ((this.RightPaneChanger.Children[currentSelected] as RadioButton) as RadioButton).IsChecked = false;

            }
            if (newSelected >= 0 && newSelected <= 1)
            {
                ((this.RightPaneChanger.Children[newSelected] as RadioButton) as RadioButton).IsChecked = true;
                currentSelected = newSelected;
            }

        }

        /// <summary>
        /// Swaps the roles of the two panels. The one just shown gets margin 0, and the one just
        /// hidden is parked on the far side for the next slide in the other direction, with the
        /// direction flipped. Then the drag state is cleared.
        /// </summary>
        private void Sb_Completed(object sender, EventArgs e)
        {
            ContentPresenter cpTemp = cp_show;
            cp_show = cp_hide;
            cp_hide = cpTemp;

            cp_hide.Margin = new Thickness(0, 0, 0, 0);

            if (SwipeDirectionLeft)
            {
                SwipeDirectionLeft = false;
                cp_show.Margin = new Thickness(-666, 0, 666, 0);
            }
            else
            {
                SwipeDirectionLeft = true;
                cp_show.Margin = new Thickness(666, 0, -666, 0);
            }

            AnimationStarted = false;
            SwipeStarted = false;
            XDiff = 0;
        }

        /// <summary>
        /// Edit mode removes the swipe handlers so that touch input goes to editing instead.
        /// TurnEditModeOff adds them back, and TouchLeave counts as a touch-up.
        /// </summary>
        private void TurnEditModeOn()
        {
            RightPaneItemsControl.PreviewTouchDown -= RightPaneItemsControl_PreviewTouchDown;
            RightPaneItemsControl.PreviewTouchMove -= RightPaneItemsControl_PreviewTouchMove;
            RightPaneItemsControl.PreviewTouchUp -= RightPaneItemsControl_PreviewTouchUp;
            RightPaneItemsControl.TouchLeave -= RightPaneItemsControl_PreviewTouchUp;
        }

        private void TurnEditModeOff()
        {
            RightPaneItemsControl.PreviewTouchDown += RightPaneItemsControl_PreviewTouchDown;
            RightPaneItemsControl.PreviewTouchMove += RightPaneItemsControl_PreviewTouchMove;
            RightPaneItemsControl.PreviewTouchUp += RightPaneItemsControl_PreviewTouchUp;
            RightPaneItemsControl.TouchLeave += RightPaneItemsControl_PreviewTouchUp;
        }

        private void RightPaneItemsControl_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            // A new touch is ignored while a swipe or animation is active, or while drag-and-drop
            // mode is on.
            if (SwipeStarted || AnimationStarted
                || PrintPreferenceWindowVM.IsDragDropMode) { return; }


            PerformanceLogger.FilterLog("RightPaneItemsControl_PreviewTouchDown", "Touch started " + this.currentSelected.ToString() + " " + PrintPreferenceWindowVM.IsDragDropMode.ToString());
            initialpoint = e.GetTouchPoint(sender as UIElement).Position;
            // The current panel becomes the one that moves out; the incoming panel is chosen in
            // the move handler once a direction is known.
            cp_hide = RightPaneItemsControl.ItemContainerGenerator.ContainerFromIndex(currentSelected) as ContentPresenter;
        }

        private void RightPaneItemsControl_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            if (AnimationStarted)
            {
                return;
            }

            // A swipe that ended before the 150 threshold snaps back: the current panel returns to
            // 0 and the neighbour returns to its parked side.
            if (SwipeStarted)
            {
                PerformanceLogger.FilterLog("RightPaneItemsControl_PreviewTouchUp", "Touch ended");

                cp_hide.Margin = new Thickness(0, 0, 0, 0);

                if (cp_show != null)
                {
                    if (SwipeDirectionLeft)
                    {
                        cp_show.Margin = new Thickness(666, 0, -666, 0);
                    }
                    else
                    {
                        cp_show.Margin = new Thickness(-666, 0, 666, 0);
                    }
                }
                SwipeStarted = false;
            }
            initialpoint = new Point(0, 0);
        }

        private void RightPaneItemsControl_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            if (AnimationStarted || initialpoint.X == 0)
            {
                return;
            }

            Point newpoint = e.GetTouchPoint(sender as UIElement).Position;
            XDiff = newpoint.X - initialpoint.X;

            // A drag between 20 and 150 pixels starts a swipe once. Left (negative) needs a next
            // tab, right needs a previous one; without one, cp_show is cleared and nothing moves.
            // BeginAnimation with null removes earlier margin animations so the margins set by
            // hand take effect.
            if (!SwipeStarted && XDiff <= -MinDragDist && XDiff > -MinDragTransition)
            {
                if (currentSelected + 1 < RightPaneItemsControl.ItemContainerGenerator.Items.Count)
                {
                    SwipeStarted = true;
                    SwipeDirectionLeft = true;

                    cp_hide.BeginAnimation(Grid.MarginProperty, null);
                    cp_show = RightPaneItemsControl.ItemContainerGenerator.ContainerFromIndex(currentSelected + 1) as ContentPresenter;
                    cp_show.BeginAnimation(Grid.MarginProperty, null);
                    cp_show.Visibility = Visibility.Visible;
                    e.Handled = true;
                }
                else
                {
                    cp_show = null;
                }
            }
            else if (!SwipeStarted && XDiff >= MinDragDist && XDiff < MinDragTransition)
            {
                if (currentSelected > 0)
                {
                    SwipeStarted = true;
                    SwipeDirectionLeft = false;

                    cp_hide.BeginAnimation(Grid.MarginProperty, null);
                    cp_show = RightPaneItemsControl.ItemContainerGenerator.ContainerFromIndex(currentSelected - 1) as ContentPresenter;
                    cp_show.BeginAnimation(Grid.MarginProperty, null);
                    cp_show.Visibility = Visibility.Visible;
                    e.Handled = true;
                }
                else
                {
                    cp_show = null;
                }
            }

            if (SwipeStarted)
            {
                // Both panels follow the finger. With XDiff -80 on a left swipe, the incoming
                // panel gets (586, 0, -586, 0) and the current one gets (-80, 0, 80, 0). Dragging
                // back past the start leaves them where they are.
                if (SwipeDirectionLeft && XDiff <= 0)
                {
                    PerformanceLogger.FilterLog("RightPaneItemsControl_PreviewTouchMove", "Touch move to left: " + XDiff.ToString());
                    if (cp_show != null)
                    {
                        cp_show.Margin = new Thickness(666 + XDiff, 0, -666 - XDiff, 0);
                    }
                    cp_hide.Margin = new Thickness(XDiff, 0, -XDiff, 0);
                }
                else if (!SwipeDirectionLeft && XDiff >= 0)
                {
                    PerformanceLogger.FilterLog("RightPaneItemsControl_PreviewTouchMove", "Touch move to right: " + XDiff.ToString());
                    if (cp_show != null)
                    {
                        cp_show.Margin = new Thickness(-666 + XDiff, 0, 666 - XDiff, 0);
                    }
                    cp_hide.Margin = new Thickness(XDiff, 0, -XDiff, 0);
                }
                e.Handled = true;
            }

            // Past 150 pixels the index moves by one and the slide finishes animated; initialpoint
            // is reset so no further moves of this touch are tracked.
            if (SwipeDirectionLeft && XDiff <= -MinDragTransition)
            {
                PerformanceLogger.FilterLog("RightPaneItemsControl_PreviewTouchMove", "Animate to left: " + XDiff.ToString());
                this.newSelected = currentSelected + 1;
                if (cp_show != null)
                {
                    ShowSelectedTabAnimated();
                }
                initialpoint = new Point(0, 0);
            }
            else if (!SwipeDirectionLeft && XDiff >= MinDragTransition)
            {
                PerformanceLogger.FilterLog("RightPaneItemsControl_PreviewTouchMove", "Animate to right: " + XDiff.ToString());
                this.newSelected = currentSelected - 1;
                if (cp_show != null)
                {
                    ShowSelectedTabAnimated();
                }
                initialpoint = new Point(0, 0);
            }
        }

        private void RightPanelItemsControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Queued at SystemIdle so ActualWidth holds the new size. The tab buttons must share
            // the width left after the widest tab's top function area plus 10.
            GetActualWidthHeight DispatcherSizeChangeAction = () =>
            {
                double tabTopAreaWidth = 0;
                double tabTopAreaExtraWidth = 10;

                foreach (var item in this.RightPaneItemsControl.Items)
                {
                    if ((item is TabViewModel) &&
                        (item as TabViewModel).RightTopFunctionAreaWidth > tabTopAreaWidth)
                    {
                        tabTopAreaWidth = (item as TabViewModel).RightTopFunctionAreaWidth;
                    }
                }

                if (this.RightPaneChanger.Children.Count > 0)
                {
                    if ((this.RightPaneRadioButtonAreaInitialWidth + tabTopAreaWidth + tabTopAreaExtraWidth) >
                        this.RightPaneItemsControl.ActualWidth)
                    {
                        // The buttons are shrunk to share what is left. Example: ActualWidth 500,
                        // top area 200, two buttons gives (500 - 210) / 2 - 8 = 137 each.
                        double radioButtonWidth = (this.RightPaneItemsControl.ActualWidth - (tabTopAreaWidth + tabTopAreaExtraWidth)) /
                                                    this.RightPaneChanger.Children.Count - RightPaneRadioButtonLeftMargin;
                        foreach (var item in this.RightPaneChanger.Children)
                        {
                            (item as RadioButton).Width = radioButtonWidth;
                        }
                    }
                    else
                    {
                        foreach (var item in this.RightPaneChanger.Children)
                        {
                            (item as RadioButton).Width = this.RightPaneRadioButtonInitialWidth;
                        }
                    }
                }
            };

            this.Dispatcher.BeginInvoke(DispatcherSizeChangeAction, System.Windows.Threading.DispatcherPriority.SystemIdle, null);
        }

        private void ViewModelCancellableWindow_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Focus ends on RightPaneChanger when that accepts focus; the first call only takes
            // effect when it does not.
            this.RightPaneItemsControl.Focus();
            this.RightPaneChanger.Focus();
        }

        private void ViewModelCancellableWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing ends any open favorite-name edit by clearing IsEditingName.
            if (this.PrintPreferenceWindowVM.FavoriteSettings.IsEditingName)
            {
                this.PrintPreferenceWindowVM.FavoriteSettings.IsEditingName = false;
            }
        }
    }
}
