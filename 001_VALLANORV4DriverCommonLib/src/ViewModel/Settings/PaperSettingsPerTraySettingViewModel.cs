/*
 * Provides a button that opens the per-tray paper settings window. Invoke makes the view visible
 * and sets its label, and the command pushes the "PaperSettingsPerTray" window.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System.Text;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class PaperSettingsPerTraySettingViewModel : SettingViewModel
    {
        public PaperSettingsPerTraySettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();

            base.Invoke();
        }

        private void InitViewModel()
        {
            // Visibility is set without any availability check on a print setting.
            IsVisible = true;
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPaperSettingsName_PaperSettingsButton");
        }

        private DelegateCommand _openPaperPerTrayWindow;

        public ICommand OpenPaperSettingsPerTraySettingWindow
        {
            get
            {
                if (_openPaperPerTrayWindow == null)
                {
                    // Built with only an execute action and no CanExecute predicate, and created
                    // once on first read.
                    _openPaperPerTrayWindow = new DelegateCommand(o => openPaperPerTrayWindow());
                }
                return _openPaperPerTrayWindow;
            }
        }

        private void openPaperPerTrayWindow()
        {
            WindowViewModel window = WindowViewModelFactory.GetWindowViewModel(this, "PaperSettingsPerTray");
            WindowViewModelStackController.Current.Push(window, true);
        }
    }
}
