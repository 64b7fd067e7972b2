using System;
using VALLANOR.PrinterExtensionLibrary;
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Collections.Generic;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// QualityAdjustmentWindow's viewmodel.
    /// </summary>
    public class QualityAdjustmentWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// Identifier passed to the base window view model; it names this dialog among the driver's
        /// windows.
        /// </summary>
        public const string WINDOW_ID = "QUALITY_ADJUSTMENT_WINDOW";

        /// <summary>
        /// Working copy of the current print settings. Every control on this dialog binds to it, so
        /// edits stay here until Save copies them back.
        /// </summary>
        private PrintSettingsCollection setting;
        /// <summary>
        /// The live print settings object. It is written directly only by setValueOfSettings, so
        /// values forced there stay in effect even if the dialog is cancelled.
        /// </summary>
        private PrintSettingsCollection currentPrintSettings;
        /// <summary>
        /// Every slider wrapper built by the init methods. Save checks each one for an in-range
        /// value before anything is applied.
        /// </summary>
        private List<QualityAdjustmentPrinterSetting> currentAdjustmentList;

        #region <<  Common  >>

        /// <summary>Gets or sets the Color matching tab title.</summary>
        public string ColorMatchingTabTitle { get; set; }

        /// <summary>Gets or sets the Color adjustment tab title.</summary>
        public string ColorBalanceTabTitle { get; set; }

        /// <summary>Gets or sets the Other tab title.</summary>
        public string OtherTabTitle { get; set; }

        /// <summary>Gets or sets the output color.</summary>
        public PrinterSetting PageOutputColor { get; set; }

        /// <summary>Gets or sets the setting of quality adjust mode.</summary>
        /// <example><c>&lt;item&gt;ns0000:Simple</c>, <c>&lt;item&gt;ns0000:Detail</c></example>
        public PrinterSetting QualityAdjustMode { get; set; }

        /// <summary>Gets or sets the detailed setting of target of quality adjustment.</summary>
        public PrinterSetting PrintQualityColorAdjustTarget { get; set; }

        #endregion

        #region <<  Simple mode  >>

        /// <summary>
        /// Gets or sets the Color matching
        /// </summary>
        public PrinterSetting ColorMatchingSimple { get; set; }

        /// <summary>Gets or sets the Brightness slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting BrightnessSimple { get; set; }

        /// <summary>Gets or sets the Contrast slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting ContrastSimple { get; set; }

        /// <summary>Gets or sets the Saturation slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting SaturationSimple { get; set; }

        /// <summary>Gets or sets the ColorMatchingTab's simple mode Default button command.</summary>
        /// <remarks><b>Is Visible Property Important:</b>If visibleproperty is false, Default icon is not display.</remarks>
        public ICommand ColorMatchingTabSimpleModeDefaultCommand { get; set; }

        #endregion

        #region <<  Detail mode > Text  >>

        /// <summary>Gets or sets the Color matching</summary>
        public PrinterSetting ColorMatchingText { get; set; }

        /// <summary>Gets or sets the Brightness slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting BrightnessText { get; set; }

        /// <summary>Gets or sets the Contrast slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting ContrastText { get; set; }

        /// <summary>Gets or sets the Saturation slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting SaturationText { get; set; }

        /// <summary>Gets or sets the ColorMatchingTab's detail mode text Default button command.</summary>
        /// <remarks><b>Is Visible Property Important:</b>If visibleproperty is false, Default icon is not display.</remarks>
        public ICommand ColorMatchingTabDetailModeTextDefaultCommand { get; set; }

        #endregion

        #region <<  Detail mode > Photo  >>

        /// <summary>Gets or sets the Color matching</summary>
        public PrinterSetting ColorMatchingPhoto { get; set; }

        /// <summary>Gets or sets the Brightness slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting BrightnessPhoto { get; set; }

        /// <summary>Gets or sets the Contrast slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting ContrastPhoto { get; set; }

        /// <summary>Gets or sets the Saturation slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting SaturationPhoto { get; set; }

        /// <summary>Gets or sets the ColorMatchingTab's detail mode photo Default button command.</summary>
        /// <remarks><b>Is Visible Property Important:</b>If visibleproperty is false, Default icon is not display.</remarks>
        public ICommand ColorMatchingTabDetailModePhotoDefaultCommand { get; set; }

        #endregion

        #region <<  Detail mode > Figure  >>

        /// <summary>Gets or sets the Color matching</summary>
        public PrinterSetting ColorMatchingFigure { get; set; }

        /// <summary>Gets or sets the Brightness slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting BrightnessFigure { get; set; }

        /// <summary>Gets or sets the Contrast slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting ContrastFigure { get; set; }

        /// <summary>Gets or sets the Saturation slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting SaturationFigure { get; set; }

        /// <summary>Gets or sets the ColorMatchingTab's detail mode figure Default button command.</summary>
        /// <remarks><b>Is Visible Property Important:</b>If visibleproperty is false, Default icon is not display.</remarks>
        public ICommand ColorMatchingTabDetailModeFigureDefaultCommand { get; set; }
        #endregion

        /// <summary>
        /// Gets or sets the RGB Color Simple mode.
        /// </summary>
        public DummyPrinterSetting JobRgbColorSimple { get; set; }

        /// <summary>
        /// Gets or sets the Destination Profile Simple mode.
        /// </summary>
        public DummyPrinterSetting JobDestinationProfileSimple { get; set; }

        /// <summary>
        ///Gets or sets the Simulation Profile.
        /// </summary>
        public DummyPrinterSetting JobSimulationProfileDummy { get; set; }

        /// <summary>
        /// Gets or sets the CMYK Gray Reproduction Option.
        /// </summary>
        public DummyPrinterSetting JobCMYKGrayReproductionDummy { get; set; }

        /// <summary>
        /// Gets or sets the Match Paper Color Option.
        /// </summary>
        public DummyPrinterSetting JobMatchPaperColorDummy { get; set; }

        /// <summary>Gets or sets the Default button of Quality adjustment icc tab's simple mode.</summary>
        public ICommand IccProfileTabSimpleModeDefaultCommand { get; set; }

        /// <summary>
        /// Gets or sets the RGB Color for Text.
        /// </summary>
        public IccProfile JobRgbColorText { get; set; }

        /// <summary>
        /// Gets or sets the Destination Profile for Text.
        /// </summary>
        public IccProfile JobDestinationProfileText { get; set; }

        /// <summary>Gets or sets the Default button of Color ICC Profile tab.</summary>
        public ICommand IccProfileTabDetailModeTextDefaultCommand { get; set; }

        /// <summary>
        /// Gets or sets the RGB Color for Photo.
        /// </summary>
        public IccProfile JobRgbColorPhoto { get; set; }

        /// <summary>
        /// Gets or sets the Destination Profile for Photo.
        /// </summary>
        public IccProfile JobDestinationProfilePhoto { get; set; }

        /// <summary>
        /// Gets or sets the Default button of Color ICC Profile tab.
        /// </summary>
        public ICommand IccProfileTabDetailModePhotoDefaultCommand { get; set; }

        /// <summary>
        /// Gets or sets the RGB Color for Figure/Graph.
        /// </summary>
        public IccProfile JobRgbColorGraph { get; set; }

        /// <summary>
        /// Gets or sets the Destination Profile for Figure/Graph.
        /// </summary>
        public IccProfile JobDestinationProfileGraph { get; set; }

        /// <summary>
        /// Gets or sets the Default button of Color ICC Profile tab.
        /// </summary>
        public ICommand IccProfileTabDetailModeFigureDefaultCommand { get; set; }

        /// <summary>
        /// Gets or sets the Simulation Profile.
        /// </summary>
        public IccProfile JobSimulationProfile { get; set; }

        /// <summary>
        /// Gets or sets the CMYK Gray Reproduction Option.
        /// </summary>
        public PrinterSetting JobCMYKGrayReproduction { get; set; }

        /// <summary>
        /// Gets or sets the Match Paper Color Option.
        /// </summary>
        public PrinterSetting JobMatchPaperColor { get; set; }


        #region <<  Color balance  >>

        #region <<  Simple mode  >>

        /// <summary>Gets or sets the Yellow color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting YellowSimple { get; set; }

        /// <summary>Gets or sets the Magenta color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting MagentaSimple { get; set; }

        /// <summary>Gets or sets the Cyan color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting CyanSimple { get; set; }

        /// <summary>Gets or sets the Black color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting BlackSimple { get; set; }

        /// <summary>Gets or sets the Default button of Color Balance tab's simple mode.</summary>
        public ICommand ColorBalanceTabSimpleModeDefaultCommand { get; set; }

        #endregion

        #region <<  Detail mode > Text  >>

        /// <summary>Gets or sets the Yellow color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting YellowText { get; set; }

        /// <summary>Gets or sets the Magenta color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting MagentaText { get; set; }

        /// <summary>Gets or sets the Cyan color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting CyanText { get; set; }

        /// <summary>Gets or sets the Black color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting BlackText { get; set; }

        /// <summary>Gets or sets the Default button of Color Balance tab's detail mode text.</summary>
        public ICommand ColorBalanceTabDetailModeTextDefaultCommand { get; set; }
        #endregion

        #region <<  Detail mode > Photo  >>

        /// <summary>Gets or sets the Yellow color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting YellowPhoto { get; set; }

        /// <summary>Gets or sets the Magenta color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting MagentaPhoto { get; set; }

        /// <summary>Gets or sets the Cyan color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting CyanPhoto { get; set; }

        /// <summary>Gets or sets the Black color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting BlackPhoto { get; set; }

        /// <summary>Gets or sets the Default button of Color Balance tab's detail mode photo.</summary>
        public ICommand ColorBalanceTabDetailModePhotoDefaultCommand { get; set; }
        #endregion

        #region <<  Detail mode > Figure  >>

        /// <summary>Gets or sets the Yellow color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting YellowFigure { get; set; }

        /// <summary>Gets or sets the Magenta color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting MagentaFigure { get; set; }

        /// <summary>Gets or sets the Cyan color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting CyanFigure { get; set; }

        /// <summary>Gets or sets the Black color slider object.</summary>
        /// <remarks><b>Is Visible Property Important:</b>some constraints change visible.</remarks>
        public QualityAdjustmentPrinterSetting BlackFigure { get; set; }

        /// <summary>Gets or sets the Default button of Color Balance tab's detail mode figure.</summary>
        public ICommand ColorBalanceTabDetailModeFigureDefaultCommand { get; set; }
        #endregion

        #endregion


        #region <<  Other tab  >>

        #region <<  Simple mode  >>

        /// <summary>Gets or sets the setting of Neutral gray.</summary>
        /// <example><c>&lt;item&gt;ns0000:Auto</c>, <c>&lt;item&gt;ns0000:TextReducingGray</c>, <c>&lt;item&gt;ns0000:MonochromePrint</c>, <c>&lt;item&gt;ns0000:TextReducingGray</c></example>
        public PrinterSetting NeugraySimple { get; set; }

        /// <summary>Gets or sets the setting of screen.</summary>
        /// <example><c>&lt;item&gt;ns0000:Auto</c>, <c>&lt;item&gt;ns0000:Standard</c>, <c>&lt;item&gt;ns0000:Standard2400</c>, <c>&lt;item&gt;ns0000:Standard1200</c></example>
        public PrinterSetting ScreenSimple { get; set; }

        /// <summary>Gets or sets the setting of smoothing.</summary>
        /// <example><c>&lt;item&gt;ns0000:Auto</c>, <c>&lt;item&gt;ns0000:Level1</c>, <c>&lt;item&gt;ns0000:Level2</c>, <c>&lt;item&gt;ns0000:Level3</c></example>
        public PrinterSetting SmoothingSimple { get; set; }

        /// <summary>Gets or sets the Default button of Other tab's simple mode.</summary>
        public ICommand OtherTabSimpleModeDefaultCommand { get; set; }

        #endregion

        #region <<  Detail mode > Text  >>

        /// <summary>Gets or sets the setting of Neutral gray.</summary>
        /// <example><c>&lt;item&gt;ns0000:Auto</c>, <c>&lt;item&gt;ns0000:TextReducingGray</c>, <c>&lt;item&gt;ns0000:MonochromePrint</c>, <c>&lt;item&gt;ns0000:TextReducingGray</c></example>
        public PrinterSetting NeugrayText { get; set; }

        /// <summary>Gets or sets the setting of screen.</summary>
        /// <example><c>&lt;item&gt;ns0000:Auto</c>, <c>&lt;item&gt;ns0000:Standard</c>, <c>&lt;item&gt;ns0000:Standard2400</c>, <c>&lt;item&gt;ns0000:Standard1200</c></example>
        public PrinterSetting ScreenText { get; set; }

        /// <summary>Gets or sets the Default button of Other tab's detail mode text.</summary>
        public ICommand OtherTabDetailModeTextDefaultCommand { get; set; }
        #endregion

        #region <<  Detail mode > Photo  >>

        /// <summary>Gets or sets the setting of Neutral gray.</summary>
        /// <example><c>&lt;item&gt;ns0000:Auto</c>, <c>&lt;item&gt;ns0000:TextReducingGray</c>, <c>&lt;item&gt;ns0000:MonochromePrint</c>, <c>&lt;item&gt;ns0000:TextReducingGray</c></example>
        public PrinterSetting NeugrayPhoto { get; set; }

        /// <summary>Gets or sets the setting of screen.</summary>
        /// <example><c>&lt;item&gt;ns0000:Auto</c>, <c>&lt;item&gt;ns0000:Standard</c>, <c>&lt;item&gt;ns0000:Standard2400</c>, <c>&lt;item&gt;ns0000:Standard1200</c></example>
        public PrinterSetting ScreenPhoto { get; set; }

        /// <summary>Gets or sets the setting of smoothing.</summary>
        /// <example><c>&lt;item&gt;ns0000:Auto</c>, <c>&lt;item&gt;ns0000:Level1</c>, <c>&lt;item&gt;ns0000:Level2</c>, <c>&lt;item&gt;ns0000:Level3</c></example>
        public PrinterSetting SmoothingPhoto { get; set; }

        /// <summary>Gets or sets the Default button of Other tab's detail mode photo.</summary>
        public ICommand OtherTabDetailModePhotoDefaultCommand { get; set; }
        #endregion

        #region <<  Detail mode > Figure  >>

        /// <summary>Gets or sets the setting of Neutral gray.</summary>
        /// <example><c>&lt;item&gt;ns0000:Auto</c>, <c>&lt;item&gt;ns0000:TextReducingGray</c>, <c>&lt;item&gt;ns0000:MonochromePrint</c>, <c>&lt;item&gt;ns0000:TextReducingGray</c></example>
        public PrinterSetting NeugrayFigure { get; set; }

        /// <summary>Gets or sets the setting of screen.</summary>
        /// <example><c>&lt;item&gt;ns0000:Auto</c>, <c>&lt;item&gt;ns0000:Standard</c>, <c>&lt;item&gt;ns0000:Standard2400</c>, <c>&lt;item&gt;ns0000:Standard1200</c></example>
        public PrinterSetting ScreenFigure { get; set; }

        /// <summary>Gets or sets the setting of smoothing.</summary>
        /// <example><c>&lt;item&gt;ns0000:Auto</c>, <c>&lt;item&gt;ns0000:Level1</c>, <c>&lt;item&gt;ns0000:Level2</c>, <c>&lt;item&gt;ns0000:Level3</c></example>
        public PrinterSetting SmoothingFigure { get; set; }

        /// <summary>Gets or sets the Default button of Other tab's detail mode figure.</summary>
        public ICommand OtherTabDetailModeFigureDefaultCommand { get; set; }
        #endregion

        #endregion

        /// <summary>Gets or sets the ManageProfilesSettingViewModel which invokes the managed profiles.</summary>
        public ManageProfilesSettingViewModel ManageProfilesViewModel { get; set; }

        /// <summary>
        /// True when the current driver is the PCL variant, as reported by PrintHelper at
        /// construction.
        /// </summary>
        public bool IsV4PCL { get; set; }

        /// <summary>
        /// True when the current driver is the PS variant. The ICC profile tab is only built for
        /// this driver.
        /// </summary>
        public bool IsV4PS { get; set; }

        /// <summary>
        /// True when the current driver is the XPS variant.
        /// </summary>
        public bool IsV4XPS { get; set; }

        /// <summary>
        /// Color PS driver: the printer is color and the driver is PS.
        /// </summary>
        public bool IsV4PSColor
        {
            get
            {
                return this.IsColor && IsV4PS;
            }
        }

        /// <summary>
        /// The inverse of IsV4PSXPSMono. It is true for any color printer and for a mono printer on
        /// a driver other than PS or XPS.
        /// </summary>
        public bool IsNotV4PSXPSMono
        {
            get { return !IsV4PSXPSMono || this.IsColor; }
        }

        /// <summary>
        /// Mono printer on the PS or XPS driver.
        /// </summary>
        public bool IsV4PSXPSMono
        {
            get 
            {
                return (this.IsV4PS || IsV4XPS) && !this.IsColor;
            }
        }

        /// <summary>
        /// Inverse of IsColor, for bindings that need the negated value.
        /// </summary>
        public bool IsMono
        {
            get { return !IsColor; }
        }

        /// <summary>
        /// Backing field for the simple-mode panel visibility. Only ShowFields sets it.
        /// </summary>
        private bool _isVisibleSimpleMode = false;
        /// <summary>
        /// Raises change notification so the simple-mode panel shows or hides when the adjust mode
        /// changes.
        /// </summary>
        public bool IsVisibleSimpleMode
        {
            set
            {
                _isVisibleSimpleMode = value;
                OnPropertyChanged("IsVisibleSimpleMode");
            }
            get
            {
                return _isVisibleSimpleMode;
            }
        }

        /// <summary>
        /// Backing field for the detail-mode text panel visibility.
        /// </summary>
        private bool _isVisibleDetailModeText = false;
        public bool IsVisibleDetailModeText
        {
            set
            {
                _isVisibleDetailModeText = value;
                OnPropertyChanged("IsVisibleDetailModeText");
            }
            get
            {
                return _isVisibleDetailModeText;
            }
        }

        /// <summary>
        /// Backing field for the detail-mode photo panel visibility.
        /// </summary>
        private bool _isVisibleDetailModePhoto = false;
        public bool IsVisibleDetailModePhoto
        {
            set
            {
                _isVisibleDetailModePhoto = value;
                OnPropertyChanged("IsVisibleDetailModePhoto");
            }
            get
            {
                return _isVisibleDetailModePhoto;
            }
        }

        /// <summary>
        /// Backing field for the detail-mode figure panel visibility.
        /// </summary>
        private bool _isVisibleDetailModeFigure = false;
        public bool IsVisibleDetailModeFigure
        {
            set
            {
                _isVisibleDetailModeFigure = value;
                OnPropertyChanged("IsVisibleDetailModeFigure");
            }
            get
            {
                return _isVisibleDetailModeFigure;
            }
        }

        /// <summary>
        /// Writes the same value into both the working copy and the live settings for each named
        /// setting. Every name must exist in both collections, or the indexer lookup fails.
        /// </summary>
        private void setValueOfSettings(List<string> settingNames, object value)
        {
            foreach (string settingName in settingNames)
            {
                // The working copy is updated so the dialog shows the forced value.
                setting.SettingsList[settingName].SetCurrentValue(value);
                // The live settings are updated as well, so the forced value applies without
                // waiting for Save.
                currentPrintSettings.SettingsList[settingName].SetCurrentValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the LabelIccProfile.
        /// </summary>
        public string LabelIccProfile { get; set; }

        /// <summary>
        /// Builds the dialog state from the current print settings. IsColor must be set before
        /// InitializeFields, because every init method reads it to enable, hide or force controls.
        /// </summary>
        public QualityAdjustmentWindowViewModel()
            : base(WINDOW_ID)
        {
            // Window title from the localized string table.
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobQualityAdjustmentDisplayName_Title1");

            var series = PrintHelper.GetInstance().CurrentSeries;

            // The tab title key depends on the printer series, so each series can label this tab
            // differently.
            this.ColorMatchingTabTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_COLOR_MATCHING_" + PrintHelper.GetInstance().CurrentSeries);

            this.LabelIccProfile = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ICC_PROFILE");

            // Driver flavour flags are read once here and drive which tabs are built.
            this.IsV4PCL = PrintHelper.GetInstance().IsPCL;
            this.IsV4PS = PrintHelper.GetInstance().IsPS;
            this.IsV4XPS = PrintHelper.GetInstance().IsXPS;

            // Edits go to a copy, so Cancel can simply close the window without rolling anything
            // back.
            setting = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            currentPrintSettings = PrintSettingsManager.GetInstance().CurrentPrintSettings;

            // When the settings constraints finish running, every field is rebuilt so enabled
            // state and values reflect the filtered options. Cleanup removes this handler.
            setting.OnConstraintsCompleted += Setting_OnConstraintsCompleted;

            this.PageOutputColor = setting.SettingsList["psk:PageOutputColor"];

            this.QualityAdjustMode = setting.SettingsList["ns0000:JobQualityAdjustMode"];
            // Switching between simple and detail mode changes which panel is visible.
            this.QualityAdjustMode.SettingChanged += QualityAdjustMode_SettingChanged;

            this.PrintQualityColorAdjustTarget = setting.SettingsList["ns0000:JobQualityAdjustTarget"];
            // Changing the detail target (text, photo or figure) changes which detail panel is
            // visible.
            this.PrintQualityColorAdjustTarget.SettingChanged += PrintQualityColorAdjustTarget_SettingChanged;

            ManageProfilesViewModel = new ManageProfilesSettingViewModel(this);
            // Profile management is set up before the tabs that use the stored profile lists.
            ManageProfilesViewModel.Invoke();

            // Color capability comes from the printer type, not from the current output-color
            // setting.
            this.IsColor = PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Color;

            // Must run last, after IsColor and the mode settings above are set.
            InitializeFields();
        }

        /// <summary>
        /// Whether the printer is color. Set in the constructor and used by every init method.
        /// </summary>
        public bool IsColor { get; set; }

        /// <summary>
        /// Color PCL driver: the printer is color and the driver is PCL.
        /// </summary>
        public bool IsV4PCLColor
        {
            get
            {
                return this.IsColor && IsV4PCL;
            }
        }

        #region <<  Initialize and update fields  >>

        /// <summary>
        /// Rebuilds every tab's wrappers from the working copy. It starts a fresh adjustment list
        /// each time, so a rerun after constraints does not add duplicate entries for Save to
        /// check.
        /// </summary>
        private void InitializeFields()
        {
            currentAdjustmentList = new List<QualityAdjustmentPrinterSetting>();

            // Color matching tab fields.
            InitColorMatchingTabFields(IsColor);

            // Color balance tab fields.
            InitColorBalanceTab(IsColor);

            // Icc profile tab fileds.
            if (this.IsV4PS)
            {
                // The ICC profile tab exists only for the PS driver. On other drivers its
                // properties and commands stay unset.
                InitIccProfileTab(IsColor);
            }

            // Other tab fields.
            InitOtherTabFields(IsColor);

            // Update fields render.
            ShowFields();
        }

        /// <summary>
        /// Builds brightness, contrast and saturation for simple mode and for each detail target.
        /// The suffixes 1, 2 and 3 on the setting names map to Text, Photo and Figure.
        /// </summary>
        private void InitColorMatchingTabFields(bool isColor)
        {
            string imagepathBrightness = "png/dialog/07_Quality_brightness_01.png";
            string imagepathContrast = "png/dialog/07_Quality_contrast_01.png";
            string imagepathSaturation = "png/dialog/07_Quality_chroma_01.png";

            ColorMatchingSimple = setting.SettingsList["ns0000:JobColorMatching"];

            BrightnessSimple = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobBrightness"]);
            BrightnessSimple.ImagePath = imagepathBrightness;

            ContrastSimple = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobContrast"]);
            ContrastSimple.ImagePath = imagepathContrast;

            SaturationSimple = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobChroma"]);
            SaturationSimple.ImagePath = imagepathSaturation;
            // Saturation has no meaning on a mono printer, so it is both disabled and hidden
            // there.
            SaturationSimple.IsEnabled = isColor;
            SaturationSimple.IsVisible = isColor;

            ColorMatchingTabSimpleModeDefaultCommand = new DelegateCommand(ExecuteColorMatchingTabSimpleModeDefaultCommand);

            ColorMatchingText = setting.SettingsList["ns0000:JobColorMatching1"];

            BrightnessText = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobBrightness1"]);
            BrightnessText.ImagePath = imagepathBrightness;

            ContrastText = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobContrast1"]);
            ContrastText.ImagePath = imagepathContrast;

            SaturationText = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobChroma1"]);
            SaturationText.ImagePath = imagepathSaturation;
            SaturationText.IsEnabled = isColor;
            SaturationText.IsVisible = isColor;

            ColorMatchingTabDetailModeTextDefaultCommand = new DelegateCommand(ExecuteColorMatchingTabDetailModeTextDefaultCommand);

            ColorMatchingPhoto = setting.SettingsList["ns0000:JobColorMatching2"];

            BrightnessPhoto = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobBrightness2"]);
            BrightnessPhoto.ImagePath = imagepathBrightness;

            ContrastPhoto = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobContrast2"]);
            ContrastPhoto.ImagePath = imagepathContrast;

            SaturationPhoto = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobChroma2"]);
            SaturationPhoto.ImagePath = imagepathSaturation;
            SaturationPhoto.IsEnabled = isColor;
            SaturationPhoto.IsVisible = isColor;

            ColorMatchingTabDetailModePhotoDefaultCommand = new DelegateCommand(ExecuteColorMatchingTabDetailModePhotoDefaultCommand);

            ColorMatchingFigure = setting.SettingsList["ns0000:JobColorMatching3"];

            BrightnessFigure = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobBrightness3"]);
            BrightnessFigure.ImagePath = imagepathBrightness;

            ContrastFigure = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobContrast3"]);
            ContrastFigure.ImagePath = imagepathContrast;

            SaturationFigure = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobChroma3"]);
            SaturationFigure.ImagePath = imagepathSaturation;
            SaturationFigure.IsEnabled = isColor;
            SaturationFigure.IsVisible = isColor;

            ColorMatchingTabDetailModeFigureDefaultCommand = new DelegateCommand(ExecuteColorMatchingTabDetailModeFigureDefaultCommand);

            // On a mono printer every chroma value is forced to 0 in both the working copy and the
            // live settings, so no stale value is sent to the printer.
            if (!isColor)
            {
                List<string> settingNames = new List<string>() { "ns0000:JobChroma", "ns0000:JobChroma1", "ns0000:JobChroma2", "ns0000:JobChroma3" };
                setValueOfSettings(settingNames, 0);
            }

            // The wrappers are new objects, so bindings must be told to pick them up again.
            OnPropertyChanged("BrightnessSimple");
            OnPropertyChanged("ContrastSimple");
            OnPropertyChanged("SaturationSimple");

            OnPropertyChanged("BrightnessText");
            OnPropertyChanged("ContrastText");
            OnPropertyChanged("SaturationText");

            OnPropertyChanged("BrightnessPhoto");
            OnPropertyChanged("ContrastPhoto");
            OnPropertyChanged("SaturationPhoto");

            OnPropertyChanged("BrightnessFigure");
            OnPropertyChanged("ContrastFigure");
            OnPropertyChanged("SaturationFigure");

            // Registered for the range check in Save.
            currentAdjustmentList.Add(BrightnessSimple);
            currentAdjustmentList.Add(ContrastSimple);
            currentAdjustmentList.Add(SaturationSimple);

            currentAdjustmentList.Add(BrightnessText);
            currentAdjustmentList.Add(ContrastText);
            currentAdjustmentList.Add(SaturationText);

            currentAdjustmentList.Add(BrightnessPhoto);
            currentAdjustmentList.Add(ContrastPhoto);
            currentAdjustmentList.Add(SaturationPhoto);

            currentAdjustmentList.Add(BrightnessFigure);
            currentAdjustmentList.Add(ContrastFigure);
            currentAdjustmentList.Add(SaturationFigure);
        }

        public void InitIccProfileTab(bool isColor)
        {
            this.JobRgbColorSimple = new DummyPrinterSetting(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobRgbColorText"));
            this.JobRgbColorSimple.AddDummyOption(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobRgbColorText_None"));

            this.JobDestinationProfileSimple = new DummyPrinterSetting(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobDestinationProfileText"));
            this.JobDestinationProfileSimple.AddDummyOption(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobDestinationProfileText_Auto"));

            this.JobSimulationProfileDummy = new DummyPrinterSetting(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobSimulationProfile"));
            this.JobSimulationProfileDummy.AddDummyOption(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobSimulationProfile_Auto"));

            this.JobMatchPaperColorDummy = new DummyPrinterSetting(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobMatchPaperColor"));
            this.JobMatchPaperColorDummy.AddDummyOption("ns0000:False");

            this.JobCMYKGrayReproductionDummy = new DummyPrinterSetting(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCMYKGrayReproduction"));
            this.JobCMYKGrayReproductionDummy.AddDummyOption(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobCMYKGrayReproduction_CompositeBlack"));

            // The paper-color placeholder is always shown disabled.
            this.JobMatchPaperColorDummy.IsEnabled = false;

            PrintHelper helper = PrintHelper.GetInstance();

            string rgbProfiles = string.Empty;
            string simProfiles = string.Empty;
            string destProfiles = string.Empty;

            List<ManageProfilesICCProfile> rgbList;
            List<ManageProfilesICCProfile> simList;
            List<ManageProfilesICCProfile> destList;

            // Stored profile lists are JSON in the user property bag. A missing or empty string
            // gives an empty list, so the IccProfile objects always receive a list.
            rgbProfiles = helper.GetUserPropertyBagString("RgbIccProfiles");
            if (!string.IsNullOrEmpty(rgbProfiles))
            {
                rgbList = (List<ManageProfilesICCProfile>)JsonConvert.DeserializeObject<List<ManageProfilesICCProfile>>(rgbProfiles);
            }
            else
            {
                rgbList = new List<ManageProfilesICCProfile>();
            }

            simProfiles = helper.GetUserPropertyBagString("SimIccProfiles");
            if (!string.IsNullOrEmpty(simProfiles))
            {
                simList = (List<ManageProfilesICCProfile>)JsonConvert.DeserializeObject<List<ManageProfilesICCProfile>>(simProfiles);
            }
            else
            {
                simList = new List<ManageProfilesICCProfile>();
            }

            destProfiles = helper.GetUserPropertyBagString("DestIccProfiles");
            if (!string.IsNullOrEmpty(destProfiles))
            {
                destList = (List<ManageProfilesICCProfile>)JsonConvert.DeserializeObject<List<ManageProfilesICCProfile>>(destProfiles);
            }
            else
            {
                destList = new List<ManageProfilesICCProfile>();
            }

            // The real profile selectors are built only for color printers. On mono printers they
            // keep their previous value, which is null on first use.
            if (PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Color)
            {

                // The RGB list is shared by the text, photo and graph selectors, and the
                // destination list is shared the same way.
                this.JobRgbColorText = new IccProfile(setting.SettingsList["ns0000:JobRgbColorText"] as Feature, setting.SettingsList["ns0000:JobRgbColorTextCustom"] as CustomValueSetting, rgbList);

                this.JobDestinationProfileText = new IccProfile(setting.SettingsList["ns0000:JobDestinationProfileText"] as Feature, setting.SettingsList["ns0000:JobDestinationProfileTextCustom"] as CustomValueSetting, destList);

                this.JobRgbColorPhoto = new IccProfile(setting.SettingsList["ns0000:JobRgbColorPhoto"] as Feature, setting.SettingsList["ns0000:JobRgbColorPhotoCustom"] as CustomValueSetting, rgbList);

                this.JobDestinationProfilePhoto = new IccProfile(setting.SettingsList["ns0000:JobDestinationProfilePhoto"] as Feature, setting.SettingsList["ns0000:JobDestinationProfilePhotoCustom"] as CustomValueSetting, destList);

                this.JobRgbColorGraph = new IccProfile(setting.SettingsList["ns0000:JobRgbColorGraph"] as Feature, setting.SettingsList["ns0000:JobRgbColorGraphCustom"] as CustomValueSetting, rgbList);

                this.JobDestinationProfileGraph = new IccProfile(setting.SettingsList["ns0000:JobDestinationProfileGraph"] as Feature, setting.SettingsList["ns0000:JobDestinationProfileGraphCustom"] as CustomValueSetting,destList);

                // One simulation profile serves every target, so each detail default resets the
                // same selector.
                this.JobSimulationProfile = new IccProfile(setting.SettingsList["ns0000:JobSimulationProfile"] as Feature, setting.SettingsList["ns0000:JobSimulationProfileCustom"] as CustomValueSetting, simList);


                this.JobMatchPaperColor = setting.SettingsList["ns0000:JobMatchPaperColor"];

                this.JobCMYKGrayReproduction = setting.SettingsList["ns0000:JobCMYKGrayReproduction"];

            }

            // Commands are created whether or not the printer is color.
            IccProfileTabSimpleModeDefaultCommand = new DelegateCommand(ExecuteIccProfileTabSimpleModeDefaultCommand);

            IccProfileTabDetailModeTextDefaultCommand = new DelegateCommand(ExecuteIccProfileTabDetailModeTextDefaultCommand);

            IccProfileTabDetailModePhotoDefaultCommand = new DelegateCommand(ExecuteIccProfileTabDetailModePhotoDefaultCommand);

            IccProfileTabDetailModeFigureDefaultCommand = new DelegateCommand(ExecuteIccProfileTabDetailModeFigureDefaultCommand);
        }

        /// <summary>
        /// Builds the yellow, magenta, cyan and black sliders for simple mode and each detail
        /// target. These sliders are disabled but still visible on a mono printer.
        /// </summary>
        private void InitColorBalanceTab(bool isColor)
        {
            string imagepathYellow = "png/dialog/yellow.png";
            string imagepathMagenta = "png/dialog/magenta.png";
            string imagepathCyan = "png/dialog/cyan.png";
            string imagepathBlack = "png/dialog/black.png";

            ColorBalanceTabTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_COLOR_BALANCE");

            YellowSimple = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobYellow"]);
            YellowSimple.ImagePath = imagepathYellow;
            YellowSimple.IsEnabled = isColor;

            MagentaSimple = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobMagenta"]);
            MagentaSimple.ImagePath = imagepathMagenta;
            MagentaSimple.IsEnabled = isColor;

            CyanSimple = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobCyan"]);
            CyanSimple.ImagePath = imagepathCyan;
            CyanSimple.IsEnabled = isColor;

            BlackSimple = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobBlack"]);
            BlackSimple.ImagePath = imagepathBlack;
            BlackSimple.IsEnabled = isColor;

            ColorBalanceTabSimpleModeDefaultCommand = new DelegateCommand(ExecuteColorBalanceTabSimpleModeDefaultCommand);

            YellowText = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobYellow1"]);
            YellowText.ImagePath = imagepathYellow;
            YellowText.IsEnabled = isColor;

            MagentaText = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobMagenta1"]);
            MagentaText.ImagePath = imagepathMagenta;
            MagentaText.IsEnabled = isColor;

            CyanText = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobCyan1"]);
            CyanText.ImagePath = imagepathCyan;
            CyanText.IsEnabled = isColor;

            BlackText = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobBlack1"]);
            BlackText.ImagePath = imagepathBlack;
            BlackText.IsEnabled = isColor;

            ColorBalanceTabDetailModeTextDefaultCommand = new DelegateCommand(ExecuteColorBalanceTabDetailModeTextDefaultCommand);

            YellowPhoto = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobYellow2"]);
            YellowPhoto.ImagePath = imagepathYellow;
            YellowPhoto.IsEnabled = isColor;

            MagentaPhoto = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobMagenta2"]);
            MagentaPhoto.ImagePath = imagepathMagenta;
            MagentaPhoto.IsEnabled = isColor;

            CyanPhoto = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobCyan2"]);
            CyanPhoto.ImagePath = imagepathCyan;
            CyanPhoto.IsEnabled = isColor;

            BlackPhoto = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobBlack2"]);
            BlackPhoto.ImagePath = imagepathBlack;
            BlackPhoto.IsEnabled = isColor;

            ColorBalanceTabDetailModePhotoDefaultCommand = new DelegateCommand(ExecuteColorBalanceTabDetailModePhotoDefaultCommand);

            YellowFigure = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobYellow3"]);
            YellowFigure.ImagePath = imagepathYellow;
            YellowFigure.IsEnabled = isColor;

            MagentaFigure = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobMagenta3"]);
            MagentaFigure.ImagePath = imagepathMagenta;
            MagentaFigure.IsEnabled = isColor;

            CyanFigure = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobCyan3"]);
            CyanFigure.ImagePath = imagepathCyan;
            CyanFigure.IsEnabled = isColor;

            BlackFigure = new QualityAdjustmentPrinterSetting(setting.SettingsList["ns0000:JobBlack3"]);
            BlackFigure.ImagePath = imagepathBlack;
            BlackFigure.IsEnabled = isColor;

            ColorBalanceTabDetailModeFigureDefaultCommand = new DelegateCommand(ExecuteColorBalanceTabDetailModeFigureDefaultCommand);

            // On a mono printer all sixteen balance values are forced to 0 in both the working
            // copy and the live settings.
            if (!isColor)
            {
                List<string> settingNames = new List<string>() { "ns0000:JobYellow", "ns0000:JobYellow1", "ns0000:JobYellow2", "ns0000:JobYellow3",
                    "ns0000:JobMagenta", "ns0000:JobMagenta1", "ns0000:JobMagenta2", "ns0000:JobMagenta3",
                    "ns0000:JobCyan", "ns0000:JobCyan1", "ns0000:JobCyan2", "ns0000:JobCyan3",
                    "ns0000:JobBlack", "ns0000:JobBlack1", "ns0000:JobBlack2", "ns0000:JobBlack3" };
                setValueOfSettings(settingNames, 0);
            }

            // The new wrappers must be announced so bindings rebind to them.
            OnPropertyChanged("YellowSimple");
            OnPropertyChanged("MagentaSimple");
            OnPropertyChanged("CyanSimple");
            OnPropertyChanged("BlackSimple");

            OnPropertyChanged("YellowText");
            OnPropertyChanged("MagentaText");
            OnPropertyChanged("CyanText");
            OnPropertyChanged("BlackText");

            OnPropertyChanged("YellowPhoto");
            OnPropertyChanged("MagentaPhoto");
            OnPropertyChanged("CyanPhoto");
            OnPropertyChanged("BlackPhoto");

            OnPropertyChanged("YellowFigure");
            OnPropertyChanged("MagentaFigure");
            OnPropertyChanged("CyanFigure");
            OnPropertyChanged("BlackFigure");

            currentAdjustmentList.Add(YellowSimple);
            currentAdjustmentList.Add(MagentaSimple);
            currentAdjustmentList.Add(CyanSimple);
            currentAdjustmentList.Add(BlackSimple);

            currentAdjustmentList.Add(YellowText);
            currentAdjustmentList.Add(MagentaText);
            currentAdjustmentList.Add(CyanText);
            currentAdjustmentList.Add(BlackText);

            currentAdjustmentList.Add(YellowPhoto);
            currentAdjustmentList.Add(MagentaPhoto);
            currentAdjustmentList.Add(CyanPhoto);
            currentAdjustmentList.Add(BlackPhoto);

            currentAdjustmentList.Add(YellowFigure);
            currentAdjustmentList.Add(MagentaFigure);
            currentAdjustmentList.Add(CyanFigure);
            currentAdjustmentList.Add(BlackFigure);
        }

        /// <summary>
        /// Rebuilds the ICC profile tab and notifies its bindings. This applies to the PS driver
        /// only; other drivers have nothing to refresh here.
        /// </summary>
        public override void Refresh()
        {
            // Counts both explicit color and auto color output as color.
            bool isColor = this.PageOutputColor.GetCurrentValue().Equals("psk:Color") || PageOutputColor.GetCurrentValue().Equals("ns0000:AutoColor");
            if (this.IsV4PS)
            {
                InitIccProfileTab(isColor);
                OnPropertyChanged("JobRgbColorText");
                OnPropertyChanged("JobDestinationProfileText");
                OnPropertyChanged("JobRgbColorPhoto");
                OnPropertyChanged("JobDestinationProfilePhoto");
                OnPropertyChanged("JobRgbColorGraph");
                OnPropertyChanged("JobDestinationProfileGraph");
                OnPropertyChanged("JobSimulationProfile");
            }
        }

        /// <summary>
        /// Builds the neutral gray, screen and smoothing settings. The text target has no smoothing
        /// setting, so neither this method nor the text default touches one.
        /// </summary>
        private void InitOtherTabFields(bool isColor)
        {
            OtherTabTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_OTHER");

            NeugraySimple = setting.SettingsList["ns0000:JobNeugray"];
            // Neutral gray can only be changed on a color printer.
            NeugraySimple.IsEnabled = isColor;

            ScreenSimple = setting.SettingsList["ns0000:JobScreen"];

            SmoothingSimple = setting.SettingsList["ns0000:JobSmoothing"];

            OtherTabSimpleModeDefaultCommand = new DelegateCommand(ExecuteOtherTabSimpleModeDefaultCommand);

            NeugrayText = setting.SettingsList["ns0000:JobNeugray1"];
            NeugrayText.IsEnabled = isColor;

            ScreenText = setting.SettingsList["ns0000:JobScreen1"];

            OtherTabDetailModeTextDefaultCommand = new DelegateCommand(ExecuteOtherTabDetailModeTextDefaultCommand);

            NeugrayPhoto = setting.SettingsList["ns0000:JobNeugray2"];
            NeugrayPhoto.IsEnabled = isColor;

            ScreenPhoto = setting.SettingsList["ns0000:JobScreen2"];

            SmoothingPhoto = setting.SettingsList["ns0000:JobSmoothing2"];

            OtherTabDetailModePhotoDefaultCommand = new DelegateCommand(ExecuteOtherTabDetailModePhotoDefaultCommand);

            NeugrayFigure = setting.SettingsList["ns0000:JobNeugray3"];
            NeugrayFigure.IsEnabled = isColor;

            ScreenFigure = setting.SettingsList["ns0000:JobScreen3"];

            SmoothingFigure = setting.SettingsList["ns0000:JobSmoothing3"];

            OtherTabDetailModeFigureDefaultCommand = new DelegateCommand(ExecuteOtherTabDetailModeFigureDefaultCommand);

            // On a mono printer neutral gray is forced to Auto for every target, in both the
            // working copy and the live settings.
            if (!isColor)
            {
                List<string> settingNames = new List<string>() { "ns0000:JobNeugray", "ns0000:JobNeugray1", "ns0000:JobNeugray2", "ns0000:JobNeugray3" };
                setValueOfSettings(settingNames, "ns0000:Auto");
            }
        }

        /// <summary>
        /// Sets which panel is visible from the adjust mode and target. Simple mode shows only the
        /// simple panel. Detail mode shows at most one target panel, and none if the target value
        /// matches none of the three.
        /// </summary>
        private void ShowFields()
        {
            // Compared ignoring case; any value other than Detail counts as simple mode.
            bool isDetailMode = string.Equals((string)QualityAdjustMode.GetCurrentValue(), "ns0000:Detail", StringComparison.OrdinalIgnoreCase);

            // The target selector only matters in detail mode.
            PrintQualityColorAdjustTarget.IsEnabled = isDetailMode;
            IsVisibleSimpleMode = !isDetailMode;

            string imagePathQualityTarget = PrintQualityColorAdjustTarget.GetCurrentValue().ToString();
            IsVisibleDetailModeText = isDetailMode && imagePathQualityTarget.Equals("ns0000:Text");
            IsVisibleDetailModePhoto = isDetailMode && imagePathQualityTarget.Equals("ns0000:Photo");
            IsVisibleDetailModeFigure = isDetailMode && imagePathQualityTarget.Equals("ns0000:Figure");
        }

        #endregion

        #region <<  Event handlers  >>

        /// <summary>
        /// Rebuilds all wrappers after constraints, discarding the old wrapper objects.
        /// </summary>
        private void Setting_OnConstraintsCompleted(object sender, EventArgs e)
        {
            // When constraints filter, Prepare to default about setting value.
            InitializeFields();
        }

        /// <summary>
        /// The handler is shared by setting name, so it reacts only to the adjust mode setting.
        /// </summary>
        private void QualityAdjustMode_SettingChanged(string settingName)
        {
            if (settingName == "ns0000:JobQualityAdjustMode")
            {
                ShowFields();
            }
        }

        /// <summary>
        /// Reacts only to the adjust target setting.
        /// </summary>
        private void PrintQualityColorAdjustTarget_SettingChanged(string settingName)
        {
            if (settingName == "ns0000:JobQualityAdjustTarget")
            {
                ShowFields();
            }
        }

        #endregion

        #region <<  Set setting value(Default)  >>

        /// <summary>
        /// Simple-mode defaults: color matching is set to Auto and all three sliders to 0.
        /// </summary>
        public void DefaultColorMatchingTabSimpleMode()
        {
            ColorMatchingSimple.SetCurrentValue("ns0000:Auto");
            // Slider values are written as strings to the underlying setting value.
            BrightnessSimple.Setting.Value = "0";
            ContrastSimple.Setting.Value = "0";
            SaturationSimple.Setting.Value = "0";
        }

        public void DefaultColorMatchingTabDetailModeText()
        {
            ColorMatchingText.SetCurrentValue("ns0000:Auto");
            BrightnessText.Setting.Value = "0";
            ContrastText.Setting.Value = "0";
            SaturationText.Setting.Value = "0";
        }

        public void DefaultColorMatchingTabDetailModePhoto()
        {
            ColorMatchingPhoto.SetCurrentValue("ns0000:Auto");
            BrightnessPhoto.Setting.Value = "0";
            ContrastPhoto.Setting.Value = "0";
            SaturationPhoto.Setting.Value = "0";
        }

        public void DefaultColorMatchingTabDetailModeFigure()
        {
            ColorMatchingFigure.SetCurrentValue("ns0000:Auto");
            BrightnessFigure.Setting.Value = "0";
            ContrastFigure.Setting.Value = "0";
            SaturationFigure.Setting.Value = "0";
        }

        /// <summary>
        /// The simple-mode ICC tab has only the fixed placeholders, so there is nothing to reset.
        /// </summary>
        public void DefaultIccProfileTabSimpleMode()
        {
        }

        /// <summary>
        /// Text defaults: the RGB selector goes to its second option and the destination and
        /// simulation selectors to their first. OptionList needs at least two RGB entries and one
        /// entry for each of the others.
        /// </summary>
        public void DefaultIccProfileTabDetailModeText()
        {
            this.JobRgbColorText.CurrentlySelectedOption = this.JobRgbColorText.OptionList[1];
            this.JobDestinationProfileText.CurrentlySelectedOption = this.JobDestinationProfileText.OptionList[0];
            // The simulation profile is shared, so resetting here also changes it for photo and
            // figure.
            this.JobSimulationProfile.CurrentlySelectedOption = this.JobSimulationProfile.OptionList[0];

            OnPropertyChanged("JobRgbColorText");
            OnPropertyChanged("JobDestinationProfileText");
            OnPropertyChanged("JobSimulationProfile");

            // Set after the selectors, to the same values the placeholders display.
            JobMatchPaperColor.SetCurrentValue("ns0000:False");
            JobCMYKGrayReproduction.SetCurrentValue("ns0000:CompositeBlack");
        }

        /// <summary>
        /// Photo defaults, with the same option indices and shared simulation reset as text.
        /// </summary>
        public void DefaultIccProfileTabDetailModePhoto()
        {
            this.JobRgbColorPhoto.CurrentlySelectedOption = this.JobRgbColorPhoto.OptionList[1];
            this.JobDestinationProfilePhoto.CurrentlySelectedOption = this.JobDestinationProfilePhoto.OptionList[0];
            this.JobSimulationProfile.CurrentlySelectedOption = this.JobSimulationProfile.OptionList[0];

            OnPropertyChanged("JobRgbColorPhoto");
            OnPropertyChanged("JobDestinationProfilePhoto");
            OnPropertyChanged("JobSimulationProfile");

            JobMatchPaperColor.SetCurrentValue("ns0000:False");
            JobCMYKGrayReproduction.SetCurrentValue("ns0000:CompositeBlack");
        }

        /// <summary>
        /// Figure defaults. They use the Graph selectors, which back the figure target.
        /// </summary>
        public void DefaultIccProfileTabDetailModeFigure()
        {
            this.JobRgbColorGraph.CurrentlySelectedOption = this.JobRgbColorGraph.OptionList[1];
            this.JobDestinationProfileGraph.CurrentlySelectedOption = this.JobDestinationProfileGraph.OptionList[0];
            this.JobSimulationProfile.CurrentlySelectedOption = this.JobSimulationProfile.OptionList[0];

            OnPropertyChanged("JobRgbColorGraph");
            OnPropertyChanged("JobDestinationProfileGraph");
            OnPropertyChanged("JobSimulationProfile");

            JobMatchPaperColor.SetCurrentValue("ns0000:False");
            JobCMYKGrayReproduction.SetCurrentValue("ns0000:CompositeBlack");
        }

        /// <summary>
        /// Balance defaults: each color goes to 0.
        /// </summary>
        public void DefaultColorBalanceTabSimpleMode()
        {
            YellowSimple.Setting.Value = "0";
            MagentaSimple.Setting.Value = "0";
            CyanSimple.Setting.Value = "0";
            BlackSimple.Setting.Value = "0";
        }

        public void DefaultColorBalanceTabDetailModeText()
        {
            YellowText.Setting.Value = "0";
            MagentaText.Setting.Value = "0";
            CyanText.Setting.Value = "0";
            BlackText.Setting.Value = "0";
        }

        public void DefaultColorBalanceTabDetailModePhoto()
        {
            YellowPhoto.Setting.Value = "0";
            MagentaPhoto.Setting.Value = "0";
            CyanPhoto.Setting.Value = "0";
            BlackPhoto.Setting.Value = "0";
        }

        public void DefaultColorBalanceTabDetailModeFigure()
        {
            YellowFigure.Setting.Value = "0";
            MagentaFigure.Setting.Value = "0";
            CyanFigure.Setting.Value = "0";
            BlackFigure.Setting.Value = "0";
        }

        /// <summary>
        /// Other-tab defaults: every setting goes to Auto.
        /// </summary>
        public void DefaultOtherTabSimpleMode()
        {
            NeugraySimple.SetCurrentValue("ns0000:Auto");
            ScreenSimple.SetCurrentValue("ns0000:Auto");
            SmoothingSimple.SetCurrentValue("ns0000:Auto");
        }

        /// <summary>
        /// The text target has no smoothing, so only two settings are reset.
        /// </summary>
        public void DefaultOtherTabDetailModeText()
        {
            NeugrayText.SetCurrentValue("ns0000:Auto");
            ScreenText.SetCurrentValue("ns0000:Auto");
        }

        public void DefaultOtherTabDetailModePhoto()
        {
            NeugrayPhoto.SetCurrentValue("ns0000:Auto");
            ScreenPhoto.SetCurrentValue("ns0000:Auto");
            SmoothingPhoto.SetCurrentValue("ns0000:Auto");
        }

        public void DefaultOtherTabDetailModeFigure()
        {
            NeugrayFigure.SetCurrentValue("ns0000:Auto");
            ScreenFigure.SetCurrentValue("ns0000:Auto");
            SmoothingFigure.SetCurrentValue("ns0000:Auto");
        }


        #endregion

        #region <<  Command Container  >>

        private void ExecuteColorMatchingTabSimpleModeDefaultCommand(object param)
        {
            DefaultColorMatchingTabSimpleMode();
        }

        private void ExecuteColorMatchingTabDetailModeTextDefaultCommand(object param)
        {
            DefaultColorMatchingTabDetailModeText();
        }

        private void ExecuteColorMatchingTabDetailModePhotoDefaultCommand(object param)
        {
            DefaultColorMatchingTabDetailModePhoto();
        }

        private void ExecuteColorMatchingTabDetailModeFigureDefaultCommand(object param)
        {
            DefaultColorMatchingTabDetailModeFigure();
        }

        private void ExecuteIccProfileTabSimpleModeDefaultCommand(object param)
        {
            DefaultIccProfileTabSimpleMode();
        }

        private void ExecuteIccProfileTabDetailModeTextDefaultCommand(object param)
        {
            DefaultIccProfileTabDetailModeText();
        }

        private void ExecuteIccProfileTabDetailModePhotoDefaultCommand(object param)
        {
            DefaultIccProfileTabDetailModePhoto();
        }

        private void ExecuteIccProfileTabDetailModeFigureDefaultCommand(object param)
        {
            DefaultIccProfileTabDetailModeFigure();
        }

        private void ExecuteColorBalanceTabSimpleModeDefaultCommand(object param)
        {
            DefaultColorBalanceTabSimpleMode();
        }

        private void ExecuteColorBalanceTabDetailModeTextDefaultCommand(object param)
        {
            DefaultColorBalanceTabDetailModeText();
        }

        private void ExecuteColorBalanceTabDetailModePhotoDefaultCommand(object param)
        {
            DefaultColorBalanceTabDetailModePhoto();
        }

        private void ExecuteColorBalanceTabDetailModeFigureDefaultCommand(object param)
        {
            DefaultColorBalanceTabDetailModeFigure();
        }

        private void ExecuteOtherTabSimpleModeDefaultCommand(object param)
        {
            DefaultOtherTabSimpleMode();
        }

        private void ExecuteOtherTabDetailModeTextDefaultCommand(object param)
        {
            DefaultOtherTabDetailModeText();
        }

        private void ExecuteOtherTabDetailModePhotoDefaultCommand(object param)
        {
            DefaultOtherTabDetailModePhoto();
        }

        private void ExecuteOtherTabDetailModeFigureDefaultCommand(object param)
        {
            DefaultOtherTabDetailModeFigure();
        }
        #endregion

        #region <<  Apply and Cancel  >>

        /// <summary>
        /// Applies the changed settings and closes the window when the save button is clicked.
        /// If any adjustment value is out of range, nothing is applied and the window stays open.
        /// </summary>
        public override void Save()
        {
            // A single out-of-range slider cancels the whole save and leaves the window open, so
            // no partial apply happens.
            if (currentAdjustmentList != null)
            {
                foreach (QualityAdjustmentPrinterSetting eachItem in currentAdjustmentList)
                {
                    // 사용자 입력값 범위 검증 처리.
                    if (!eachItem.Setting.IsValueValid)
                        return;
                }
            }

            //Apply modified print settings to current print setting object.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(setting);

            // 화명 이동.
            Close();
        }

        /// <summary>
        /// 취소 버튼 클릭 시 변경 값에 대한 모든 처리를 무시하고 현재 화면을 닫음.
        /// </summary>
        public override void Cancel()
        {
            // Nothing needs undoing because edits live only in the working copy. Values forced
            // through setValueOfSettings were already written live.
            Close();
        }

        #endregion

        /// <summary>
        /// Unhooks the constraints handler so the settings copy no longer rebuilds this view model
        /// after the window is gone.
        /// </summary>
        public override void Cleanup()
        {
            setting.OnConstraintsCompleted -= Setting_OnConstraintsCompleted;
        }
    }
}
