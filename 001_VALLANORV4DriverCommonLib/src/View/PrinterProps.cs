using System.Collections.Generic;
using System.ComponentModel;

namespace VALLANOR.V4DriverCommonLib.View
{
    /// <summary>
    /// Listener that fires whenever a text input gets changed
    /// </summary>
    public delegate void TextChangedHandler(ITextInput textInput);

    /// <summary>
    /// Defines the text input behavior expected by the UI layer
    /// </summary>
    public interface ITextInput : IControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised with the input itself so one handler can serve several fields and read Value
        /// back.
        /// </summary>
        event TextChangedHandler TextChanged;

        /// <summary>
        /// Upper bound on the length of Value that the screen layer enforces.
        /// </summary>
        int MaxLength { get; set; }
        string Value { get; set; }
    }

    /// <summary>
    /// Listener that fires whenever the user select a new item
    /// </summary>
    public delegate void SelectionChangedHandler<T>(ISelector<T> selector);

    /// <summary>
    /// Defines the Selector behavior expected by the UI Layer.
    /// Implementation should be expose to Xaml binding
    /// </summary>
    public interface ISelector<T> : IControl, INotifyPropertyChanged
    {
        event SelectionChangedHandler<T> SelectionChanged;
        /// <summary>
        /// Bound from Xaml; the selected item is expected to come from Items.
        /// </summary>
        T SelectedItem { get; set; }
        /// <summary>
        /// Replacing the list raises PropertyChanged so bound pick lists refresh.
        /// </summary>
        IList<T> Items { get; set; }
    }
}
