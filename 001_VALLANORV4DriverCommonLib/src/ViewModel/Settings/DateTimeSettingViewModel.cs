/*
 * Shows the date-time job setting as a row with an edit button that opens a window built by the
 * window factory under the key DateTime. Invoke reads ns0000:JobDateTime from the shared current
 * print settings. If that setting is unavailable, initialization stops early: no change
 * subscription, labels, visibility or ControlId are set. Otherwise the row is made enabled and
 * visible, and the button's CanExecute is refreshed on each change to that setting. CanExecute
 * allows opening only while the setting is available and not Off.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System;
using System.Text;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class DateTimeSettingViewModel : SettingViewModel
    {
        #region Constants

        public const string EDIT_DATETIME_WINDOW = "EDIT_DATETIME_WINDOW";

        #endregion

        #region Properties

        public PrinterSetting DateTimeSetting { get; set; }

        public string ButtonDisplayName { get; set; }

        #endregion

        #region ctor

        public DateTimeSettingViewModel()
            : base()
        {

        }

        #endregion


        #region Base class method overrides

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }
        #endregion

        #region ICommand implementations for Command Binding

        DelegateCommand _openDateTimeSettings = null;
        /// <summary>
        /// The command is created on first read and cached in _openDateTimeSettings, so the change
        /// handler notifies the instance the view bound to.
        /// </summary>
        public ICommand OpenDateTimeSettings
        {
            get
            {
                if (_openDateTimeSettings == null)
                {
                    _openDateTimeSettings = new DelegateCommand(
                        o => CanOpenDateTimeSettings(),
                        o => OpenDateTimeSettingsExecute());
                }

                return _openDateTimeSettings;
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// IsAvailable is stored before the early return, so it reflects the setting even when the
        /// rest of initialization is skipped.
        /// </summary>
        private void InitViewModel()
        {
            IsAvailable = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobDateTime"].IsAvailable;
            if (!IsAvailable)
                return;
            // Each call that gets past the availability check adds another handler to this event.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.PrinterSettingChanged += CurrentPrintSettings_PrinterSettingChanged;
            //initialize properties
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobDateTime"));
            ButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_ELLIP");

            IsEnabled = true;
            IsVisible = true;

            ControlId = "ns0000:JobDateTime";
            DateTimeSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobDateTime"];
        }

        /// <summary>
        /// Only a change to ns0000:JobDateTime makes bound controls query CanOpenDateTimeSettings
        /// again.
        /// </summary>
        private void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            if (settingName == "ns0000:JobDateTime" && this.OpenDateTimeSettings is DelegateCommand)
                (this.OpenDateTimeSettings as DelegateCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The check is repeated here rather than relying on IsAvailable, because availability can
        /// change after Invoke. Comparing in upper case means ns0000:OFF also counts as off.
        /// </summary>
        private bool CanOpenDateTimeSettings()
        {
            PrinterSetting setting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobDateTime"];
            return setting.IsAvailable == true &&
                    setting.GetCurrentValue().ToString().ToUpper() != "ns0000:Off".ToUpper();
        }

        private void OpenDateTimeSettingsExecute()
        {
            // A new window model is created by the factory on every execution and pushed onto the
            // window stack.
            WindowViewModel editPunchWindow = WindowViewModelFactory.GetWindowViewModel(this, "DateTime", null);
            WindowViewModelStackController.Current.Push(editPunchWindow, true);
        }
        #endregion
    }
}
