/*
 * Shows the booklet setting as a button that opens the booklet window. Invoke subscribes to print
 * setting changes and reads JobBooklet. The command can run only while that setting is not Off,
 * and the change handler raises CanExecuteChanged so the button re-checks after a JobBooklet
 * change. Executing the command pushes the window view model registered as "Booklet".
 */
using System;
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;


namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class BookletSettingViewModel2 : SettingViewModel
    {
        #region Declaration

        public PrinterSetting BookletSetting { get; set; }

        private DelegateCommand _openBookletSettings;
        #endregion

        #region Contructor
        public BookletSettingViewModel2() : base()
        {

        }

        #endregion

        #region Methods
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }


        /// <summary>
        /// This reads BookletSetting, so Invoke must run before the command's CanExecute is
        /// queried. The Off test ignores letter case, so "NS0000:OFF" and "ns0000:Off" both block
        /// the command.
        /// </summary>
        private bool canOpenBookletSettings()
        {
            bool isAvailable = false;

            if (BookletSetting.GetCurrentValue().ToString().ToUpper() != "ns0000:Off".ToUpper())
            {
                isAvailable = true;
            }

            return isAvailable;
        }

        public ICommand OpenBookletSettings
        {
            get
            {
                if (_openBookletSettings == null)
                {
                    _openBookletSettings = new DelegateCommand(
                        (o) =>
                        {
                            return canOpenBookletSettings();
                        },
                        (o) =>
                        {
                            OpenBookletSettingsExecute();
                        });
                }

                return _openBookletSettings;
            }
        }

        private void OpenBookletSettingsExecute()
        {
            WindowViewModelStackController.Current.Push(WindowViewModelFactory.GetWindowViewModel(this, "Booklet"), true);
        }

        /// <summary>
        /// Initialize the View model.
        /// </summary>
        private void InitViewModel()
        {

            // The subscription is made before BookletSetting is assigned below. The handler only
            // raises CanExecuteChanged and does not read the setting itself.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.PrinterSettingChanged += CurrentPrintSettings_PrinterSettingChanged;

            // localized featurename
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobLayout");
            // localized featurename
            ButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobLayout_Button");

            IsEnabled = true;
            IsVisible = true;
            ControlId = "ns0000:JobBooklet";
            BookletSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobBooklet"];
        }

        /// <summary>
        /// setting for button
        /// </summary>
        public string ButtonDisplayName { get; set; }

        private void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            // The name match ignores letter case, and changes to other settings are ignored.
            // Unlike the binding margin view model, this handler does not recompute visibility or
            // a button flag.
            if (settingName.ToUpper() == "ns0000:JobBooklet".ToUpper() && (object)OpenBookletSettings is DelegateCommand)
            {
                ((object)OpenBookletSettings as DelegateCommand).RaiseCanExecuteChanged();
            }
        }
        #endregion
    }
}
