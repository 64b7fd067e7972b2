/*
 * Presents the image shift setting with a button that opens an image shift settings window.
 * InitViewModel, run from Invoke, subscribes to setting changes, sets labels and flags, and looks
 * up the image shift and length-same settings. The button's command is enabled while image shift
 * is available and not Off, and is re-queried whenever that setting changes. Which window it opens
 * depends on whether the length-same setting is available.
 */
using System;
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class ImageShiftSettingViewModel : SettingViewModel
    {
        public const string IMAGESHIFT_SETTINGS_WINDOW_NAME = "IMAGESHIFT_SETTINGS_WINDOW";
        private DelegateCommand _openImageShiftSettings;

        public PrinterSetting ImageShiftSetting { get; set; }
        public PrinterSetting LengthSameSetting { get; set; }

        public ImageShiftSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private bool canOpenImageShiftSettings()
        {
            // The local variable hides the ImageShiftSetting property. The value is read fresh
            // from the settings manager on each call, and Off is compared without regard to case.
            PrinterSetting ImageShiftSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobImageShift"];
            return (ImageShiftSetting.IsAvailable && ((ImageShiftSetting.GetCurrentValue().ToString().ToUpper() != "ns0000:Off".ToUpper())));
        }

        public ICommand OpenImageShiftSettings
        {
            get
            {
                // Built once and cached, so the change handler raises CanExecuteChanged on the
                // instance the view holds.
                if (_openImageShiftSettings == null)
                {
                    _openImageShiftSettings = new DelegateCommand((o) => { return canOpenImageShiftSettings(); }, (o) => { OpenImageShiftSettingsExecute(); });
                }
                return _openImageShiftSettings;
            }
        }

        private void OpenImageShiftSettingsExecute()
        {
            // LengthSameSetting is assigned only in InitViewModel, so this command must not run
            // before Invoke.
            if (LengthSameSetting.IsAvailable)
            {
                WindowViewModelStackController.Current.Push(WindowViewModelFactory.GetWindowViewModel(this, "ImageShift", null), true);
            }
            else
            {
                // When length-same is unavailable, a dedicated window view model is created
                // directly instead of through the factory.
                WindowViewModelStackController.Current.Push(new ImageShiftSettingsWindowSmfpViewModel(), true);
            }
        }

        public string ButtonDisplayName { get; set; }

        private void InitViewModel()
        {
            var settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            settings.PrinterSettingChanged += CurrentPrintSettings_PrinterSettingChanged;
            ButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobImageShiftSettingsDisplayName_Button1");
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobImageShift"));
            IsEnabled = true;
            IsVisible = true;
            ControlId = "ns0000:JobImageShift";

            ImageShiftSetting = settings.SettingsList["ns0000:JobImageShift"];
            LengthSameSetting = settings.SettingsList["ns0000:JobImageShiftLengthSame"];
        }

        void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            if (settingName == "ns0000:JobImageShift")
            {
                if (OpenImageShiftSettings is DelegateCommand)
                {
                    (OpenImageShiftSettings as DelegateCommand).RaiseCanExecuteChanged();
                }
            }
        }
    }
}
