using System;

namespace VALLANOR.V4DriverCommonLib.View
{
    /// <summary>
    /// Factory method used to create new windows dialogs
    /// </summary>
    public interface IWindowFactory
    {
        /// <summary>
        /// The identifier selects which dialog to build; userData is optional and defaults to null.
        /// </summary>
        IWindow CreateWindow(String identifier, object userData = null);
    }

    public interface IWindow
    {
        void ShowDialog();
        void Show();
        void ReActivate();
        void Close();
        object DataContext { get; set; }
        /// <summary>
        /// Kept as object so the screen layer can expose its own native handle type.
        /// </summary>
        object Handle { get; }
    }
}
