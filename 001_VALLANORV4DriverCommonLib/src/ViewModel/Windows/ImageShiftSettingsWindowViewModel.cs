/*
 * Edits a print job's image-shift offsets on a PrintSettingsCollection built from the current
 * print settings, using two ImageShiftSubFeaturesViewModel instances for the front and back side.
 * Front-side changes reach FrontSideSetting_PropertyChanged. While the length-same option is On,
 * that handler copies them onto the back side with left and right swapped. A unit change rescales
 * the four horizontal and vertical values, their bounds, step and decimal places between inches
 * and millimetres. Save validates the values, turns them into signed thousandths of an inch, and
 * writes them and a summary string into the collection. It then copies the collection back to the
 * current print settings and closes.
 */
using System;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using Math = System.Math;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class ImageShiftSettingsWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// Identifier handed to the WindowViewModel base constructor.
        /// </summary>
        public const string WINDOW_ID = "IMAGE_SHIFT_SETTINGS_WINDOW";
        /// <summary>
        /// Working collection for every edit in this window; both side view models are built on it,
        /// and only Save copies it into PrintSettingsManager's current print settings.
        /// </summary>
        private PrintSettingsCollection setting;

        private ImageShiftSubFeaturesViewModel _frontSideSetting;
        /// <summary>
        /// Replacing the instance raises PropertyChanged so bindings pick up the new object; the
        /// setter does not move event subscriptions, so Default re-subscribes the mirroring handler
        /// itself.
        /// </summary>
        public ImageShiftSubFeaturesViewModel FrontSideSetting
        {
            get { return _frontSideSetting; }
            set
            {
                _frontSideSetting = value;
                OnPropertyChanged("FrontSideSetting");
            }
        }

        private ImageShiftSubFeaturesViewModel _backSideSetting;
        /// <summary>
        /// The back side is edited directly only while length-same is Off; no handler in this class
        /// listens to its changes.
        /// </summary>
        public ImageShiftSubFeaturesViewModel BackSideSetting
        {
            get { return _backSideSetting; }
            set
            {
                _backSideSetting = value;
                OnPropertyChanged("BackSideSetting");
            }
        }

        #region Printer Setting
        /// <summary>
        /// Command setting for ImageShift Features
        /// </summary>
        public PrinterSetting ImageShiftSetting { get; set; }

        /// <summary>
        /// Stores the settings that require printer communication
        /// </summary>
        public PrinterSetting ImageShiftInfoSetting { get; set; }

        /// <summary>
        /// Vertical length (Back) setting
        /// </summary>
        public PrinterSetting LengthBackVerticalSetting { get; set; }

        /// <summary>
        /// Horizontal length (Back) setting
        /// </summary>
        public PrinterSetting LengthBackHorizontalSetting { get; set; }

        /// <summary>
        /// Interval length (FrontSide) setting
        /// </summary>
        public PrinterSetting LengthFrontIntervalSetting { get; set; }

        /// <summary>
        /// Vertical length (FrontSide) setting
        /// </summary>
        public PrinterSetting LengthFrontVerticalSetting { get; set; }

        /// <summary>
        /// Horizontal length (FrontSide) setting
        /// </summary>
        public PrinterSetting LengthFrontHorizontalSetting { get; set; }

        /// <summary>
        /// unit type setting
        /// </summary>
        public PrinterSetting UnitTypeSetting { get; set; }

        /// <summary>
        /// The setting to adjust the print positions on the front and back sides of a single sheet is the same
        /// </summary>
        public PrinterSetting LengthSameSetting { get; set; }

        /// <summary>
        /// The printing setting for detecting whether it is a double-sided printing
        /// </summary>
        public PrinterSetting PrintTypeSetting { get; set; }

        #endregion

        #region UI Validation Properties
        /// <summary>
        /// Minimum value for the horizontal and vertical distance values.
        /// </summary>
        private decimal millimeterMinValue { get; set; }

        /// <summary>
        /// Maximum value for the horizontal and vertical distance values.
        /// </summary>
        private decimal millimeterMaxValue { get; set; }

        /// <summary>
        /// Bounds taken as inches, read from the front horizontal model when the window opens; the
        /// unit handler reinstalls them when switching back to inches.
        /// </summary>
        private decimal inchMinValue { get; set; }

        private decimal inchMaxValue { get; set; }

        /// <summary>
        ///  an array of image shift settings
        /// </summary>
        private string[] settings = new[]
        {
            "ns0000:JobImageShiftUnit",
            "ns0000:JobImageShiftLengthSame",
            "ns0000:JobImageShiftLengthBackVertical",
            "ns0000:JobImageShiftLengthBackHorizontal",
            "ns0000:JobImageShiftLengthFrontInterval",
            "ns0000:JobImageShiftLengthFrontVertical",
            "ns0000:JobImageShiftLengthFrontHorizontal"
        };

        #endregion

        /// <summary>
        /// The inch bounds must be read before the unit handler can run, because that handler
        /// overwrites the models' MinValue and MaxValue; all setting lookups must precede the unit,
        /// length-same and duplex checks that follow.
        /// </summary>
        public ImageShiftSettingsWindowViewModel()
             : base(WINDOW_ID)
        {
            setting = new PrintSettingsCollection(
                PrintSettingsManager.GetInstance().CurrentPrintSettings);

            FrontSideSetting = new ImageShiftSubFeaturesViewModel(ImageShiftSubFeatureType.FRONTSIDE, setting, "FrontSide");
            BackSideSetting = new ImageShiftSubFeaturesViewModel(ImageShiftSubFeatureType.BACKSIDE, setting, "BackSide");

            // Subscribing to the front view model and to both of its numeric models means any
            // change raised on the front side triggers the mirroring; the back side has no such
            // subscription.
            FrontSideSetting.PropertyChanged += FrontSideSetting_PropertyChanged;
            FrontSideSetting.HorizontalSettingModel.PropertyChanged += FrontSideSetting_PropertyChanged;
            FrontSideSetting.VerticalSettingModel.PropertyChanged += FrontSideSetting_PropertyChanged;

            // get the range of values for the NumericUpDown controls.
            inchMinValue = FrontSideSetting.HorizontalSettingModel.MinValue;
            inchMaxValue = FrontSideSetting.HorizontalSettingModel.MaxValue;

            // Millimetre bounds are the inch bounds times 25.4 rounded to one place, e.g. an inch
            // bound of 2 gives 50.8.
            millimeterMinValue = Math.Round(InchToMillimeter(inchMinValue), 1);
            millimeterMaxValue = Math.Round(InchToMillimeter(inchMaxValue), 1);

            #region Setting Types Initialize
            //Command setting for 'ImageShift'
            ImageShiftSetting = setting.SettingsList["ns0000:JobImageShift"];

            //Stores the settings that require communication.
            ImageShiftInfoSetting = setting.SettingsList["ns0000:JobImageShiftInfo"];

            //Required inputs
            LengthSameSetting = setting.SettingsList["ns0000:JobImageShiftLengthSame"];
            LengthBackVerticalSetting = setting.SettingsList["ns0000:JobImageShiftLengthBackVertical"];
            LengthBackHorizontalSetting = setting.SettingsList["ns0000:JobImageShiftLengthBackHorizontal"];
            LengthFrontIntervalSetting = setting.SettingsList["ns0000:JobImageShiftLengthFrontInterval"];
            LengthFrontVerticalSetting = setting.SettingsList["ns0000:JobImageShiftLengthFrontVertical"];
            LengthFrontHorizontalSetting = setting.SettingsList["ns0000:JobImageShiftLengthFrontHorizontal"];
            // The duplex option is read only to decide whether the back side and length-same
            // controls start enabled.
            PrintTypeSetting = setting.SettingsList["psk:JobDuplexAllDocumentsContiguously"];
            UnitTypeSetting = setting.SettingsList["ns0000:JobImageShiftUnit"];
            // Both handlers ignore any setting name other than their own, so the direct calls
            // below pass the matching name.
            UnitTypeSetting.SettingChanged += UnitTypeSetting_SettingChanged;
            LengthSameSetting.SettingChanged += LengthSameSetting_SettingChanged;
            #endregion
            // With MM selected at open, the unit handler treats the loaded values as inches,
            // converts them to millimetres and installs the millimetre bounds; with inches
            // selected nothing changes.
            if (((Feature)UnitTypeSetting).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                UnitTypeSetting_SettingChanged("ns0000:JobImageShiftUnit");
            }

            // With length-same On at open, the back side receives the front values and is
            // disabled.
            if (((Feature)LengthSameSetting).CurrentlySelectedOption.OptionName == "ns0000:On")
            {
                LengthSameSetting_SettingChanged("ns0000:JobImageShiftLengthSame");
            }

            // One-sided printing disables both the back side and the length-same option.
            if (((Feature)PrintTypeSetting).CurrentlySelectedOption.OptionName == "psk:OneSided")
            {
                BackSideSetting.IsEnabled = false;
                LengthSameSetting.IsEnabled = false;
            }
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobImageShiftSettings");
        }

        /// <summary>
        /// Runs for every front-side property change. With length-same On it copies both values and
        /// mirrors the sides: the back's left flag takes the front's right flag and vice versa,
        /// while top and bottom copy straight across. A front shift of 2 mm to the left therefore
        /// becomes 2 mm to the right on the back. Raising BackSideSetting afterwards refreshes the
        /// whole back panel binding.
        /// </summary>
        private void FrontSideSetting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (((Feature)LengthSameSetting).CurrentlySelectedOption.OptionName == "ns0000:On")
            {
                BackSideSetting.HorizontalSettingModel.Value = FrontSideSetting.HorizontalSettingModel.Value;
                BackSideSetting.VerticalSettingModel.Value = FrontSideSetting.VerticalSettingModel.Value;
                BackSideSetting.IsLeftChecked = FrontSideSetting.IsRightChecked;
                BackSideSetting.IsRightChecked = FrontSideSetting.IsLeftChecked;
                BackSideSetting.IsTopChecked = FrontSideSetting.IsTopChecked;
                BackSideSetting.IsBottomChecked = FrontSideSetting.IsBottomChecked;
                OnPropertyChanged("BackSideSetting");
            }
        }

        /// <summary>
        /// Reacts only to the length-same setting. On copies the front values the same way
        /// FrontSideSetting_PropertyChanged does and disables the back side; any other option
        /// re-enables it.
        /// </summary>
        private void LengthSameSetting_SettingChanged(string settingName)
        {
            if (settingName != "ns0000:JobImageShiftLengthSame")
            {
                return;
            }

            if (((Feature)LengthSameSetting).CurrentlySelectedOption.OptionName == "ns0000:On")
            {
                BackSideSetting.HorizontalSettingModel.Value = FrontSideSetting.HorizontalSettingModel.Value;
                BackSideSetting.VerticalSettingModel.Value = FrontSideSetting.VerticalSettingModel.Value;
                BackSideSetting.IsLeftChecked = FrontSideSetting.IsRightChecked;
                BackSideSetting.IsRightChecked = FrontSideSetting.IsLeftChecked;
                BackSideSetting.IsTopChecked = FrontSideSetting.IsTopChecked;
                BackSideSetting.IsBottomChecked = FrontSideSetting.IsBottomChecked;

                BackSideSetting.IsEnabled = false;
            }
            else
            {
                BackSideSetting.IsEnabled = true;
            }
        }

        /// <summary>
        /// Re-expresses all four values in the newly selected unit on the assumption that they are
        /// still in the other unit. It must be called once per real unit switch, because a second
        /// call without a switch would scale the values by 25.4 again.
        /// </summary>
        private void UnitTypeSetting_SettingChanged(string settingName)
        {
            if (settingName != "ns0000:JobImageShiftUnit")
            {
                return;
            }

            // The bounds actually used are the ones stored at construction for the selected unit;
            // they are not converted from the models' current bounds.
            decimal temp = FrontSideSetting.HorizontalSettingModel.MinValue;
            decimal tempMinimum = ChangeUnit(temp);
            if (((Feature)UnitTypeSetting).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                tempMinimum = millimeterMinValue;
            }
            else
            {
                tempMinimum = inchMinValue;
            }

            decimal temp2 = FrontSideSetting.HorizontalSettingModel.MaxValue;
            decimal tempMaximum = ChangeUnit(temp2);
            if (((Feature)UnitTypeSetting).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                tempMaximum = millimeterMaxValue;
            }
            else
            {
                tempMaximum = inchMaxValue;
            }

            // Step and precision per unit: 0.1 with one decimal place for millimetres, 0.001 with
            // three for inches.
            decimal interval = new decimal(0);
            int intervalCount = 0;
            string unitName;
            if (((Feature)UnitTypeSetting).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                interval = 0.1m;
                intervalCount = 1;
                unitName = "mm";
            }
            else
            {
                interval = 0.001m;
                intervalCount = 3;
                unitName = "inch";
            }

            FrontSideSetting.HorizontalSettingModel.UnitName = unitName;
            FrontSideSetting.HorizontalSettingModel.Interval = interval;

            FrontSideSetting.VerticalSettingModel.UnitName = unitName;
            FrontSideSetting.VerticalSettingModel.Interval = interval;

            BackSideSetting.HorizontalSettingModel.UnitName = unitName;
            BackSideSetting.HorizontalSettingModel.Interval = interval;

            BackSideSetting.VerticalSettingModel.UnitName = unitName;
            BackSideSetting.VerticalSettingModel.Interval = interval;

            // Before the values are rewritten, inch mode widens decimal places to three and
            // millimetre mode installs the millimetre bounds. The other half of the setup is
            // applied after conversion, in the mirrored block further down.
            if (((Feature)UnitTypeSetting).CurrentlySelectedOption.OptionName == "ns0000:inch")
            {
                FrontSideSetting.HorizontalSettingModel.DecimalPlaces = intervalCount;
                FrontSideSetting.VerticalSettingModel.DecimalPlaces = intervalCount;
                BackSideSetting.HorizontalSettingModel.DecimalPlaces = intervalCount;
                BackSideSetting.VerticalSettingModel.DecimalPlaces = intervalCount;
            }
            else
            {
                FrontSideSetting.HorizontalSettingModel.MinValue = tempMinimum;
                FrontSideSetting.HorizontalSettingModel.MaxValue = tempMaximum;
                FrontSideSetting.VerticalSettingModel.MinValue = tempMinimum;
                FrontSideSetting.VerticalSettingModel.MaxValue = tempMaximum;

                BackSideSetting.HorizontalSettingModel.MinValue = tempMinimum;
                BackSideSetting.HorizontalSettingModel.MaxValue = tempMaximum;
                BackSideSetting.VerticalSettingModel.MinValue = tempMinimum;
                BackSideSetting.VerticalSettingModel.MaxValue = tempMaximum;
            }

            // Each value is converted, passed through Clamp with the new bounds and rounded, e.g.
            // 0.5 inch becomes 12.7 mm and 10 mm becomes 0.3937… rounded to 0.394 inch. A value
            // that fails to parse ends the block silently, so the back horizontal value stays
            // unconverted when the front one is unreadable.
            try
            {
                decimal frontVertical = ChangeUnit(decimal.Parse(FrontSideSetting.HorizontalSettingModel.Value));
                frontVertical = frontVertical.Clamp(tempMinimum, tempMaximum);
                string value = ReduceDecimalPlaces(frontVertical).ToString();
                FrontSideSetting.HorizontalSettingModel.Value = value;

                decimal backVertical = ChangeUnit(decimal.Parse(BackSideSetting.HorizontalSettingModel.Value));
                backVertical = backVertical.Clamp(tempMinimum, tempMaximum);
                value = ReduceDecimalPlaces(backVertical).ToString();
                BackSideSetting.HorizontalSettingModel.Value = value;
            }
            catch (Exception)
            {
            }


            // Same conversion for the vertical values, in a separate try so a horizontal failure
            // does not block it.
            try
            {
                decimal frontVertical = ChangeUnit(decimal.Parse(FrontSideSetting.VerticalSettingModel.Value));
                frontVertical = frontVertical.Clamp(tempMinimum, tempMaximum);
                string value = ReduceDecimalPlaces(frontVertical).ToString();
                FrontSideSetting.VerticalSettingModel.Value = value;

                decimal backVertical = ChangeUnit(decimal.Parse(BackSideSetting.VerticalSettingModel.Value));
                backVertical = backVertical.Clamp(tempMinimum, tempMaximum);
                value = ReduceDecimalPlaces(backVertical).ToString();
                BackSideSetting.VerticalSettingModel.Value = value;
            }
            catch (Exception)
            {
            }

            // Completes the per-unit setup: millimetre mode now narrows decimal places to one, and
            // inch mode now reinstalls the inch bounds.
            if (((Feature)UnitTypeSetting).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                FrontSideSetting.HorizontalSettingModel.DecimalPlaces = intervalCount;
                FrontSideSetting.VerticalSettingModel.DecimalPlaces = intervalCount;
                BackSideSetting.HorizontalSettingModel.DecimalPlaces = intervalCount;
                BackSideSetting.VerticalSettingModel.DecimalPlaces = intervalCount;
            }
            else
            {
                FrontSideSetting.HorizontalSettingModel.MinValue = tempMinimum;
                FrontSideSetting.HorizontalSettingModel.MaxValue = tempMaximum;
                FrontSideSetting.VerticalSettingModel.MinValue = tempMinimum;
                FrontSideSetting.VerticalSettingModel.MaxValue = tempMaximum;

                BackSideSetting.HorizontalSettingModel.MinValue = tempMinimum;
                BackSideSetting.HorizontalSettingModel.MaxValue = tempMaximum;
                BackSideSetting.VerticalSettingModel.MinValue = tempMinimum;
                BackSideSetting.VerticalSettingModel.MaxValue = tempMaximum;
            }
        }

        /// <summary>
        /// Closes without calling CopySettingsFromCollection, so edits in the working collection
        /// are not written to the current print settings.
        /// </summary>
        public override void Cancel()
        {
            Close();
        }

        public override void Save()
        {
            decimal frontInterval;
            decimal backVertical;
            decimal backHorizontal;
            decimal frontVertical;
            decimal frontHorizontal;

            // A parse failure or any value outside its own model's bounds lands in the catch. The
            // message there shows the front vertical model's range and unit for every field, and
            // the method returns with the window still open and nothing written.
            try
            {
                backVertical = decimal.Parse(BackSideSetting.VerticalSettingModel.Value);
                backHorizontal = decimal.Parse(BackSideSetting.HorizontalSettingModel.Value);
                // The front interval has no input in this window and is always written as 0.
                frontInterval = 0;
                frontVertical = decimal.Parse(FrontSideSetting.VerticalSettingModel.Value);
                frontHorizontal = decimal.Parse(FrontSideSetting.HorizontalSettingModel.Value);

                if (backVertical > BackSideSetting.VerticalSettingModel.MaxValue ||
                    backVertical < BackSideSetting.VerticalSettingModel.MinValue ||
                    backHorizontal > BackSideSetting.HorizontalSettingModel.MaxValue ||
                    backHorizontal < BackSideSetting.HorizontalSettingModel.MinValue ||
                    frontVertical > FrontSideSetting.VerticalSettingModel.MaxValue ||
                    frontVertical < FrontSideSetting.VerticalSettingModel.MinValue ||
                    frontHorizontal > FrontSideSetting.HorizontalSettingModel.MaxValue ||
                    frontHorizontal < FrontSideSetting.HorizontalSettingModel.MinValue)
                {
                    throw new Exception();
                }
            }
            catch
            {
                string unit = FrontSideSetting.VerticalSettingModel.UnitName; //based on setting it can either be mm or inches.
                string inputName = ImageShiftSetting.DisplayName + ": {0} - {1} " + unit;

                decimal maxValue = FrontSideSetting.VerticalSettingModel.MaxValue;
                decimal minValue = FrontSideSetting.VerticalSettingModel.MinValue;

                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(inputName, minValue, maxValue);
                return;
            }

            // Stored lengths are in inches, so millimetre input is divided by 25.4 first.
            if (((Feature)UnitTypeSetting).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                backVertical = MillimeterToInch(backVertical);
                backHorizontal = MillimeterToInch(backHorizontal);
                frontInterval = MillimeterToInch(frontInterval);
                frontVertical = MillimeterToInch(frontVertical);
                frontHorizontal = MillimeterToInch(frontHorizontal);
            }
            #region Convert as Number sign
            // Direction is carried by the sign: left and top become negative, right and bottom
            // stay positive, e.g. 0.25 inch with left checked becomes -0.25.
            if (FrontSideSetting.IsLeftChecked == true)
            {
                frontHorizontal = 0 - frontHorizontal;
            }
            if (FrontSideSetting.IsTopChecked == true)
            {
                frontVertical = 0 - frontVertical;
            }

            if (BackSideSetting.IsLeftChecked == true)
            {
                backHorizontal = 0 - backHorizontal;
            }
            if (BackSideSetting.IsTopChecked == true)
            {
                backVertical = 0 - backVertical;
            }
            #endregion
            //Increase to 3 units
            backVertical = Math.Truncate(backVertical * 1000);
            // Truncation cuts toward zero to whole thousandths of an inch: 12.7 mm gives 0.5 inch
            // and 500, while 10 mm gives 0.3937… and 393, or -393 when left was checked.
            backHorizontal = Math.Truncate(backHorizontal * 1000);
            frontInterval = Math.Truncate(frontInterval * 1000);
            frontVertical = Math.Truncate(frontVertical * 1000);
            frontHorizontal = Math.Truncate(frontHorizontal * 1000);

            ((CustomValueSetting)LengthBackVerticalSetting).SetCurrentValue((int)backVertical);
            ((CustomValueSetting)LengthBackHorizontalSetting).SetCurrentValue((int)backHorizontal);
            ((CustomValueSetting)LengthFrontIntervalSetting).SetCurrentValue((int)frontInterval);
            ((CustomValueSetting)LengthFrontVerticalSetting).SetCurrentValue((int)frontVertical);
            ((CustomValueSetting)LengthFrontHorizontalSetting).SetCurrentValue((int)frontHorizontal);

            // Builds eight comma-separated integers: front horizontal, front vertical, two zeros,
            // back horizontal, back vertical, two zeros. Each is the thousandths-of-an-inch value
            // times 254/1000, which is tenths of a millimetre, rounded to even, e.g. 500 becomes
            // 127 and -393 becomes -99.822 and then -100.
            string imageShiftInfo = string.Empty;
            int num = (int)Math.Round(frontHorizontal * 254 / 1000);
            imageShiftInfo += num.ToString() + ",";

            int num2 = (int)Math.Round(frontVertical * 254 / 1000);
            imageShiftInfo += num2.ToString() + ",";

            imageShiftInfo += 0 + "," + 0 + ",";

            int num3 = (int)Math.Round(backHorizontal * 254 / 1000);
            imageShiftInfo += num3.ToString() + ",";

            int num4 = (int)Math.Round(backVertical * 254 / 1000);
            imageShiftInfo += num4.ToString() + ",";

            imageShiftInfo += 0 + "," + 0;

            ((CustomValueSetting)ImageShiftInfoSetting).SetCurrentValue(imageShiftInfo);

            // Only this line replaces the current print settings with the working collection;
            // Cancel and a failed validation never reach it.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(setting);

            Close();
        }

        /// <summary>
        /// Resets only the unit, length-same and length settings named in the settings array, then
        /// rebuilds both side view models on the collection so the panels show the defaults.
        /// </summary>
        public override void Default()
        {
            setting.LoadDefaults(settings, false);

            /* Set FrontSide and BackSide data object to the defaults */
            FrontSideSetting = new ImageShiftSubFeaturesViewModel(ImageShiftSubFeatureType.FRONTSIDE, setting, "FrontSide");
            // The new front instance needs its own subscriptions for mirroring; the back instance
            // gets none, as in the constructor.
            FrontSideSetting.PropertyChanged += FrontSideSetting_PropertyChanged;
            FrontSideSetting.HorizontalSettingModel.PropertyChanged += FrontSideSetting_PropertyChanged;
            FrontSideSetting.VerticalSettingModel.PropertyChanged += FrontSideSetting_PropertyChanged;

            BackSideSetting = new ImageShiftSubFeaturesViewModel(ImageShiftSubFeatureType.BACKSIDE, setting, "BackSide");

            /* Reset the NumericUpDown values to the Min/Max range in case the unit of
             * measure was set to 'mm'.
             */
            if (((Feature)UnitTypeSetting).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                // The rebuilt values are treated as inches, so a millimetre default is converted
                // just as at construction.
                UnitTypeSetting_SettingChanged("ns0000:JobImageShiftUnit");
            }

            // The duplex option is not in the reset list, so the one-sided check is repeated to
            // keep the back side disabled.
            if (((Feature)PrintTypeSetting).CurrentlySelectedOption.OptionName == "psk:OneSided")
            {
                BackSideSetting.IsEnabled = false;
                LengthSameSetting.IsEnabled = false;
            }
        }

        /// <summary>
        /// Converts the millimeter unit to an inch.
        /// </summary>
        /// <param name="millimeter">millimeter value</param>
        /// <returns>inch value</returns>
        private decimal MillimeterToInch(decimal millimeter)
        {
            return millimeter / 25.4m;
        }

        /// <summary>
        /// Converts the inch unit to a millimeter.
        /// </summary>
        /// <param name="inch">inch value</param>
        /// <returns>millimeter value</returns>
        private decimal InchToMillimeter(decimal inch)
        {
            return inch * 25.4m;
        }

        /// <summary>
        /// Rounds to the precision shown for the unit using round-half-to-even, e.g. 0.3945 inch
        /// gives 0.394 and 12.25 mm gives 12.2; any other option returns the value unchanged.
        /// </summary>
        private decimal ReduceDecimalPlaces(decimal value)
        {
            if (((Feature)UnitTypeSetting).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                return Math.Round(value, 1);
            }
            else if (((Feature)UnitTypeSetting).CurrentlySelectedOption.OptionName == "ns0000:inch")
            {
                return Math.Round(value, 3);
            }

            return value;
        }

        /// <summary>
        /// Converts a value into the currently selected unit, assuming it is in the other unit: MM
        /// multiplies by 25.4 and inch divides by it; any other option leaves the value as it is.
        /// </summary>
        private decimal ChangeUnit(decimal value)
        {
            if (((Feature)UnitTypeSetting).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                return InchToMillimeter(value);
            }
            else if (((Feature)UnitTypeSetting).CurrentlySelectedOption.OptionName == "ns0000:inch")
            {
                return MillimeterToInch(value);
            }

            return value;
        }
    }
}
