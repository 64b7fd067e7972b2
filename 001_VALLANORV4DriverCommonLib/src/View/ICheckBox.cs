using System;
using System.ComponentModel;

namespace VALLANOR.V4DriverCommonLib.View
{
    /// <summary>
    /// Event check changed EventHandler.
    /// </summary>
    /// <param name="checkBox">control</param>
    public delegate void CheckedChangedHandler(ICheckBox checkBox);

    /// <summary>
    /// Interface to provide check box.
    /// </summary>
    public interface ICheckBox : IControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets a value indicating whether the ICheckBox is checked.
        /// </summary>
        bool IsChecked { get; set; }

        /// <summary> Check property changed.</summary>
        event CheckedChangedHandler CheckedChanged;
    }
}
