namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    public partial class UserSettingsWindow : ViewModelCancellableWindow
    {
        #region Constructor and Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="UserSettingsWindow"/> class.
        /// </summary>
        public UserSettingsWindow()
        {
            // Builds the window from its XAML; the window adds nothing beyond the base cancellable
            // window.
            InitializeComponent();
        }
        #endregion
    }
}
