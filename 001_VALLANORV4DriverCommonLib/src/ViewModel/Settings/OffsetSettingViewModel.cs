using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    ///<summary>
    /// ViewModel for Offset Printing
    ///<summary>
    public class OffsetSettingViewModel : SettingViewModel
    {
        private PrinterSetting _OffsetSetting;
        public PrinterSetting OffsetSetting
        {
            get
            {
                return _OffsetSetting;
            }
            set
            {
                _OffsetSetting = value;
            }
        }

        public OffsetSettingViewModel()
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
            // These drivers keep offset under the document-level key; every other driver uses the
            // job-level key.
            if (PrintHelper.GetInstance().IsKMorMicrosoftInboxDriver())
            {
                OffsetSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:DocumentOffset"];
            }
            else
            {
                OffsetSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobOffset"];
            }

            if (OffsetSetting is Feature)
            {
                Feature feature = OffsetSetting as Feature;
                // The label always comes from the job offset key, even when the document key was
                // selected.
                DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobOffset"));
                // Icon conditions are built before UpdateImagePaths so the image paths are worked
                // out from them.
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(feature);
                feature.UpdateImagePaths();
            }
        }
    }
}
