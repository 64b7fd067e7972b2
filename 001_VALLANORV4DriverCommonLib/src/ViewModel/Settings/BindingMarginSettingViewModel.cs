/*
 * Shows the binding shift setting with a button that opens its detail window. Invoke subscribes to
 * print setting changes, sets the labels and reads the JobBindShift setting. When that setting
 * changes, the handler re-evaluates the command, which recomputes visibility, runs an optional
 * callback when visibility flips, and updates ButtonIsEnabled. Executing the command pushes the
 * window view model registered as "BindShift".
 */
using System;
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class BindingMarginSettingViewModel : SettingViewModel
    {
        #region Declaration

        public const string BINDING_MARGIN_WINDOW_NAME = "BINDING_MARGIN_WINDOW";
        public PrinterSetting BindingMarginSetting { get; set; }
        /// <summary>
        /// This is the backing field for ButtonIsEnabled. InitViewModel writes it directly, so that
        /// first value raises no change notification.
        /// </summary>
        public bool _ButtonIsEnabled = false;
        /// <summary>
        /// True when the last availability check changed IsVisible; it decides whether the callback
        /// runs.
        /// </summary>
        private bool callaction;
        private Action action;

        private DelegateCommand _openBindingMarginSettings;
        public bool ButtonIsEnabled
        {
            get
            {
                return _ButtonIsEnabled;
            }
            set
            {
                if (_ButtonIsEnabled != value)
                {
                    _ButtonIsEnabled = value;
                    OnPropertyChanged("ButtonIsEnabled");
                }
            }
        }


        #endregion
        public BindingMarginSettingViewModel() : base()
        {
        }
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        /// <summary>
        /// This also serves as the command's CanExecute, so each evaluation can change IsVisible
        /// and run the callback, not only return a value.
        /// </summary>
        private bool canOpenBindingMarginSettings()
        {
            var setting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobBindShift"] as Feature;

            // The setting is available when it is a Feature, is marked available, and its current
            // value is not Off in any letter case. "ns0000:On" qualifies, as does any other option
            // that is not Off.
            bool isAvailable = setting != null
                && setting.IsAvailable == true
                && setting.GetCurrentValue().ToString().ToUpper() != "ns0000:Off".ToUpper();
            //Check Whether it will call action
            callaction = ((IsVisible == isAvailable) ? false : true);
            IsVisible = isAvailable;
            if(action != null && callaction)
            {
                action();
            }
            return isAvailable;
        }

        /// <summary>
        /// Stores a single callback and replaces any earlier one; it runs from the availability
        /// check whenever visibility changes.
        /// </summary>
        public void SetAction(Action animation)
        {
            action = animation;
        }

        public ICommand OpenBindingMarginSettings
        {
            get
            {
                if (_openBindingMarginSettings == null)
                {
                    _openBindingMarginSettings = new DelegateCommand(
                        (o) =>
                        {
                            return canOpenBindingMarginSettings();
                        },
                        (o) =>
                        {
                            OpenBindingMarginSettingsExecute();
                        });
                }

                return _openBindingMarginSettings;
            }
        }

        private void OpenBindingMarginSettingsExecute()
        {
            // 今回は、WindowViewModelFactoryにBindingMarginをBindShiftという名前で登録しているため,wrapperの引数にBindShiftを指定する
            WindowViewModelStackController.Current.Push(WindowViewModelFactory.GetWindowViewModel(this, "BindShift"), true);
        }

        /// <summary>
        /// setting for button
        /// </summary>
        public string ButtonDisplayName { get; set; }

        /// <summary>
        /// Initialize the View model.
        /// </summary>
        private void InitViewModel()
        {
            PrintSettingsManager.GetInstance().CurrentPrintSettings.PrinterSettingChanged += CurrentPrintSettings_PrinterSettingChanged;


            // localized featurename
            ButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobBindShiftDisplayName_Button1");

            // localized featurename
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobBindShift"));


            IsEnabled = true;
            IsVisible = true;
            ControlId = "ns0000:JobBindShift";
            BindingMarginSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobBindShift"];

            // At start the button is enabled only for the exact value "ns0000:On". After a setting
            // change, the not-Off rule in canOpenBindingMarginSettings decides instead.
            if (BindingMarginSetting.GetCurrentValue().Equals("ns0000:On"))
            {
                _ButtonIsEnabled = true;
                return;
            }
            _ButtonIsEnabled = false;

        }

        private void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            // Only a change to JobBindShift matters here. CanExecuteChanged is raised first, then
            // the check runs again to set ButtonIsEnabled, which notifies only when the value
            // differs.
            if (settingName == "ns0000:JobBindShift" && (object)OpenBindingMarginSettings is DelegateCommand)
            {
                ((object)OpenBindingMarginSettings as DelegateCommand).RaiseCanExecuteChanged();
                ButtonIsEnabled = canOpenBindingMarginSettings();
                return;
            }
        }
    }
}
