/*
 * Drives the job hold (output method) setting and its two follow-up buttons, one for secure print
 * and one for saving in a user box. Invoke must run first: InitViewModel loads the
 * "ns0000:JobHold" setting into HoldSetting and works out which buttons apply from the options it
 * offers, and every later method reads that setting. It also subscribes to two events on the
 * current print settings. A JobHold change re-raises CanExecuteChanged on both commands, and a
 * finished constraint pass runs ShowSubWindows and SetIsEnabled. ShowSubWindows opens a detail
 * window when the chosen hold mode still lacks its data, such as a job ID, hold key, box number or
 * password. Otherwise it records the value in PreviousSelection.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System;
using System.Text;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    /// <summary>
    /// Besides holding state for the view, the CanExecute checks of the two commands write back the
    /// button visibility flags, so re-querying a command also refreshes whether its button is
    /// shown.
    /// </summary>
    public class OutputMethodSettingViewModel : SettingViewModel
    {
        /// <summary>
        /// Backing field for IsVisibleSecurePrintButton; only canOpenSecurePrintSettings assigns
        /// it.
        /// </summary>
        private bool _isVisibleSecurePrintButton;
        /// <summary>
        /// The "ns0000:JobHold" setting, assigned in InitViewModel; it is null until Invoke has
        /// run.
        /// </summary>
        public PrinterSetting HoldSetting
        {
            get;
            set;
        }

        public string SecurePrintDisplayName
        {
            get;
            set;
        }

        public string SaveInUserBoxDisplayName
        {
            get;
            set;
        }

        /// <summary>
        /// Set by SetIsEnabled to the opposite of the queue's SecurePrintOnly flag.
        /// </summary>
        public bool SecurePrintIsEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// True only when the hold setting is available and offers an "ns0000:On" option;
        /// canOpenSecurePrintSettings ANDs it into its result.
        /// </summary>
        public bool SecurePrintIsVisible
        {
            get;
            set;
        }

        /// <summary>
        /// True only when the hold setting is available and offers an "ns0000:Store" option;
        /// canOpenSaveInUserBoxSettings ANDs it into its result.
        /// </summary>
        public bool SaveInUserBoxIsVisible
        {
            get;
            set;
        }

        private DelegateCommand _openSecurePrintWindow;
        private DelegateCommand _openSaveInUserBoxWindow;
        /// <summary>
        /// Backing field for IsVisibleSaveInUserBoxButton; only canOpenSaveInUserBoxSettings
        /// assigns it.
        /// </summary>
        private bool _isVisibleSaveInUserBoxButton;

        public OutputMethodSettingViewModel()
        { }

        public override void Invoke()
        {
            // The view model must be initialised before the base Invoke, so that HoldSetting and
            // the labels exist when the base class runs.
            InitViewModel();
            base.Invoke();
        }

        public bool IsVisibleSecurePrintButton
        {
            get
            {
                return _isVisibleSecurePrintButton;
            }
            set
            {
                _isVisibleSecurePrintButton = value;
                OnPropertyChanged("IsVisibleSecurePrintButton");
            }
        }

        public bool IsVisibleSaveInUserBoxButton
        {
            get
            {
                return _isVisibleSaveInUserBoxButton;
            }
            set
            {
                _isVisibleSaveInUserBoxButton = value;
                OnPropertyChanged("IsVisibleSaveInUserBoxButton");
            }
        }

        /// <summary>
        /// CanExecute for the secure print command. The current hold value must be one of three
        /// secure-style options, compared case-insensitively, and the secure print option must
        /// exist. For example, "NS0000:ON_SECURE" matches, but it still gives false if
        /// SecurePrintIsVisible is false. HoldSetting must already be set.
        /// </summary>
        private bool canOpenSecurePrintSettings()
        {
            PrinterSetting joh = this.HoldSetting;
            bool result = false;
            string holdvalue = joh.GetCurrentValue().ToString();
            if (String.Compare(holdvalue, "ns0000:On", StringComparison.OrdinalIgnoreCase) == 0
                || String.Compare(holdvalue, "ns0000:ON_SECURE", StringComparison.OrdinalIgnoreCase) == 0
                || String.Compare(holdvalue, "ns0000:ON_SECURE_ENCRYPT", StringComparison.OrdinalIgnoreCase) == 0)
            {
                result = true;
            }
            result = result && this.SecurePrintIsVisible;
            // This is a side effect: each CanExecute evaluation also updates the button's
            // visibility, and raises the property change.
            IsVisibleSecurePrintButton = result;
            return result;
        }

        /// <summary>
        /// CanExecute for the save-in-user-box command. It follows the same pattern for the three
        /// store-style values: "ns0000:Store", "ns0000:StorePrint" and "ns0000:ON_STORE". It gives
        /// true only if SaveInUserBoxIsVisible is also true.
        /// </summary>
        private bool canOpenSaveInUserBoxSettings()
        {
            PrinterSetting joh = this.HoldSetting;
            bool result = false;
            string holdvalue = joh.GetCurrentValue().ToString();
            if (String.Compare(holdvalue, "ns0000:Store", StringComparison.OrdinalIgnoreCase) == 0
                || String.Compare(holdvalue, "ns0000:StorePrint", StringComparison.OrdinalIgnoreCase) == 0
                || String.Compare(holdvalue, "ns0000:ON_STORE", StringComparison.OrdinalIgnoreCase) == 0)
            {
                result = true;
            }
            result = result && this.SaveInUserBoxIsVisible;
            // As with secure print, evaluating CanExecute updates the button's visibility.
            IsVisibleSaveInUserBoxButton = result;
            return result;
        }

        private void InitViewModel()
        {
            this.HoldSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobHold"];
            // If the setting is not a Feature, initialisation stops here. No events are hooked,
            // and both visibility flags keep their default of false.
            if ((this.HoldSetting as Feature) == null)
                return;
            Feature joh = this.HoldSetting as Feature;
            // Starts PreviousSelection at the hold value current when the view opens.
            PreviousSelection = this.HoldSetting.GetCurrentValue().ToString();

            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                .GetString("JobHold");

            if (PrintHelper.GetInstance().IsPS)
            {
                HoldSetting.IsEnabled = false;
            }
            // Applies the SecurePrintOnly queue flag before the event handlers are hooked.
            SetIsEnabled();
            PrintSettingsManager.GetInstance().CurrentPrintSettings.PrinterSettingChanged += CurrentPrintSettings_PrinterSettingChanged;
            // OnConstraintsCompleted drives HoldSettingChanged, which may open a detail window
            // once constraints have settled on a new hold value.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.OnConstraintsCompleted += HoldSettingChanged;
            if (HoldSetting.IsAvailable)
            {
                // The option name is matched case-insensitively by upper-casing both sides. A
                // setting that is not available hides the secure print button whatever options it
                // has.
                if (joh.OptionList.Find(p => p.OptionName.ToUpper() == "ns0000:On".ToUpper()) != null)
                {
                    SecurePrintIsVisible = true;
                }
                else
                {
                    SecurePrintIsVisible = false;
                }
            }
            else
                SecurePrintIsVisible = false;

            if (HoldSetting.IsAvailable)
            {
                // The same check for the "ns0000:Store" option decides whether the user box button
                // can appear.
                if (joh.OptionList.Find(p => p.OptionName.ToUpper() == "ns0000:Store".ToUpper()) != null)
                {
                    SaveInUserBoxIsVisible = true;
                }
                else
                {
                    SaveInUserBoxIsVisible = false;
                }
            }
            else
                SaveInUserBoxIsVisible = false;

            // Both are called only for their side effect of setting the two button visibility
            // properties; their return values are ignored.
            canOpenSecurePrintSettings();
            canOpenSaveInUserBoxSettings();

            // The localized labels get "..." appended, marking buttons that open a further window.
            SecurePrintDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                .GetString("JobHOLD_ON") + "...";
            SaveInUserBoxDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                .GetString("JobHOLD_STORE") + "...";

            // Reading the command property creates the command if needed. Raising
            // CanExecuteChanged makes bound controls re-query canOpen..., which refreshes
            // visibility as well.
            if (OpenSecurePrintSettingWindow is DelegateCommand)
            {
                (OpenSecurePrintSettingWindow as DelegateCommand).RaiseCanExecuteChanged();
            }

            if (OpenSaveInUserBoxSettingWindow is DelegateCommand)
            {
                (OpenSaveInUserBoxSettingWindow as DelegateCommand).RaiseCanExecuteChanged();
            }


            FeatureOptionIconPathLoader.MakeFeatureIconConditions(joh);
            joh.UpdateImagePaths();
        }

        /// <summary>
        /// Reacts only to the JobHold setting, matched case-insensitively; changes to any other
        /// setting are ignored.
        /// </summary>
        private void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            if (OpenSecurePrintSettingWindow is DelegateCommand && OpenSaveInUserBoxSettingWindow is DelegateCommand &&
                String.Compare(settingName, "ns0000:JobHold", StringComparison.OrdinalIgnoreCase) == 0)
            {
                (OpenSecurePrintSettingWindow as DelegateCommand).RaiseCanExecuteChanged();
                (OpenSaveInUserBoxSettingWindow as DelegateCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// When the queue flag SecurePrintOnly_Flag is 1, it forces hold to "ns0000:On", locks the
        /// control and runs ShowSubWindows, so the secure print window can open if the job ID or
        /// hold key is empty. Any other flag value unlocks the control.
        /// </summary>
        public void HandleSecurePrintOnly()
        {
            if (PrintHelper.GetInstance().GetQueuePropertyBagInt("SecurePrintOnly_Flag") == 1)
            {
                this.HoldSetting.SetCurrentValue("ns0000:On");
                HoldSetting.IsEnabled = false;
                ShowSubWindows();
            }
            else
                this.HoldSetting.IsEnabled = true;
        }
        /// <summary>
        /// Runs after each constraint pass. It does nothing while the manager reports constraints
        /// disabled, so no window opens and the enabled state is not re-applied.
        /// </summary>
        private void HoldSettingChanged(object sender, EventArgs e)
        {
            if (PrintSettingsManager.GetInstance().IsConstraintsDisabled)
                return;
            ShowSubWindows();
            SetIsEnabled();
        }

        /// <summary>
        /// The last hold value whose details were complete, or were confirmed in a detail window
        /// with a result other than Cancel. It is not updated while a window is pending or when
        /// popups are disabled.
        /// </summary>
        public string PreviousSelection
        {
            get;
            set;
        }

        public void ShowSubWindows()
        {
            // The detail values below are read from a PrintSettingsCollection built from the
            // current print settings.
            PrintSettingsCollection tmpSettings = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

            // An empty string stands for "not set". It stays empty when the setting entry or its
            // value is null.
            string jobKMJobID = "";
            string jobHoldKey = "";
            if (tmpSettings.SettingsList["ns0000:JobKMJobID"] != null && tmpSettings.SettingsList["ns0000:JobKMJobID"].GetCurrentValue() != null)
            {
                jobKMJobID = tmpSettings.SettingsList["ns0000:JobKMJobID"].GetCurrentValue().ToString();
            }
            if (tmpSettings.SettingsList["ns0000:JobHoldKey"] != null && tmpSettings.SettingsList["ns0000:JobHoldKey"].GetCurrentValue() != null)
            {
                jobHoldKey = tmpSettings.SettingsList["ns0000:JobHoldKey"].GetCurrentValue().ToString();
            }
            // The box number is kept as an object and tested below for both null and an empty
            // string.
            var boxNum = tmpSettings.SettingsList["ns0000:JobBoxNum"].GetCurrentValue();

            string passShare = string.Empty;
            // The password is read only when its setting is available. If it is unavailable it
            // stays empty, which counts as missing for the secure modes.
            if (tmpSettings.SettingsList["ns0000:JobHOLDPASS"].IsAvailable)
            {
                passShare = tmpSettings.SettingsList["ns0000:JobHOLDPASS"].GetCurrentValue().ToString();
            }

            // The current value is upper-cased once and compared with upper-cased option names.
            // For example, "ns0000:StorePrint" becomes "NS0000:STOREPRINT" and selects the third
            // branch.
            string cur = HoldSetting.GetCurrentValue().ToString().ToUpper();
            if (cur == "ns0000:On".ToUpper())
            {
                // For "On", a missing job ID opens the secure print window when that setting is
                // available. Only when job ID is unavailable does an empty but available hold key
                // open the same window.
                if (jobKMJobID == string.Empty && tmpSettings.SettingsList["ns0000:JobKMJobID"].IsAvailable)
                {
                    // With initialization popups disabled, the method returns without opening a
                    // window and without updating PreviousSelection.
                    if (!PrintHelper.GetInstance().IsEnableInitializationPopup)
                    {
                        return;
                    }
                    WindowViewModel window = WindowViewModelFactory.GetWindowViewModel(this, "SecurePrint");
                    if (window != null)
                    {
                        // The close handler records PreviousSelection once the user confirms.
                        window.OnClosed += SubWindow_OnClosed;
                        WindowViewModelStackController.Current.Push(window, true);
                    }
                }
                else if (tmpSettings.SettingsList["ns0000:JobKMJobID"].IsAvailable == false && jobHoldKey == string.Empty && tmpSettings.SettingsList["ns0000:JobHoldKey"].IsAvailable == true)
                {
                    if (!PrintHelper.GetInstance().IsEnableInitializationPopup)
                    {
                        return;
                    }
                    WindowViewModel window = WindowViewModelFactory.GetWindowViewModel(this, "SecurePrint");
                    if (window != null)
                    {
                        window.OnClosed += SubWindow_OnClosed;
                        WindowViewModelStackController.Current.Push(window, true);
                    }
                }
                else
                {
                    // The details are already present, so the current value is accepted at once.
                    PreviousSelection = this.HoldSetting.GetCurrentValue().ToString();
                }
            }
            else if (cur == "ns0000:Store".ToUpper())
            {
                // For "Store", a null or empty box number opens the user box window.
                if (boxNum == null || string.IsNullOrEmpty(boxNum.ToString()))
                {
                    if (!PrintHelper.GetInstance().IsEnableInitializationPopup)
                    {
                        return;
                    }
                    WindowViewModel window = WindowViewModelFactory.GetWindowViewModel(this, "SaveInUserBox");
                    if (window != null)
                    {
                        window.OnClosed += SubWindow_OnClosed;
                        WindowViewModelStackController.Current.Push(window, true);
                    }
                }
                else
                {
                    PreviousSelection = this.HoldSetting.GetCurrentValue().ToString();
                }
            }
            else if (cur == "ns0000:StorePrint".ToUpper())
            {
                // "StorePrint" needs a box number as well, and uses the same window and rules as
                // "Store".
                if (boxNum == null || string.IsNullOrEmpty(boxNum.ToString()))
                {
                    if (!PrintHelper.GetInstance().IsEnableInitializationPopup)
                    {
                        return;
                    }
                    WindowViewModel window = WindowViewModelFactory.GetWindowViewModel(this, "SaveInUserBox");
                    if (window != null)
                    {
                        window.OnClosed += SubWindow_OnClosed;
                        WindowViewModelStackController.Current.Push(window, true);
                    }
                }
                else
                {
                    PreviousSelection = this.HoldSetting.GetCurrentValue().ToString();
                }
            }
            else if (cur == "ns0000:ON_SECURE".ToUpper())
            {
                // The secure modes need a password. This window is constructed directly rather
                // than through WindowViewModelFactory, so it is never null.
                if (passShare == string.Empty) //if pass is null open Dialog
                {
                    if (!PrintHelper.GetInstance().IsEnableInitializationPopup)
                    {
                        return;
                    }

                    UserSettingsSMFPWindowViewModel window = new UserSettingsSMFPWindowViewModel(this);
                    window.OnClosed += SubWindow_OnClosed;
                    WindowViewModelStackController.Current.Push(window, true);
                }
                else
                {
                    PreviousSelection = this.HoldSetting.GetCurrentValue().ToString();
                }
            }
            else if (cur == "ns0000:ON_SECURE_ENCRYPT".ToUpper())
            {
                // The encrypted secure mode uses the same password check and window as ON_SECURE.
                if (passShare == string.Empty) //if pass is null open Dialog
                {
                    if (!PrintHelper.GetInstance().IsEnableInitializationPopup)
                    {
                        return;
                    }

                    UserSettingsSMFPWindowViewModel window = new UserSettingsSMFPWindowViewModel(this);
                    window.OnClosed += SubWindow_OnClosed;
                    WindowViewModelStackController.Current.Push(window, true);
                }
                else
                {
                    PreviousSelection = this.HoldSetting.GetCurrentValue().ToString();
                }
            }
            else
            {
                // Any other hold value, such as off, needs no details and is recorded straight
                // away.
                PreviousSelection = this.HoldSetting.GetCurrentValue().ToString();
            }
        }

        private void SubWindow_OnClosed(WindowViewModel vm)
        {
            // The handler detaches itself, so each pushed window updates PreviousSelection at most
            // once.
            vm.OnClosed -= SubWindow_OnClosed; // make sure it only happens once
            // Any result other than Cancel is treated as confirmation.
            if (vm.Result != WindowResult.Cancel)
            {
                // OK
                PreviousSelection = this.HoldSetting.GetCurrentValue().ToString();
            }
        }

        /// <summary>
        /// When the queue flag is 1, both the hold control and secure print are locked. Any other
        /// value, including 0 or an absent flag reported as some other number, unlocks both.
        /// </summary>
        public void SetIsEnabled()
        {
            if (PrintHelper.GetInstance().GetQueuePropertyBagInt("SecurePrintOnly_Flag") == 1)
            {
                this.HoldSetting.IsEnabled = false;
                this.SecurePrintIsEnabled = false;
            }
            else
            {
                this.HoldSetting.IsEnabled = true;
                this.SecurePrintIsEnabled = true;
            }
        }

        /// <summary>
        /// Created on first read and then reused. Its CanExecute is canOpenSecurePrintSettings, so
        /// querying it also sets IsVisibleSecurePrintButton.
        /// </summary>
        public ICommand OpenSecurePrintSettingWindow
        {
            get
            {
                if (_openSecurePrintWindow == null)
                {
                    _openSecurePrintWindow = new DelegateCommand(o => canOpenSecurePrintSettings(), o => openSecurePrintWindow());
                }
                return _openSecurePrintWindow;
            }
        }

        /// <summary>
        /// Opened from the button rather than from ShowSubWindows, so no OnClosed handler is
        /// attached and PreviousSelection is not updated by this path.
        /// </summary>
        private void openSecurePrintWindow()
        {
            WindowViewModel window = WindowViewModelFactory.GetWindowViewModel(this, "SecurePrint");
            WindowViewModelStackController.Current.Push(window, true);
        }

        /// <summary>
        /// Created on first read and reused. Its CanExecute is canOpenSaveInUserBoxSettings, which
        /// also sets IsVisibleSaveInUserBoxButton.
        /// </summary>
        public ICommand OpenSaveInUserBoxSettingWindow
        {
            get
            {
                if (_openSaveInUserBoxWindow == null)
                {
                    _openSaveInUserBoxWindow = new DelegateCommand(o => canOpenSaveInUserBoxSettings(), o => openSaveInUserBoxWindow());
                }
                return _openSaveInUserBoxWindow;
            }
        }
        /// <summary>
        /// Like openSecurePrintWindow, it pushes the factory window without an OnClosed handler.
        /// </summary>
        private void openSaveInUserBoxWindow()
        {
            WindowViewModel window = WindowViewModelFactory.GetWindowViewModel(this, "SaveInUserBox");
            WindowViewModelStackController.Current.Push(window, true);
        }
    }
}
