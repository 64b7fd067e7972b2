/*
 * Presents the header/footer setting as an on/off choice plus an edit button that opens a
 * header/footer window. InitViewModel, run from Invoke, subscribes to print setting changes, fills
 * labels and flags, and looks up the main and format-type settings. The button's command can run
 * only while the setting is available and not Off, and its enabled state is re-queried on each
 * change to that setting. Switching the setting to On also loads device settings into a new window
 * view model and saves them.
 */
using System;
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class HeaderFooterSettingViewModel : SettingViewModel
    {
        private DelegateCommand _openSettings;

        public PrinterSetting HeaderFooterSetting { get; set; }
        public PrinterSetting HeaderFooterTypeSetting { get; set; }

        public HeaderFooterSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        /// <summary>
        /// Reads the setting fresh from the settings manager on every call rather than using
        /// HeaderFooterSetting, and compares against Off without regard to case.
        /// </summary>
        private bool canOpenSettings()
        {
            PrinterSetting PunchSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobHeaderFooter"];
            return (PunchSetting.IsAvailable && ((PunchSetting.GetCurrentValue().ToString().ToUpper() != "ns0000:Off".ToUpper())));
        }

        public ICommand OpenHeaderFooterSettings
        {
            get
            {
                // Created once and cached, so the handler calls RaiseCanExecuteChanged on the same
                // instance the view holds.
                if (_openSettings == null)
                {
                    _openSettings = new DelegateCommand((o) => { return canOpenSettings(); }, (o) => { OpenSettingsExecute(); });
                }
                return _openSettings;
            }
        }

        private void OpenSettingsExecute()
        {
            WindowViewModelStackController.Current.Push(WindowViewModelFactory.GetWindowViewModel(this, "HeaderFooter", null), true);
        }

        public string ButtonDisplayName { get; set; }

        private void InitViewModel()
        {
            PrintSettingsManager.GetInstance().CurrentPrintSettings.PrinterSettingChanged += CurrentPrintSettings_PrinterSettingChanged;
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobHeaderFooter"));
            ButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_ELLIP");
            IsEnabled = true;
            // Visibility copies the setting's flag as it is at the time of this call only.
            IsVisible = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobHeaderFooter"].IsVisible;
            ControlId = "ns0000:JobHeaderFooter";

            HeaderFooterSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobHeaderFooter"];

            HeaderFooterTypeSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobHeaderFooterFormatType"];
            HeaderFooterTypeSetting.ShowLabel = false;
        }

        void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            if (settingName == "ns0000:JobHeaderFooter")
            {
                if (OpenHeaderFooterSettings is DelegateCommand)
                {
                    (OpenHeaderFooterSettings as DelegateCommand).RaiseCanExecuteChanged();
                }
                // This comparison is exact and case-sensitive, unlike the Off check in
                // canOpenSettings.
                if (HeaderFooterSetting.GetCurrentValue().ToString() == "ns0000:On")
                {
                    var Vm = new HeaderFooterWindowViewModel();
                    Vm.GetDeviceSettingsExecute(true);
                    Vm.Save();
                }
            }
        }
    }
}
