/*
 * Lets the user edit image-shift offsets for the front and back sides of a job. It works on a copy
 * of the current print settings, so closing without Save leaves the real settings untouched. The
 * constructor reads four length settings stored in thousandths of an inch, converts them to the
 * selected unit (inches or millimetres), and wraps each one in an ImageShiftFloatModel with
 * bounds, step and labels for the view. Changing the unit feature triggers a handler that converts
 * the shown values and updates the bounds, step, decimal places and labels. Save validates the
 * values, converts them back to thousandths of an inch, builds a comma-separated info string and
 * copies the collection back. Default reloads the defaults and rebuilds the models.
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    using System;
    using System.Linq;

    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using VALLANOR.V4DriverCommonLib.Util;
    using VALLANOR.V4DriverCommonLib.ViewModel.Settings;

    /// <summary>
    /// W_JC014 : ViewModel for Image Shift Settings window.
    /// </summary>
    public class ImageShiftSettingsWindowSmfpViewModel : WindowViewModel
    {
        /// <summary>
        /// Window Id
        /// </summary>
        public const string WINDOW_ID = "IMAGE_SHIFT_SETTINGS_WINDOW_SMFP";

        /// <summary>
        /// A copy of Settings Collection.
        /// </summary>
        private PrintSettingsCollection setting;

        /// <summary>
        /// Gets or sets ImageShiftSetting.
        /// </summary>
        public PrinterSetting ImageShiftSetting { get; set; }

        /// <summary>
        /// Gets or sets ImageShiftInfoSetting.
        /// </summary>
        public PrinterSetting ImageShiftInfoSetting { get; set; }

        /// <summary>
        /// Gets or sets ImageShiftSettingsSetting.
        /// </summary>
        public PrinterSetting ImageShiftSettingsSetting { get; set; }

        /// <summary>
        /// Gets or sets LengthBackVerticalSetting.
        /// </summary>
        public PrinterSetting LengthBackVerticalSetting { get; set; }

        /// <summary>
        /// Gets or sets LengthBackHorizontalSetting.
        /// </summary>
        public PrinterSetting LengthBackHorizontalSetting { get; set; }

        /// <summary>
        /// Gets or sets LengthFrontIntervalSetting.
        /// </summary>
        public PrinterSetting LengthFrontIntervalSetting { get; set; }

        /// <summary>
        /// Gets or sets LengthFrontVerticalSetting.
        /// </summary>
        public PrinterSetting LengthFrontVerticalSetting { get; set; }

        /// <summary>
        /// Gets or sets LengthFrontHorizontalSetting.
        /// </summary>
        public PrinterSetting LengthFrontHorizontalSetting { get; set; }

        /// <summary>
        /// Gets or sets UnitTypeSetting.
        /// </summary>
        public PrinterSetting UnitTypeSetting { get; set; }

        /// <summary>
        /// Gets or sets PrintTypeSetting.
        /// </summary>
        public PrinterSetting PrintTypeSetting { get; set; }

        /// <summary>
        /// Backing field for a model that gets replaced, not just mutated, when Default runs. The
        /// setter raises a change notification so the bound control switches to the new instance.
        /// </summary>
        private ImageShiftFloatModel _frontSideHorizontalSetting;
        /// <summary>
        /// Gets or sets FrontSideHorizontalSetting.
        /// </summary>
        public ImageShiftFloatModel FrontSideHorizontalSetting
        {
            get { return _frontSideHorizontalSetting; }
            set { _frontSideHorizontalSetting = value; OnPropertyChanged("FrontSideHorizontalSetting"); }
        }

        private ImageShiftFloatModel _frontSideVerticalSetting;
        /// <summary>
        /// Gets or sets FrontSideVerticalSetting.
        /// </summary>
        public ImageShiftFloatModel FrontSideVerticalSetting
        {
            get { return _frontSideVerticalSetting; }
            set { _frontSideVerticalSetting = value; OnPropertyChanged("FrontSideVerticalSetting"); }
        }

        private ImageShiftFloatModel _backSideHorizontalSetting;
        /// <summary>
        /// Gets or sets BackSideHorizontalSetting.
        /// </summary>
        public ImageShiftFloatModel BackSideHorizontalSetting
        {
            get { return _backSideHorizontalSetting; }
            set { _backSideHorizontalSetting = value; OnPropertyChanged("BackSideHorizontalSetting"); }
        }

        private ImageShiftFloatModel _backSideVerticalSetting;
        /// <summary>
        /// Gets or sets BackSideVerticalSetting.
        /// </summary>
        public ImageShiftFloatModel BackSideVerticalSetting
        {
            get { return _backSideVerticalSetting; }
            set { _backSideVerticalSetting = value; OnPropertyChanged("BackSideVerticalSetting"); }
        }

        /// <summary>
        /// The unit-change handler rewrites these labels, so their setters notify the view.
        /// </summary>
        private string _frontSideLabel;
        /// <summary>
        /// Gets or sets FrontSideLabel.
        /// </summary>
        public string FrontSideLabel
        {
            get { return _frontSideLabel; }
            set { _frontSideLabel = value; OnPropertyChanged("FrontSideLabel"); }
        }

        private string _backSideLabel;
        /// <summary>
        /// Gets or sets BackSideLabel.
        /// </summary>
        public string BackSideLabel
        {
            get { return _backSideLabel; }
            set { _backSideLabel = value; OnPropertyChanged("BackSideLabel"); }
        }

        /// <summary>
        /// Gets HorizontalLabel.
        /// </summary>
        public string HorizontalLabel
        {
            // Built fresh on every read by joining two localized strings with a space. It is not
            // cached, and nothing raises a change notification for it.
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("IMAGESHIFT_LABEL_HORIZONTAL") + " " +
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("IMAGESHIFT_LABEL_LEFTRIGHT");
            }
        }

        /// <summary>
        /// Gets VerticalLabel.
        /// </summary>
        public string VerticalLabel
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("IMAGESHIFT_LABEL_VERTICAL") + " " +
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("IMAGESHIFT_LABEL_BOTTOMTOP");
            }
        }

        /// <summary>
        /// 表面ラベルの名称
        /// </summary>
        private string frontSideName { get; set; }

        /// <summary>
        /// 裏面ラベルの名称
        /// </summary>
        private string backSideName { get; set; }

        /// <summary>
        /// ミリ単位の最小値
        /// </summary>
        private decimal millimeterMinValue { get; set; }

        /// <summary>
        /// ミリ単位の最大値
        /// </summary>
        private decimal millimeterMaxValue { get; set; }

        /// <summary>
        /// インチ単位の最小値
        /// </summary>
        private decimal inchMinValue { get; set; }

        /// <summary>
        /// インチ単位の最大値
        /// </summary>
        private decimal inchMaxValue { get; set; }

        /// <summary>
        /// 1/1000インチ単位の値を指定された単位に変換する
        /// </summary>
        /// <param name="value">1/1000インチ単位の値</param>
        /// <param name="destinationUnit">変換先の単位</param>
        private decimal GetValue(decimal value, Unit destinationUnit)
        {
            // The input is in thousandths of an inch. For example, 1500 becomes 1.5 inches, or 1.5
            // × 25.4 = 38.1 mm rounded to one decimal place; inch results are not rounded here.
            if (destinationUnit == Unit.Inches)
            {
                // 1/1000インチ単位からインチに変換
                return value / 1000.0m;
            }
            else
            {
                // 1/1000インチ単位からミリに変換
                return Math.Round(value / 1000.0m * (decimal)25.4, 1);
            }
        }

        /// <summary>
        /// Default settings for printer feature
        /// </summary>
        private string[] settings = new string[]
        {
            "ns0000:JobImageShiftUnit",
            "ns0000:JobImageShiftLengthBackVertical",
            "ns0000:JobImageShiftLengthBackHorizontal",
            "ns0000:JobImageShiftLengthFrontInterval",
            "ns0000:JobImageShiftLengthFrontVertical",
            "ns0000:JobImageShiftLengthFrontHorizontal",
        };

        /// <summary>
        /// Initializes a new instance of the ImageShiftSettingsWindowViewModel class.
        /// </summary>
        public ImageShiftSettingsWindowSmfpViewModel() : base(ImageShiftSettingsWindowSmfpViewModel.WINDOW_ID)
        {
            // The current print settings manager singleton is used to construct a copy which
            // is used as the editable collection, so that changes can be cancelled.
            //
            // When save is pressed we copy that back to the current print settings manager singleton.

            // First construct the dummy print settings
            setting = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

            // Setting dictionary in this dialog
            ImageShiftSetting = setting.SettingsList["ns0000:JobImageShift"];
            // Every lookup below indexes the copied collection. Edits made through these
            // references are therefore only published when Save copies the collection back.
            ImageShiftInfoSetting = setting.SettingsList["ns0000:JobImageShiftInfo"];
            ImageShiftSettingsSetting = setting.SettingsList["ns0000:JobImageShift"];
            LengthBackVerticalSetting = setting.SettingsList["ns0000:JobImageShiftLengthBackVertical"];
            LengthBackHorizontalSetting = setting.SettingsList["ns0000:JobImageShiftLengthBackHorizontal"];
            LengthFrontIntervalSetting = setting.SettingsList["ns0000:JobImageShiftLengthFrontInterval"];
            LengthFrontVerticalSetting = setting.SettingsList["ns0000:JobImageShiftLengthFrontVertical"];
            LengthFrontHorizontalSetting = setting.SettingsList["ns0000:JobImageShiftLengthFrontHorizontal"];
            // The duplex feature is read only so that the back-side inputs can be disabled for
            // one-sided printing.
            PrintTypeSetting = setting.SettingsList["psk:JobDuplexAllDocumentsContiguously"];
            UnitTypeSetting = setting.SettingsList["ns0000:JobImageShiftUnit"];
            // The handler receives the name of the changed setting and returns early for anything
            // other than the unit feature.
            UnitTypeSetting.SettingChanged += UnitTypeSetting_SettingChanged;

            // The unit's display name becomes the unit text on the models and in the labels at
            // construction time. The change handler later uses the literals "mm" and "inch"
            // instead.
            string unitNames = (UnitTypeSetting as Feature).CurrentlySelectedOption.DisplayName;
            // All bounds come from the front horizontal length setting alone. The same minimum and
            // maximum are applied to all four inputs.
            decimal inputMinValue = (decimal)(LengthFrontHorizontalSetting as CustomValueSetting).MinValue; // 単位：1/1000inch
            // Converts the bound from thousandths of an inch to inches with three decimals. For
            // example, 1234 becomes 1.234.
            inputMinValue = Math.Round(inputMinValue / 1000, 3);  // 単位：inch
            decimal inputMaxValue = (decimal)(LengthFrontHorizontalSetting as CustomValueSetting).MaxValue; // 単位：1/1000inch
            inputMaxValue = Math.Round(inputMaxValue / 1000, 3);  // 単位：inch

            // 各項目の現在設定値（単位統一の前の値）
            decimal frontSideHorizontalSettingValue = (decimal)(int)(LengthFrontHorizontalSetting as CustomValueSetting).Value; // 単位：1/1000inch
            // Value is unboxed as int before widening to decimal, so this cast relies on the
            // stored value being an int.
            decimal frontSideVerticalSettingValue = (decimal)(int)(LengthFrontVerticalSetting as CustomValueSetting).Value; // 単位：1/1000inch
            decimal backSideHorizontalSettingValue = (decimal)(int)(LengthBackHorizontalSetting as CustomValueSetting).Value; // 単位：1/1000inch
            decimal backSideVerticalSettingValue = (decimal)(int)(LengthBackVerticalSetting as CustomValueSetting).Value; // 単位：1/1000inch

            // ボタン数値入力時の最大値、最小値にはインチの場合はインチの最大値最小値、ミリポタンの場合はミリの最大値最小値がそれぞれ入る
            inchMinValue = Math.Truncate(inputMinValue * 100) / 100; // 切り捨て
            // Inch bounds are truncated to two decimals rather than rounded. For example, 1.234
            // becomes 1.23, and -1.239 becomes -1.23, since truncation goes toward zero.
            inchMaxValue = Math.Truncate(inputMaxValue * 100) / 100; // 切り捨て
            // Millimetre bounds come from the three-decimal inch value and are rounded to one
            // decimal. For example, 1.234 × 25.4 = 31.3436 gives 31.3.
            millimeterMinValue = Math.Round(InchToMillimeter(inputMinValue), 1);
            millimeterMaxValue = Math.Round(InchToMillimeter(inputMaxValue), 1);

            // The step is 0.01 for inches and 0.1 for millimetres, matching the two or one decimal
            // places used elsewhere.
            decimal interval = new decimal(0.01);
            // Only the exact option name "ns0000:MM" selects millimetres; any other option falls
            // through to the inch branch.
            if ((UnitTypeSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {// 単位：ミリ
                frontSideHorizontalSettingValue = GetValue(frontSideHorizontalSettingValue, Unit.Millimeter);
                frontSideVerticalSettingValue = GetValue(frontSideVerticalSettingValue, Unit.Millimeter);
                backSideHorizontalSettingValue = GetValue(backSideHorizontalSettingValue, Unit.Millimeter);
                backSideVerticalSettingValue = GetValue(backSideVerticalSettingValue, Unit.Millimeter);

                interval = new decimal(0.1);

                inputMinValue = millimeterMinValue;
                inputMaxValue = millimeterMaxValue;
            }
            else
            {   // 単位：インチ
                frontSideHorizontalSettingValue = GetValue(frontSideHorizontalSettingValue, Unit.Inches);
                frontSideVerticalSettingValue = GetValue(frontSideVerticalSettingValue, Unit.Inches);
                backSideHorizontalSettingValue = GetValue(backSideHorizontalSettingValue, Unit.Inches);
                backSideVerticalSettingValue = GetValue(backSideVerticalSettingValue, Unit.Inches);

                interval = new decimal(0.01);

                inputMinValue = inchMinValue;
                inputMaxValue = inchMaxValue;
            }

            // All four models share the same unit text, bounds and step. They are built through
            // the property setters, so each assignment raises a change notification.
            FrontSideHorizontalSetting = new ImageShiftFloatModel(unitNames, frontSideHorizontalSettingValue, inputMinValue, inputMaxValue, interval);
            FrontSideVerticalSetting = new ImageShiftFloatModel(unitNames, frontSideVerticalSettingValue, inputMinValue, inputMaxValue, interval);
            BackSideHorizontalSetting = new ImageShiftFloatModel(unitNames, backSideHorizontalSettingValue, inputMinValue, inputMaxValue, interval);
            BackSideVerticalSetting = new ImageShiftFloatModel(unitNames, backSideVerticalSettingValue, inputMinValue, inputMaxValue, interval);

            // ラベル表記用
            frontSideName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobImageShiftSettingsDisplayName_FrontSideTitle1");
            backSideName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobImageShiftSettingsDisplayName_BackSideTitle1");
            // Produces a label such as "Front[-1.23...+1.23inch]". A "+" is always placed before
            // the maximum, and no space separates the number from the unit.
            FrontSideLabel = frontSideName + "[" + inputMinValue.ToString() + "...+" + inputMaxValue.ToString() + unitNames + "]";
            BackSideLabel = backSideName + "[" + inputMinValue.ToString() + "...+" + inputMaxValue.ToString() + unitNames + "]";

            // BackSideの有効無効
            if ((PrintTypeSetting as Feature).CurrentlySelectedOption.OptionName == "psk:OneSided")
            {   // 片面印刷
                // With one-sided printing the back-side inputs are disabled, but their values are
                // still parsed, validated and saved by Save.
                BackSideHorizontalSetting.IsEnabled = false;
                BackSideVerticalSetting.IsEnabled = false;
            }

            // ダイアログのタイトル取得
            Title = PrintHelper.GetInstance().GetFeatureOptionDisplayName("ns0000:JobImageShiftSettingsDisplayName", "ns0000:Title1");
        }

        /// <summary>
        /// UnitTypeValueSetter Of the Setting list..
        /// </summary>
        void UnitTypeSetting_SettingChanged(string settingName)
        {
            // Checking if setting "UnitTypeSetting" changed...
            if (settingName != "ns0000:JobImageShiftUnit")
            {
                // Only a unit change needs the bounds and values converted, so other setting names
                // are ignored.
                return;
            }

            // The bounds are picked from the values cached in the constructor rather than
            // recomputed from the settings.
            decimal inputMinValue;
            if ((UnitTypeSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                inputMinValue = millimeterMinValue;
            }
            else
            {
                inputMinValue = inchMinValue;
            }

            decimal inputMaxValue;
            if ((UnitTypeSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                inputMaxValue = millimeterMaxValue;
            }
            else
            {
                inputMaxValue = inchMaxValue;
            }

            // The step and decimal places chosen here must agree with the rounding in
            // ReduceDecimalPlaces for millimetres (one place). For inches, that method rounds to
            // three places.
            decimal inputInterval = 0;
            int decimalPlaces = 0;
            string unitName;
            if ((UnitTypeSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                inputInterval = new decimal(0.1);
                decimalPlaces = 1;
                unitName = "mm";
            }
            else
            {
                inputInterval = new decimal(0.01);
                decimalPlaces = 2;
                unitName = "inch";
            }

            // 表示の更新
            FrontSideLabel = frontSideName + "[" + inputMinValue.ToString() + "...+" + inputMaxValue.ToString() + unitName + "]";
            // Labels are rebuilt with the literal unit name, so they can differ in wording from
            // the display name used by the constructor.
            BackSideLabel = backSideName + "[" + inputMinValue.ToString() + "...+" + inputMaxValue.ToString() + unitName + "]";
            // Unit text and step are updated on the models before any value is converted.
            FrontSideHorizontalSetting.UnitName = unitName;
            FrontSideHorizontalSetting.Interval = inputInterval;
            FrontSideVerticalSetting.UnitName = unitName;
            FrontSideVerticalSetting.Interval = inputInterval;
            BackSideHorizontalSetting.UnitName = unitName;
            BackSideHorizontalSetting.Interval = inputInterval;
            BackSideVerticalSetting.UnitName = unitName;
            BackSideVerticalSetting.Interval = inputInterval;

            // 上限下限値の設定の前に小数点以下の桁数設定を先にしてしておかないと
            // 現在interval=0.01が設定されているのに、0.1に丸めた値を設定しようとしても0.1のままになったりする
            if ((UnitTypeSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:inch")
            {
                // For inches, decimal places are set before the values are converted, and the
                // bounds are set after them. The millimetre branch uses the reverse order.
                FrontSideHorizontalSetting.DecimalPlaces = decimalPlaces;
                FrontSideVerticalSetting.DecimalPlaces = decimalPlaces;
                BackSideHorizontalSetting.DecimalPlaces = decimalPlaces;
                BackSideVerticalSetting.DecimalPlaces = decimalPlaces;
            }
            else
            {
                // For millimetres, the wider millimetre bounds are applied before the converted
                // values are assigned. A value such as 38.1 must then fall inside the model's
                // range when it is set.
                FrontSideHorizontalSetting.MinValue = inputMinValue;
                FrontSideHorizontalSetting.MaxValue = inputMaxValue;
                FrontSideVerticalSetting.MinValue = inputMinValue;
                FrontSideVerticalSetting.MaxValue = inputMaxValue;
                BackSideHorizontalSetting.MinValue = inputMinValue;
                BackSideHorizontalSetting.MaxValue = inputMaxValue;
                BackSideVerticalSetting.MinValue = inputMinValue;
                BackSideVerticalSetting.MaxValue = inputMaxValue;
            }

            // 各値を新しい単位に変換して新単位を基準として丸めて表示する
            decimal valueTemp;
            string valueStr;
            try
            {
                // ChangeUnit converts in the direction of the newly selected unit. For example, a
                // shown 1.5 becomes 38.1 when switching to millimetres, and 38.1 becomes 1.5 when
                // switching back to inches.
                valueTemp = ChangeUnit(decimal.Parse(FrontSideHorizontalSetting.Value));
                valueTemp = valueTemp.Clamp(inputMinValue, inputMaxValue);
                // Rounds according to the new unit, then stores the result as a string because the
                // model's Value is text.
                valueStr = ReduceDecimalPlaces(valueTemp).ToString();
                FrontSideHorizontalSetting.Value = valueStr;

                valueTemp = ChangeUnit(decimal.Parse(BackSideHorizontalSetting.Value));
                valueTemp = valueTemp.Clamp(inputMinValue, inputMaxValue);
                valueStr = ReduceDecimalPlaces(valueTemp).ToString();
                BackSideHorizontalSetting.Value = valueStr;
            }
            catch { }

            // Each try block covers one axis. A parse failure on the horizontal pair skips the
            // rest of that pair only; the vertical pair is still converted, and the reverse also
            // holds.
            try
            {
                valueTemp = ChangeUnit(decimal.Parse(FrontSideVerticalSetting.Value));
                valueTemp = valueTemp.Clamp(inputMinValue, inputMaxValue);
                valueStr = ReduceDecimalPlaces(valueTemp).ToString();
                FrontSideVerticalSetting.Value = valueStr;

                valueTemp = ChangeUnit(decimal.Parse(BackSideVerticalSetting.Value));
                valueTemp = valueTemp.Clamp(inputMinValue, inputMaxValue);
                valueStr = ReduceDecimalPlaces(valueTemp).ToString();
                BackSideVerticalSetting.Value = valueStr;
            }
            catch { }

            // 上限下限値の設定
            if ((UnitTypeSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                // Completes whichever of decimal places or bounds was not set before the
                // conversion, so both are in their final state when the handler ends.
                FrontSideHorizontalSetting.DecimalPlaces = decimalPlaces;
                FrontSideVerticalSetting.DecimalPlaces = decimalPlaces;
                BackSideHorizontalSetting.DecimalPlaces = decimalPlaces;
                BackSideVerticalSetting.DecimalPlaces = decimalPlaces;
            }
            else
            {
                FrontSideHorizontalSetting.MinValue = inputMinValue;
                FrontSideHorizontalSetting.MaxValue = inputMaxValue;
                FrontSideVerticalSetting.MinValue = inputMinValue;
                FrontSideVerticalSetting.MaxValue = inputMaxValue;
                BackSideHorizontalSetting.MinValue = inputMinValue;
                BackSideHorizontalSetting.MaxValue = inputMaxValue;
                BackSideVerticalSetting.MinValue = inputMinValue;
                BackSideVerticalSetting.MaxValue = inputMaxValue;
            }
        }

        /// <summary>
        /// Cancel ボタンサポート
        /// </summary>
        public override void Cancel()
        {
            // Close the window
            this.Close();
        }


        /// <summary>
        /// Save ボタンサポート
        /// </summary>
        public override void Save()
        {            
            // ダイアログの入力が最大値最小値の間に入っているかチェック、エラーの場合はダイアログ表示
            decimal frontShiftH, frontShiftV, interval, backShiftH, backShiftV;
            // Any value that fails to parse, or that lies outside its model's range, ends in the
            // catch. The catch shows a message and returns without writing or closing.
            try
            {
                // The value parsed from the back vertical model is written to
                // LengthBackVerticalSetting below. Likewise, back horizontal goes to
                // LengthBackHorizontalSetting, front vertical to LengthFrontVerticalSetting, and
                // front horizontal to LengthFrontHorizontalSetting.
                frontShiftH = decimal.Parse(BackSideVerticalSetting.Value);
                frontShiftV = decimal.Parse(BackSideHorizontalSetting.Value);
                // Interval is never read from the dialog, so it stays 0 and the front interval
                // setting is saved as 0.
                interval = 0;
                backShiftH = decimal.Parse(FrontSideVerticalSetting.Value);
                backShiftV = decimal.Parse(FrontSideHorizontalSetting.Value);

                if(frontShiftH > BackSideVerticalSetting.MaxValue || frontShiftH < BackSideVerticalSetting.MinValue
                    || frontShiftV > BackSideHorizontalSetting.MaxValue || frontShiftV < BackSideHorizontalSetting.MinValue
                    || backShiftH > FrontSideVerticalSetting.MaxValue || backShiftH < FrontSideVerticalSetting.MinValue
                    || backShiftV > FrontSideHorizontalSetting.MaxValue || backShiftV < FrontSideHorizontalSetting.MinValue)
                {   // 最小値最大値の範囲内に入っていない場合
                    // Thrown only so that out-of-range input and parse failures share the same
                    // error path in the catch.
                    throw new Exception();
                }
            }
            catch
            {
                // The message uses the front horizontal model's unit and bounds. These are the
                // same bounds given to all four models in the constructor, the unit-change handler
                // and Default.
                string unitName = FrontSideHorizontalSetting.UnitName;
                string contentsTitle = ImageShiftSetting.DisplayName + ": {0} - {1} " + unitName;
                decimal max = FrontSideHorizontalSetting.MaxValue;
                decimal min = FrontSideHorizontalSetting.MinValue;
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(contentsTitle, min, max);
                return;
            }

            // Unitに合わせて、単位”1/1000インチ”に戻して、保存する。
            if ((UnitTypeSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                // Millimetre values are turned back into inches first. For example, 10.0 mm
                // becomes 10 / 25.4 ≈ 0.3937 inch.
                frontShiftH = MillimeterToInch(frontShiftH);
                frontShiftV = MillimeterToInch(frontShiftV);
                interval = MillimeterToInch(interval);
                backShiftH = MillimeterToInch(backShiftH);
                backShiftV = MillimeterToInch(backShiftV);
            }
            // Scales inches to whole thousandths of an inch. Continuing the example, 0.3937 × 1000
            // = 393.7 rounds to 394. Math.Round uses banker's rounding here, so exact halves go to
            // the even neighbour.
            frontShiftH = Math.Round(frontShiftH * 1000, 0);
            frontShiftV = Math.Round(frontShiftV * 1000, 0);
            interval = Math.Round(interval * 1000, 0);
            backShiftH = Math.Round(backShiftH * 1000, 0);
            backShiftV = Math.Round(backShiftV * 1000, 0);
            (LengthBackVerticalSetting as CustomValueSetting).SetCurrentValue((int)frontShiftH);
            (LengthBackHorizontalSetting as CustomValueSetting).SetCurrentValue((int)frontShiftV);
            (LengthFrontIntervalSetting as CustomValueSetting).SetCurrentValue((int)interval);
            (LengthFrontVerticalSetting as CustomValueSetting).SetCurrentValue((int)backShiftH);
            (LengthFrontHorizontalSetting as CustomValueSetting).SetCurrentValue((int)backShiftV);

            // ImageShiftInfoもセットする。
            string imageShiftInfo = string.Empty;
            // Multiplying thousandths of an inch by 254 / 1000 gives tenths of a millimetre. For
            // example, 394 × 254 / 1000 = 100.076 rounds to 100.
            int num1 = (int)(Math.Round((backShiftV * 254) / 1000));
            imageShiftInfo += num1.ToString() + ",";
            int num2 = (int)(Math.Round((backShiftH * 254) / 1000));
            imageShiftInfo += num2.ToString() + ",";
            // The info string has eight comma-separated fields: front horizontal, front vertical,
            // two zeros, back horizontal, back vertical, two zeros.
            imageShiftInfo += "0,0,";
            int num3 = (int)(Math.Round((frontShiftV * 254) / 1000));
            imageShiftInfo += num3.ToString() + ",";
            int num4 = (int)(Math.Round((frontShiftH * 254) / 1000));
            imageShiftInfo += num4.ToString() + ",";
            imageShiftInfo += "0,0";
            (ImageShiftInfoSetting as CustomValueSetting).SetCurrentValue(imageShiftInfo);

            // Sets the on/off option by looking it up by name. Single throws if no option, or more
            // than one, has that name.
            if ((ImageShiftSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:Off")
            {
                Option selectedOption = (ImageShiftSettingsSetting as Feature).OptionList.Single<Option>(x => x.OptionName == "ns0000:Off");
                (ImageShiftSettingsSetting as Feature).SetCurrentlySelectedOption(selectedOption, false);
            }
            else
            {
                Option selectedOption = (ImageShiftSettingsSetting as Feature).OptionList.Single<Option>(x => x.OptionName == "ns0000:On");
                (ImageShiftSettingsSetting as Feature).SetCurrentlySelectedOption(selectedOption, false);
            }

            // save settings of local dummyPrintSettings into current print settings
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(setting);            

            // Close the window
            this.Close();
        }

        /// <summary>
        /// Target unit for GetValue; only Inches is tested there, and every other value yields
        /// millimetres.
        /// </summary>
        public enum Unit
        {
            Millimeter,
            Inches,
        }

        /// <summary>
        /// Default ボタンサポート
        /// </summary>
        public override void Default()
        {
            // Only the unit and the five length settings listed in the settings array are reset.
            // The on/off feature and the info string keep their edited values.
            setting.LoadDefaults(settings, false);

            // 単位に合わせる
            string unitNames = (UnitTypeSetting as Feature).CurrentlySelectedOption.DisplayName;
            decimal inputMinValue = (decimal)(LengthFrontHorizontalSetting as CustomValueSetting).MinValue; // 単位：1/1000inch
            inputMinValue = Math.Round(inputMinValue / 1000, 3);  // 単位：inch
            decimal inputMaxValue = (decimal)(LengthFrontHorizontalSetting as CustomValueSetting).MaxValue; // 単位：1/1000inch
            inputMaxValue = Math.Round(inputMaxValue / 1000, 3);  // 単位：inch

            // 各項目の現在設定値（単位統一の前の値）
            decimal frontSideHorizontalSettingValue = (decimal)(int)(LengthFrontHorizontalSetting as CustomValueSetting).Value; // 単位：1/1000inch
            // Defaults are first shown in inches with two decimals. For example, 1234 thousandths
            // becomes 1.23.
            frontSideHorizontalSettingValue = Math.Round(frontSideHorizontalSettingValue / 1000, 2);  // 単位：inch
            decimal frontSideVerticalSettingValue = (decimal)(int)(LengthFrontVerticalSetting as CustomValueSetting).Value; // 単位：1/1000inch
            frontSideVerticalSettingValue = Math.Round(frontSideVerticalSettingValue / 1000, 2);  // 単位：inch
            decimal backSideHorizontalSettingValue = (decimal)(int)(LengthBackHorizontalSetting as CustomValueSetting).Value; // 単位：1/1000inch
            backSideHorizontalSettingValue = Math.Round(backSideHorizontalSettingValue / 1000, 2);  // 単位：inch
            decimal backSideVerticalSettingValue = (decimal)(int)(LengthBackVerticalSetting as CustomValueSetting).Value; // 単位：1/1000inch
            backSideVerticalSettingValue = Math.Round(backSideVerticalSettingValue / 1000, 2);  // 単位：inch

            // Window初期化時処理を呼ぶのにここでインスタンスを新しくする必要がある。ダイアログの値がリセットされない。
            decimal interval = new decimal(0.01);
            // The models are always rebuilt with inch bounds and a 0.01 step, and then converted
            // below if millimetres are selected.
            FrontSideHorizontalSetting = new ImageShiftFloatModel(unitNames, frontSideHorizontalSettingValue, inchMinValue, inchMaxValue, interval);
            FrontSideVerticalSetting = new ImageShiftFloatModel(unitNames, frontSideVerticalSettingValue, inchMinValue, inchMaxValue, interval);
            BackSideHorizontalSetting = new ImageShiftFloatModel(unitNames, backSideHorizontalSettingValue, inchMinValue, inchMaxValue, interval);
            BackSideVerticalSetting = new ImageShiftFloatModel(unitNames, backSideVerticalSettingValue, inchMinValue, inchMaxValue, interval);

            // Reusing the change handler converts the freshly built inch values to millimetres and
            // applies the millimetre bounds, step and labels.
            if ((UnitTypeSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {
                // ミリの場合はミリで
                UnitTypeSetting_SettingChanged("ns0000:JobImageShiftUnit");
            }

            // BackSideの有効無効
            if ((PrintTypeSetting as Feature).CurrentlySelectedOption.OptionName == "psk:OneSided")
            {   // 片面印刷
                // Rebuilding the models re-enables them, so the one-sided check has to run again.
                BackSideHorizontalSetting.IsEnabled = false;
                BackSideVerticalSetting.IsEnabled = false;
            }
        }

        /// <summary>
        /// ミリからインチに変換
        /// </summary>
        /// <param name="millimeter"></param>
        /// <returns></returns>
        private decimal MillimeterToInch(decimal millimeter)
        {
            // Divides without rounding. Callers round afterwards, either to one or three places on
            // a unit change or to whole thousandths in Save.
            return millimeter / (decimal)25.4;
        }

        /// <summary>
        /// インチからミリに変換
        /// </summary>
        /// <param name="inch"></param>
        /// <returns></returns>
        private decimal InchToMillimeter(decimal inch)
        {
            return inch * (decimal)25.4;
        }

        /// <summary>
        /// 単位切り替え時の数値丸め
        /// </summary>
        /// <param name="value"></param>
        /// <returns>round value</returns>
        private decimal ReduceDecimalPlaces(decimal value)
        {
            // Rounds to one place for millimetres, matching the 0.1 step, and to three places for
            // inches.
            if ((UnitTypeSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {// インチからミリに変換された値は小数点1位に丸める
                return Math.Round(value, 1);
            }
            else if ((UnitTypeSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:inch")
            {
                return Math.Round(value, 3);
            }
            // An option that is neither millimetres nor inches leaves the value unrounded.
            return value;
        }

        /// <summary>
        /// inch→mmの変換
        /// mm→inchの変換
        /// </summary>
        /// <param name="value"></param>
        /// <returns>round value</returns>
        private decimal ChangeUnit(decimal value)
        {
            // Assumes the value is in the unit that was active before the change, so it converts
            // toward the newly selected unit.
            if ((UnitTypeSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:MM")
            {// インチからミリに変換
                return InchToMillimeter(value);
            }
            else if ((UnitTypeSetting as Feature).CurrentlySelectedOption.OptionName == "ns0000:inch")
            {
                return MillimeterToInch(value);
            }
            // An unrecognised unit option leaves the value unchanged.
            return value;
        }
    }
}
