/*
 * Lists window actions numbered from 1, so save is 2, cancel 3, close 4.
 */
using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel;

namespace VALLANOR.V4DriverCommonLib.ViewModel
{
    public enum actionWindow
    {
        open = 1,
        save,
        cancel,
        close,
    }
}
