/*
 * Offers a command that opens the language setting window; the window is created through the
 * window view model factory and pushed on the window stack. Invoke makes this view model visible
 * and sets its title from a localized label.
 */
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class LanguageSettingsViewModel : SettingViewModel
    {
        DelegateCommand _openLanguageSettingWindow;

        public LanguageSettingsViewModel()
        {
        }
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            IsVisible = true;
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LANGUAGE_SETTING_LABEL_TITLE_ELLIPS");
        }

        public ICommand OpenSettingWindow
        {
            get
            {
                if (_openLanguageSettingWindow == null)
                {
                    // Created on first access and reused afterwards; no can-execute check is
                    // supplied here.
                    _openLanguageSettingWindow = new DelegateCommand((o) => { openLanguageSettingWindow();});
                }
                return _openLanguageSettingWindow;
            }
        }

        private void openLanguageSettingWindow()
        {
            WindowViewModelStackController.Current.Push(WindowViewModelFactory.GetWindowViewModel(this, "LanguageSetting", null), true);
        }
    }
}
