using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System.Text;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    /// <summary>
    /// ViewModel for User Setting
    /// </summary>
    public class UserSettingViewModelType1 : SettingViewModel
    {        
        #region Private variables
        private DelegateCommand _openUserSettings;
        #endregion

        #region Public Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        public UserSettingViewModelType1()
            : base()
        {           
        }
        /// <summary>
        /// Method overrides Invoke() on the base class
        /// 
        /// </summary>
        public override void Invoke()
        {
            // Initialisation must precede the base Invoke, which works with the values set here.
            this.InitViewModel();
            base.Invoke();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Command that opens the user settings window
        /// </summary>
        public ICommand OpenUserSettings
        {
            get
            {
                if (_openUserSettings == null)
                {
                    // The command is created once and the same instance is returned on every later
                    // access.
                    _openUserSettings = new DelegateCommand((o) => OpenUserSettingsExecute());
                }

                return _openUserSettings;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Opens the user settings window
        /// </summary>
        private void OpenUserSettingsExecute()
        {
            // Open new window
            WindowViewModelStackController.Current.Push(new UserSettingsSMFPWindowViewModel(null), true);
        }

        /// <summary>
        /// Initializes the ViewModel
        /// </summary>
        private void InitViewModel()
        {
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_Button1");
            // Always enabled and visible, with no dependency on the device configuration.
            IsEnabled = true;
            IsVisible = true;
            // Same control id and caption as UserSettingViewModel, so the two are alternatives for
            // the same setting.
            ControlId = "ns0000:JobUserSetDisplayName";
        }
        #endregion
    }
}
