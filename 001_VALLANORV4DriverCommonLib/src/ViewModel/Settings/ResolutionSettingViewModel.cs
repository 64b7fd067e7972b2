/*
 * Merges two resolution features for display. On Invoke, the options of "ns0000:PageROpt" are
 * localized, reparented and appended to "psk:PageResolution", skipping "ns0000:None". The
 * resolution selection is copied from PageROpt's selected option. The resolution control is
 * enabled only when more than one of its options is visible and enabled. After each
 * OnConstraintsCompleted event, the chosen resolution is mirrored back. If it is one of five
 * listed values, the same option is selected in PageROpt; otherwise PageROpt is set to
 * "ns0000:None".
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Linq;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class ResolutionSettingViewModel : SettingViewModel
    {
        public PrinterSetting ResolutionSetting
        {
            get;
            set;
        }

        public Feature ResolutionOption
        {
            get;
            set;
        }

        public ResolutionSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            ResolutionSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PageResolution"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageResolution"));

            if (ResolutionSetting is Feature)
            {
                Feature rResolutionSetting = ResolutionSetting as Feature;
                string currentValue = rResolutionSetting.GetCurrentValue().ToString();

                // The as-cast yields null when the entry is not a Feature. In that case no options
                // are merged, but the enable check and the subscription below still run.
                ResolutionOption = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:PageROpt"] as Feature;
                if (ResolutionOption != null && rResolutionSetting != null)
                {
                    foreach (var item in ResolutionOption.OptionList)
                    {
                        // The localization key is the RemovePrefix result for
                        // "psk:PageResolution", an underscore, and the RemovePrefix result for the
                        // option's name.
                        item.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                            .GetString(PrintHelper.RemovePrefix("psk:PageResolution") + "_"
                            + PrintHelper.RemovePrefix(item.OptionName));
                        // ParentFeature is set on every PageROpt option, including "ns0000:None",
                        // even though that option is not added below.
                        item.ParentFeature = rResolutionSetting;

                        // Need to exclude the off option as it is already a feature as PageROpt.
                        if (item.OptionName != "ns0000:None")
                        {
                            rResolutionSetting.OptionList.Add(item);

                            // If already set, set the value.
                            if (ResolutionOption.CurrentlySelectedOption == item)
                                rResolutionSetting.SetCurrentValue(item.OptionName);
                        }
                    }
                }

                // Example: after the merge, two visible and enabled options give a count of 2 and
                // enable the control. One or none disables it.
                if (rResolutionSetting.OptionList.Where(o => o.IsVisible && o.IsEnabled).ToList().Count() > 1)
                    rResolutionSetting.IsEnabled = true;
                else
                    rResolutionSetting.IsEnabled = false;

                // This subscription is made only when PageResolution is a Feature, so
                // ResolutionSettingChanged never runs otherwise.
                PrintSettingsManager.GetInstance().CurrentPrintSettings.OnConstraintsCompleted += new EventHandler<ConstraintsCompletedEventArgs>(ResolutionSettingChanged);
            }
        }

        private void ResolutionSettingChanged(object sender, EventArgs e)
        {
            if (ResolutionOption != null && ResolutionSetting.IsAvailable && ResolutionSetting is Feature)
            {
                string rValue = (ResolutionSetting as Feature).CurrentlySelectedOption.OptionName;
                // Any other selected value, including any option that came from PageResolution
                // itself, resets PageROpt to its None option.
                if (rValue == "ns0000:D1200_FAST" || rValue == "ns0000:D1200_HIGH" || rValue == "ns0000:D1200_600" || rValue == "ns0000:D2400_600" || rValue == "ns0000:D1200_HQ")
                {                    
                    ResolutionOption.SetCurrentOption(rValue);
                }
                else
                {
                    ResolutionOption.SetCurrentOption("ns0000:None");
                }
            }
        }
    }
}
