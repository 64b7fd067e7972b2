/*
 * Describes one numeric image-shift input: its value as text, its allowed range, its step size,
 * the number of digits after the decimal point, and a unit label. Changing MinValue or MaxValue
 * rebuilds MinMaxValueString from UnitName and both bounds. UnitName therefore has to be set
 * before the bounds for the label to include it.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class ImageShiftFloatModel : SettingViewModel
    {
        #region Private fields

        private decimal _minValue;
        private decimal _maxValue;
        private int _maxLength;
        private decimal _interval;
        private string _value;
        private string _minMaxValueString;
        private int _decimalPlaces;
        private string _unitName;

        #endregion Private fields

        #region Public properties

        public decimal MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                _minValue = value;
                // Example: UnitName "mm", MinValue 0 and MaxValue 2.5 give "mm [0...2.5]", with
                // the numbers formatted by the current culture.
                MinMaxValueString = string.Format(this.UnitName + " [{0}...{1}]", _minValue, MaxValue);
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
                MinMaxValueString = string.Format(this.UnitName + " [{0}...{1}]", MinValue, _maxValue);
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

        public string Value
        {
            get { return _value; }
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

        #endregion Public properties

        #region Constructor

        public ImageShiftFloatModel(string unitDisplayName, decimal value, decimal minValue, decimal maxValue, decimal interval)
        {
            this.IsEnabled = true;
            this.IsVisible = true;
            // The text depends on the current culture; for example, 2.5 becomes "2.5" or "2,5".
            this.Value = value.ToString();
            this.DisplayName = unitDisplayName;
            this.Interval = interval;
            int decimalDigit = 0;
            // Counts how many times 1 must be divided by 10 to reach interval. For 0.001 the
            // values are 1, 0.1, 0.01 and 0.001, so DecimalPlaces is 3; an interval of 1 gives 0.
            // The loop ends only when interval is exactly 1 or one over a power of ten.
            for (decimal i = 1; interval != i; i /= 10)
            {
                decimalDigit++;
            }
            this.DecimalPlaces = decimalDigit;

            // Set after DecimalPlaces and before the bounds. The MinValue setter runs while
            // MaxValue is still 0, so the label reads "[min...0]" until MaxValue is assigned on
            // the next line.
            this.UnitName = unitDisplayName;
            this.MinValue = minValue;
            this.MaxValue = maxValue;
        }
        #endregion
    }
}
