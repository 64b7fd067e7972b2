using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.ComponentModel;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    ///<summary>
    /// ViewModel for Page Orientation
    ///<summary>
    public class OrientationSettingViewModel : SettingViewModel
    {
        private PrinterSetting _OrientationSetting;
        public PrinterSetting OrientationSetting
        {
            get
            {
                return _OrientationSetting;
            }
            set
            {
                _OrientationSetting = value;
            }
        }

        public OrientationSettingViewModel()
        {

        }

        ///<summary>
        /// Invoke method
        /// Calls InitViewModel, which perform logic to get data and pass it to the view
        ///<summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        ///<summary>
        /// Method to initializ the view model, fetch the necessary data and update UI
        ///<summary>
        private void InitViewModel()
        {
            OrientationSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PageOrientation"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageOrientation"));

            // Add SettingChanged event handler only to VALLANOR or Microsoft inbox driver
            if (PrintHelper.GetInstance().IsKMorMicrosoftInboxDriver() && OrientationSetting is Feature)
            {
                Feature feature = OrientationSetting as Feature;
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(feature);
                feature.UpdateImagePaths();
                // Handler attached on each Invoke; repeated Invoke calls add duplicate
                // subscriptions.
                OrientationSetting.SettingChanged += new PrinterSetting.PrintSettingChangedHandler(OrientationSetting_SettingChanged);
            }
        }

        /// <summary>
        /// Orientation changes refresh the duplex icons, which depend on orientation; the document
        /// duplex key is tried first, then the job duplex key.
        /// </summary>
        private void OrientationSetting_SettingChanged(string settingName)
        {
            Feature feature = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:DocumentKMDuplex"] as Feature;
            if (feature == null)
            {
                feature = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:JobDuplexAllDocumentsContiguously"] as Feature;
            }

            // If neither duplex setting is a Feature, nothing is refreshed.
            if (feature != null)
            {
                feature.UpdateImagePaths();
            }
        }
    }
}
