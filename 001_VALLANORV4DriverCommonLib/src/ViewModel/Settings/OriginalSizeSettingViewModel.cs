using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    ///<summary>
    /// ViewModel for Original Size 
    ///<summary>
    public class OriginalSizeSettingViewModel : SettingViewModel
    {
        private PrinterSetting _OriginalSizeSetting;
        public PrinterSetting OriginalSizeSetting
        {
            get
            {
                return _OriginalSizeSetting;
            }
            set
            {
                _OriginalSizeSetting = value;
            }
        }

        public OriginalSizeSettingViewModel()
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
            // Original size is shown by binding directly to the page media size setting, with no
            // extra logic or event handlers here.
            OriginalSizeSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PageMediaSize"];

            // The label key is the setting name with its prefix removed by RemovePrefix.
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageMediaSize"));
        }
    }
}
