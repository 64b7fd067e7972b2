/*
 * Shows and closes one loading window through a window view-model stack. A load call creates a
 * fresh view model and view, stores both in static fields, chooses a parent or a screen position
 * and pushes the pair onto the stack; the close call acts on whatever the latest load stored, so a
 * new load replaces the earlier pair.
 */
namespace VALLANOR.V4PrinterExtension.Utility
{
    using VALLANOR.V4DriverCommonLib.Util;
    using VALLANOR.V4DriverCommonLib.View;
    using VALLANOR.V4DriverCommonLib.ViewModel;
    using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
    using QPBEditor.Utility;
    using QPBEditor.Views.Windows;
    
    /// <summary>
    /// BidiLoading
    /// </summary>
    public class BidiLoading
    {
        /// <summary>
        /// Loading window view model
        /// </summary>
        private static BidiLoadingWindowViewModel loadingWindow;
        
        /// <summary>
        /// Loading window view
        /// </summary>
        private static LoadingWindow loadingWindowView;
        
        /// <summary>
        /// Load Bidi Window
        /// </summary>
        /// <param name="vm">Window view model</param>
        public static void LoadBidiWindow(WindowViewModel vm)
        {
            loadingWindow = new BidiLoadingWindowViewModel();
            loadingWindowView = new LoadingWindow();

            // The parent is the caller's window view when one exists, otherwise PrintHelper's main
            // window, both for a null vm and for a vm with no WindowView.
            if (vm == null)
            {
                loadingWindow.ParentWindow = PrintHelper.GetInstance().MainWindow;
            }
            else
            {
                if (vm.WindowView != null)
                {
                    loadingWindow.ParentWindow = vm.WindowView;
                }
                else
                {
                    loadingWindow.ParentWindow = PrintHelper.GetInstance().MainWindow;
                }
            }

            WindowViewModelStackController.Current.Push(loadingWindow, new WPFWindowWrapper(loadingWindowView), false);
        }

        /// <summary>
        /// QPB Load bidi window
        /// </summary>
        /// <param name="settings">loading window position</param>
        public static void LoadBidiWindowQPB(QPBEditorInitSettings settings)
        {
            loadingWindow = new BidiLoadingWindowViewModel();
            loadingWindowView = new LoadingWindow();

            // With no settings the window is parented like the other load method; with settings it
            // gets no parent here and is instead made topmost and placed from the settings'
            // MidLeft and MidTop values.
            if (settings == null)
            {
                loadingWindow.ParentWindow = PrintHelper.GetInstance().MainWindow;
            }
            else
            {
                loadingWindowView.Topmost = true;
                loadingWindowView.PELeftMid = settings.MidLeft;
                loadingWindowView.PETopMid = settings.MidTop;
           }

            WindowViewModelStackController.Current.Push(loadingWindow, new WPFWindowWrapper(loadingWindowView), false);
        }

        /// <summary>
        /// Close Bidi Window
        /// </summary>
        /// <param name="vm">Window view model</param>
        public static void CloseBidiWindow(WindowViewModel vm)
        {
            // Requires an earlier load call, since both fields start null; the view's flag is set
            // before the view model's Close is called.
            loadingWindowView.IsReadyToClose = true;
            loadingWindow.Close();
        }
    }
}
