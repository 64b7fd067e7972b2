/*
 * An internal command contract: Do and Undo each map a T to a T.
 */
using VALLANOR.V4DriverCommonLib.Utility;
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.Utility
{
    internal interface IUndoableCommand<T>
    {
        T Do(T input);
        T Undo(T input);
    }
}
