using System.Windows;

namespace VALLANOR.V4PrinterExtension.Converters
{
    /// <summary>
    /// Pairs a resource folder with a drawing offset; the converter keys these by file name and
    /// appends that name to ImagePath to build the full pack URI.
    /// </summary>
    public class ImageData
    {
        private string imagePath;
        private Point position;

        /// <summary>
        /// Sets and Gets image path
        /// </summary>
        public string ImagePath
        {
            get { return imagePath; }
            set { imagePath = value; }
        }

        /// <summary>
        /// Sets and Gets image position
        /// </summary>
        public Point Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageData"/> class.
        /// </summary>
        /// <param name="imagePath">The image path.</param>
        /// <param name="position">The position.</param>
        public ImageData(string imagePath, Point position) { this.imagePath = imagePath; this.position = position; }
    }
}
