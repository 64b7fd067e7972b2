/*
 * Editor window base class built on the shared cancellable window, whose constructor paints each
 * instance's background WhiteSmoke.
 */
using System.ComponentModel;
using System.Windows;
using System.Drawing;
using System.Windows.Media;

namespace QPBEditor.Views
{
    public class ViewModelCancellableWindowQPB : VALLANOR.V4PrinterExtension.Views.ViewModelCancellableWindow
    {
        public ViewModelCancellableWindowQPB()
        {
            Background = System.Windows.Media.Brushes.WhiteSmoke;
        }
        
        private void ViewModelCancellableWindow_Closing(object sender, CancelEventArgs e)
        {
            
        }
    }
}
