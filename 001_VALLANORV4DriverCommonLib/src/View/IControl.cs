using System.ComponentModel;

namespace VALLANOR.V4DriverCommonLib.View
{
    /// <summary>
    /// Interface for controls
    /// </summary>
    public interface IControl : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets a value indicating whether the control is visible.
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control can respond to user interaction.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets content of control.
        /// </summary>
        string DisplayName { get; set; }
    }
}
