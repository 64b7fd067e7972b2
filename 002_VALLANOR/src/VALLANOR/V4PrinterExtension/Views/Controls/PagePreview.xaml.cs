/*
 * Code-behind for a preview content control whose one added property, ChangeDisplayModeVisiblity,
 * shows or hides HeaderArea and ChangeDisplayModeButton together.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// PagePreview.xaml の相互作用ロジック
    /// </summary>
    public partial class PagePreview : ContentControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PagePreview()
        {
            InitializeComponent();
        }

        public Visibility ChangeDisplayModeVisiblity
        {
            get { return (Visibility)GetValue(ChangeDisplayModeVisiblityProperty); }
            set { SetValue(ChangeDisplayModeVisiblityProperty, value); }
        }
        public static void OnChangeDisplayModeVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PagePreview pagePreview = obj as PagePreview;
            if (pagePreview != null)
            {
                // Both elements take the same value, so this property never shows one without the
                // other. The callback skips the registered default, so both keep their initial
                // visibility until the property first changes.
                pagePreview.HeaderArea.Visibility = pagePreview.ChangeDisplayModeVisiblity;
                pagePreview.ChangeDisplayModeButton.Visibility = pagePreview.ChangeDisplayModeVisiblity;
            }
        }

        public static readonly DependencyProperty ChangeDisplayModeVisiblityProperty =
           DependencyProperty.Register("ChangeDisplayModeVisiblity", typeof(Visibility), typeof(PagePreview), new FrameworkPropertyMetadata(Visibility.Visible, new PropertyChangedCallback(OnChangeDisplayModeVisibleChanged)));
    }
}
