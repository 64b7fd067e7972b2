/*
 * Binds the booklet layout setting. Invoke reads JobLayout from the current print settings into
 * BookletSetting, sets the localized label from the same key, and then runs the base Invoke.
 * BookletSetting is a plain auto-property, so reassigning it raises no change notification.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class BookletSettingViewModel : SettingViewModel
    {
        #region Declaration

        public PrinterSetting BookletSetting { get; set; }

        #endregion

        #region Contructor

        public BookletSettingViewModel() : base()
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
        /// Initialize the View model.
        /// </summary>
        private void InitViewModel()
        {
            BookletSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobLayout"];
            // localized featurename
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("ns0000:JobLayout"));
        }
        #endregion
    }
}
