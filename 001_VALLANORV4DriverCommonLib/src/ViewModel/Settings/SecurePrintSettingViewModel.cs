/*
 * Backs a button that opens the secure print window. Invoke makes the control visible, labelled
 * with the localized "JobHOLD_ON" string followed by "...". The cached command pushes a new
 * SecurePrintWindowViewModel onto the window stack each time it runs.
 */
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class SecurePrintSettingViewModel : SettingViewModel
    {
        DelegateCommand _openSecurePrintWindow;
        public WindowViewModel WindowViewModel
        {
            get;
            set;
        }

        public SecurePrintSettingViewModel(WindowViewModel WindowViewModel = null)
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
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobHOLD_ON") + "...";
        }

        public ICommand OpenSettingWindow
        {
            get
            {
                // The command is built once on first read. It has no can-execute predicate, so the
                // button stays executable whenever it is visible.
                if (_openSecurePrintWindow == null)
                    _openSecurePrintWindow = new DelegateCommand(
                        (object o) => { openSecurePrintWindow(); }
                    );
                return _openSecurePrintWindow;
            }
        }

        private void openSecurePrintWindow()
        {
            // A fresh SecurePrintWindowViewModel is created on every execution rather than reusing
            // an earlier one.
            WindowViewModel vm = new SecurePrintWindowViewModel();
            WindowViewModelStackController.Current.Push(vm, true);
        }
    }
}
