/*
 * Builds a colour selector that can also offer a two-colour mode. For supported drivers it uses a
 * separate select-colour feature, first aligned with the page-output colour. When the two-colour
 * feature is available, its On option is added to the colour feature, and selecting it there turns
 * two-colour on. After each constraint pass, ColorSettingChanged pushes the colour choice back
 * into the two-colour feature, sets IsTwoColorVisibible and runs the callback from SetAction.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.Util;
    using System;

    public class ColorSettingViewModel2 : SettingViewModel
    {
        public PrinterSetting ColorSetting { get; set; }
        public PrinterSetting TwoColor { get; set; }
        private bool _isTwoColorVisibible;
        /// <summary>
        /// Optional callback run after each visibility update in ColorSettingChanged.
        /// </summary>
        private Action action;
        public bool IsTwoColorVisibible 
        {
            get
            {
                return _isTwoColorVisibible;
            }
            private set
            {
                _isTwoColorVisibible = value;
                OnPropertyChanged("IsTwoColorVisibible");

            }
        }

        /// <summary>
        /// Replaces any callback set before; only one is kept.
        /// </summary>
        public void SetAction(Action animation)
        {
            this.action = animation;
        }

        public Feature TwoColorFeature { get; set; }

        public ColorSettingViewModel2()
        {
        }

        public override void Invoke()
        {
            this.InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            //For VALLANOR and Microsoft Inbox driver
            if (PrintHelper.GetInstance().IsKMorMicrosoftInboxDriver()) 
            {
                this.ColorSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:DocumentKMSelectColor"];
                PrinterSetting featureColorSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PageOutputColor"];
                if (featureColorSetting.IsAvailable && this.ColorSetting.IsAvailable)
                {

                    if ((featureColorSetting.GetCurrentValue() as string) == "psk:Monochrome")
                    {
                        (this.ColorSetting as Feature).SetCurrentOption("ns0000:Grayscale");
                    }
                    else
                    {
                        if ((featureColorSetting.GetCurrentValue() as string) == "psk:Color")
                        {
                            (this.ColorSetting as Feature).SetCurrentOption("ns0000:Color");
                        }
                    }


                }
            }
            else
            {
                // Other drivers use the page-output colour setting itself.
                this.ColorSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PageOutputColor"];
            }
            this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageOutputColor"));
            this.TwoColor = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobTColorType"];
            this.TwoColorFeature = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobTColor"]  as Feature;
            if (this.ColorSetting != null)
            {
                if (this.ColorSetting is Feature)
                {
                    if (this.ColorSetting.IsAvailable && this.TwoColorFeature != null && this.TwoColorFeature.IsAvailable)
                    {
                        Feature colorSettingFeature = this.ColorSetting as Feature;
                        // The On option is taken from the two-colour feature and, when found,
                        // added to the colour feature, so one selector lists both kinds of choice.
                        Option OnOption = this.TwoColorFeature.OptionList.Find((Option p) => p.OptionName == "ns0000:On");
                        if (OnOption != null)
                        {
                            colorSettingFeature.AddOption(OnOption);
                        }
                        // Two-colour is shown only if it is on and the colour value is Color,
                        // before the colour feature is switched to On.
                        if (this.TwoColorFeature.CurrentlySelectedOption == OnOption && (this.ColorSetting.GetCurrentValue().ToString() == "psk:Color" || this.ColorSetting.GetCurrentValue().ToString() == "ns0000:Color"))
                        {
                            colorSettingFeature.SetCurrentOption("ns0000:On");
                            IsTwoColorVisibible = true;
                        }
                        // Subscribed only in this branch, so ColorSettingChanged runs only when
                        // the colour setting and the two-colour feature are both available.
                        PrintSettingsManager.GetInstance().CurrentPrintSettings.OnConstraintsCompleted += ColorSettingChanged;
                        FeatureOptionIconPathLoader.MakeFeatureIconConditions(TwoColorFeature);
                        TwoColorFeature.UpdateImagePaths();

                    }
                    // Icons are built after the On option has been merged, so the added option
                    // gets its icon conditions too.
                    if (this.ColorSetting.IsAvailable)
                    {
                        Feature OptionFeature = this.ColorSetting as Feature;
                        FeatureOptionIconPathLoader.MakeFeatureIconConditions(OptionFeature);
                        OptionFeature.UpdateImagePaths();

                    }

                }
            }
        }

        /// <summary>
        /// Example: choosing "ns0000:Color" falls through to the else branch, writes "psk:Color" as
        /// the colour value, sets two-colour Off and hides it; choosing "psk:Monochrome" keeps that
        /// value.
        /// </summary>
        private void ColorSettingChanged(object sender, EventArgs e)       
        {
            if (this.ColorSetting != null)
            {
                if (this.ColorSetting is Feature)
                {
                    if (this.ColorSetting.IsAvailable)
                    {
                        // Picking the merged On option turns two-colour on. Any other option turns
                        // it off; a grayscale or monochrome value is kept, and any other falls back
                        // to Color.
                        string currentOption = (this.ColorSetting as Feature).CurrentlySelectedOption.OptionName;
                        if (currentOption == "ns0000:On")
                        {
                            TwoColorFeature.SetCurrentOption("ns0000:On");
                            this.IsTwoColorVisibible = true;
                            if (action != null)
                            {
                                action.Invoke();
                            }
                        }
                        else
                        {
                            if (currentOption == "psk:Grayscale" || currentOption == "psk:Monochrome" || currentOption == "ns0000:Grayscale")
                            {
                                ColorSetting.SetCurrentValue(currentOption);
                            }
                            else
                            {
                                ColorSetting.SetCurrentValue("psk:Color");
                            }
                            TwoColorFeature.SetCurrentOption("ns0000:Off");
                            this.IsTwoColorVisibible = false;
                            if (action != null)
                            {
                                action.Invoke();
                            }
                        }
                    }
                }
            }

        }
    }
}
