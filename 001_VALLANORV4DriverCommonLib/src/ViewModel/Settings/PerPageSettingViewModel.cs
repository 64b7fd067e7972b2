/*
 * Backs the per-page setting control. On Invoke it reads "ns0000:JobPerPageSetting" from the
 * current print settings. If that setting is unavailable, the control hides itself and stops
 * there. Otherwise it fills the labels, the setting and its companion list setting
 * "ns0000:JobPerPageSettingList". The edit command pushes a "PerPage" window view model onto the
 * window stack. It is enabled only while the control is available and the setting's value is not
 * Off. A PrinterSettingChanged subscription re-raises CanExecuteChanged whenever that setting
 * changes, so the edit button follows the current value.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class PerPageSettingViewModel : SettingViewModel
    {
        public const string EDIT_PER_PAGE_SETTING_WINDOW = "EDIT_PER_PAGE_SETTING_WINDOW";

        DelegateCommand _openSettings;
        public PrinterSetting PerPageSetting { get; set; }
        public string EditButtonDisplayName { get; set; }
        public PrinterSetting PerPageSettingList { get; set; }
        public string Title { get; set; }

        public PerPageSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        /// <summary>
        /// The value is read fresh from the settings on each query. Both sides are upper-cased
        /// before comparing, so "ns0000:off" in any letter case disables the command. Any other
        /// value enables it when IsAvailable is true.
        /// </summary>
        private bool canOpenSettings()
        {
            PrinterSetting settingName = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobPerPageSetting"];
            return this.IsAvailable && settingName.GetCurrentValue().ToString().ToUpper() != "ns0000:Off".ToUpper();
        }

        public ICommand OpenPerPageSettings
        {
            get
            {
                // The command is built on first read and cached. Every binding therefore gets the
                // same instance, and RaiseCanExecuteChanged in the change handler reaches the
                // command the view is listening to.
                if (_openSettings == null)
                    _openSettings = new DelegateCommand(
                        (object o) => { return canOpenSettings(); },
                        (object o) => { OpenSettingsExecute(); }
                    );
                return _openSettings;
            }
        }

        private void OpenSettingsExecute()
        {
            WindowViewModel vm = WindowViewModelFactory.GetWindowViewModel(this, "PerPage");
            WindowViewModelStackController.Current.Push(vm, true);
        }
        private void InitViewModel()
        {
            this.IsAvailable = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobPerPageSetting"].IsAvailable;
            // This returns before subscribing or loading anything. An unavailable setting leaves
            // the labels and settings at their defaults and attaches no change handler.
            if (!this.IsAvailable)
            {
                this.IsVisible = false;
                return;
            }
            PrintSettingsManager.GetInstance().CurrentPrintSettings.PrinterSettingChanged += new PrintSettingsCollection.SettingChangedHandler(CurrentPrintSettings_PrinterSettingChanged);
            ILocalizedStringLookup loc = ServiceLocator.Default.GetService<ILocalizedStringLookup>();
            DisplayName = loc.GetString(PrintHelper.RemovePrefix("ns0000:JobPerPageSetting"));
            this.EditButtonDisplayName = loc.GetString("JobPerPageSettingsDisplayName_EditList") + "...";
            this.IsEnabled = true;
            this.IsVisible = true;
            this.ControlId = "ns0000:JobPerPageSetting";
            PerPageSettingListUtil.SetDisplayNames();
            this.PerPageSettingList = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobPerPageSettingList"];
            this.PerPageSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobPerPageSetting"] as PrinterSetting;
            // Title comes from the setting's own DisplayName, not from the localized string
            // assigned to DisplayName above.
            this.Title = this.PerPageSetting.DisplayName;
        }

        private void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            if (settingName == "ns0000:JobPerPageSetting")
            {
                // Reading the property builds the command if no binding has read it yet, so the
                // check always succeeds and the event is raised.
                if (this.OpenPerPageSettings is DelegateCommand)
                    (this.OpenPerPageSettings as DelegateCommand).RaiseCanExecuteChanged();
            }  
        }
    }
}
