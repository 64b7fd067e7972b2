/*
 * Code-behind that recenters the account-tracking authentication view whenever it loads or changes
 * size, looking up its screen each time.
 */
using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4PrinterExtension.Properties;

namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    /// <summary>
    /// UserAuthenticationAccountTrackWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class UserAuthenticationAccountTrackWindow
    {
        public UserAuthenticationAccountTrackWindow()
        {
            InitializeComponent();
        }

        private void ViewModelCancellableWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Manual placement keeps WPF's own startup positioning from competing with the
            // recentering; the screen is fetched anew on each resize.
            WindowStartupLocation = WindowStartupLocation.Manual;
            currentScreen = GetCurrentScreen();
            recenterWindow(currentScreen);
        }
        private void ViewModelCancellableWindow_Loaded(object sender, RoutedEventArgs e)
        {
            WindowStartupLocation = WindowStartupLocation.Manual;
            currentScreen = GetCurrentScreen();
            recenterWindow(currentScreen);
        }
    }
}
