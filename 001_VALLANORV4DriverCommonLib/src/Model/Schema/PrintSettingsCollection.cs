/*
 * Keeps a collection of printer settings keyed by setting name and builds those settings from the
 * helper's parameter and feature data. A setting is either a custom value setting (free value with
 * limits) or a feature (a list of options). The static handlers react to a change in one setting
 * by reading the manager's current collection. They then adjust, prompt about or revert a related
 * setting. LoadDefaults and ReloadFeatures write values back into existing settings, and
 * LoadDefaults raises the manager's flags around its work and ends by running every constraint.
 * Settings are added through SetSetting, which sets each setting's ParentCollection to this
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model.Constraints;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4DriverCommonLib.ViewModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.ComponentModel;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public partial class PrintSettingsCollection : IValueProvider
    {
        //
        // Variables
        //
        private PrinterSettingDictionary settingsList;
        /// <summary>
        /// Together with _IsSupportedInboxDriver this caches the driver-type check: while the flag
        /// is true the value has not been computed yet.
        /// </summary>
        private bool IsSupportedInboxDriverUnSet = true;
        private bool _IsSupportedInboxDriver;
        private PrintSettingsCollection constrainedSettingsCollection;
        private PrinterSetting constrainedFeature;
        private static HashSet<string> _perPageSettingKeys;
        private Dictionary<string, string> changeList;
        private string _currentPerPageSettingItem;
        public static Dictionary<string, string> PS_OutToInSize;
        public static Dictionary<string, string> OverridenLabels;
        private DeviceOverlayList _deviceOverlayList;
        private List<string> _FeatureNames;
        private List<string> _ParameterNames;

        /// <summary>
        /// Starts with an empty dictionary and an empty per-page list; changeList is not created in
        /// this constructor, only in the copy constructor.
        /// </summary>
        public PrintSettingsCollection()
        {
            settingsList = new PrinterSettingDictionary();
            PerPageSettingGUIDS = new List<string>();
        }

        /// <summary>
        /// Builds a new collection from the result of Clone() on each of the source's settings, so
        /// the settings are not shared by reference. Each clone passes through SetSetting and so
        /// gets this new collection as its ParentCollection.
        /// </summary>
        public PrintSettingsCollection(PrintSettingsCollection source)
        {
            settingsList = new PrinterSettingDictionary();
            changeList = new Dictionary<string, string>();
            foreach (var kvp in source.SettingsList)
            {
                SetSetting(kvp.Key, kvp.Value.Clone());
            }

			// A new list is built from the source's entries, so later additions to one
			// collection's per-page list do not show in the other.
			PerPageSettingGUIDS = new List<string>(source.PerPageSettingGUIDS);
		}

		public PrinterSettingDictionary SettingsList
        {
            get { return settingsList; }
        }

		/// <summary>
		/// The parent link is set before the setting is stored, so the stored setting already
		/// refers back to this collection.
		/// </summary>
		public void SetSetting(string name, PrinterSetting setting)
        {
            setting.ParentCollection = this;
            SettingsList[name] = setting;
        }

		// Handler when CustomSize related setting is changed
		public static void PageMediaSizeConstraintHandler(string settingName)
		{
			// Only a change to the media size or the output paper size is handled; any other
			// setting name returns at once.
			if (settingName != "psk:PageMediaSize" && settingName != "ns0000:PageOutPSize")
				return;

			// The handler is static and works on the manager's current collection, not on any
			// particular instance.
			PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
			Feature PageMediaSize = settings.SettingsList["psk:PageMediaSize"] as Feature;
			Feature PageOutPaperSize = settings.SettingsList["ns0000:PageOutPSize"] as Feature;

			// With `as`, an entry that is not a Feature becomes null, and then nothing is done.
			if (PageMediaSize == null || PageOutPaperSize == null)
				return;

            // For these three large media sizes, the output options "use paper size" and "nearest
            // paper size" are disabled, each only when the option exists. Any other media size
            // re-enables them in the else branch.
            if (PageMediaSize.CurrentlySelectedOption.OptionName == "psk:ISOA3"
                || PageMediaSize.CurrentlySelectedOption.OptionName == "psk:JISB4"
                || PageMediaSize.CurrentlySelectedOption.OptionName == "psk:NorthAmericaTabloid")
            {               
                if (PageOutPaperSize["ns0000:UsePaperSize"] != null)
                    PageOutPaperSize["ns0000:UsePaperSize"].IsEnabled = false;
                if (PageOutPaperSize["ns0000:NearestPaperSize"] != null)
                    PageOutPaperSize["ns0000:NearestPaperSize"].IsEnabled = false;

				// A conflict arises only when the output size already has one of the two options
				// just disabled. Example: the media size is set to psk:ISOA3 while the output is
				// ns0000:NearestPaperSize.
				if (PageOutPaperSize.CurrentlySelectedOption.OptionName == "ns0000:NearestPaperSize" || PageOutPaperSize.CurrentlySelectedOption.OptionName == "ns0000:UsePaperSize")
				{
					// When the change came from the media size, the user is asked whether to
					// switch the output. When it came from the output size, the output choice is
					// simply reverted.
					if (settingName == "psk:PageMediaSize")
					{
						// The Yes/No text is built from localized strings: the confirmation
						// message, then the output-size label and the letter option's label. The
						// answer arrives in the callback below.
						ServiceLocator.Default.GetService<IMessageHandler>().ShowYesNoMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_CONS_CONFIRM") + "\n\n" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("PageOutPSize") + " => " + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("PageOutPSize_NorthAmericaLetter"), ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_CONS_CONFIRM"),
						result =>
						{
							if (result == MessageDialogResult.Yes)
							{
								// Yes: the output size moves to the letter option named by
								// KW.OUTPUT_PAPER_SIZE.LETTER, and the new media size stays.
								PageOutPaperSize.CurrentlySelectedOption = PageOutPaperSize[KW.OUTPUT_PAPER_SIZE.LETTER];
							}
							else
							{
                                // No: both output options are enabled again and the media size
                                // goes back through Revert, so the earlier output choice remains
                                // valid.
                                PageOutPaperSize["ns0000:UsePaperSize"].IsEnabled = true;
                                PageOutPaperSize["ns0000:NearestPaperSize"].IsEnabled = true;
								PageMediaSize.Revert();
							}
						}
						);
					}
					else
					{
						// The user picked a disabled output option while a large media size is
						// set, so that pick is reverted.
						PageOutPaperSize.Revert();
					}
				}
			}
			else
			{
                // For other paper sizes both the nearest size and "use paper size" options are
                // enabled again.
                if (PageOutPaperSize["ns0000:UsePaperSize"] != null)
                    PageOutPaperSize["ns0000:UsePaperSize"].IsEnabled = true;
                if (PageOutPaperSize["ns0000:NearestPaperSize"] != null)
                    PageOutPaperSize["ns0000:NearestPaperSize"].IsEnabled = true;
			}
		}

        /// <summary>
        /// Enforces that the inter-sheet setting is off when more than one copy is requested. It
        /// handles a change to either the copies setting or that feature.
        /// </summary>
        public static void JobCopiesAllDocumentsChangeHandler(string settingName)
        {
            if (settingName != "psk:JobCopiesAllDocuments" && settingName != "ns0000:JobOHPInter")
                return;

            PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            Feature OHPInter = settings.SettingsList["ns0000:JobOHPInter"] as Feature;
            CustomValueSetting JobCopies = settings.SettingsList["psk:JobCopiesAllDocuments"] as CustomValueSetting;
            if (OHPInter == null || JobCopies == null)
                return;

            // The feature's current value is turned into a string so it can be compared with the
            // option name ns0000:Off.
            string OHPInter_currentValue = OHPInter.GetCurrentValue().ToString();
            // The copies value goes through Convert.ToInt32. For example, 3 copies with the
            // feature on leads to a prompt, while 1 copy does nothing.
            if (Convert.ToInt32(JobCopies.GetCurrentValue()) > 1)
            {
                if (OHPInter_currentValue != "ns0000:Off")
                {
                    // The message names the copies setting and its new value in quotes. A second
                    // line names the feature's tab and shows its change from the ns0000:BLANK
                    // option's label to the Off option's label.
                    string msg = string.Format(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_CONS_CHANGE_CONFIRM"), "\"" + JobCopies.DisplayName + "\"", "\"" + JobCopies.GetCurrentValue().ToString() + "\"");
                    string tab = PrintHelper.GetInstance().GetFeatureTabName(OHPInter.Name);
                    msg += "\n\n" + tab + " - " + OHPInter.DisplayName + " : " + OHPInter["ns0000:BLANK"].DisplayName + " => " + OHPInter["ns0000:Off"].DisplayName;
                    ConstraintMsgBoxWindowViewModel vm = new ConstraintMsgBoxWindowViewModel();
                    vm.Message = msg;
                    vm.Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_CONS_CONFIRM");

                    // Answer is read as soon as Push returns, which is called with true here.
                    WindowViewModelStackController.Current.Push(vm, true);
                    if (vm.Answer)
                    {
                        // Yes: the feature is set to Off, and true is passed as the second
                        // argument.
                        OHPInter.SetCurrentlySelectedOption(OHPInter["ns0000:Off"], true);
                    }
                    else
                    {
						// No: copies drop back to 1 and the feature is enabled again, so the pair
						// no longer conflicts.
						settings.SettingsList["psk:JobCopiesAllDocuments"].SetCurrentValue(1);
						OHPInter.IsEnabled = true;
                    }
                }
            }
        }

		// JobCopiesAllDocuments (Hold print) setting constraint
		public static void JobCopiesAllDocumentsChangeHandler_2(string settingName)
		{
			// Handles a change to either the copies setting or the hold setting.
			if (settingName != "psk:JobCopiesAllDocuments" && settingName != "ns0000:JobHold")
				return;

			PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
			Feature JobHoldOption = settings.SettingsList["ns0000:JobHold"] as Feature;
			CustomValueSetting JobHoldKey = settings.SettingsList["ns0000:JobHoldKey"] as CustomValueSetting;
			CustomValueSetting JobCopies = settings.SettingsList["psk:JobCopiesAllDocuments"] as CustomValueSetting;
			// Returns when any of the three settings is missing or not of the expected type. It
			// also returns when the copies setting is enabled, so the check below runs only while
			// copies is disabled.
			if (JobCopies == null || JobCopies.IsEnabled || JobHoldOption == null || JobHoldKey == null)
				return;

			string JobHoldOption_value = JobHoldOption.GetCurrentValue().ToString();
            string JobHoldkey_value = JobHoldKey.GetCurrentValue().ToString();
			int JobCopy_value = Convert.ToInt32(JobCopies.GetCurrentValue());

            // Holding conflicts with more than one copy. For example, hold On with 4 copies gives
            // a prompt showing "4 => 1". Hold Off, or exactly 1 copy, gives no prompt.
            if (JobHoldOption_value == "ns0000:On")
            {
                if (JobCopy_value != 1)
                {
                    // The message quotes the hold setting and its On option's label, followed by
                    // the copies row with its old value and 1.
                    string msg = string.Format(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_CONS_CHANGE_CONFIRM"), "\"" + JobHoldOption.DisplayName + "\"", "\"" + JobHoldOption["ns0000:On"].DisplayName + "\"");
                    string tab = PrintHelper.GetInstance().GetFeatureTabName(JobCopies.Name);
                    msg += "\n\n" + tab + " - " + JobCopies.DisplayName + " : " + JobCopies.GetCurrentValue().ToString() + " => " + "1";
                    ConstraintMsgBoxWindowViewModel vm = new ConstraintMsgBoxWindowViewModel();
                    vm.Message = msg;
                    vm.Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_CONS_CONFIRM");

                    WindowViewModelStackController.Current.Push(vm, true);
                    if (vm.Answer)
                    {
                        // Yes: copies are forced to 1 and hold stays On.
                        JobCopies.SetCurrentValue(1);
                    }
                    else
                    {
                        // No: copies is enabled again and its tooltip cleared, and hold goes back
                        // through Revert, which leaves the copy count as it was.
                        JobCopies.IsEnabled = true;
                        JobCopies.TooltipMessage = null;
                        JobHoldOption.Revert();
                    }
                }
            }
		}

		// JobCopiesAllDocument setting constraint
		public static void JobCopiesAllDocumentsFirstHandler(object sender, EventArgs e)
		{
			// Acts only while the manager's FSInitialization flag is set; at any other time the
			// event is ignored.
			if (!PrintSettingsManager.GetInstance().FSInitialization)
				return;

			PrintSettingsCollection settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
			Feature OHPInter = settings.SettingsList["ns0000:JobOHPInter"] as Feature;
			CustomValueSetting JobCopies = settings.SettingsList["psk:JobCopiesAllDocuments"] as CustomValueSetting;
			if (OHPInter == null || JobCopies == null)
				return;

			string OHPInter_currentValue = OHPInter.GetCurrentValue().ToString();
			// Nothing to do for 1 copy or fewer.
			if (Convert.ToInt32(JobCopies.GetCurrentValue()) <= 1)
				return;

			if (OHPInter_currentValue == "ns0000:Off")
				return;

			// Unlike the change handler, this forces the feature to Off without asking the user.
			OHPInter.SetCurrentlySelectedOption(OHPInter["ns0000:Off"], true);
		}

		// Create per page setting item
        private void MakePerPageFeature()
        {
			// The on/off setting and the list selector are taken from the helper's feature data
			// like any other feature.
			MakeFeatureSetting("ns0000:JobPerPageSetting");

			MakeFeatureSetting("ns0000:JobPerPageSettingList");

			// Builds ten lists, numbered 1 to 10. Each list's setting names end in its number, for
			// example ns0000:JobPerPageListName3 for the third list.
			for (int listIndex = 1; listIndex < 11; listIndex++)
			{
				//////////////////////////////////////////////////////////////////////////////////////////////
				// Name
				CustomValueSetting jobPerPageSetting_ListName = new CustomValueSetting("ns0000:JobPerPageListName" + listIndex, ValueDataType.STRING);
				// The name starts as a localized default for this list number and is limited to 16
				// characters.
				string value = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_List" + listIndex);
				jobPerPageSetting_ListName.Value = value;
				jobPerPageSetting_ListName.MaxLength = 16;
				jobPerPageSetting_ListName.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_ListName");

				var propBagValue = PrintHelper.GetInstance().GetUserPropertyBagString(jobPerPageSetting_ListName.Name, true, true);
				// A saved name in the user property bag replaces the localized default, but only
				// when the saved name is non-empty.
				if (!string.IsNullOrEmpty(propBagValue))
				{
					jobPerPageSetting_ListName.Value = propBagValue;
				}

				AddSetting(jobPerPageSetting_ListName);


				/////////////////////////////////////////////////////////////////////////////////////////////
				// Paper Size
				Feature jobPerPageSetting_ListPaperSize = new Feature("ns0000:JobPerPageSettingListPaperSize" + listIndex);

				// The saved paper size is read before the options exist and is applied only after
				// AddOptions has filled them.
				string selectedPaperSize = PrintHelper.GetInstance().GetUserPropertyBagString(jobPerPageSetting_ListPaperSize.Name, false, false);
				// The options are added with the driver default first; a saved paper size that
				// matches one of them then replaces the default.
				string opt = PrintHelper.GetInstance().GetDefault("ns0000:JobPerPageSettingListPaperSize");

				// AddOptions is given the driver default as the selected option.
				PrintHelper.GetInstance().AddOptions("ns0000:JobPerPageSettingListPaperSize", jobPerPageSetting_ListPaperSize, opt);

				// The saved value replaces the default only when it equals an option name. An
				// unknown or missing saved value leaves the default selected.
				var option = jobPerPageSetting_ListPaperSize.OptionList.Where(o => o.OptionName == selectedPaperSize).FirstOrDefault();
				if (option != null)
				{
					jobPerPageSetting_ListPaperSize.CurrentlySelectedOption = option;
				}

				AddSetting(jobPerPageSetting_ListPaperSize);


				/////////////////////////////////////////////////////////////////////////////////////////////
				// Number of Tabs(Paper Source)
				Feature jobPerPageSetting_ListPaperNumberOfTabs = new Feature("ns0000:JobPerPageSettingListPaperNumberOfTabs" + listIndex);

				string selectedNumber = PrintHelper.GetInstance().GetUserPropertyBagString(jobPerPageSetting_ListPaperNumberOfTabs.Name, false, false);
				// Unlike the paper size, the tab-count default is the fixed option name ns0000:5,
				// not one read from the helper.
				string opt_selectedNumber = "ns0000:5";

				PrintHelper.GetInstance().AddOptions("ns0000:JobPerPageSettingListPaperNumberOfTabs", jobPerPageSetting_ListPaperNumberOfTabs, opt_selectedNumber);

				// A saved tab count is applied the same way as the saved paper size: only on an
				// exact match with an option name.
				var option1 = jobPerPageSetting_ListPaperNumberOfTabs.OptionList.Where(o => o.OptionName == selectedNumber).FirstOrDefault();
				if (option1 != null)
				{
					jobPerPageSetting_ListPaperNumberOfTabs.CurrentlySelectedOption = option1;
				}


				// Change Tab Option Display
				int displayCnt = 2;
				foreach (Option jopt in jobPerPageSetting_ListPaperNumberOfTabs.OptionList)
				{
					jopt.DisplayName = displayCnt.ToString();
					displayCnt++;
				}

				AddSetting(jobPerPageSetting_ListPaperNumberOfTabs);


				/////////////////////////////////////////////////////////////////////////////////////////////
				// Position Space Above
				CustomValueSetting jobPerPageSetting_ListPositionSpaceAbove = new CustomValueSetting("ns0000:JobPerPageListPositionSpaceAbove" + listIndex, ValueDataType.INTEGER);
				// Above and below spacing each allow 0 to 50 and start from the helper's default
				// for that setting.
				jobPerPageSetting_ListPositionSpaceAbove.MinValue = 0;
				jobPerPageSetting_ListPositionSpaceAbove.MaxValue = 50;
				jobPerPageSetting_ListPositionSpaceAbove.Value = PrintHelper.GetInstance().GetDefault("ns0000:JobPerPageListPositionSpaceAbove");
				jobPerPageSetting_ListPositionSpaceAbove.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Positionabove");

				AddSetting(jobPerPageSetting_ListPositionSpaceAbove);


				/////////////////////////////////////////////////////////////////////////////////////////////
				// Position Space Below
				CustomValueSetting jobPerPageSetting_ListPositionSpaceBelow = new CustomValueSetting("ns0000:JobPerPageListPositionSpaceBelow" + listIndex, ValueDataType.INTEGER);
				jobPerPageSetting_ListPositionSpaceBelow.MinValue = 0;
				jobPerPageSetting_ListPositionSpaceBelow.MaxValue = 50;
				jobPerPageSetting_ListPositionSpaceBelow.Value = PrintHelper.GetInstance().GetDefault("ns0000:JobPerPageListPositionSpaceBelow");
				jobPerPageSetting_ListPositionSpaceBelow.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Positionbelow");

				AddSetting(jobPerPageSetting_ListPositionSpaceBelow);


				/////////////////////////////////////////////////////////////////////////////////////////////
				// Position Gap
				CustomValueSetting jobPerPageSetting_ListPositionSpaceGap = new CustomValueSetting("ns0000:JobPerPageListPositionGap" + listIndex, ValueDataType.INTEGER);
				// The gap has a narrower range of 0 to 20.
				jobPerPageSetting_ListPositionSpaceGap.MinValue = 0;
				jobPerPageSetting_ListPositionSpaceGap.MaxValue = 20;
				jobPerPageSetting_ListPositionSpaceGap.Value = PrintHelper.GetInstance().GetDefault("ns0000:JobPerPageListPositionGap");
				jobPerPageSetting_ListPositionSpaceGap.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Positiongap");

				AddSetting(jobPerPageSetting_ListPositionSpaceGap);


				/////////////////////////////////////////////////////////////////////////////////////////////
				// Position Text 
				CustomValueSetting jobPerPageSetting_ListPositionText = new CustomValueSetting("ns0000:JobPerPageListPositionText" + listIndex, ValueDataType.INTEGER);
				// Text position is the only per-list value that can be negative, from -10 to 5. It
				// starts at 0 instead of a helper default.
				jobPerPageSetting_ListPositionText.MinValue = -10;
				jobPerPageSetting_ListPositionText.MaxValue = 5;
				jobPerPageSetting_ListPositionText.Value = 0;
				jobPerPageSetting_ListPositionText.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Positiontext");

				AddSetting(jobPerPageSetting_ListPositionText);
			}



			/////////////////////////////////////////////////////////////////////////////////////////////
			// Page Setting - Page Number
			CustomValueSetting jobPageSettingPagePageNumber = new CustomValueSetting("ns0000:JobPerPageSettingPagePageNumber", ValueDataType.STRING);
			// The page number and tab text start empty and are not read from the property bag
			// here.
			jobPageSettingPagePageNumber.Value = "";
			jobPageSettingPagePageNumber.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Pagenumber");

			AddSetting(jobPageSettingPagePageNumber);


			/////////////////////////////////////////////////////////////////////////////////////////////
			// Page Setting - Multiple Page Number
			MakeFeatureSetting("ns0000:JobPerPageSettingPageMultiplePageNumber");


			/////////////////////////////////////////////////////////////////////////////////////////////
			// Page Setting - Print Type
			MakeFeatureSetting("ns0000:JobPerPageSettingPagePrintType");


			/////////////////////////////////////////////////////////////////////////////////////////////
			// Page Setting - Paper
			MakeFeatureSetting("ns0000:JobPerPageSettingPageTabPaper");


			/////////////////////////////////////////////////////////////////////////////////////////////
			// Page Setting - Paper Source
			MakeFeatureSetting("ns0000:JobPerPageSettingPagePaperTray");


			/////////////////////////////////////////////////////////////////////////////////////////////
			// Page Setting - Staple
			MakeFeatureSetting("ns0000:JobPerPageSettingPageStaple");


			/////////////////////////////////////////////////////////////////////////////////////////////
			// Page Setting - Position
			MakeFeatureSetting("ns0000:JobPerPageSettingPageTabPosition");


			/////////////////////////////////////////////////////////////////////////////////////////////
			// Page Setting - Text on Tab
			CustomValueSetting jobPageSettingPageTextOnTab = new CustomValueSetting("ns0000:JobPerPageSettingPageTextOnTab", ValueDataType.STRING);
			jobPageSettingPageTextOnTab.Value = "";
			jobPageSettingPageTextOnTab.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Tabtext");

			AddSetting(jobPageSettingPageTextOnTab);



			/////////////////////////////////////////////////////////////////////////////////////////////
			// Tab Setting - Orientation
			MakeFeatureSetting("ns0000:JobPerPageSettingTabOrientation");


			/////////////////////////////////////////////////////////////////////////////////////////////
			// Tab Setting - Vertical
			MakeFeatureSetting("ns0000:JobPerPageSettingTabVertical");


			/////////////////////////////////////////////////////////////////////////////////////////////
			// Tab Setting - Horizontal
			MakeFeatureSetting("ns0000:JobPerPageSettingTabHorizontal");


			/////////////////////////////////////////////////////////////////////////////////////////////
			// Tab Setting - Font Style
			MakeFeatureSetting("ns0000:JobPerPageSettingTabFontStyle");

			// Tab Setting - Font Color
			if (settingsList["ns0000:JobPerPageSettingTabFontColor"].IsAvailable)
			{
				MakeFeatureSetting("ns0000:JobPerPageSettingTabFontColor");
			}


			/////////////////////////////////////////////////////////////////////////////////////////////
			// Tab Setting - Font Name
			FontFeature jobPerPageSetting_Tab_FontName = new FontFeature("ns0000:JobPerPageSettingTabFontName", false);

			// Each installed font becomes an option whose name and display name are both the font
			// name, in the order GetFonts returns them.
			foreach (string s in InstalledFont.GetFonts())
			{
				Option option = new Option(s, s, null);
				jobPerPageSetting_Tab_FontName.AddOption(option);
			}

			// The first font whose name contains "Arial" is selected. If no such font is
			// installed, FirstOrDefault yields null, and null is what gets passed on.
			var selectedFont = jobPerPageSetting_Tab_FontName.OptionList.Where(o => o.OptionName.Contains("Arial")).FirstOrDefault();
			jobPerPageSetting_Tab_FontName.SetCurrentlySelectedOption(selectedFont, false);

			jobPerPageSetting_Tab_FontName.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Tabfontname");

			AddSetting(jobPerPageSetting_Tab_FontName);



			/////////////////////////////////////////////////////////////////////////////////////////////
			// Tab Setting - Font Size
			CustomValueSetting jobPerPageSetting_Tab_FontSize = new CustomValueSetting("ns0000:JobPerPageSettingTabFontSize", ValueDataType.INTEGER);
			// Font size allows 8 to 32 and starts at 12.
			jobPerPageSetting_Tab_FontSize.MinValue = 8;
			jobPerPageSetting_Tab_FontSize.MaxValue = 32;
			jobPerPageSetting_Tab_FontSize.Value = 12;
			jobPerPageSetting_Tab_FontSize.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingTabFontSize");

			AddSetting(jobPerPageSetting_Tab_FontSize);



			/////////////////////////////////////////////////////////////////////////////////////////////
			// JobPerPageSettings Array
			CustomValueSetting jobPerPageSetting_ListAll = new CustomValueSetting("ns0000:JobPerPageLISTALL", ValueDataType.STRING);

			// The ten lists' combined data is held as one string. It is read from the user
			// property bag and is saved only there, without encryption.
			string bagStringValue = PrintHelper.GetInstance().GetUserPropertyBagString("ns0000:JobPerPageLISTALL", false, true);
			jobPerPageSetting_ListAll.Value = bagStringValue;
			jobPerPageSetting_ListAll.DisplayName = "";

			jobPerPageSetting_ListAll.PrinterSettingType = PrinterSettingType.USER_FEATURE;
			jobPerPageSetting_ListAll.SaveType = SaveTypeEnum.USER_PROPBAG_ONLY;
			jobPerPageSetting_ListAll.IsEncrypted = false;

			AddSetting(jobPerPageSetting_ListAll);


			/////////////////////////////////////////////////////////////////////////////////////////////
			// JobPerPageSettings Array - Page
			CustomValueSetting jobPerPageSetting_PageAll = new CustomValueSetting("ns0000:JobPerPagePAGEALL", ValueDataType.STRING);

			// The per-page data is handled the same way as the lists' data, under its own property
			// bag key.
			bagStringValue = PrintHelper.GetInstance().GetUserPropertyBagString("ns0000:JobPerPagePAGEALL", false, true);
			jobPerPageSetting_PageAll.Value = bagStringValue;
			jobPerPageSetting_PageAll.DisplayName = "";

			jobPerPageSetting_PageAll.PrinterSettingType = PrinterSettingType.USER_FEATURE;
			jobPerPageSetting_PageAll.SaveType = SaveTypeEnum.USER_PROPBAG_ONLY;
			jobPerPageSetting_PageAll.IsEncrypted = false;

			AddSetting(jobPerPageSetting_PageAll);
        }

        /// <summary>
        /// Maps the storage text to a setting type. Exactly "user" gives USER_FEATURE and exactly
        /// "devmode" gives DEVMODE_FEATURE. Null, empty, other text and other letter case (such as
        /// "User") all give DEFAULT.
        /// </summary>
        private PrinterSettingType GetPrinterSettingType(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return PrinterSettingType.DEFAULT;
            }

            if (value == "user")
                return PrinterSettingType.USER_FEATURE;
            else if (value == "devmode")
                return PrinterSettingType.DEVMODE_FEATURE;

            return PrinterSettingType.DEFAULT;
        }

		/// <summary>
		/// Only the exact text "string" gives STRING; every other value, null included, gives
		/// INTEGER.
		/// </summary>
		private ValueDataType GetValueDataType(string value)
		{
			if (value == "string")
				return ValueDataType.STRING;

			return ValueDataType.INTEGER;
		}

		/// <summary>
		/// Builds a custom value setting, or returns the one already stored under the name, so
		/// repeated calls create nothing new.
		/// </summary>
		internal PrinterSetting MakeCustomValueSetting(string featureName)
		{
			if (SettingsList.ContainsKey(featureName))
				return SettingsList[featureName];

			// Copies have their own builder and do not need an entry in
			// CustomPropertiesParameters.
			if ("psk:JobCopiesAllDocuments" == featureName)
				return AddCopiesCustomValueSetting(PrintHelper.GetInstance());

			CustomValueSetting setting = new CustomValueSetting(featureName);
			// MakePrinterSetting routes a name here only when it is the copies name or a key of
			// CustomPropertiesParameters.
			Paraminit param = PrintHelper.GetInstance().CustomPropertiesParameters[featureName];

			setting.PrinterSettingType = GetPrinterSettingType(param.storage);
			setting.DataType = GetValueDataType(param.type);
			setting.Value = param.@default;
			setting.MinLength = param.minlen;
			setting.MaxLength = param.maxlen;

            // Minimum and maximum values are set only when the parameter data has them; otherwise
            // the setting keeps its own limits.
            if (param.minval.HasValue)
            {
                setting.MinValue = param.minval.Value;
            }
            if (param.maxval.HasValue)
            {
                setting.MaxValue = param.maxval.Value;
            }
			// A regex is copied only when one is given.
			if (param.regexValue != null)
				setting.Regex = param.regexValue;


            // The display name is looked up by the name without its prefix, together with the
            // parameter's display ID.
            setting.DisplayName = PrintHelper.GetInstance().GetDisplayName(PrintHelper.RemovePrefix(featureName), param.dispID);

			setting.IsAvailable = true;
			setting.IsEnabled = true;
			setting.IsVisible = true;

			// The setting is stored first, and afterwards its starting value is replaced by the
			// helper's init value.
			AddSetting(setting);

			string defaultParam = PrintHelper.GetInstance().GetCustomParamInitValue(featureName);

			// For integers the init value is used only if it parses. For example, "5" becomes 5,
			// while "abc" keeps the parameter default from above. For strings the init value
			// always replaces the default.
			if (setting.DataType == ValueDataType.INTEGER)
			{
				int intValue;
				if (int.TryParse(defaultParam, out intValue))
				{
					setting.Value = intValue;
				}
			}
			else
				setting.Value = defaultParam;


			// The result is read back from the collection instead of returning the local variable.
			return SettingsList[featureName];
		}

		/// <summary>
		/// Builds a feature, or returns the stored one under the same name.
		/// </summary>
		internal PrinterSetting MakeFeatureSetting(string featureName)
		{
			if (SettingsList.ContainsKey(featureName))
				return SettingsList[featureName];

			Feature feature = new Feature(featureName);
			FeatureJSON featObj;
			// Features missing from CustomPropertiesFeatures keep the setting type that Feature
			// gives by default. Those marked "user" are also saved to the user property bag.
			if (PrintHelper.GetInstance().CustomPropertiesFeatures.TryGetValue(featureName, out featObj))
			{
				feature.PrinterSettingType = GetPrinterSettingType(featObj.storage);
				if (feature.PrinterSettingType == PrinterSettingType.USER_FEATURE)
				{
					feature.SaveType = SaveTypeEnum.USER_PROPBAG;
				}
			}

			// The feature is stored in the collection before its display name and options are
			// filled in.
			AddSetting(feature);

            feature.DisplayName = PrintHelper.GetInstance().GetPrintSettingDisplayName(featureName);


			string selectedOption = PrintHelper.GetInstance().GetSelectedOption(featureName);

			// The helper fills the options and is given the option to select.
			PrintHelper.GetInstance().AddOptions(featureName, feature, selectedOption);

			List<string> sortOrder = PrintHelper.GetInstance().GetOptionOrder(featureName);
			// The options are sorted only when the helper supplies a non-empty order.
			if (sortOrder != null && sortOrder.Count > 0)
			{
				feature.SortOptions(sortOrder);
			}

			return SettingsList[featureName];
        }

        internal PrinterSetting MakePrinterSetting(string featureName)
        {
            // Names listed as custom parameters, and the copies name, become custom value
            // settings; every other name becomes a feature. In both cases an existing entry is
            // returned unchanged.
            if (PrintHelper.GetInstance().CustomPropertiesParameters.ContainsKey(featureName) || featureName == "psk:JobCopiesAllDocuments")
                MakeCustomValueSetting(featureName);
            else
                MakeFeatureSetting(featureName);

            return SettingsList[featureName];
        }

        /// <summary>
        /// The driver type is fetched once per instance, and later calls return the cached result.
        /// A type greater than 0 counts as supported.
        /// </summary>
        private bool IsSupportedInboxDriver()
        {
            if (!IsSupportedInboxDriverUnSet)
            {
                return _IsSupportedInboxDriver;
            }

            _IsSupportedInboxDriver = PrintHelper.GetInstance().GetDriverType() > 0;
            IsSupportedInboxDriverUnSet = false;
            return _IsSupportedInboxDriver;
        }

        private string GetFeatureDisplayName(string featureNameWithPrefix, IPrintSchemaFeature feature)
        {
            try
            {
                string featureName = string.Empty;
                // Lookup order is the override table, then the localized string for the name
                // without its prefix, then the display name in the printer capabilities.
                if (PrintSettingsCollection.OverridenLabels != null && PrintSettingsCollection.OverridenLabels.ContainsKey(featureNameWithPrefix))
                    featureName = PrintSettingsCollection.OverridenLabels[featureNameWithPrefix];
                else
                    featureName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix(featureNameWithPrefix));

                if (string.IsNullOrEmpty(featureName))
                    featureName = PrintHelper.GetInstance().Capabilities.GetFeature(feature.Name, feature.XmlNamespace).DisplayName;
                return featureName;
            }
            catch
            {
                // An exception at any step gives an empty name.
                return "";
            }
        }

        private object GetDefaultValue(Paraminit obj)
        {
            return obj.@default;
        }

        // Constraints
        public void LoadDefaults(IList<string> group, bool isFavorites = false)
        {
            // The flag stays set while the defaults and the constraints below are applied, and is
            // cleared at the end.
            PrintSettingsManager.GetInstance().bFSIsActionDefault = true;

            foreach (string propId in group)
            {
                PrinterSetting setting = SettingsList[propId];
                string adminDefaultOrLockValue = AdminCustomize.GetAdminCustomizeDefaultOrLockValue(propId);
                // An admin default or locked value wins unless it is empty or favorites are being
                // loaded. For example, admin "ns0000:On" with isFavorites false gives "ns0000:On";
                // with isFavorites true the helper default is used. The `|` operator evaluates
                // both sides.
                string value = (adminDefaultOrLockValue == "" | isFavorites) ? PrintHelper.GetInstance().GetDefault(propId) : adminDefaultOrLockValue;

                if (setting is Feature)
                {
                    var feature = (Feature)setting;
                    // Feature values are compared ignoring case. Only an actual change sets the
                    // option and marks the settings as untitled.
                    if (!string.Equals(value, feature.GetCurrentValue().ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        PrintSettingsManager.GetInstance().bFSDefaultSetUntitled = true;
                        feature.SetCurrentOption(value);
                    }
                }
                else if (setting is CustomValueSetting)
                {
                    if (setting.GetCurrentValue() != null)
                    {
                        // Custom values are compared with case-sensitive string equality, so "abc"
                        // and "ABC" count as different and get rewritten.
                        if (!string.Equals(value, setting.GetCurrentValue().ToString()))
                        {
                            PrintSettingsManager.GetInstance().bFSDefaultSetUntitled = true;
                            setting.SetCurrentValue(value);
                        }
                    }
                    else
                    {
                        // A setting with no current value is always given the default and marks
                        // the settings as untitled.
                        PrintSettingsManager.GetInstance().bFSDefaultSetUntitled = true;
                        setting.SetCurrentValue(value);
                    }
                }
            }

			//for power duplex constraint
			Feature JobDuplex_on = SettingsList["psk:JobDuplexAllDocumentsContiguously"] as Feature;
			if (JobDuplex_on != null)
			{
				// The duplex feature raises a change notice for its selected option even if its
				// value did not change.
				JobDuplex_on.RefreshProperty("CurrentlySelectedOption");
			}

			// Execute All
			DoConstraints(null, true);
			PrintSettingsManager.GetInstance().bFSIsActionDefault = false;
		}

		// Refresh
		public void ReloadFeatures(IList<string> group)
		{
			// Each available setting in the group has its current value written back through its
			// setter, so whatever the setter does runs again without the value changing.
			var _instance = PrintSettingsManager.GetInstance();
			foreach (var featureName in group)
			{
				if (SettingsList[featureName].IsAvailable)
				{
					// Copies, starting-page and fold values are read as int and set back as int.
					if (featureName == "psk:JobCopiesAllDocuments" && SettingsList["psk:JobCopiesAllDocuments"] is CustomValueSetting)
					{
						CustomValueSetting copySetting = SettingsList["psk:JobCopiesAllDocuments"] as CustomValueSetting;
						int cCopy = (int)copySetting.GetCurrentValue();
						copySetting.SetCurrentValue(cCopy);
					}
					else if (featureName.ToString().Contains("PageNumberStartingPage") && SettingsList[featureName] is CustomValueSetting)
					{
						CustomValueSetting PageNumberSetting = SettingsList[featureName] as CustomValueSetting;
						int cCopy = (int)PageNumberSetting.GetCurrentValue();
						PageNumberSetting.SetCurrentValue(cCopy);
					}
					else if (featureName == "ns0000:JobFoldPages" && SettingsList[featureName] is CustomValueSetting)
					{
						CustomValueSetting FoldSetting = SettingsList[featureName] as CustomValueSetting;
						int cCopy = (int)FoldSetting.GetCurrentValue();
						SettingsList["ns0000:JobFoldPages"].SetCurrentValue(cCopy);
					}
					else if (featureName == "ns0000:JobChapter" && SettingsList["ns0000:JobChapterMode"] is Feature)
					{
						PrinterSetting targetSetting = SettingsList["ns0000:JobChapter"];
						Feature JobChapterModeSetting = SettingsList["ns0000:JobChapterMode"] as Feature;

						string cCopy = targetSetting.GetCurrentValue().ToString();

						if (JobChapterModeSetting.CurrentlySelectedOption.OptionName == "ns0000:Off")
						{
							targetSetting.SetCurrentValue("");
							targetSetting.IsEnabled = false;
						}
						else
						{
							targetSetting.SetCurrentValue(cCopy);
							targetSetting.IsEnabled = true;
						}
					}



					else if (SettingsList[featureName] is NUpFeature)
					{
						NUpFeature feature = ((SettingsList[featureName]) as NUpFeature);
						Option selectedOption = feature.CurrentlySelectedOption;
						feature.CurrentlySelectedOption = selectedOption;
					}
					else if (SettingsList[featureName] is Feature)
					{
						Feature feature = (SettingsList[featureName] as Feature);
						Option selectedOption = feature.CurrentlySelectedOption;
						feature.CurrentlySelectedOption = selectedOption;
					}
					else if (SettingsList[featureName] is CustomValueSetting)
					{
						CustomValueSetting customSetting = (SettingsList[featureName] as CustomValueSetting);
						if (customSetting != null)
						{
							// Custom settings are rewritten from their Value property, not from
							// GetCurrentValue.
							object value = customSetting.Value;
							customSetting.SetCurrentValue(value);
						}
					}
				}
			}
		}

		/// <summary>
		/// The ticket is the helper's, read on each access instead of being stored in this
		/// collection.
		/// </summary>
		public IPrintSchemaTicket Ticket
        {
            get
            {
                return PrintHelper.GetInstance().Ticket;
            }
        }
    }
}
