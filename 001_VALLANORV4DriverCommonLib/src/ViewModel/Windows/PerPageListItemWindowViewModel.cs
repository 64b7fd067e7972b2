/*
 * Backs the dialog for one tab-paper list entry. The constructor wraps the entry's paper,
 * tab-count and position settings in editable view-model objects, and the dialog edits those
 * objects. Save writes them back to the entry only after every numeric field passes its range
 * check. A change to the paper size or tab count runs SetNumberOfTabs, which recomputes the gap
 * maximum on the entry's gap setting and rebuilds the gap wrapper from a fresh clone while keeping
 * the typed value. Cancel closes without writing any values back, and Default resets only the
 * wrappers, so defaults reach the entry only through a later Save.
 */
using System;



using System.Text;




using VALLANOR.V4DriverCommonLib.Util;

using VALLANOR.V4DriverCommonLib.Model.Schema;




namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows

{
    public class PerPageListItemWindowViewModel : WindowViewModel

    {

        #region Public properties

        /// <summary>
        /// Identifier passed to the base WindowViewModel by both constructors.
        /// </summary>
        public const String WINDOW_ID = "PER_PAGE_LIST_ITEM_WINDOW";



        public PerPageSettingListItem ListItem { get; set; }

        public String ListName { get; set; }

        public String PaperTitle { get; set; }

        public String PositionTitle { get; set; }

        public String ImagePath2 { get; set; }

        public String ImagePath3 { get; set; }

        public String ImagePath4 { get; set; }

        public String ImagePath5 { get; set; }

        public String ImagePath6 { get; set; }



        /// <summary>
        /// Parsed from the selected tab-count option by SetNumberOfTabs; it and
        /// IntNumberOfTabsMinusOne are plain auto-properties, so bindings see new values only
        /// through the explicit OnPropertyChanged calls there.
        /// </summary>
        public int IntNumberOfTabs { get; set; }

        public int IntNumberOfTabsMinusOne { get; set; }



        /// <summary>
        /// Storage behind GapSetting; assigning it directly skips the change notification that the
        /// GapSetting setter raises.
        /// </summary>
        public IntWrapperViewModel _GapSetting { get; set; }

        /// <summary>
        /// The gap wrapper is replaced rather than changed whenever the gap maximum is recomputed,
        /// so this setter's notification is what lets bindings pick up the new object.
        /// </summary>
        public IntWrapperViewModel GapSetting

        {

            get { return _GapSetting; }

            set {_GapSetting=value; OnPropertyChanged("GapSetting"); }

        }

        public PrinterSetting PaperSizeSetting { get; set; }

        public PrinterSetting NumberOfTabsSetting { get; set; }

        public IntWrapperViewModel SpaceAboveSetting { get; set; }

        public IntWrapperViewModel SpaceBelowSetting { get; set; }

        public IntWrapperViewModel TextPositionSetting { get; set; }

        public String UnitStringMM { get; set; }



        #endregion

        #region Constructor

        public PerPageListItemWindowViewModel() : base(WINDOW_ID)

        {

        }

        #endregion



        #region Constructor

        /// <summary>
        /// Builds the editable state for ListItem. The entry itself is written only by Save, apart
        /// from the limits set on its PositionText setting here (before it is cloned for
        /// TextPositionSetting) and the maximum set on its PositionGap by SetNumberOfTabs.
        /// </summary>
        public PerPageListItemWindowViewModel(PerPageSettingListItem ListItem) : base(WINDOW_ID)

        {

            this.ListItem = ListItem;

            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Tabpapersettings");

            ListName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_ListName") + "  " + ListItem.ListName.GetCurrentValue().ToString();

            PaperTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Paper");

            PositionTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Position");

            ImagePath2 = "png/dialog/05_Cover_tab_paper_02.png";

            ImagePath3 = "png/dialog/05_Cover_tab_paper_03.png";

            ImagePath4 = "png/dialog/05_Cover_tab_paper_04.png";

            ImagePath5 = "png/dialog/05_Cover_tab_paper_05.png";

            ImagePath6 = "png/dialog/05_Cover_tab_paper_06.png";



            // The initial SetNumberOfTabs call below replaces this wrapper. It needs an existing
            // wrapper because it reads the current gap value from it.
            GapSetting = new IntWrapperViewModel(ListItem.PositionGap.Clone() as CustomValueSetting);



            // Paper size and tab count are held as new Feature objects built from the entry's
            // features, and Save copies them back with CopySetting.
            PaperSizeSetting = new Feature(ListItem.PaperType as Feature);

            NumberOfTabsSetting = new Feature(ListItem.NumberOfTabs as Feature);

            SpaceAboveSetting = new IntWrapperViewModel(ListItem.PositionSpaceAbove.Clone() as CustomValueSetting);

            SpaceBelowSetting = new IntWrapperViewModel(ListItem.PositionSpaceBelow.Clone() as CustomValueSetting);



            ((CustomValueSetting)ListItem.PositionText).MaxLength = 3;

            ((CustomValueSetting)ListItem.PositionText).MaxValue = 5;

            ((CustomValueSetting)ListItem.PositionText).MinValue = -10;



            // Like the other wrappers, this one wraps a clone, so the entry's setting changes
            // only when Save copies the value back.
            TextPositionSetting = new IntWrapperViewModel(ListItem.PositionText.Clone() as CustomValueSetting);



            // The gap maximum depends on both tab count and paper size, so a change to either
            // reruns the same handler. The direct call with an empty name sets the initial tab
            // count and gap limit; the name argument is ignored.
            NumberOfTabsSetting.SettingChanged += NumberOfTabs_SettingChanged;

            PaperSizeSetting.SettingChanged += NumberOfTabs_SettingChanged;



            NumberOfTabs_SettingChanged("");



            // Display names and units are assigned after the initial SetNumberOfTabs call so that
            // they land on the gap wrapper it rebuilt.
            GapSetting.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Positiongap");

            PaperSizeSetting.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingTabFontSize");

            NumberOfTabsSetting.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Papernumbertabs");

            SpaceAboveSetting.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Positionabove");

            SpaceBelowSetting.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Positionbelow");

            TextPositionSetting.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Positiontext");



            // One unit string shared by the four numeric wrappers and by every gap wrapper that
            // SetNumberOfTabs rebuilds afterwards.
            UnitStringMM = PrintHelper.RemovePrefix("ns0000:MM").ToLower();



            SpaceAboveSetting.UnitString = UnitStringMM;

            SpaceBelowSetting.UnitString = UnitStringMM;

            GapSetting.UnitString = UnitStringMM;

            TextPositionSetting.UnitString = UnitStringMM;

        }

        #endregion



        #region Event Handlers

        /// <summary>
        /// Public so that it can be subscribed to SettingChanged and also called directly; the
        /// settingName argument is not used.
        /// </summary>
        public void NumberOfTabs_SettingChanged(String settingName)

        {

            SetNumberOfTabs();

        }

        #endregion



        private void SetNumberOfTabs()

        {

            // Expects the selected option name to be a number once the ns0000: prefix is removed;
            // Convert.ToInt32 throws otherwise. Example: "ns0000:12" gives IntNumberOfTabs 12 and
            // IntNumberOfTabsMinusOne 11.
            Feature feature = (Feature)NumberOfTabsSetting;

            IntNumberOfTabs = Convert.ToInt32(feature.CurrentlySelectedOption.OptionName.ToString().Replace("ns0000:", ""));



            IntNumberOfTabsMinusOne = IntNumberOfTabs - 1;



            String CurrentPaperSize = ((Feature)PaperSizeSetting).CurrentlySelectedOption.OptionName.ToString();





            //widen the gap setting MaxValue according to the paper size and number of tabs.

            if (IntNumberOfTabs > 9)

            {

                // With more than nine tabs, the gap maximum is a base value minus the tab count.
                // For example, 12 tabs gives 30 - 12 = 18, or 29 - 12 = 17 on Letter paper, and 10
                // tabs gives 20, or 19 on Letter.
                int MaxGapValue = 30;



                //if paper size is letter

                if (CurrentPaperSize == "ns0000:Letter")

                {

                    MaxGapValue = 29;

                }

                // The typed gap value is saved before the wrapper is replaced and is restored on
                // the new one, so changing the tab count keeps the user's entry even if it now
                // exceeds the new maximum; Save then checks it against GapSetting.MaxValue.
                String OldValue = GapSetting.Value;

                ((CustomValueSetting)ListItem.PositionGap).MaxValue = (MaxGapValue - IntNumberOfTabs);

                // The limit is written to the entry's own PositionGap first, and the new wrapper
                // is then built from a fresh clone of that setting with the new maximum.
                GapSetting = new IntWrapperViewModel(ListItem.PositionGap.Clone() as CustomValueSetting) { UnitString = UnitStringMM };



                GapSetting.Value = OldValue;

                // Raised again after the value is restored so that bindings read the new wrapper
                // with the restored value.
                OnPropertyChanged("GapSetting");

            }

            else

            {

                // With nine tabs or fewer, the gap maximum does not depend on paper size; the same
                // save, rebuild and restore sequence follows.
                String OldValue = GapSetting.Value;

                //default max value is 20.

                ((CustomValueSetting)ListItem.PositionGap).MaxValue = 20;

                GapSetting = new IntWrapperViewModel(ListItem.PositionGap.Clone() as CustomValueSetting) { UnitString = UnitStringMM };



                GapSetting.Value = OldValue;

                OnPropertyChanged("GapSetting");

            }



            OnPropertyChanged("IntNumberOfTabs");

            OnPropertyChanged("IntNumberOfTabsMinusOne");

        }



        /// <summary>
        /// Builds the warning text from the localized OUTOFRANGE_ALERT string, turning literal
        /// backslash-n pairs into real line breaks, then appends a blank line and the field name
        /// with its allowed range.
        /// </summary>
        private void ShowOutOfRangeError(String controlName)

        {

            string message = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OUTOFRANGE_ALERT").Replace("\\n", "\n");

            message = message + "\n\n" + controlName;

            


            ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(message, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));

        }



        #region WindowViewModel Overrides

        /// <summary>
        /// Checks the four numeric fields in this order: space above, space below, gap, text
        /// position. The first failure shows the warning for that field and returns, which leaves
        /// the entry unchanged and the dialog open. Empty text fails the same way as out-of-range
        /// numbers.
        /// </summary>
        public override void Save()

        {

            // Both space fields accept 0 to 50 inclusive: 50 passes, while 51 or -1 fails.
            String controlName = SpaceAboveSetting.DisplayName + " : 0 - 50 mm";

            String controlValueForSaveCheck = SpaceAboveSetting.Value.ToString();
            int parsedValue;

            

                    

                        if (String.IsNullOrEmpty(controlValueForSaveCheck))

                        {

                            ShowOutOfRangeError(controlName);

                            return;

                        }

                        else

                        {

                           // Text that is not a number fails to parse and also reaches the
                           // warning path.
                           if (!int.TryParse(controlValueForSaveCheck, out parsedValue) || parsedValue > 50 || parsedValue < 0)

                            {

                                ShowOutOfRangeError(controlName);

                                return;

                            }

                        }





            controlName = SpaceBelowSetting.DisplayName + " : 0 - 50 mm";

            controlValueForSaveCheck = SpaceBelowSetting.Value.ToString();

            

                        if (String.IsNullOrEmpty(controlValueForSaveCheck))

                        {

                            ShowOutOfRangeError(controlName);

                            return;

                        }

                        else

                        {

                            if (!int.TryParse(controlValueForSaveCheck, out parsedValue) || parsedValue > 50 || parsedValue < 0)

                            {

                                ShowOutOfRangeError(controlName);

                                return;

                            }

                        }

            

            // The gap's upper bound is whatever SetNumberOfTabs last set, for example 18 for 12
            // tabs on non-Letter paper.
            int GapSettingMaxValue = (int)GapSetting.MaxValue;

            int GapSettingMinValue = (int)GapSetting.MinValue;

            controlName = GapSetting.DisplayName + " : " + GapSettingMinValue.ToString() + " - " + GapSettingMaxValue.ToString() + " mm";

            controlValueForSaveCheck = GapSetting.Value.ToString();



                        if (String.IsNullOrEmpty(controlValueForSaveCheck))

                        {

                            ShowOutOfRangeError(controlName);

                            return;

                        }

                        else

                        {

                            if (!int.TryParse(controlValueForSaveCheck, out parsedValue) || parsedValue > GapSetting.MaxValue || parsedValue < 0)

                            {

                                ShowOutOfRangeError(controlName);

                                return;

                            }

                        }

            

            //TextPositionSetting

            controlName = TextPositionSetting.DisplayName + " : -10 - 5 mm";

            controlValueForSaveCheck = TextPositionSetting.Value.ToString();

            

            

                        if (String.IsNullOrEmpty(controlValueForSaveCheck))

                        {

                            ShowOutOfRangeError(controlName);

                            return;

                        }

                        else

                        {

                            // Text position must also pass the wrapper's own IsValueValid check;
                            // the range -10 to 5 matches the limits the constructor set on
                            // PositionText.
                            if (!TextPositionSetting.IsValueValid || !int.TryParse(controlValueForSaveCheck, out parsedValue) || parsedValue > 5 || parsedValue < -10)

                            {

                                ShowOutOfRangeError(controlName);

                                return;

                            }

                        }



            //Save it back to the original SettingsCollection storage class.

            ListItem.PaperType.CopySetting(PaperSizeSetting);

            ListItem.NumberOfTabs.CopySetting(NumberOfTabsSetting);



            // Numeric values are written as the wrapper's value text through SetCurrentValue,
            // while the two features above are copied whole with CopySetting.
            ListItem.PositionSpaceAbove.SetCurrentValue(SpaceAboveSetting.Value);

            ListItem.PositionSpaceBelow.SetCurrentValue(SpaceBelowSetting.Value);

            ListItem.PositionText.SetCurrentValue(TextPositionSetting.Value);

            ListItem.PositionGap.SetCurrentValue(GapSetting.Value);



            // Reached only after every value has been written to the entry.
            Close();

        }

 

        /// <summary>
        /// Closes without writing any wrapper values back; a gap maximum already set on the entry's
        /// PositionGap by SetNumberOfTabs stays in place.
        /// </summary>
        public override void Cancel()

        {

            Close();

        }

 

        /// <summary>
        /// Resets only the wrappers, so the entry changes only if Save follows. Paper size, both
        /// spaces and the gap come from PrintHelper defaults, while the tab count is fixed at
        /// ns0000:5 and the text position at 0.
        /// </summary>
        public override void Default()

        {

            PaperSizeSetting.SetCurrentValue(PrintHelper.GetInstance().GetDefault("ns0000:JobPerPageSettingListPaperSize"));

            SpaceAboveSetting.Value = PrintHelper.GetInstance().GetDefault("ns0000:JobPerPageListPositionSpaceAbove");

            SpaceBelowSetting.Value = PrintHelper.GetInstance().GetDefault("ns0000:JobPerPageListPositionSpaceBelow");

            GapSetting.Value = PrintHelper.GetInstance().GetDefault("ns0000:JobPerPageListPositionGap");

            NumberOfTabsSetting.SetCurrentValue("ns0000:5");

            TextPositionSetting.Value = "0";

        }

        #endregion

    }

}
