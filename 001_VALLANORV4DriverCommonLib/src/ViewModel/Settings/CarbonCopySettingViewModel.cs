/*
 * Shows the carbon-copy print setting as a checkbox, plus a command that opens a details window
 * for choosing trays. Invoke reads the current print settings; only when "ns0000:JobCarbonCopy" is
 * available does it build the checkbox and subscribe to checkbox changes and to constraint
 * completion. Checking the box while all six tray settings are Off opens the window with
 * _isCarbonCopyToggled set. Cancelling that window unchecks the box; any other result writes On.
 * Checking with a tray already on writes On directly, and unchecking writes Off. After constraints
 * complete, the checkbox is resynced from the model and the command's can-execute state is
 * re-queried.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.Util;
    using VALLANOR.V4DriverCommonLib.View;
    using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
    using System;
    using System.Windows.Input;

    public class CarbonCopySettingViewModel : SettingViewModel
    {
        public const string CARBON_COPY_SETTINGS_WINDOW_NAME = "CARBON_COPY_SETTINGS_WINDOW";
        private VALLANOR.V4DriverCommonLib.Model.Schema.PrinterSetting _carbonCopySetting;
        /// <summary>
        /// True only while the details window is open because checking the box opened it, so a
        /// Cancel can undo that check; a window opened from the button leaves the box alone.
        /// </summary>
        private bool _isCarbonCopyToggled = false;
        private PrintSettingsCollection _printSettingsCollection;
        private PrinterSettingDictionary _settingsList;
        private DelegateCommand _openCarbonCopySettings;
        

        public CarbonCopySettingViewModel()
        {
        }

        public override void Invoke()
        {
            // Settings state is loaded before the base Invoke runs.
            this.InitViewModel();
            base.Invoke();
        }

        public BaseCheckBox CarbonCopyCheckBox { get; set; }
        public string CCSettingsButtonDisplayName { get; set; }

        private bool canOpenCarbonCopySettings()
        {
            // IsAvailable is tested first, so a checkbox that was never created when the setting
            // is unavailable is not read.
            return this.IsAvailable && CarbonCopyCheckBox.IsChecked;
        }

        public ICommand OpenCarbonCopySettings
        {
            get
            {
                // Created on first read and reused afterwards, which is why the event handlers can
                // cast this property to DelegateCommand and raise RaiseCanExecuteChanged on the
                // same instance the view is bound to.
                return _openCarbonCopySettings ?? (_openCarbonCopySettings = new DelegateCommand(
                    o => this.canOpenCarbonCopySettings(),
                    o => OpenCarbonCopySettingsExecute()));
            }
        }

        private void OpenCarbonCopySettingsExecute()
        {
            WindowViewModel vm = WindowViewModelFactory.GetWindowViewModel(this, "CarbonCopy", null);
            // The factory result is checked for null; nothing is subscribed or pushed without a
            // window.
            if(vm!=null)
            {
                // The close handler is attached before the push, so the result is seen however the
                // window closes.
                vm.OnClosed += this.carbonCopySettingsWindowVM_OnClosed;
                WindowViewModelStackController.Current.Push(vm, true);
            }

        }

        /// <summary>
        /// Example: box checked with every tray Off sets the flag and opens the window; Cancel then
        /// unchecks the box. Cancel after opening from the button leaves the box as it was. Any
        /// non-Cancel result writes On.
        /// </summary>
        public void carbonCopySettingsWindowVM_OnClosed(WindowViewModel vm)
        {
            if (vm.Result == WindowResult.Cancel)
            {
                if (this._isCarbonCopyToggled)
                {
                    this.CarbonCopyCheckBox.IsChecked = false;
                }
            }
            else
            {
                this._carbonCopySetting.SetCurrentValue("ns0000:On");
            }
            // Cleared on every close, so a later button-opened window does not inherit a stale
            // toggle.
            this._isCarbonCopyToggled = false;
        }


        private void InitViewModel()
        {
            _printSettingsCollection = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            _settingsList = this._printSettingsCollection.SettingsList;
            // When unavailable, the method returns before any subscription, DisplayName or
            // checkbox is set, leaving CarbonCopyCheckBox null.
            this.IsAvailable = this._settingsList["ns0000:JobCarbonCopy"].IsAvailable;
            if (!this.IsAvailable)
            {
                return;
            }
            this._printSettingsCollection.OnConstraintsCompleted += this._printSettingsCollection_OnConstraintsCompleted;
            this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobCarbonCopy"));
            this.CCSettingsButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCarbonCopySettingsDisplayName_Button1");
            this.IsEnabled = true;
            this.IsVisible = true;
            this.ControlId = "ns0000:JobCarbonCopy";
            _carbonCopySetting = this._settingsList["ns0000:JobCarbonCopy"];
            this.CarbonCopyCheckBox = new BaseCheckBox();
            this.CarbonCopyCheckBox.IsEnabled = this._carbonCopySetting.IsEnabled;
            this.CarbonCopyCheckBox.DisplayName = this._carbonCopySetting.DisplayName;
            // The box is checked exactly when the current value is "ns0000:On".
            this.CarbonCopyCheckBox.SetChecked(this._carbonCopySetting.GetCurrentValue().Equals("ns0000:On"), false);             
            // Subscribed after the initial SetChecked, so that first sync does not reach this
            // handler.
            this.CarbonCopyCheckBox.CheckedChanged += CarbonCopyCheckBox_CheckedChanged;
        }

        private void _printSettingsCollection_OnConstraintsCompleted(object sender, EventArgs e)
        {
            if (OpenCarbonCopySettings is DelegateCommand)
            {
                // Constraints may have changed the setting's enabled state or value, so both are
                // copied back onto the checkbox.
                this.CarbonCopyCheckBox.IsEnabled = this._carbonCopySetting.IsEnabled;
                this.CarbonCopyCheckBox.SetChecked(this._carbonCopySetting.GetCurrentValue().Equals("ns0000:On"), false);
                (OpenCarbonCopySettings as DelegateCommand).RaiseCanExecuteChanged();
                
            }
        }
        private void CarbonCopyCheckBox_CheckedChanged(ICheckBox checkBox)
        {
            if (OpenCarbonCopySettings is DelegateCommand)
            {
                (OpenCarbonCopySettings as DelegateCommand).RaiseCanExecuteChanged();     
            }
            // With no tray selected, the window opens so one can be chosen, and On is written only
            // once it closes without Cancel; if any tray is already on, On is written at once.
            if (checkBox.IsChecked)
            {
                if ("ns0000:Off".Equals(_settingsList["ns0000:JobCarbonCopyTray1"].GetCurrentValue()) &&
                "ns0000:Off".Equals(_settingsList["ns0000:JobCarbonCopyTray2"].GetCurrentValue()) &&
                "ns0000:Off".Equals(_settingsList["ns0000:JobCarbonCopyTray3"].GetCurrentValue()) &&
                "ns0000:Off".Equals(_settingsList["ns0000:JobCarbonCopyTray4"].GetCurrentValue()) &&
                "ns0000:Off".Equals(_settingsList["ns0000:JobCarbonCopyTrayLCT"].GetCurrentValue()) &&
                     "ns0000:Off".Equals(_settingsList["ns0000:JobCarbonCopyTrayManual"].GetCurrentValue()))
                {
                    _isCarbonCopyToggled = true;
                    OpenCarbonCopySettings.Execute(null);  
                }
                else
                {
                    _carbonCopySetting.SetCurrentValue("ns0000:On");
                }
            }
            else
            {
                // Unchecking writes Off directly without opening the window.
                _carbonCopySetting.SetCurrentValue("ns0000:Off");
            }
        }
    }
}
