/*
 * Handles the page number setting and its Edit button. Invoke checks whether
 * "ns0000:JobPageNumber" is available. If it is not, nothing is wired up. If it is, it subscribes
 * to setting changes, sets the labels and makes the view visible and enabled. The
 * OpenPageNumberSettings command can run only while the setting is available and not Off, and it
 * is re-queried whenever that setting changes. Running it pushes the "PageNumber" window.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Text;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class PageNumberSettingViewModel : SettingViewModel
    {
        public const String EDIT_PAGENUMBER_WINDOW = "EDIT_PAGENUMBER_WINDOW";

        public PrinterSetting PageNumberSetting
        {
            get;
            set;
        }

        public String ButtonDisplayName
        {
            get;
            set;
        }

        private DelegateCommand _openPageNumberSettings;

        /// <summary>
        /// Created on first read and reused, so every RaiseCanExecuteChanged reaches the same
        /// instance that the view is bound to.
        /// </summary>
        public ICommand OpenPageNumberSettings
        {
            get
            {
                if (_openPageNumberSettings == null)
                {
                    _openPageNumberSettings = new DelegateCommand(o => CanOpenPageNumberSettings(), o => OpenPageNumberSettingsExecute());
                }
                return _openPageNumberSettings;
            }
        }

        public PageNumberSettingViewModel()
        { }
        
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            // An unavailable setting returns early, leaving PageNumberSetting null and the change
            // handler unsubscribed.
            IsAvailable = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobPageNumber"].IsAvailable;
            if (!IsAvailable)
                return;

            PrintSettingsManager.GetInstance().CurrentPrintSettings.PrinterSettingChanged += CurrentPrintSettings_PrinterSettingChanged;

            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                .GetString(PrintHelper.RemovePrefix("ns0000:JobPageNumber"));
            ButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                .GetString("LABEL_EDIT_ELLIP");
            IsEnabled = true;
            IsVisible = true;
            ControlId = "ns0000:JobPageNumber";
            PageNumberSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobPageNumber"];
        }

        private void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            // The setting name is compared exactly and case-sensitively, unlike the
            // case-insensitive checks in other views.
            if (settingName == "ns0000:JobPageNumber" && OpenPageNumberSettings is DelegateCommand)
            {
                (OpenPageNumberSettings as DelegateCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Reads the setting fresh on each call. For example, a value of "NS0000:OFF" upper-cases
        /// to match "ns0000:Off" and disables the button.
        /// </summary>
        private bool CanOpenPageNumberSettings()
        {
            var ps = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobPageNumber"];
            return ps.IsAvailable && (ps.GetCurrentValue().ToString().ToUpper() != "ns0000:Off".ToUpper());
        }

        private void OpenPageNumberSettingsExecute()
        {
            WindowViewModel window = WindowViewModelFactory.GetWindowViewModel(this, "PageNumber");
            WindowViewModelStackController.Current.Push(window, true);
        }
    }
}
