/*
 * Code-behind for the ImageEditFavoriteDelete view; its constructor only loads its XAML.
 */
namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    public partial class ImageEditFavoriteDelete
    {
        public ImageEditFavoriteDelete()
        {
            InitializeComponent();
        }
    }
}
