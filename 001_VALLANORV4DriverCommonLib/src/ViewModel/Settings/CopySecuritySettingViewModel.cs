/*
 * Presents the copy-security print setting as a row with an edit button that opens a window built
 * by the window factory under the key CopySecurity. Invoke must run first: it reads
 * ns0000:JobCopySecurity from the shared current print settings, fills the labels and visibility,
 * and subscribes to setting-change events. It also keeps the companion
 * ns0000:JobCopySecurityOption setting for the view and hides that setting's own label. The
 * button's CanExecute is re-evaluated on each change to the main setting, and it allows opening
 * only while the setting is available and not Off.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System;
using System.Text;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class CopySecuritySettingViewModel : SettingViewModel
    {
        #region Constants

        public const string EDIT_COPYSECURITY_WINDOW = "EDIT_COPYSECURITY_WINDOW";

        #endregion

        #region Properties

        public PrinterSetting CopySecuritySetting { get; set; }

        /// <summary>
        /// Holds the ns0000:JobCopySecurityOption setting, whose label InitViewModel turns off.
        /// </summary>
        public PrinterSetting CopySecurityTypeSetting { get; set; }

        #endregion

        #region ctor

        public CopySecuritySettingViewModel()
            : base()
        {

        }
        #endregion

        #region Base overrides

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }
        #endregion

        #region ICommand implementations

        DelegateCommand _openSettings = null;
        /// <summary>
        /// The command is created on first read and cached, so later calls and the change handler
        /// all work on one DelegateCommand.
        /// </summary>
        public ICommand OpenCopySecuritySettings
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
        /// The entry is used without a null check, so ns0000:JobCopySecurity is expected in the
        /// list. The values are compared in upper case, so ns0000:off counts the same as
        /// ns0000:Off.
        /// </summary>
        private bool canOpenSettings()
        {
            PrinterSetting copySecuritySetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobCopySecurity"];
            return copySecuritySetting.IsAvailable == true &&
                    copySecuritySetting.GetCurrentValue().ToString().ToUpper() != "ns0000:Off".ToUpper();
        }

        private void OpenSettingsExecute()
        {
            // The factory receives this view model and the key CopySecurity, with no extra
            // parameter.
            WindowViewModel editCopyProtectWindow = WindowViewModelFactory.GetWindowViewModel(this, "CopySecurity", null);
            WindowViewModelStackController.Current.Push(editCopyProtectWindow, true);
        }

        public string ButtonDisplayName { get; set; }
        #endregion

        #region Private methods

        private void InitViewModel()
        {
            // Each call to InitViewModel adds another handler to this event.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.PrinterSettingChanged += CurrentPrintSettings_PrinterSettingChanged;
            //initialize properties

            this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobCopySecurity"));
            this.ButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_ELLIP");
            this.IsEnabled = true;
            this.IsVisible = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobCopySecurity"].IsVisible;
            ControlId = "ns0000:JobCopySecurity";
            CopySecuritySetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobCopySecurity"];
            // The companion option setting is fetched here and its label is hidden.
            this.CopySecurityTypeSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobCopySecurityOption"];
            this.CopySecurityTypeSetting.ShowLabel = false;
        }

        /// <summary>
        /// Reading the property creates the command if no view has read it yet. The getter returns
        /// a DelegateCommand, so the as-cast gives a non-null value.
        /// </summary>
        private void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            if (settingName == "ns0000:JobCopySecurity")
                (this.OpenCopySecuritySettings as DelegateCommand).RaiseCanExecuteChanged();
        }
        #endregion
    }
}
