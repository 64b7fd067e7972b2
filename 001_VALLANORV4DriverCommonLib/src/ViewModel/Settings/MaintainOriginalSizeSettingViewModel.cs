/*
 * Keeps the output paper size consistent with the maintain-original-size choice while a booklet
 * layout is on. Invoke runs InitViewModel, which pulls three settings from the shared current
 * print settings, falls back to a second booklet key when the first lookup gives an
 * InvalidPrinterSetting, seeds the remembered paper size, sets the localized display name and
 * subscribes to PropertyChanged on the maintain-original-size setting. From then on the handler
 * reacts to each option change on that setting. With booklet on, Off forces output size to
 * UsePaperSize and remembers the old option. On restores the remembered option.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    ///<summary>
    /// ViewModel for Maintain Original Size 
    ///<summary>
    public class MaintainOriginalSizeSettingViewModel : SettingViewModel
    {
        private PrinterSetting _IntegratedJobMaintainOriginalSizeSetting;
        public PrinterSetting MaintainOriginalSizeSetting
        {
            get
            {
                return _IntegratedJobMaintainOriginalSizeSetting;
            }
            set
            {
                _IntegratedJobMaintainOriginalSizeSetting = value;
            }
        }

        private PrinterSetting _IntegratedOutputPaperSizeSetting;
        public PrinterSetting OutputPaperSizeSetting
        {
            get
            {
                return _IntegratedOutputPaperSizeSetting;
            }
            set
            {
                _IntegratedOutputPaperSizeSetting = value;
            }
        }

        private PrinterSetting _IntegratedBookletSetting;
        public PrinterSetting BookletSetting
        {
            get
            {
                return _IntegratedBookletSetting;
            }
            set
            {
                _IntegratedBookletSetting = value;
            }
        }

        /// <summary>
        /// Remembered output-size option that is restored when maintain-original-size turns On. It
        /// is seeded at init with the UsePaperSize option, so an On that arrives before any Off
        /// sets UsePaperSize again and the selection stays as it was.
        /// </summary>
        private Option _PreviouslySelectedPaperSize;
        private Option PreviouslySelectedPaperSize
        {
            get
            {
                return _PreviouslySelectedPaperSize;
            }
            set
            {
                _PreviouslySelectedPaperSize = value;
            }
        }

        public MaintainOriginalSizeSettingViewModel()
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
            PrinterSettingDictionary settings = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            // All three settings come from the same shared settings dictionary, so option changes
            // made here are seen by every view model bound to those settings.
            MaintainOriginalSizeSetting = settings["ns0000:JobMaintainOrgSize"];
            OutputPaperSizeSetting = settings["ns0000:PageOutPSize"];

            BookletSetting = settings["ns0000:JobLayout"];

            // When the layout key resolves to an InvalidPrinterSetting, the booklet key is used
            // instead. Both keys are read through the same isBookletOn test below.
            if (BookletSetting is InvalidPrinterSetting)
                BookletSetting = settings["ns0000:JobBooklet"];

            // Only a Feature has the option indexer, so the seed is skipped when the output size
            // setting is not a Feature. In that case the handler returns early anyway.
            if (OutputPaperSizeSetting as Feature != null)
            {
                PreviouslySelectedPaperSize = ((Feature)OutputPaperSizeSetting)["ns0000:UsePaperSize"];
            }

            DisplayName = ServiceLocator.Default.
                                GetService<ILocalizedStringLookup>().
                                    GetString(PrintHelper.RemovePrefix("ns0000:JobMaintainOrgSize"));

            // Subscribed after the three settings are assigned, because the handler reads all
            // three as soon as it fires.
            MaintainOriginalSizeSetting.PropertyChanged += MaintainOriginalSizeSettingChanged;
        }


        ///<summary>
        /// Method to react to print settings changes
        /// This will change the print settings value depending on settings
        ///<summary>
        void MaintainOriginalSizeSettingChanged(object sender, EventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            Feature senderFeature = (Feature)sender;
            // Only a change of CurrentlySelectedOption on the maintain-original-size feature is
            // handled. Other property changes raised by the same object are ignored.
            if (senderFeature.Name == "ns0000:JobMaintainOrgSize"
                && (e as System.ComponentModel.PropertyChangedEventArgs).PropertyName == "CurrentlySelectedOption")
            {
                Feature integratedJobMOSFeature = MaintainOriginalSizeSetting as Feature;
                Feature integratedOPSFeature = OutputPaperSizeSetting as Feature;
                Feature integratedBookletFeature = BookletSetting as Feature;
                // Every rule below needs options on all three settings. It stops here if any one
                // is not a Feature, for example a booklet setting that resolved to an
                // InvalidPrinterSetting.
                if (integratedJobMOSFeature == null || integratedOPSFeature == null || integratedBookletFeature == null)
                    return;

                // Booklet counts as on for either of two option names. Any other option, or a
                // layout option such as a non-booklet layout, leaves both branches inactive.
                bool isBookletOn = (integratedBookletFeature.CurrentlySelectedOption.OptionName == "ns0000:Bl4in1"
                                    || integratedBookletFeature.CurrentlySelectedOption.OptionName == "ns0000:On");

                // Example: booklet is on, output size is some option X, and the user sets maintain
                // to Off. X is stored, then output switches to UsePaperSize. If output is already
                // UsePaperSize, nothing is stored, so the earlier remembered value is kept.
                if (isBookletOn
                    && integratedJobMOSFeature.CurrentlySelectedOption.OptionName == "ns0000:Off"
                    && integratedOPSFeature.CurrentlySelectedOption.OptionName != "ns0000:UsePaperSize")
                {
                    PreviouslySelectedPaperSize = integratedOPSFeature.CurrentlySelectedOption;
                    integratedOPSFeature.SetCurrentlySelectedOption(integratedOPSFeature["ns0000:UsePaperSize"], false);
                }
                else if (isBookletOn
                    && integratedJobMOSFeature.CurrentlySelectedOption.OptionName == "ns0000:On"
                    && integratedOPSFeature.CurrentlySelectedOption.OptionName == "ns0000:UsePaperSize")
                {
                    // Example: with output on UsePaperSize after an earlier Off that stored X,
                    // turning maintain On puts X back. If the user picked another size in between,
                    // this branch does not run, because output is no longer UsePaperSize.
                    integratedOPSFeature.SetCurrentlySelectedOption(PreviouslySelectedPaperSize, false);
                }
            }
        }
    }
}
