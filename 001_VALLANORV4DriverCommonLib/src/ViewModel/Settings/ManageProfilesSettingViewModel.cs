/*
 * Shows a button setting that opens the profile-management window. Invoke fills in the control id,
 * localized label, visibility flags and the PostScript flag. The command pushes a new
 * profile-management window view model onto the shared window stack, built with the parent window
 * given to the constructor.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class ManageProfilesSettingViewModel : SettingViewModel
    {
        #region Member Variables
        /// <summary>
        /// Parent window kept from construction and handed to every profile window this setting
        /// opens.
        /// </summary>
        private WindowViewModel parentWindow;
        private DelegateCommand _openManageProfiles;
        #endregion

        public ManageProfilesSettingViewModel(WindowViewModel parentView)
        {
            parentWindow = parentView;
        }

        #region Methods

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        public ICommand OpenManageProfiles
        {
            get
            {
                if (_openManageProfiles == null)
                {
                    // The command is created on first read and the same instance is returned
                    // afterwards, so bindings share one command.
                    _openManageProfiles = new DelegateCommand((o) => OpenManageProfilesExecute());
                }
                return _openManageProfiles;
            }
        }

        private void OpenManageProfilesExecute()
        {
            // Each execution pushes a fresh window view model. Repeated clicks stack separate
            // instances.
            WindowViewModelStackController.Current.Push(new ManageProfilesWindowViewModel(parentWindow), true);
        }

        #endregion

        #region Properties

        public bool IsV4PS
        {
            get;
            set;
        }

        public string ManageProfilesButton
        {
            get;
            set;
        }

        #endregion

        #region UILogic
        private void InitViewModel()
        {
            Feature ManageProfilesFeature = new Feature("ManageProfiles");
            base.ControlId = "ManageProfiles";
            // The same localized key supplies both the setting's display name and the button text.
            this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MANAGE_PROFILE_BUTTON");
            ManageProfilesButton = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(@"MANAGE_PROFILE_BUTTON");
            this.IsEnabled = true;
            this.IsVisible = true;
            // Copied once per Invoke from the print helper. Later changes to that flag are not
            // reflected until Invoke runs again.
            this.IsV4PS = PrintHelper.GetInstance().IsPS;
        }

        #endregion
    }
}
