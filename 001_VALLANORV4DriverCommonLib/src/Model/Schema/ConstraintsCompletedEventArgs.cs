using System;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    /// <summary>
    /// Class is responsible for storing ConstraintsCompletedEventArgs.
    /// </summary>
    public class ConstraintsCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConstraintsCompletedEventArgs"/> class.
        /// </summary>
        /// <param name="isAccepted">
        /// <c>true</c> if the user accepts warning/error, <c>false</c> otherwise.
        /// </param>
        public ConstraintsCompletedEventArgs(bool isAccepted)
        {
            this.IsAccepted = isAccepted;
        }

        /// <summary>
        /// The one-argument constructor leaves ConstrainedFeature null.
        /// </summary>
        public ConstraintsCompletedEventArgs(bool isAccepted, PrinterSetting constrainedFeature)
        {
            this.IsAccepted = isAccepted;
            this.ConstrainedFeature = constrainedFeature;
        }

        /// <summary>
        ///  Gets flag to check if the warning/error alert is accepted by the user.
        /// </summary>
        public bool IsAccepted { get; private set; }

        /// <summary>
        /// Null when the event args were built without a feature, so readers must check it first.
        /// </summary>
        public PrinterSetting ConstrainedFeature { get; private set; }
    }
}
