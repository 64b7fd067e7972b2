using System;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// Base of the custom input and output paper size dialogs. The width, length and unit are
    /// edited on a clone of the driver settings; Save writes the sizes in micrometres and copies the
    /// clone back. The subclass names the three settings in SetItems.
    /// </summary>
    public abstract class CustomPaperSizeWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "CUSTOM_PAPER_SIZE_WINDOW";

        /// <summary>
        /// Cloned settings; edits reach the driver only when Save copies them back.
        /// </summary>
        protected PrintSettingsCollection setting;

        /// <summary>
        /// The paper size feature whose custom option opened this dialog.
        /// </summary>
        protected Feature mainFeature;

        public CustomPaperSizeSetting WidthSetting { get; set; }
        public CustomPaperSizeSetting LengthSetting { get; set; }
        public Feature UnitSetting { get; set; }

        /// <summary>
        /// Width, length and unit setting names, in that order.
        /// </summary>
        public string[] SettingNameList { get; set; }

        /// <summary>
        /// Holds "width,length,unit" of the size saved last.
        /// </summary>
        public CustomValueSetting CustomPaperDetails { get; set; }

        /// <summary>
        /// The option of the main feature that stands for the custom size.
        /// </summary>
        public string CustomPaperOptionName { get; set; }

        protected string WindowID
        {
            get { return WindowId; }
            set { WindowId = value; }
        }

        private CustomPaperSizeDecimalModel _width;
        public CustomPaperSizeDecimalModel Width
        {
            get { return _width; }
            set
            {
                _width = value;
                OnPropertyChanged("Width");
            }
        }

        private CustomPaperSizeDecimalModel _length;
        public CustomPaperSizeDecimalModel Length
        {
            get { return _length; }
            set
            {
                _length = value;
                OnPropertyChanged("Length");
            }
        }

        public CustomPaperSizeWindowViewModel(Feature MainFeature)
            : base(WINDOW_ID)
        {
            mainFeature = MainFeature;
            this.setting = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            SetItems();

            Option customOption = mainFeature == null ? null : mainFeature[CustomPaperOptionName];
            Title = customOption == null ? null : customOption.DisplayName;

            makeModels();
            // A unit change converts both shown values; the settings keep micrometres.
            UnitSetting.SettingChanged += UnitSetting_SettingChanged;
        }

        /// <summary>
        /// Takes the width, length and unit settings and the option name from the cloned settings.
        /// </summary>
        protected abstract void SetItems();

        private void makeModels()
        {
            Width = new CustomPaperSizeDecimalModel(WidthSetting, UnitSetting);
            Length = new CustomPaperSizeDecimalModel(LengthSetting, UnitSetting);
        }

        private void UnitSetting_SettingChanged(string settingName)
        {
            if (UnitSetting.CurrentlySelectedOption.OptionName == "ns0000:Inch")
            {
                Width.SwitchToInch();
                Length.SwitchToInch();
            }
            else
            {
                Width.SwitchToMm();
                Length.SwitchToMm();
            }
        }

        /// <summary>
        /// Checks both values against the range shown; out of range or unreadable text shows the
        /// range and keeps the dialog open.
        /// </summary>
        private bool isInRange(CustomPaperSizeDecimalModel model)
        {
            decimal value;
            if (decimal.TryParse(model.DisplayValue, out value) && value >= model.MinValue && value <= model.MaxValue)
            {
                return true;
            }
            ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(
                model.DisplayName + ": {0} - {1} " + model.UnitName, model.MinValue, model.MaxValue);
            return false;
        }

        public override void Save()
        {
            if (!isInRange(Width) || !isInRange(Length))
            {
                return;
            }
            WidthSetting.SetCurrentValue(int.Parse(Width.Value));
            LengthSetting.SetCurrentValue(int.Parse(Length.Value));
            if (CustomPaperDetails != null)
            {
                CustomPaperDetails.SetCurrentValue(Width.Value + "," + Length.Value + "," + UnitSetting.GetCurrentValue());
            }
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(this.setting);
            base.Save();
        }

        /// <summary>
        /// Width, length and unit go back to their defaults; the shown values follow.
        /// </summary>
        public override void Default()
        {
            UnitSetting.SettingChanged -= UnitSetting_SettingChanged;
            this.setting.LoadDefaults(SettingNameList);
            UnitSetting.SettingChanged += UnitSetting_SettingChanged;
            makeModels();
        }

        public override void Cleanup()
        {
            UnitSetting.SettingChanged -= UnitSetting_SettingChanged;
        }
    }
}
