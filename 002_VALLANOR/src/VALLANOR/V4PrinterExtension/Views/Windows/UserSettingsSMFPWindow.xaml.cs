namespace VALLANOR.V4PrinterExtension.Views.Windows
{
    public partial class UserSettingsSMFPWindow : ViewModelCancellableWindow
    {
        #region Constructor and Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="UserSettingsSMFPWindow"/> class.
        /// </summary>
        public UserSettingsSMFPWindow()
        {
            // Builds the window from its XAML; the markup shown declares no handlers, so all
            // behaviour comes from the base window and its view model.
            InitializeComponent();
        }

        #endregion
    }
}
