/*
 * Edits one custom paper dimension in either millimetres or inches, while the underlying setting
 * stores microns. The constructor reads the unit's decimal places for the current series and turns
 * the setting's micron limits into limits for both units. It then fills the display fields for the
 * unit that is currently selected. Any change to DisplayValue is converted back to microns in
 * Value, based on the unit that UnitTypeSetting selects at that moment. SwitchToInch and
 * SwitchToMm convert the shown number, clamp it and re-apply the stored limits and step for the
 * other unit.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class CustomPaperSizeDecimalModel : SettingViewModel
    {
        #region Constants
        private const string MM_NAME = "mm";
        private const string INCH_NAME = "inch";
        #endregion

        #region Properties
        private decimal _minValue;
        /// <summary>
        /// The setter rebuilds MinMaxValueString from DecimalPlaces and the current MaxValue, so
        /// DecimalPlaces has to be set first. With 1 place, a minimum of 10 and a maximum of 297.2
        /// give "[10.0...297.2]".
        /// </summary>
        public decimal MinValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                MinMaxValueString = String.Format("[{0}...{1}]",
                    _minValue.ToString("F" + DecimalPlaces.ToString()), MaxValue.ToString("F" + DecimalPlaces.ToString()));
                OnPropertyChanged("MinValue");
            }
        }

        private decimal _maxValue;
        /// <summary>
        /// Callers set MaxValue before MinValue, so the range text is only final after both have
        /// been assigned.
        /// </summary>
        public decimal MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                MinMaxValueString = String.Format("[{0}...{1}]",
                    MinValue.ToString("F" + DecimalPlaces.ToString()), _maxValue.ToString("F" + DecimalPlaces.ToString()));
                OnPropertyChanged("MaxValue");
            }
        }

        private int _maxLength;
        public int MaxLength
        {
            get { return _maxLength; }
            set
            {
                _maxLength = value;
                OnPropertyChanged("MaxLength");
            }
        }

        private decimal _interval;
        public decimal Interval
        {
            get { return _interval; }
            set
            {
                _interval = value;
                OnPropertyChanged("Interval");
            }
        }

        private string _value;
        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        private string _displayValue;

        /// <summary>
        /// The setter also rewrites Value in microns. For that reason UnitTypeSetting must already
        /// be assigned, and it must already show the unit that the new text is in.
        /// </summary>
        public string DisplayValue
        {
            get { return _displayValue; }
            set
            {
                _displayValue = value;
                Value = convertToMicrons(value).ToString();
                OnPropertyChanged("DisplayValue");
            }
        }

        /// <summary>
        /// In inches the value is multiplied by 2540, floored, multiplied by 10 and clamped to the
        /// setting's micron limits. For example, 8.27 gives 21005.8, which floors to 21005 and
        /// becomes 210050. In the other branch the value is multiplied by 1000 and cast to int, so
        /// 210.5 becomes 210500. If parsing fails, value stays 0 and the result is 0.
        /// </summary>
        private int convertToMicrons(string displayValue)
        {
            decimal value = new decimal();
            if (decimal.TryParse(displayValue, out value) &&
                UnitTypeSetting.CurrentlySelectedOption.OptionName == "ns0000:Inch")
            {
                value = Math.Floor(value * 2540);//1 Inch = 25400 Micrometer
                value = Math.Round(value);
                value = value * 10;
                //Do clamping so that value will fall inbetween minimum and maximum value.
                int min = customPaperSizeSetting.MinValue;
                int max = customPaperSizeSetting.MaxValue;
                return (int)value.Clamp(min, max);
            }
            else
            {
                value = value * 1000;
                return (int)value;
            }
        }

        private string _minMaxValueString;
        public string MinMaxValueString
        {
            get { return _minMaxValueString; }
            set
            {
                _minMaxValueString = value;
                OnPropertyChanged("MinMaxValueString");
            }
        }

        private int _decimalPlaces;
        public int DecimalPlaces
        {
            get { return _decimalPlaces; }
            set
            {
                _decimalPlaces = value;
                OnPropertyChanged("DecimalPlaces");
            }
        }

        private string _unitName;
        public string UnitName
        {
            get { return _unitName; }
            set
            {
                _unitName = value;
                OnPropertyChanged("UnitName");
            }
        }

        private bool isLabelTooltipVisible;
        public virtual bool IsLabelTooltipVisible
        {
            get
            {
                return isLabelTooltipVisible;
            }
            set
            {
                isLabelTooltipVisible = value;
                OnPropertyChanged("IsLabelTooltipVisible");
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// These two settings are kept for convertToMicrons, which reads the selected unit and the
        /// micron clamping limits on every DisplayValue change.
        /// </summary>
        private Feature UnitTypeSetting { get; set; }
        private VALLANOR.V4DriverCommonLib.Model.Schema.CustomPaperSizeSetting customPaperSizeSetting { get; set; }
        /// <summary>
        /// The maximum in mm is truncated to mmDecimalPlaces. With 1 place, a maximum of 297250
        /// gives 2972.5, which truncates to 2972, so the maximum is 297.2. The tiny 0.00000001
        /// added before Math.Round pushes exact midpoints upward rather than to the even digit.
        /// Without it, 2.345 at 2 places rounds to 2.34; with it, the result is 2.35.
        /// </summary>
        private void initMinMaxValues(CustomPaperSizeSetting decimalSetting)
        {
            int min = decimalSetting.MinValue;
            int max = decimalSetting.MaxValue;

            decimal value = 0;
            minValueInMm = PaperSizeUtil.CeilingAfterPoint(Convert.ToDecimal(min) / 1000, mmDecimalPlaces);
            minValueInMm = Math.Round(minValueInMm + 0.00000001M, mmDecimalPlaces);
            value = Math.Truncate(Convert.ToDecimal(max) / 1000 * (decimal)Math.Pow(10, mmDecimalPlaces));
            maxValueInMm = value / (decimal)Math.Pow(10, mmDecimalPlaces);
            maxValueInMm = Math.Round(maxValueInMm + 0.00000001M, mmDecimalPlaces);

            minValueInInch = PaperSizeUtil.CeilingAfterPoint(Convert.ToDecimal(min) / 25400, inchDecimalPlaces);
            minValueInInch = Math.Round(minValueInInch + 0.00000001M, inchDecimalPlaces);
            // The maximum in inches is rounded to the nearest value, not truncated.
            // Series-specific overrides are then applied on top.
            maxValueInInch = Math.Round(Convert.ToDecimal(max) / 25400, inchDecimalPlaces);
            applyExeptions(decimalSetting);
        }

        /// <summary>
        /// For the listed series, the maximum in inches is floored to thousandths instead of
        /// rounded. With 3 places and a maximum of 305000, the general path gives 12.008, while
        /// this path gives 12.007.
        /// </summary>
        private void applyExeptions(CustomPaperSizeSetting decimalSetting)
        {
            switch (VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().CurrentSeries)
            {
                case "3320iSeries":
                case "4000iSeries":
                case "4050iSeries":
                case "4700iSeries":
                case "4750iSeries":
                case "A4CGroup":
                case "A4BWGroup":
                    int max = decimalSetting.MaxValue;
                    maxValueInInch = Math.Floor((decimal)max * 1000 / 25400) / 1000;
                    maxValueInInch = Math.Round(maxValueInInch, inchDecimalPlaces);
                    break;
            }
        }

        #endregion

        #region ctor

        /// <summary>
        /// The limits are computed before the display values, because the MaxValue and MinValue
        /// assignments and the inch clamp all read them.
        /// </summary>
        public CustomPaperSizeDecimalModel(CustomPaperSizeSetting decimalSetting, Feature unitTypeSetting)
        {
            this.IsEnabled = decimalSetting.IsEnabled;
            this.IsVisible = decimalSetting.IsVisible;
            this.IsLabelTooltipVisible = decimalSetting.IsLabelTooltipVisible;
            UnitTypeSetting = unitTypeSetting;
            customPaperSizeSetting = decimalSetting;
            inchDecimalPlaces = VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().SeriesInfo.InchDecimalPlaces;
            mmDecimalPlaces = VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().SeriesInfo.MMDecimalPlaces;
            inchInterval = CalculateInterval(inchDecimalPlaces);
            mmInterval = CalculateInterval(mmDecimalPlaces);

            if (decimalSetting.Name == VALLANOR.V4DriverCommonLib.Util.KW.CUSTOM_SIZE_IN.WIDTH
                || decimalSetting.Name == "ns0000:PageOutPSizeW")
            {
                this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("PageMediaSizePSWidth");
            }
            else if (decimalSetting.Name == VALLANOR.V4DriverCommonLib.Util.KW.CUSTOM_SIZE_IN.LENGTH
                || decimalSetting.Name == "ns0000:PageOutPSizeH")
            {
                this.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("PageMediaSizePSHeight");
            }
            else
            {
                DisplayName = null;
            }

            initMinMaxValues(decimalSetting);

            // The setting stores microns, so dividing by 1000 gives millimetres. For example,
            // 215900 becomes 215.9.
            decimal decimalValue = decimal.Parse(decimalSetting.Value.ToString()) / 1000;
            if (unitTypeSetting.CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                //MM
                UnitName = MM_NAME;
                DecimalPlaces = mmDecimalPlaces;
                MaxValue = Math.Round(maxValueInMm + 0.00000001M, mmDecimalPlaces);
                MinValue = Math.Round(minValueInMm + 0.00000001M, mmDecimalPlaces);
                DisplayValue = decimalValue.ToString();
                Interval = mmInterval;
            }
            else
            {
                //Inch
                UnitName = INCH_NAME;
                DecimalPlaces = inchDecimalPlaces;
                MaxValue = Math.Round(maxValueInInch + 0.00000001M, inchDecimalPlaces);
                MinValue = Math.Round(minValueInInch + 0.00000001M, inchDecimalPlaces);
                // Millimetres are divided by 25.4, clamped to the inch range and then rounded. For
                // example, 215.9 becomes 8.5.
                DisplayValue = Math.Round((decimalValue / 25.4M).Clamp(MinValue, MaxValue), inchDecimalPlaces).ToString();
                Interval = inchInterval;
            }
        }
        #endregion

        /// <summary>
        /// Returns one unit of the last shown decimal place: 2 places give 0.01, and 0 places give
        /// 1.
        /// </summary>
        private decimal CalculateInterval(decimal decimalPlaces)
        {
            decimal test = 1;
            for (int i = 0; i < decimalPlaces; i++)
            {
                test = test / 10;
            }
            return test;
        }

        /// <summary>
        /// The limits and steps for both units are computed once in the constructor, so switching
        /// units re-applies them without reading the setting again.
        /// </summary>
        private decimal inchInterval;
        private decimal mmInterval;

        private int inchDecimalPlaces;
        private int mmDecimalPlaces;
        private decimal minValueInMm;
        private decimal maxValueInMm;
        private decimal minValueInInch;
        private decimal maxValueInInch;
        private string _computedValue;

        /// <summary>
        /// The shown mm value is divided by 25.4 and rounded to inchDecimalPlaces. With 2 places,
        /// "210" gives 8.267716…, then 826.77, which rounds to 827, so the result is 8.27 before
        /// clamping. If the text cannot be parsed, the minimum inch value is shown instead.
        /// </summary>
        public void SwitchToInch()
        {
            string cdvtmp = string.Empty;
            try
            {
                decimal displayValue;
                displayValue = decimal.Parse(DisplayValue) / 25.4M;

                displayValue = displayValue * (decimal)Math.Pow(10, inchDecimalPlaces);
                displayValue = Math.Round(displayValue);
                displayValue = Math.Truncate(displayValue);
                displayValue = displayValue / (decimal)Math.Pow(10, inchDecimalPlaces);
                displayValue = Math.Round(displayValue + 0.00000001M, inchDecimalPlaces);

                displayValue = displayValue.Clamp(minValueInInch, maxValueInInch);

                cdvtmp = displayValue.ToString();
                _computedValue = cdvtmp;

            }
            catch
            {
                cdvtmp = (minValueInInch.ToString() ?? "");
            }

            UnitName = INCH_NAME;
            DecimalPlaces = inchDecimalPlaces;
            // DisplayValue also recomputes Value, based on the unit that the unit feature
            // currently selects.
            DisplayValue = cdvtmp;
            MaxValue = Math.Round(maxValueInInch + 0.00000001M, inchDecimalPlaces);
            MinValue = Math.Round(minValueInInch + 0.00000001M, inchDecimalPlaces);
            Interval = inchInterval;
        }

        /// <summary>
        /// The shown inch value is multiplied by 25.4 and rounded half-up to mmDecimalPlaces before
        /// clamping. For example, "8.5" gives 215.9. If the text cannot be parsed, the minimum mm
        /// value is shown instead.
        /// </summary>
        public void SwitchToMm()
        {
            string cdvtmp = string.Empty;
            try
            {
                decimal displayValue;
                displayValue = decimal.Parse(DisplayValue.ToString()) * 25.4M;

                displayValue = displayValue * (decimal)Math.Pow(10, mmDecimalPlaces);
                displayValue = Math.Round(displayValue / (decimal)Math.Pow(10, mmDecimalPlaces) + 0.00000001M, mmDecimalPlaces);

                displayValue = displayValue.Clamp(minValueInMm, maxValueInMm);

                cdvtmp = displayValue.ToString();
                _computedValue = cdvtmp;

            }
            catch
            {
                cdvtmp = (minValueInMm.ToString() ?? "");
            }

            UnitName = MM_NAME;
            DecimalPlaces = mmDecimalPlaces;
            DisplayValue = cdvtmp;
            MaxValue = Math.Round(maxValueInMm + (decimal)0.00000001, mmDecimalPlaces);
            MinValue = Math.Round(minValueInMm + (decimal)0.00000001, mmDecimalPlaces);
            Interval = mmInterval;
        }
    }
}
