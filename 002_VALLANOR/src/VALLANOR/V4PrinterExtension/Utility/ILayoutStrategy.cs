using System.Windows;
// ReSharper disable CheckNamespace
namespace VALLANOR.V4PrinterExtension.Utility
// ReSharper restore CheckNamespace
{
    // ReSharper disable InconsistentNaming
    internal interface ILayoutStrategy
    // ReSharper restore InconsistentNaming
    {
        /// <summary>
        /// Total size of measured sizes.
        /// </summary>
        Size ResultSize { get; }

        /// <summary>
        /// Total size of measured sizes.
        /// </summary>
        Size ResultSize2Col { get;  }

        /// <summary>
        /// Calculate positions.
        /// </summary>
        /// <param name="availableSize">Size that WrapPanel has available.</param>
        /// <param name="sizes">Measured sizes.</param>
        void Calculate(Size availableSize, Size[] sizes);

        /// <summary>
        /// Calculate positions for two columns.
        /// </summary>
        /// <param name="availableSize">Size that WrapPanel has available.</param>
        /// <param name="measuresLeft">Measured sizes left.</param>
        /// <param name="measuresRight">Measured sizes right.</param>
        void Calculate2Col(Size availableSize, Size[] measuresLeft, Size[] measuresRight);

        /// <summary>
        /// Returns Rect for given index.
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Rect</returns>
        Rect GetPosition(int index);

        /// <summary>
        /// Returns Rect for given col and index.
        /// </summary>
        /// <param name="col">Col</param>
        /// <param name="index">Index</param>
        Rect GetPosition2Col(int col, int index);

        /// <summary>
        /// Returns index of structure element that contains given point.
        /// </summary>
        /// <param name="position">Position </param>
        /// <returns>Index</returns>
        int GetIndex(Point position);

        /// <summary>
        /// Returns index of structure element that contains given point starting from current index.
        /// </summary>
        /// <param name="col">Column</param>
        /// <param name="position">Position</param>
        /// <param name="currIndex">Current item index</param>
        int GetIndex2Col(int col, Point position, int currIndex);
    }
    // ReSharper restore CheckNamespace
}
