/*
 * Mutable pairing of an image path string with a WPF Point; the constructor sets both, and the
 * properties read or replace them without any checks, so a null path is kept as is.
 */
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.Utility
{
    public class ImageData
    {
        private string imagePath;
        private Point position;

        public string ImagePath
        {
            get { return this.imagePath; }
            set { this.imagePath = value; }
        }
        public Point Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        public ImageData(string imagePath, Point position)
        {
            this.imagePath = imagePath;
            this.position = position;
        }
    }
}
