/*
 * Models one binding shift margin as an editable number in inches or millimetres. The constructor
 * copies state from a CustomValueSetting and converts its stored thousandths-of-an-inch range and
 * value to inches. If millimetres are selected, it then converts to millimetres. SwitchToInch and
 * SwitchToMm convert between units later. Each bound property raises a change notification, and
 * setting MinValue or MaxValue also rebuilds the range label shown next to the box.
 */
using System;
using System.Linq;
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;


namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    /// <summary>
    /// Edits one binding margin value in millimetres or inches. Stored values are read in
    /// thousandths of an inch, and the value is held as a string for the text box.
    /// </summary>
    public class BindingMarginDecimalModel : SettingViewModel
    {
        /// <summary>
        /// These hold the display names of the unit options, captured in the constructor; each
        /// switch method copies one of them into UnitName.
        /// </summary>
        private string millimeterUnitName;
        private string inchUnitName;

        #region Declaration

        private decimal _minValue;

        private decimal _maxValue;

        private int _maxLength;

        private decimal _interval;

        private string _value;

        private string _minMaxValueString;

        private int _decimalPlaces;

        private string _unitName;
        /// <summary>
        /// Declare a field to record whether decimal setting's label has tooltip.
        /// </summary>
        private bool isLabelTooltipVisible;
        #endregion


        #region Property
        public decimal MinValue
        {
            get
            {
                return _minValue;
            }

            set
            {
                _minValue = value;
                // The label is built from UnitName and the other bound, so UnitName must be set
                // before the bounds for the right unit to show. For example, "mm", 0 and 313 give
                // "mm [0...313]".
                MinMaxValueString = string.Format(UnitName + " [{0}...{1}]", _minValue, MaxValue);
                OnPropertyChanged("MinValue");
            }
        }
        public decimal MaxValue
        {
            get
            {
                return _maxValue;
            }

            set
            {
                _maxValue = value;
                MinMaxValueString = string.Format(UnitName + " [{0}...{1}]", MinValue, _maxValue);
                OnPropertyChanged("MaxValue");
            }
        }

        public int MaxLength
        {
            get
            {
                return _maxLength;
            }

            set
            {
                _maxLength = value;
                OnPropertyChanged("MaxLength");
            }
        }

        public decimal Interval
        {
            get
            {
                return _interval;
            }

            set
            {
                _interval = value;
                OnPropertyChanged("Interval");
            }
        }

        /// <summary>
        /// The value is held as text because the box can contain input that is not a number. The
        /// switch methods parse it and treat an unparsable value as empty.
        /// </summary>
        public string Value
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        public string MinMaxValueString
        {
            get
            {
                return _minMaxValueString;
            }

            set
            {
                _minMaxValueString = value;
                OnPropertyChanged("MinMaxValueString");
            }
        }

        public int DecimalPlaces
        {
            get
            {
                return _decimalPlaces;
            }

            set
            {
                _decimalPlaces = value;
                OnPropertyChanged("DecimalPlaces");
            }
        }

        public string UnitName
        {
            get
            {
                return _unitName;
            }

            set
            {
                _unitName = value;
                OnPropertyChanged("UnitName");
            }
        }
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

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="decimalSetting">Decimal setting</param>
        /// <param name="unitTypeSetting">Unit type setting</param>
        public BindingMarginDecimalModel(CustomValueSetting decimalSetting, Feature unitTypeSetting)
        {
            IsEnabled = decimalSetting.IsEnabled;
            IsVisible = decimalSetting.IsVisible;
            IsLabelTooltipVisible = decimalSetting.IsLabelTooltipVisible;

            UnitName = unitTypeSetting.CurrentlySelectedOption.DisplayName;
            Interval = 0.01M;
            DecimalPlaces = 2;

            // Only the front and back shift settings get a label; any other setting name leaves
            // DisplayName null.
            if (decimalSetting.Name == "ns0000:JobBSFront")
            {
                DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobBSFront");
            }
            else if (decimalSetting.Name == "ns0000:JobBSBack")
            {
                DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobBSBack");
            }
            else
            {
                DisplayName = null;
            }

            // Both the millimetre and inch options are expected in the unit feature; their display
            // names are kept for later unit switches.
            Option option = unitTypeSetting.OptionList.FirstOrDefault(x => x.OptionName == "ns0000:MM");
            millimeterUnitName = option.DisplayName;
            Option option2 = unitTypeSetting.OptionList.FirstOrDefault(x => x.OptionName == "ns0000:Inch");
            inchUnitName = option2.DisplayName;


            // Converts thousandths to inches truncated to 2 places. For example, 12345 becomes
            // 12.34. Values begin in inches at 2 decimals before the unit is chosen.
            decimal maxValue = Math.Truncate(decimalSetting.MaxValue / 1000M * 100) / 100;
            MaxValue = maxValue;

            decimal minValue = Math.Truncate(decimalSetting.MinValue / 1000M * 100) / 100;
            MinValue = minValue;

            // The stored value is cast to int first and then converted the same way, so 1500
            // becomes 1.5 inches.
            decimal value = Math.Truncate((int)decimalSetting.Value / 1000M * 100) / 100;
            Value = value.ToString();

            // Only the MM branch converts; for inches the numbers stay as computed above.
            if (unitTypeSetting.CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                SwitchToMm();
            }
        }

        /// <summary>
        /// Change to Inch
        /// </summary>
        public void SwitchToInch()
        {
            // Bounds become inches truncated to two places. For example, 313 mm gives 313 / 25.4 =
            // 12.3228... and then 12.32, so an inch-to-mm-to-inch round trip starting at 12.34
            // ends at 12.32.
            decimal maxValue = MaxValue / 25.4M;
            maxValue = Math.Truncate(maxValue * 100) / 100;

            decimal minValue = MinValue / 25.4M;
            minValue = Math.Truncate(minValue * 100) / 100;

            string value = string.Empty;
            try
            {
                // The value is rounded, not truncated, to two places and then passed to Clamp with
                // the new inch bounds. For example, "38" gives 1.4960... and then 1.50.
                decimal tempValue = Math.Round(decimal.Parse(Value) / 25.4M, 2);
                tempValue = tempValue.Clamp(minValue, maxValue);
                value = tempValue.ToString();
            }
            catch
            {

            }

            // UnitName is set before MaxValue and MinValue so that their setters write the inch
            // name into MinMaxValueString.
            UnitName = inchUnitName;
            DecimalPlaces = 2;
            Interval = 0.01M;
            Value = value;
            MaxValue = maxValue;
            MinValue = minValue;
        }

        /// <summary>
        /// Change to Millimeter
        /// </summary>
        public void SwitchToMm()
        {
            // Bounds become whole millimetres through Math.Round, which by default rounds halves
            // to even. For example, 12.34 inches gives 313.436 and then 313.
            decimal maxValue = MaxValue * 25.4M;
            maxValue = Math.Round(maxValue);

            decimal minValue = MinValue * 25.4M;
            minValue = Math.Round(minValue);

            string value = string.Empty;
            try
            {
                // The value is rounded to whole millimetres and passed to Clamp with the new
                // bounds. For example, "1.5" gives 38.1 and then 38.
                decimal tempValue = Math.Round(decimal.Parse(Value) * 25.4M, 0);
                tempValue = tempValue.Clamp(minValue, maxValue);
                value = tempValue.ToString();
            }
            catch
            {

            }

            // The unit name again comes first so the rebuilt range label carries the millimetre
            // name. MinValue is set after MaxValue, so the final label shows both new bounds.
            UnitName = millimeterUnitName;
            MaxValue = maxValue;
            MinValue = minValue;
            Value = value;
            // Millimetres step by 1 with no decimal places, whereas inches use 0.01 and two
            // places.
            Interval = 1.0M;
            DecimalPlaces = 0;
        }
    }
}
