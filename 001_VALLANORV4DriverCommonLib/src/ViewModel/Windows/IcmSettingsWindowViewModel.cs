namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.Util;

    /// <summary>
    /// W_JC014 : ViewModel for EditICMSettings window.
    /// </summary>
    public class IcmSettingsWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// Window Id
        /// </summary>
        public const string WINDOW_ID = "EDIT_ICMSETTINGS_WINDOW";

        /// <summary>
        /// A copy of Settings Collection.
        /// </summary>
        private PrintSettingsCollection copy;

        /// <summary>
        /// Gets or sets IcmMethod.
        /// </summary>
        public Feature IcmMethod { get; set; }

        /// <summary>
        /// Gets or sets IcmIntent.
        /// </summary>        
        public Feature IcmIntent { get; set; }

        /// <summary>
        /// Gets or sets IcmSettingsTitle.
        /// </summary>        
        public string IcmSettingsTitle { get; set; }

        /// <summary>
        /// Initializes a new instance of the IcmSettingsWindowViewModel class.
        /// </summary>
        public IcmSettingsWindowViewModel() : base(IcmSettingsWindowViewModel.WINDOW_ID)
        {
            // The current print settings manager singleton is used to construct a copy which
            // is used as the editable collection, so that changes can be cancelled.
            //
            // When save is pressed we copy that back to the current print settings manager singleton.

            // First construct the dummy print settings
            PrintHelper helper = PrintHelper.GetInstance();
            // The window edits this copy; the current print settings only change when Save copies
            // it back, so closing without Save discards the edits.
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

            // Now we can create the editable setting dictionary from this
            PrinterSettingDictionary settings = copy.SettingsList;

            // Create the settings wrappers
            IcmSettingsTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ICM_TITLE");
            // The "as" casts yield null if the setting is not a Feature, and the indexer lookups
            // below would then throw.
            IcmMethod = settings["ns0000:JobICMMethod"] as Feature;
            IcmIntent = settings["ns0000:JobICMIntent"] as Feature;

            // Constrain settings
            OperatingSystem osInfo = Environment.OSVersion;
            // Version 6.1 and later, including later major versions such as 10.0, so the two
            // options are disabled there.
            if (osInfo.Platform == PlatformID.Win32NT && osInfo.Version >= new Version(6, 1))
            {
                IcmMethod["ns0000:Printer"].IsEnabled = false;
                IcmMethod["ns0000:PrinterCalibration"].IsEnabled = false;
            }
            // Intent changes re-apply the same restriction, so the two method options stay
            // disabled after the option states are refreshed.
            IcmIntent.SettingChanged += IcmIntent_SettingChanged;
        }

        /// <summary>
        /// Repeats the constructor's version check and disables the same two method options; the
        /// setting name argument is ignored.
        /// </summary>
        private void IcmIntent_SettingChanged(string settingName)
        {
            // Constrain settings
            OperatingSystem osInfo = Environment.OSVersion;
            if (osInfo.Platform == PlatformID.Win32NT && osInfo.Version >= new Version(6, 1))
            {
                IcmMethod["ns0000:Printer"].IsEnabled = false;
                IcmMethod["ns0000:PrinterCalibration"].IsEnabled = false;
            }
        }

        /// <summary>
        /// Sets default settings for all the settings on this page.
        /// </summary>
        public override void Default()
        {
            // Defaults are the first entry of each option list, not a value read from the printer
            // schema, so list order decides the default.
            IcmMethod.SetCurrentlySelectedOption(IcmMethod.OptionList[0], true);
            IcmIntent.SetCurrentlySelectedOption(IcmIntent.OptionList[0], true);
        }

        /// <summary>
        /// 保存ボタンサポート
        /// </summary>
        public override void Save()
        {
            // save settings of local dummyPrintSettings into current print settings
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);

            // Close the window
            this.Close();
        }
    }
}
