/*
 * Declares a window-closed callback, a three-way window result, and a save-or-cancel contract for
 * the print preference window.
 */
using System.Management;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;

namespace VALLANOR.V4DriverCommonLib.ViewModel
{
    public delegate void WindowClosedHandler(WindowViewModel vm);

    public enum WindowResult
    {
        /// <summary>
        /// First member, so it is zero and the default value.
        /// </summary>
        Unknown,
        OK,
        Cancel
    }
}

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public interface PrinterExtensionContextInterface
    {
        void Save(PrintPreferenceWindowViewModel vm);
        void Cancel();
    }
}
