/*
 * Lets the user edit the binding shift margins on a private clone of the driver's current print
 * settings, and writes them back only when Save succeeds. The constructor takes the shift, unit,
 * same-length and length settings from the clone and wraps the front and back lengths in decimal
 * models. It then wires handlers that keep the back value in step with the front, switch both
 * models between units, and keep the back length and the same-length choice locked while duplex is
 * one-sided. Save validates the typed values and converts them to thousandths of an inch before
 * copying the clone over the live settings. Cancel only closes, which drops the clone.
 */
using System;
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class BindingMarginWindowViewModel : WindowViewModel
    {
        private string[] settings = new string[] {
                                                     "ns0000:JobBSSame",
                                                     "ns0000:JobBSUnit",
                                                     "ns0000:JobBSMode",
                                                     "ns0000:JobBSBack",
                                                     "ns0000:JobBSFront"
                                                  };

        public const string WINDOW_ID = "BINDING_MARGIN_WINDOW";
        /// <summary>
        /// IsLabelTrimmed treats a label longer than this many characters as trimmed, and that
        /// result switches on the same-length label tooltip.
        /// </summary>
        private const int MaxLength = 45;

        /// <summary>
        /// Clone made in the constructor; every setting property below points into it, so edits
        /// reach the driver only through Save.
        /// </summary>
        PrintSettingsCollection setting;

        public Feature BindingMarginSetting { get; set; }
        public Feature LengthSameSetting { get; set; }
        public Feature UnitSetting { get; set; }
        public Feature ShiftModeSetting { get; set; }
        public CustomValueSetting LengthBackSetting { get; set; }
        public CustomValueSetting LengthFrontSetting { get; set; }
        public Feature DuplexSetting { get; set; }

        private BindingMarginDecimalModel _backSettingModel;
        /// <summary>
        /// The setter raises PropertyChanged so the view rebinds when Default replaces the model
        /// with a new instance.
        /// </summary>
        public BindingMarginDecimalModel BackSettingModel 
        {            
            get
            {
                return _backSettingModel;
            }
            set
            {
                _backSettingModel = value;
                OnPropertyChanged("BackSettingModel");
            }
        }

        private BindingMarginDecimalModel _frontSettingModel;
        public BindingMarginDecimalModel FrontSettingModel 
        {
            get
            {
                return _frontSettingModel;
            }
            set
            {
                _frontSettingModel = value;
                OnPropertyChanged("FrontSettingModel");
            }
        }

        /// <summary>
        /// Order matters here: the decimal models must exist before the one-sided block and the
        /// direct LengthSameSetting_SettingChanged call, because both use them.
        /// </summary>
        public BindingMarginWindowViewModel()
            : base(WINDOW_ID)
        {
            //stepA we clone the current printsettings of driver
            this.setting = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            
            //then we get the binding margin settings of the cloned printsettings
            BindingMarginSetting = this.setting.SettingsList["ns0000:JobBindShift"] as Feature;
            // These keys must be present with the cast types, since the following lines
            // dereference the results without checks.
            LengthSameSetting = (this.setting.SettingsList["ns0000:JobBSSame"] as Feature);
            UnitSetting = (this.setting.SettingsList["ns0000:JobBSUnit"] as Feature);
            ShiftModeSetting = (this.setting.SettingsList["ns0000:JobBSMode"] as Feature);
            LengthBackSetting = (this.setting.SettingsList["ns0000:JobBSBack"] as CustomValueSetting);
            LengthFrontSetting = (this.setting.SettingsList["ns0000:JobBSFront"] as CustomValueSetting);

            this.UnitSetting.SettingChanged += new PrinterSetting.PrintSettingChangedHandler(UnitSetting_SettingChanged);
            this.LengthSameSetting.SettingChanged += new PrinterSetting.PrintSettingChangedHandler(this.LengthSameSetting_SettingChanged);

            this.BackSettingModel = new BindingMarginDecimalModel(LengthBackSetting, UnitSetting);
            this.FrontSettingModel = new BindingMarginDecimalModel(LengthFrontSetting, UnitSetting);
            this.FrontSettingModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(FrontSettingModel_PropertyChanged);
            this.ShiftModeSetting.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ShiftMode_PropertyChanged);

            DuplexSetting = this.setting.SettingsList["psk:JobDuplexAllDocumentsContiguously"] as Feature;
            
            // One-sided printing has no back side, so the back length is disabled and same-length
            // is forced On and locked.
            if (DuplexSetting.CurrentlySelectedOption.OptionName == "psk:OneSided")
            {
                this.BackSettingModel.IsEnabled = false;
                this.LengthSameSetting.IsFirstOptionChecked = true;
                this.LengthSameSetting.IsEnabled = false;
                this.LengthSameSetting.SetCurrentOption("ns0000:On");
            }
            // Called directly to apply the starting state: with Same On, back copies front and is
            // disabled; with Off, back is enabled.
            LengthSameSetting_SettingChanged("ns0000:JobBSSame");
            this.Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobBindShiftTitle");

            this.LengthSameSetting.IsLabelTooltipVisible = IsLabelTrimmed(this.LengthSameSetting.DisplayName);
        }

        /// <summary>
        /// Fires on any property change of the front model, not only Value, and copies front into
        /// back only while Same is On.
        /// </summary>
        void FrontSettingModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            #region MyRegion
            if (LengthSameSetting.CurrentlySelectedOption.OptionName == "ns0000:On")
            {
                BackSettingModel.Value = FrontSettingModel.Value;
            }
            #endregion
        }

        /// <summary>
        /// SettingChanged passes the name of the setting that changed, so any name other than the
        /// same-length key is ignored.
        /// </summary>
        void LengthSameSetting_SettingChanged(string settingName)
        {
            if (settingName != "ns0000:JobBSSame")
            {
                return;
            }
            if (DuplexSetting.CurrentlySelectedOption.OptionName == "psk:OneSided")
            {
                this.BackSettingModel.IsEnabled = false;
            }
            // The Same option is checked last, so with On it copies front into back and disables
            // back, whatever the duplex branch did.
            Option option = LengthSameSetting.CurrentlySelectedOption;
            if (option.OptionName == "ns0000:On")
            {
                this.BackSettingModel.Value = this.FrontSettingModel.Value;
                this.BackSettingModel.IsEnabled = false;
            }
            else if (option.OptionName == "ns0000:Off")
            {
                this.BackSettingModel.IsEnabled = true;
            }
        }

        /// <summary>
        /// Any property change on the shift mode re-applies the one-sided lock on back and
        /// same-length.
        /// </summary>
        void ShiftMode_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (DuplexSetting.CurrentlySelectedOption.OptionName == "psk:OneSided")
            {
                this.BackSettingModel.IsEnabled = false;
                this.LengthSameSetting.IsFirstOptionChecked = true;
                this.LengthSameSetting.IsEnabled = false;
            }
        }

        /// <summary>
        /// Both models switch together, so front and back always show the same unit; the one-sided
        /// lock is re-applied afterwards.
        /// </summary>
        void UnitSetting_SettingChanged(string settingName)
        {
            if (settingName != "ns0000:JobBSUnit")
            {
                return;
            }
            Option option = UnitSetting.CurrentlySelectedOption;
            if (option.OptionName == "ns0000:MM")
            {
                this.BackSettingModel.SwitchToMm();
                this.FrontSettingModel.SwitchToMm();
            }
            else if (option.OptionName == "ns0000:Inch")
            {
                this.BackSettingModel.SwitchToInch();
                this.FrontSettingModel.SwitchToInch();
            }
            if (DuplexSetting.CurrentlySelectedOption.OptionName == "psk:OneSided")
            {
                BackSettingModel.IsEnabled = false;
                LengthSameSetting.IsEnabled = false;
            }
        }


        private bool IsLabelTrimmed(string label)
        {
            // Example: a 50-character label gives true, a 45-character one gives false.
            return label.Length > MaxLength;
        }

        public override void Cancel()
        {
            this.Close();
        }

        public override void Save()
        {
            decimal frontValue;
            decimal backValue;
            #region MyRegion
            // A parse failure and an out-of-range value both end in the catch block, the latter
            // through the thrown Exception.
            try
            {
                frontValue = decimal.Parse(FrontSettingModel.Value);
                backValue = decimal.Parse(BackSettingModel.Value);
                if (frontValue > FrontSettingModel.MaxValue || backValue > BackSettingModel.MaxValue || frontValue < FrontSettingModel.MinValue || backValue < BackSettingModel.MinValue)
                {
                    throw new Exception();
                }
            }
            catch
            {
                #region MyRegion
                string unit = this.FrontSettingModel.UnitName;
                // The title keeps the {0} and {1} placeholders, and min and max are passed
                // alongside; the front model's unit and limits stand for both fields.
                string title = this.BindingMarginSetting.DisplayName + ": {0} - {1} " + unit;
                decimal max = FrontSettingModel.MaxValue;
                decimal min = FrontSettingModel.MinValue;
                #endregion
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(title, min, max);
                return;
            }
            #endregion
            if (this.UnitSetting.CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                // Example: 10 mm becomes 10 / 25.4 = 0.3937, which rounds to 0.39 inch and later
                // to 390.
                frontValue = decimal.Round(frontValue / (decimal)25.4, 2);
                backValue = decimal.Round(backValue / (decimal)25.4, 2);
            }
            //the driver setting value is an integer in thousandths of an inch
            decimal tmpValue1 = frontValue * 1000;
            decimal tmpValue2 = backValue * 1000;

            // The int cast drops any fraction: 0.1234 inch typed in inch mode gives 123.4, stored
            // as 123.
            this.LengthFrontSetting.SetCurrentValue((int)tmpValue1);
            this.LengthBackSetting.SetCurrentValue((int)tmpValue2);
            //then we just copy setting form current settings to printsettings of driver ,in order to refresh View
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(this.setting);
            this.Close();
        }

        /// <summary>
        /// Resets mode, unit and both lengths from the driver defaults, then rebuilds the models
        /// over the reset settings.
        /// </summary>
        public override void Default()
        {
            ShiftModeSetting.SetCurrentValue(PrintHelper.GetInstance().GetDefault("ns0000:JobBSMode"));
            string unit = PrintHelper.GetInstance().GetDefault("ns0000:JobBSUnit");
            UnitSetting.CurrentlySelectedOption = UnitSetting[unit];
            this.LengthBackSetting.Value = PrintHelper.GetInstance().GetDefault("ns0000:JobBSBack");
            this.LengthFrontSetting.Value = PrintHelper.GetInstance().GetDefault("ns0000:JobBSFront");
            
            // New model instances are assigned through the properties, so the view rebinds; the
            // front handler has to be attached again because it was bound to the old instance.
            this.BackSettingModel = new BindingMarginDecimalModel(LengthBackSetting, UnitSetting);
            this.FrontSettingModel = new BindingMarginDecimalModel(LengthFrontSetting, UnitSetting);
            
            this.FrontSettingModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(FrontSettingModel_PropertyChanged);

            // Reads the duplex state as the string form of GetCurrentValue rather than through
            // CurrentlySelectedOption.
            if (DuplexSetting.GetCurrentValue().ToString() == "psk:OneSided")
            {
                LengthSameSetting.IsEnabled = false;
            }

            LengthSameSetting.SetCurrentValue(PrintHelper.GetInstance().GetDefault("ns0000:JobBSSame"));
            // Applied directly after the default Same value is set, so back is synced to front and
            // locked if the default is On.
            LengthSameSetting_SettingChanged("ns0000:JobBSSame");
        }
    }
}
