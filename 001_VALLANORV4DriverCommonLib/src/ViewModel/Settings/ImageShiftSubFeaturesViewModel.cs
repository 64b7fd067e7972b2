/*
 * Builds the horizontal and vertical shift inputs for one side of the page, front or back, from
 * signed integer settings. The constructor reads that side's two custom-value settings and the
 * unit setting. It turns each sign into one of a pair of mutually exclusive direction flags
 * (left/right, top/bottom). It turns each magnitude, stored in thousandths, into an
 * ImageShiftFloatModel with a range from 0 to the setting's maximum. The direction setters keep at
 * most one flag of each pair set; clearing a flag leaves its partner untouched.
 */
using System;
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class ImageShiftSubFeaturesViewModel : SettingViewModel
    {
        #region Private fields

        private ImageShiftFloatModel _horizontalSettingModel;
        private ImageShiftFloatModel _verticalSettingModel;
        private bool _isLeftChecked;
        /// <summary>
        /// Right starts true and the other three start false, so the horizontal pair already has a
        /// choice before the constructor body runs.
        /// </summary>
        private bool _isRightChecked = true;
        private bool _isTopChecked;
        private bool _isBottomChecked;
        private string _minMaxLabel;

        #endregion Private fields 

        #region Public properties

        public string HorizontalGroupName { get; set; }
        public string VerticalGroupName { get; set; }

        /// <summary>
        /// These three are read only in the constructor; nothing in this class writes the chosen
        /// sign or unit back to them.
        /// </summary>
        private CustomValueSetting HorizontalSetting { get; set; }
        private CustomValueSetting VerticalSetting { get; set; }
        private Feature UnitTypeSetting { get; set; }

        public ImageShiftFloatModel HorizontalSettingModel
        {
            get
            {
                return _horizontalSettingModel;
            }
            set
            {
                _horizontalSettingModel = value;
                OnPropertyChanged("HorizontalSettingModel");
            }
        }

        public ImageShiftFloatModel VerticalSettingModel
        {
            get
            {
                return _verticalSettingModel;
            }
            set
            {
                _verticalSettingModel = value;
                OnPropertyChanged("VerticalSettingModel");
            }
        }

        /// <summary>
        /// Setting this true clears IsRightChecked; that setter then sees false and does not call
        /// back, so there is no recursion. Setting it false leaves the partner unchanged, so both
        /// flags can end up false.
        /// </summary>
        public bool IsLeftChecked
        {
            get
            {
                return _isLeftChecked;
            }
            set
            {
                _isLeftChecked = value;
                if (_isLeftChecked)
                {
                    IsRightChecked = false;
                }
                OnPropertyChanged("IsLeftChecked");
            }
        }

        public bool IsRightChecked
        {
            get
            {
                return _isRightChecked;
            }
            set
            {
                _isRightChecked = value;
                if (_isRightChecked)
                {
                    IsLeftChecked = false;
                }
                OnPropertyChanged("IsRightChecked");
            }
        }

        /// <summary>
        /// Follows the same exclusive-pair rule as left/right, for top and bottom.
        /// </summary>
        public bool IsTopChecked
        {
            get
            {
                return _isTopChecked;
            }
            set
            {
                _isTopChecked = value;
                if (_isTopChecked)
                {
                    IsBottomChecked = false;
                }
                OnPropertyChanged("IsTopChecked");
            }
        }

        public bool IsBottomChecked
        {
            get
            {
                return _isBottomChecked;
            }
            set
            {
                _isBottomChecked = value;
                if (_isBottomChecked)
                {
                    IsTopChecked = false;
                }
                OnPropertyChanged("IsBottomChecked");
            }
        }

        /// <summary>
        /// The four labels are looked up on every get and not cached. They have no setter, so they
        /// raise no change notification.
        /// </summary>
        public string LeftLabel
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("IMAGESHIFT_LABEL_LEFT");
            }
        }

        public string RightLabel
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("IMAGESHIFT_LABEL_RIGHT");
            }
        }

        public string TopLabel
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("IMAGESHIFT_LABEL_TOP");
            }
        }

        public string BottomLabel
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("IMAGESHIFT_LABEL_BOTTOM");
            }
        }

        public string MinMaxLabel
        {
            get
            {
                return _minMaxLabel;
            }
            set
            {
                _minMaxLabel = value;
                OnPropertyChanged("MinMaxLabel");
            }
        }
        #endregion Public properties

        #region Constructor
        public ImageShiftSubFeaturesViewModel(ImageShiftSubFeatureType subFeatureType, PrintSettingsCollection settingList, string controlID)
        {
            this.IsVisible = true;
            this.IsEnabled = true;

            PrintSettingsCollection currentSetting = settingList;

            // Any type other than FRONTSIDE selects the back-side settings and label.
            if (subFeatureType == ImageShiftSubFeatureType.FRONTSIDE)
            {
                HorizontalSetting = currentSetting.SettingsList["ns0000:JobImageShiftLengthFrontHorizontal"] as CustomValueSetting;
                VerticalSetting = currentSetting.SettingsList["ns0000:JobImageShiftLengthFrontVertical"] as CustomValueSetting;
                DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobBSFront");
            }
            else
            {
                HorizontalSetting = currentSetting.SettingsList["ns0000:JobImageShiftLengthBackHorizontal"] as CustomValueSetting;
                VerticalSetting = currentSetting.SettingsList["ns0000:JobImageShiftLengthBackVertical"] as CustomValueSetting;
                DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobBSBack");
            }

            UnitTypeSetting = currentSetting.SettingsList["ns0000:JobImageShiftUnit"] as Feature;

            // Example: a stored -2500 selects left and becomes 2500, giving a value of 2.5 below;
            // +1200 selects right, giving 1.2. Zero counts as left here.
            int horizontal = (int)HorizontalSetting.Value;
            if (horizontal <= 0)
            {
                IsLeftChecked = true;
                horizontal = 0 - horizontal;
            }
            else
            {
                IsRightChecked = true;
            }

            int vertical = (int)VerticalSetting.Value;
            // Unlike the horizontal case, zero falls into the else branch and selects bottom,
            // because this test is strictly less than zero.
            if (vertical < 0)
            {
                IsTopChecked = true;
                vertical = 0 - vertical;
            }
            else
            {
                IsBottomChecked = true;
            }
            // The display name of the selected unit option becomes the unit label of both models.
            string unitName = UnitTypeSetting.CurrentlySelectedOption.DisplayName;

            string unitType = UnitTypeSetting.CurrentlySelectedOption.OptionName;
            // The minimum is always 0 because the direction is carried by the flags. The maximum
            // is the setting's MaxValue divided by 1000; for example, 5000 becomes 5.
            decimal minValue = 0;
            decimal maxValue = (Decimal)HorizontalSetting.MaxValue / 1000;
            decimal value = (Decimal)horizontal / 1000;
            // A step of 0.001 gives each model a DecimalPlaces of 3, which matches the division by
            // 1000.
            decimal interval = 0.001M;
            HorizontalSettingModel = new ImageShiftFloatModel(unitName, value, minValue, maxValue, interval);
            
            minValue = 0;
            maxValue = (Decimal)VerticalSetting.MaxValue / 1000;
            value = (Decimal)vertical / 1000;
            VerticalSettingModel = new ImageShiftFloatModel(unitName, value, minValue, maxValue, interval);

            // The suffixes keep the two group names apart. For example, controlID "Front" gives
            // "FrontHorizontal" and "FrontVertical", and instances built with different IDs get
            // different names.
            HorizontalGroupName = controlID + "Horizontal";
            VerticalGroupName = controlID + "Vertical";
        }
        #endregion
    }
}
