/*
 * Presents the copy-protect print setting as a row with an edit button whose command opens a
 * separate edit window. Invoke must run first: it reads ns0000:JobCopyProtect from the shared
 * current print settings, fills the labels and visibility, and subscribes to setting-change
 * events. The button's CanExecute is re-evaluated whenever that same setting changes, so the
 * button can be used only while the setting is available and its current value is not the Off
 * option.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System;
using System.Text;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class CopyProtectSettingViewModel : SettingViewModel
    {
        #region Constants

        public const string EDIT_COPYPROTECT_WINDOW = "EDIT_COPYPROTECT_WINDOW";

        #endregion

        #region Properties

        public string EditButtonDisplayName { get; set; }
        private string CopyProtectON { get; set; }
        public PrinterSetting CopyProtectSetting { get; set; }

        #endregion

        #region ctor

        public CopyProtectSettingViewModel()
            : base()
        {

        }

        #endregion

        #region Base class method overrides

        /// <summary>
        /// Initialization runs before the base Invoke, and each call adds another handler to the
        /// settings' change event.
        /// </summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }
        #endregion

        #region ICommand implementations for Command Binders

        DelegateCommand _openSettings = null;
        /// <summary>
        /// The command is created on first read and cached in _openSettings, so the change handler
        /// raises CanExecuteChanged on the same instance the view bound to.
        /// </summary>
        public ICommand OpenSettings
        {
            get
            {
                if (_openSettings == null)
                {
                    _openSettings = new DelegateCommand(
                        o => canOpenSettings(),
                        o => OpenSettingsExecute());
                }
                return _openSettings;
            }
        }

        /// <summary>
        /// The entry is cast with as, so a null entry or one that is not a Feature gives false
        /// instead of throwing. Both sides are upper-cased before comparing, so a current value of
        /// ns0000:OFF also counts as off.
        /// </summary>
        private bool canOpenSettings()
        {
            Feature copyProtectSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobCopyProtect"] as Feature;
            return copyProtectSetting == null ? false : copyProtectSetting.IsAvailable &&
                    copyProtectSetting.GetCurrentValue().ToString().ToUpper() != "ns0000:Off".ToUpper();
        }

        private void OpenSettingsExecute()
        {
            // A new window model is built on every execution and pushed onto the window stack.
            WindowViewModel editCopyProtectWindow = new CopyProtectWindowViewModel();
            WindowViewModelStackController.Current.Push(editCopyProtectWindow, true);
        }

        #endregion

        #region Private methods

        private void InitViewModel()
        {
            PrintSettingsManager.GetInstance().CurrentPrintSettings.PrinterSettingChanged += CurrentPrintSettings_PrinterSettingChanged;
            EditButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_ELLIP");
            this.IsEnabled = true;
            this.IsVisible = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobCopyProtect"].IsVisible;
            ControlId = "ns0000:JobCopyProtect";
            CopyProtectSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobCopyProtect"];
            this.EditButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_ELLIP");
            this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobCopyProtect"));
        }

        /// <summary>
        /// Only a change to ns0000:JobCopyProtect makes bound controls query canOpenSettings again;
        /// all other setting names are ignored.
        /// </summary>
        private void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            if (settingName == "ns0000:JobCopyProtect" && this.OpenSettings is DelegateCommand)
            {
                (this.OpenSettings as DelegateCommand).RaiseCanExecuteChanged();
            }
        }
        #endregion
    }
}
