/*
 * Backs the dialog for one tab's text and font settings. The constructor copies the page item into
 * a separate item built on a fresh print-settings collection, and the dialog's wrappers edit that
 * copy. Save checks that the font size is a whole number from 8 to 32, then copies each wrapper
 * back into the original item and closes. Cancel closes and drops the copy. Text color is edited
 * only when IsColor is true; otherwise a placeholder setting stands in, and Save and Default skip
 * it.
 */
using System;



using System.Text;




using VALLANOR.V4DriverCommonLib.Util;

using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Model;




namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows

{
    public class PerPagePageItemWindowViewModel : WindowViewModel

    {

        #region Public properties



        public const String WINDOW_ID = "PER_PAGE_PAGE_ITEM_WINDOW";

        public PerPageSettingPageItem PageItem { get; set; }

        public String TabPaperSize { get; set; }

        public String NumberOfTabs { get; set; }

        public String TabTextTitle { get; set; }

        public String FontSettingsTitle { get; set; }

        public String ImagePath { get; set; }

        public String SetString { get; set; }

        

        public PrinterSetting OrientationSetting { get; set; }

        public PrinterSetting VerticalSetting { get; set; }

        public PrinterSetting HorizontalSetting { get; set; }

        public PrinterSetting FontNameSetting { get; set; }

        public PrinterSetting StyleSetting { get; set; }

        public PrinterSetting ColorSetting { get; set; }

        public IntWrapperViewModel SizeSetting { get; set; }



        public bool IsColor { get; set; }



        #endregion

        #region Private properties

        /// <summary>
        /// Working copy made by CopyPerPageSettingPageItem; every wrapper is built from it, so
        /// edits never touch PageItem before Save.
        /// </summary>
        private PerPageSettingPageItem PageItemTemp;

        #endregion



        #region Constructor

        public PerPagePageItemWindowViewModel() : base(WINDOW_ID)

        {

        }

        #endregion



        #region Constructor

        /// <summary>
        /// TabPaperSize and NumberOfTabs are display text from the caller; NumberOfTabs is prefixed
        /// with the localized tab-count label, so an input of "5" shows as that label followed by "
        /// : 5".
        /// </summary>
        public PerPagePageItemWindowViewModel(PerPageSettingPageItem PageItemInput, String TabPaperSize ,String NumberOfTabs) : base(WINDOW_ID)

        {

            PageItem = PageItemInput;

            PageItemTemp = CopyPerPageSettingPageItem(PageItemInput);

            this.TabPaperSize = TabPaperSize;

            String NumberOfTabsTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Papernumbertabs");

            this.NumberOfTabs = NumberOfTabsTitle +" : "+ NumberOfTabs;

            ImagePath = "png/dialog/05_Cover_tab_04.png";

            // The tab text is read from the original item for display only and is not written back
            // by Save.
            SetString = PageItemInput.PageTextOnTab.GetCurrentValue().ToString();



            OrientationSetting = new Feature(PageItemTemp.TabTextOrientation as Feature);

            VerticalSetting = new Feature(PageItemTemp.TabTextVertical as Feature);

            HorizontalSetting = new Feature(PageItemTemp.TabTextHorizontal as Feature);

            FontNameSetting = new FontFeature((Feature)(PageItemTemp.TabFontName as FontFeature));

            StyleSetting = new Feature(PageItemTemp.TabFontStyle as Feature);



            // IsColor is fixed for the life of the dialog, so Save and Default test it instead of
            // checking the printer type again.
            IsColor = PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Color ? true : false;

            if (IsColor)

                ColorSetting = new Feature(PageItemTemp.TabFontTextColor as Feature);

            else

                ColorSetting = new InvalidPrinterSetting();

            // Wraps the copy's size setting directly, not a clone, because the copy exists only
            // for this dialog.
            SizeSetting = new IntWrapperViewModel(PageItemTemp.TabFontSize as CustomValueSetting);

            

            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Tabtextdetails");

            TabTextTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Tabtextdetailstext");

            FontSettingsTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Tabfontsettings");

        }

        #endregion





        /// <summary>
        /// Always names the font-size field with its fixed 8 - 32 range, because font size is the
        /// only value Save checks.
        /// </summary>
        private void ShowOutOfRangeError()

        {

            string message = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OUTOFRANGE_ALERT").Replace("\\n", "\n");

            message = message + "\n\n" + FontSettingsTitle + " - " + SizeSetting.DisplayName + ":8 - 32";





            ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(message, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));

        }



        #region WindowViewModel Overrides

        public override void Save()

        {

            //below, a check for empty or out-of-range values.

            //TabFontSize

            String CurrentJobSize = SizeSetting.Value.ToString();

            



                        if (String.IsNullOrEmpty(CurrentJobSize))

                        {

                            ShowOutOfRangeError();

                            return;

                        }

                        else

                        {

                            // Text that is not a number, or a number outside 8 - 32, shows the
                            // warning.
                            int size;
                            // Both bounds are inclusive: 8 and 32 pass, while 7 and 33 fail.
                            if (!Int32.TryParse(CurrentJobSize, out size) || size < 8)

                            {

                                ShowOutOfRangeError();

                                return;

                            }

                            else if (size > 32)

                            {

                                ShowOutOfRangeError();

                                return;

                            }

                        }



            // Runs only after validation passes; each feature is copied whole with CopySetting,
            // and the font size is written as its value text.
            PageItem.TabTextOrientation.CopySetting(OrientationSetting);

            PageItem.TabTextVertical.CopySetting(VerticalSetting);

            PageItem.TabTextHorizontal.CopySetting(HorizontalSetting);

            PageItem.TabFontName.CopySetting(FontNameSetting);

            PageItem.TabFontStyle.CopySetting(StyleSetting);

            // When IsColor is false, ColorSetting is the placeholder, so the item's color is left
            // as it was.
            if(IsColor)

                 PageItem.TabFontTextColor.CopySetting(ColorSetting);



            PageItem.TabFontSize.SetCurrentValue(SizeSetting.Value);



            Close();

        }



        /// <summary>
        /// Resets the wrappers to fixed values: normal orientation, centered both ways, Arial,
        /// regular style, size 12, and black only when IsColor is true. PageItem changes only if
        /// Save follows.
        /// </summary>
        public override void Default()

        {

            OrientationSetting.SetCurrentValue("ns0000:Normal");

            VerticalSetting.SetCurrentValue("ns0000:Center");

            HorizontalSetting.SetCurrentValue("ns0000:Center");

            FontNameSetting.SetCurrentValue("Arial");

            if(IsColor)

            ColorSetting.SetCurrentValue("ns0000:Black");



            StyleSetting.SetCurrentValue("ns0000:Regular");

            SizeSetting.Value = "12";

        }





        /// <summary>
        /// Builds the new item on a collection made from the current print settings, using the
        /// source's list number and tab count. It then copies the six features and the font size
        /// value into it; the color feature is copied even when IsColor is false.
        /// </summary>
        private PerPageSettingPageItem CopyPerPageSettingPageItem(PerPageSettingPageItem item)

        {

            PrintSettingsCollection printSettingsCollection = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

            PerPageSettingPageItem newItem = new PerPageSettingPageItem(item.ListNumber, item.NumberofTabs, printSettingsCollection);

            newItem.TabTextOrientation.CopySetting(item.TabTextOrientation);

            newItem.TabTextVertical.CopySetting(item.TabTextVertical);

            newItem.TabTextHorizontal.CopySetting(item.TabTextHorizontal);

            newItem.TabFontName.CopySetting(item.TabFontName);

            newItem.TabFontStyle.CopySetting(item.TabFontStyle);

            newItem.TabFontTextColor.CopySetting(item.TabFontTextColor);

            newItem.TabFontSize.SetCurrentValue(((CustomValueSetting)item.TabFontSize).Value);

            return newItem;



        }



        /// <summary>
        /// Closes and discards PageItemTemp, leaving PageItem unchanged.
        /// </summary>
        public override void Cancel()

        {

            Close();

        }

        #endregion

    }

}
