/*
 * Shows the account tracking setting as a button that opens its own window. Invoke sets the label
 * and enables the entry only when the device reports account tracking as enabled. The command
 * builds a new AccountTrackWindowViewModel and pushes it onto the window stack.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class AccountTrackSettingViewModel : SettingViewModel
    {
        private DelegateCommand _openAccountTrackWindow;

        public AccountTrackSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        public ICommand OpenAccountTrackWindow
        {
            get
            {
                if (_openAccountTrackWindow == null)
                {
                    _openAccountTrackWindow = new DelegateCommand((o) =>
                    {
                        openAccountTrackWindow();
                    });
                }

                return _openAccountTrackWindow;
            }
        }

        private void InitViewModel()
        {
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ACCT_TRACK_ELLIP");
            // This is an exact, case-sensitive match, so any device value other than "Enable",
            // such as "enable", leaves the entry disabled.
            IsEnabled = (PrintHelper.GetInstance().GetDeviceSettingValue("Config_AccountTrack") == "Enable");
            IsVisible = true;
            ControlId = "ns0000:JobAccountTrackDisplayName";
        }

        private void openAccountTrackWindow()
        {
            // A fresh window view model is built on every execution, so no state carries over from
            // an earlier opening.
            Windows.AccountTrackWindowViewModel accountTrackWindowVM = new Windows.AccountTrackWindowViewModel();
            WindowViewModelStackController.Current.Push(accountTrackWindowVM, true);
        }

    }
}
