/*
 * Drives a dialog for editing ten per-page settings lists, each an ordered set of page rows with
 * page numbers, tray, print type, tab paper, staple and tab text. The constructor works on a copy
 * of the current print settings, rebuilds the ten lists from a packed string and their pages from
 * a JSON array, and keeps every list's rows in PagesList between a shared start row and a shared
 * end row. Choosing a list moves its rows into the bound Pages collection and stores the outgoing
 * rows back under the previous list number. Most actions first call ShowPageNumberError and stop
 * if it reports a bad page number. Save writes everything back into the copy and then into the
 * current settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using Newtonsoft.Json;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class PerPageWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "PER_PAGE_WINDOW";
        /// <summary>
        /// One-based number of the list whose rows are in Pages. ReloadPagesList files the outgoing
        /// rows under this key. It starts at 0, so the first load during construction files an
        /// empty list under key 0; saving only reads keys 1 to 10.
        /// </summary>
        private int oldKey = 0;
        public PreviewPaneViewModel PreviewPane { get; set; }
        public ObservableCollection<PerPageSettingListItem> PerPageSettingLists { get; set; }
        private PerPageSettingListItem _selectedItem;
        public PrinterSetting ListSetting { get; set; }
        public PrinterSetting ListDetails { get; set; }
        public PrinterSetting PageDetails { get; set; }
        public PrinterSetting UPBList { get; set; }
        public PrinterSetting UPBPages { get; set; }
        public PrinterSetting PaperTraySetting { get; set; }
        public PrinterSetting DuplexSetting { get; set; }
        /// <summary>
        /// One-shot flag: when true, the next SelectedPage assignment skips page-number validation,
        /// and the setter clears it again. deletedPage and showTabText set it.
        /// </summary>
        private bool bypassPageNumberValidation = false;
        /// <summary>
        /// Set by GetPageNumbers when a number or range end exceeds 9999, and cleared at the start
        /// of each ShowPageNumberError call. GetPageNumbers is a lazy iterator, so the flag only
        /// holds a result once its sequence has been fully enumerated.
        /// </summary>
        private bool maxlengthError = false;
        /// <summary>
        /// Keyed by list number 1 to 10. Each value starts with the shared start row and ends with
        /// the shared end row. The list for the list currently shown is stale until ReloadPagesList
        /// copies Pages back into it.
        /// </summary>
        public Dictionary<int, List<PerPageSettingPageItem>> PagesList { get; set; }
        /// <summary>
        /// Rows of the list currently shown. Index 0 is the start row and the last index is the end
        /// row. Adding, deleting and moving rows change only this collection.
        /// </summary>
        public ObservableCollection<PerPageSettingPageItem> Pages { get; set; }
        private PerPageSettingPageItem _selectedPage;

        public PerPageSettingListItem SelectedListItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                // Validates the page number of the currently selected page row. If it is bad, a
                // warning is shown and the selected list stays as it was.
                if (this.ShowPageNumberError())
                {
                    return;
                }

                this._selectedItem = value;

                // The list item's zero-based index plus one gives its list number, because
                // PopulateList adds lists 1 to 10 in order.
                int key = PerPageSettingLists.IndexOf(this._selectedItem);
                // Runs while oldKey still holds the previous list number. For example, switching
                // from list 3 to list 5 files the rows from Pages under key 3, and only then sets
                // oldKey to 5.
                LoadPages(SelectedListItem.ListNumber);
                oldKey = key + 1;
            }
        }

        public PerPageSettingPageItem SelectedPage
        {
            get
            {
                return _selectedPage;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                if (!bypassPageNumberValidation)
                {
                    if (this.ShowPageNumberError())
                    {
                        return;
                    }
                }
                bypassPageNumberValidation = false;

                _selectedPage = value;
                // idx is the row's position in Pages, where position 0 is the start row and
                // position cnt - 1 is the end row.
                int idx = Pages.IndexOf(_selectedPage);
                int cnt = Pages.Count;
                const int TRAY_SENSE = 1;
                const int DUP_SENSE = 2;
                string finisher = PrintHelper.GetInstance().GetQueuePropertyBagString("Config_Finisher");
                string paperSourceUnit = PrintHelper.GetInstance().GetQueuePropertyBagString("Config_PaperSourceUnit");
                string postInserter = PrintHelper.GetInstance().GetQueuePropertyBagString("Config_PostInserter");

                // Up is off for the first real row (idx 1) and for both fixed rows. With cnt 5
                // (start, three pages, end), Up is on only for idx 2 and 3.
                if (idx < DUP_SENSE || idx == (cnt - TRAY_SENSE))
                {
                    this._upEnable = false;
                }
                else
                {
                    this._upEnable = true;
                }

                // Down is off for the start row, the last real row and the end row. With cnt 5,
                // Down is on only for idx 1 and 2.
                if (idx < TRAY_SENSE || idx >= (cnt - (TRAY_SENSE + TRAY_SENSE)))
                {
                    this._downEnable = false;
                }
                else
                {
                    this._downEnable = true;
                }

                // The start and end rows cannot be deleted, and every field on them is disabled.
                if (idx < TRAY_SENSE || idx == (cnt - TRAY_SENSE))
                {
                    this._deleteEnable = false;

                    SelectedPage.PageNumber.IsEnabled = false;
                    SelectedPage.PagePaperTray.IsEnabled = false;
                    SelectedPage.PagePrintType.IsEnabled = false;
                    SelectedPage.PageTabPaper.IsEnabled = false;
                    SelectedPage.PageStaple.IsEnabled = false;
                    SelectedPage.PageTabPosition.IsEnabled = false;
                    SelectedPage.PageTextOnTab.IsEnabled = false;
                }
                else
                {
                    this._deleteEnable = true;
                }
                // These queue configuration values hide choices that the device does not have:
                // stapling when there is no finisher, the LCT tray, and the two PI trays. The
                // choices are hidden on the selected row only.
                if (finisher == "None")
                {
                    SelectedPage.PageStaple.IsVisible = false;
                }
                if (paperSourceUnit == "None")
                {
                    var trayFeature = this.SelectedPage.PagePaperTray as Feature;
                    var lct = trayFeature.OptionList.Where(o => o.OptionName == "ns0000:LCT").FirstOrDefault();
                    lct.IsVisible = false;
                }
                if (postInserter == "None")
                {
                    var feature = this.SelectedPage.PagePaperTray as Feature;
                    var temp = feature.OptionList.Where(o => o.OptionName == "ns0000:PITray1").FirstOrDefault();
                    temp.IsVisible = false;

                    temp = feature.OptionList.Where(o => o.OptionName == "ns0000:PITray2").FirstOrDefault();
                    temp.IsVisible = false;
                }
                // The enable flags are read-only properties backed by fields, so each change has
                // to be announced here.
                this.OnPropertyChanged("SelectedPage");
                this.OnPropertyChanged("UpEnable");
                this.OnPropertyChanged("DownEnable");

                this.OnPropertyChanged("DeleteEnable");
                this.OnPropertyChanged("NotDeleteEnable");
            }
        }

        private bool _upEnable;
        public bool UpEnable
        {
            get
            {
                return _upEnable;
            }
        }

        private bool _downEnable;
        public bool DownEnable
        {
            get
            {
                return _downEnable;
            }
        }
        /// <summary>
        /// Recomputed by DisableEnableAdd after each add or delete.
        /// </summary>
        private bool _addEnable;
        public bool AddEnable
        {
            get
            {
                return _addEnable;
            }
        }

        private bool _deleteEnable;
        public bool DeleteEnable
        {
            get
            {
                return _deleteEnable;
            }
        }

        /// <summary>
        /// Inverse of DeleteEnable, for bindings that need the opposite value.
        /// </summary>
        public bool NotDeleteEnable
        {
            get
            {
                return !(_deleteEnable);
            }
        }
        /// <summary>
        /// Set once, by SetPreviewBlank in the constructor. No change notification is raised for
        /// it.
        /// </summary>
        private bool _showPortraitBlank;
        public bool ShowPortraitBlank
        {
            get
            {
                return _showPortraitBlank;
            }
        }
        private bool _showLandscapeBlank;
        public bool ShowLandscapeBlank
        {
            get
            {
                return _showLandscapeBlank;
            }
        }
        public string SettingsList { get; set; }
        public string ListNameString { get; set; }
        public string UpString { get; set; }
        public string DownString { get; set; }
        public string AddString { get; set; }
        public string DeleteString { get; set; }
        public string AddEditString { get; set; }
        public string PageNumberString { get; set; }
        public string PageNumberMessage { get; set; }
        public string TextOnTabString { get; set; }
        public string EditListString { get; set; }
        public string TabDetailsString { get; set; }
        public string TabSettingsString { get; set; }
        public string PrintTypeString { get; set; }
        public string TabPaperString { get; set; }
        public string PaperTrayString { get; set; }
        public string StapleString { get; set; }
        public string PositionString { get; set; }
        public string BodyStart { get; set; }
        public string BodyText { get; set; }
        public string BodyEnd { get; set; }
        public string ImagePath { get; set; }
        public string PortraitPageImagePath { get; set; }
        public string LandscapePageImagePath { get; set; }
        public string ChangeSettingString { get; set; }
        public string PaperTypeString { get; set; }

        /// <summary>
        /// Working copy of the current print settings. Every PrinterSetting read in the constructor
        /// comes from it, so edits stay out of the current settings until saveCommand copies them
        /// back.
        /// </summary>
        private PrintSettingsCollection copy;
        public PerPageWindowViewModel()
            : base(WINDOW_ID)
        {
            PreviewPane = new PreviewPaneViewModel();

            // Every setting below is taken from this copy's dictionary. Their SetCurrentValue
            // calls therefore change the copy, not the active settings.
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            PrinterSettingDictionary currentset = copy.SettingsList;

            this.ImagePath = "png/dialog/05_Cover_tab_04.png";
            this.LandscapePageImagePath = "png/paper_h/paper_h.png";
            this.PortraitPageImagePath = "png/paper_v/paper_v.png";

            this.Title = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_PerPageSettingsEditList");
            this.SettingsList = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_SettingList");
            this.ListNameString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_ListName");
            this.UpString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Up");
            this.DownString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Down");
            this.AddString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Add");
            this.DeleteString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Delete");
            this.AddEditString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Addedit");
            this.PageNumberString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Pagenumber");
            this.PageNumberMessage = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Pagenumbermessage");
            this.TextOnTabString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Tabtext");
            this.PrintTypeString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Printtype");
            this.PaperTrayString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Papertray");
            this.TabPaperString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Tabpaper");
            this.StapleString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Staple");
            this.PositionString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingPageTabPosition");

            // Labels for buttons that open another window get "..." appended.
            this.EditListString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_EditList") + "...";
            this.TabSettingsString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Tabpapersettings") + "...";
            this.TabDetailsString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Tabtextdetails") + "...";

            this.BodyStart = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Body1");
            this.BodyText = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_BodyText");
            this.BodyEnd = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_BodyEnd");

            this.ChangeSettingString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingPageMultiplePageNumber");
            this.PaperTypeString = VALLANOR.V4DriverCommonLib.Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Pagenumber");

            this.PaperTraySetting = currentset["psk:PageInputBin"];
            this.DuplexSetting = currentset["psk:JobDuplexAllDocumentsContiguously"];
            this.PerPageSettingLists = new ObservableCollection<PerPageSettingListItem>();
            this.PagesList = new Dictionary<int, List<PerPageSettingPageItem>>();
            this.Pages = new ObservableCollection<PerPageSettingPageItem>();

            // ListDetails and PageDetails receive the selected list and its pages as JSON on save.
            // UPBList and UPBPages hold all ten lists and all their pages.
            this.ListDetails = currentset["ns0000:JobPerPageListDetails"];
            this.PageDetails = currentset["ns0000:JobPerPagePageDetails"];
            this.ListSetting = currentset["ns0000:JobPerPageSettingList"];
            this.UPBList = currentset["ns0000:JobPerPageLISTALL"];
            this.UPBPages = currentset["ns0000:JobPerPagePAGEALL"];

            // Order matters. PopulatePages reads each list's NumberOfTabs, so the lists must exist
            // first. SetSelectedItem then needs both the lists and PagesList to load the first
            // rows.
            this.PopulateList(currentset);
            this.PopulatePages();
            SetSelectedItem();

            ShowEditWindowCommand = new DelegateCommand(new Action<object>(showEdit));
            ShowTabWindowCommand = new DelegateCommand(new Action<object>(showTab));
            ShowTabTextWindowCommand = new DelegateCommand(new Action<object>(showTabText));
            AddCommand = new DelegateCommand(new Action<object>(addPage));
            DeleteCommand = new DelegateCommand(new Action<object>(deletedPage));
            UpCommand = new DelegateCommand(new Action<object>(upPage));
            DownCommand = new DelegateCommand(new Action<object>(downPage));

            SetPreviewBlank();

            // DisableStartAndEndPages runs after the constraint pass, so the start and end row
            // fields are left disabled whatever the pass set.
            copy.DoConstraints(null, true);
            DisableStartAndEndPages();

            this._addEnable = true;
        }

        private void SetPreviewBlank()
        {
            // Only the exact values psk:Portrait and psk:Landscape set a flag. Any other
            // orientation leaves both blank-preview flags false.
            if (PreviewPane.OrientationSetting.GetCurrentValue().ToString() == "psk:Portrait")
            {
                this._showPortraitBlank = true;
            }
            else if (PreviewPane.OrientationSetting.GetCurrentValue().ToString() == "psk:Landscape")
            {
                this._showLandscapeBlank = true;
            }
        }

        private void SetSelectedItem()
        {
            // Removes the "ns0000:List" prefix to get the list number. For example, "ns0000:List3"
            // gives 3 and selects index 2. A value that is not numeric throws from
            // Convert.ToInt32.
            int selected = Convert.ToInt32(ListSetting.GetCurrentValue().ToString().Replace("ns0000:List", ""));
            this.SelectedListItem = PerPageSettingLists[selected - 1];
        }

        /// <summary>
        /// Builds lists 1 to 10 from the per-index settings, such as JobPerPageListName1 to
        /// JobPerPageListName10. When UPBList is not empty, its packed values then override those
        /// settings.
        /// </summary>
        private void PopulateList(PrinterSettingDictionary dict)
        {
            // This default array is only a placeholder. It is read only when UPBList is not empty,
            // and in that case it is replaced first.
            string[] split = new string[10];
            if (!string.IsNullOrEmpty(UPBList.GetCurrentValue().ToString()))
            {
                // saveCommand writes UPBList as repeated "{length:data}" entries. Splitting on the
                // braces and dropping empty parts leaves one "length:data" string per list.
                split = UPBList.GetCurrentValue().ToString().Split(new Char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
            }

            for (int i = 1; i < 11; i++)
            {
                string index = i.ToString();
                PerPageSettingListItem temp = new PerPageSettingListItem(
                    dict["ns0000:JobPerPageListName" + index], dict["ns0000:JobPerPageSettingListPaperSize" + index],
                    dict["ns0000:JobPerPageSettingListPaperNumberOfTabs" + index], dict["ns0000:JobPerPageListPositionSpaceAbove" + index],
                    dict["ns0000:JobPerPageListPositionSpaceBelow" + index], dict["ns0000:JobPerPageListPositionGap" + index],
                    dict["ns0000:JobPerPageListPositionText" + index], i);

                if (!string.IsNullOrEmpty(UPBList.GetCurrentValue().ToString()))
                {
                    // Comma fields in order: attr[0] holds the length prefix joined to the first
                    // field and is not read. attr[1] to attr[7] are name, paper type, tab count,
                    // space above, space below, gap and text. The name has its quotes stripped,
                    // and paper type and tab count get the ns0000: prefix back.
                    string[] attr = split[i - 1].Split(new Char[] { ',' });
                    temp.ListName.SetCurrentValue(attr[1].Replace("\"", ""));
                    temp.PaperType.SetCurrentValue("ns0000:" + attr[2]);
                    temp.NumberOfTabs.SetCurrentValue("ns0000:" + attr[3]);
                    temp.PositionSpaceAbove.SetCurrentValue(attr[4]);
                    temp.PositionSpaceBelow.SetCurrentValue(attr[5]);
                    temp.PositionGap.SetCurrentValue(attr[6]);
                    temp.PositionText.SetCurrentValue(attr[7]);
                }

                PerPageSettingLists.Add(temp);
            }
        }

        /// <summary>
        /// start and end are single objects shared by all ten lists, so disabling them here covers
        /// every list.
        /// </summary>
        private void DisableStartAndEndPages()
        {
            start.PageNumber.IsEnabled = false;
            start.PagePaperTray.IsEnabled = false;
            start.PagePrintType.IsEnabled = false;
            start.PageTabPaper.IsEnabled = false;
            start.PageStaple.IsEnabled = false;
            start.PageTabPosition.IsEnabled = false;
            start.PageTextOnTab.IsEnabled = false;

            end.PageNumber.IsEnabled = false;
            end.PagePaperTray.IsEnabled = false;
            end.PagePrintType.IsEnabled = false;
            end.PageTabPaper.IsEnabled = false;
            end.PageStaple.IsEnabled = false;
            end.PageTabPosition.IsEnabled = false;
            end.PageTextOnTab.IsEnabled = false;
        }

        private PerPageSettingPageItem start;
        private PerPageSettingPageItem end;

        private void PopulatePages()
        {
            // The first argument is 0 for the start row, 1 for the end row and 2 upward for real
            // pages. This matches the ListNumber >= 2 tests elsewhere that skip the two fixed
            // rows.
            start = new PerPageSettingPageItem(0, 1, copy);
            // Both fixed rows show the job-wide input bin and duplex values.
            this.start.PagePaperTray.SetCurrentValue(this.PaperTraySetting.GetCurrentValue());
            this.start.PagePrintType.SetCurrentValue(this.DuplexSetting.GetCurrentValue());
            this.start.IsStartEndRow = true;
            this.start.DisplayString = this.BodyStart;

            end = new PerPageSettingPageItem(1, 1, copy);
            this.end.PagePaperTray.SetCurrentValue(this.PaperTraySetting.GetCurrentValue());
            this.end.PagePrintType.SetCurrentValue(this.DuplexSetting.GetCurrentValue());
            this.end.IsStartEndRow = true;
            this.end.DisplayString = this.BodyEnd;

            DisableStartAndEndPages();

            string UPBValue = this.UPBPages.GetCurrentValue().ToString();
            // UPBPages is a JSON array of ten arrays, one per list, holding the serialized real
            // pages only. When it deserializes to null, every list gets just the start and end
            // rows.
            List<List<PerPageSettingPageItemSerializable>> deserializedPages = JsonConvert.DeserializeObject<List<List<PerPageSettingPageItemSerializable>>>(UPBValue);
            for (int x = 1; x <= 10; x++)
            {
                List<PerPageSettingPageItem> temp = new List<PerPageSettingPageItem>();
                temp.Add(start);

                if (deserializedPages != null && deserializedPages[x - 1].Count > 0)
                {
                    List<PerPageSettingPageItemSerializable> DeserializedPages = deserializedPages[x - 1];
                    // Real pages are numbered from 2, in their stored order.
                    int key = 2;
                    // Every page in list x is created with that list's tab count, for example
                    // "ns0000:5" becomes 5.
                    int numberOfTabs = Convert.ToInt32(this.PerPageSettingLists[x - 1].NumberOfTabs.GetCurrentValue().ToString().Replace("ns0000:", ""));

                    foreach (PerPageSettingPageItemSerializable item in DeserializedPages)
                    {
                        PerPageSettingPageItem tempItem = new PerPageSettingPageItem(key, numberOfTabs, copy);
                        // Each page's GUID is registered on the copy. deletedPage removes it
                        // again.
                        this.copy.PerPageSettingGUIDS.Add(tempItem.GUID);
                        tempItem.PageNumber.SetCurrentValue(item.PageNumber);
                        tempItem.PageNumber.IsEnabled = true;

                        tempItem.PagePrintType.IsEnabled = true;
                        // Option values are stored without their "ns0000:" prefix, so it is added
                        // back here. Page number, tab text, font name and font size are stored
                        // raw.
                        tempItem.PagePrintType.SetCurrentValue("ns0000:" + item.PrintType);

                        tempItem.PageTabPaper.IsEnabled = true;
                        tempItem.PageTabPaper.SetCurrentValue("ns0000:" + item.TabPaper);

                        tempItem.PagePaperTray.IsEnabled = true;
                        tempItem.PagePaperTray.SetCurrentValue("ns0000:" + item.PaperTray);

                        tempItem.PageStaple.IsEnabled = true;
                        tempItem.PageStaple.SetCurrentValue("ns0000:" + item.Staple);
                        // A page whose tab paper is DoNotUse has its tab position and tab text
                        // disabled. Their stored values are still restored below.
                        if (item.TabPaper == "DoNotUse")
                        {
                            tempItem.PageTabPosition.IsEnabled = false;
                            tempItem.PageTextOnTab.IsEnabled = false;
                        }
                        tempItem.PageTabPosition.SetCurrentValue("ns0000:" + item.TabPosition);
                        tempItem.PageTextOnTab.SetCurrentValue(item.TextOnTab);
                        tempItem.TabTextOrientation.SetCurrentValue("ns0000:" + item.Orientation);
                        tempItem.TabTextVertical.SetCurrentValue("ns0000:" + item.Vertical);
                        tempItem.TabTextHorizontal.SetCurrentValue("ns0000:" + item.Horizontal);
                        tempItem.TabFontName.SetCurrentValue(item.FontName);
                        tempItem.TabFontTextColor.SetCurrentValue("ns0000:" + item.FontColor);
                        tempItem.TabFontStyle.SetCurrentValue("ns0000:" + item.FontStyle);
                        tempItem.TabFontSize.SetCurrentValue(item.FontSize);

                        temp.Add(tempItem);
                        key++;
                    }
                }
                temp.Add(end);

                this.PagesList.Add(x, temp);
            }
        }

        private void LoadPages(int key)
        {
            List<PerPageSettingPageItem> temp;
            // A missing key leaves temp null. ReloadPagesList then keeps Pages unchanged and only
            // reselects row 0.
            this.PagesList.TryGetValue(key, out temp);
            int numberOfTabs = 0;
            // If the tab count cannot be parsed, numberOfTabs stays 0.
            Int32.TryParse(SelectedListItem.NumberOfTabs.GetCurrentValue().ToString().Replace("ns0000:", ""), out numberOfTabs);
            this.ReloadPagesList(temp, numberOfTabs);
        }

        /// <summary>
        /// Copies the rows now in Pages into a backup and replaces Pages with temp, updated for
        /// numberOfTabs. It then files the backup under oldKey and selects the start row. Callers
        /// set oldKey to control where the outgoing rows are stored.
        /// </summary>
        private void ReloadPagesList(IEnumerable<PerPageSettingPageItem> temp, int numberOfTabs)
        {
            List<PerPageSettingPageItem> pagesListBackup = new List<PerPageSettingPageItem>();
            if (temp != null)
            {
                foreach (PerPageSettingPageItem item in this.Pages)
                {
                    pagesListBackup.Add(item);
                }
                this.Pages.Clear();
                foreach (PerPageSettingPageItem entry in temp)
                {
                    // The shared start and end rows are re-pointed here too, so they always refer
                    // to the Pages collection now shown.
                    entry.SetTabPositionNumber(numberOfTabs);
                    entry.SetParentList(this.Pages);
                    entry.CountTabPosition();
                    this.Pages.Add(entry);
                }

                // Remove comes before Add because Dictionary.Add throws on a key that already
                // exists.
                this.PagesList.Remove(this.oldKey);
                this.PagesList.Add(this.oldKey, pagesListBackup);
            }
            // Assigned through the setter, so validation and the button flags run. Row 0 is always
            // the start row, which leaves Delete off.
            this.SelectedPage = this.Pages[0];
        }

        public override void Save()
        {
            this.saveCommand();
        }

        /// <summary>
        /// Writes the selected list and its pages into ListDetails and PageDetails, all ten lists
        /// into UPBList, and all ten page sets into UPBPages. It then records the selection, copies
        /// the working settings into the current settings and closes. A bad page number stops the
        /// save before anything is written.
        /// </summary>
        private void saveCommand()
        {
            if (this.ShowPageNumberError())
            {
                return;
            }

            string value = JsonConvert.SerializeObject(SelectedListItem.ConvertToSerializable());
            this.ListDetails.SetCurrentValue(value);

            string pages = "";
            List<PerPageSettingPageItemSerializable> serializableList = new List<PerPageSettingPageItemSerializable>();
            // Only real pages are serialized. The start and end rows are rebuilt on load.
            foreach (var item in this.Pages)
            {
                if (item.ListNumber >= 2)
                {
                    PerPageSettingPageItemSerializable temp = item.ConvertToSerializable();
                    serializableList.Add(temp);
                }
            }
            pages = JsonConvert.SerializeObject(serializableList);
            this.PageDetails.SetCurrentValue(pages);

            string UPBList = "";
            string UPBPages = "";
            foreach (PerPageSettingListItem item in this.PerPageSettingLists)
            {
                string data = item.CompressToString();
                // Each list is framed as "{length:data}". For example, data "abc" gives "{3:abc}".
                // PopulateList later splits these entries on the braces.
                string entry = "{" + data.Length.ToString() + ":" + data + "}";
                UPBList += entry;
            }
            this.UPBList.SetCurrentValue(UPBList);

            {
                // A copy is needed because ReloadPagesList clears Pages before iterating its
                // argument. Passing Pages itself would rebuild from an empty collection.
                List<PerPageSettingPageItem> TemporaryPagesList = new List<PerPageSettingPageItem>(this.Pages);
                int numberOfTabs = Convert.ToInt32(SelectedListItem.NumberOfTabs.GetCurrentValue().ToString().Replace("ns0000:", ""));
                // Here the reload files the current rows under oldKey, the shown list's number.
                // That way the ten-list loop below sees the latest edits.
                ReloadPagesList(TemporaryPagesList, numberOfTabs);
            }

            List<List<PerPageSettingPageItemSerializable>> UPBPagesCompressed = new List<List<PerPageSettingPageItemSerializable>>();
            for (int i = 1; i <= 10; i++)
            {
                // All ten keys exist because PopulatePages adds each one.
                List<PerPageSettingPageItem> temp = PagesList[i];
                List<PerPageSettingPageItemSerializable> compressedToUPBPages = new List<PerPageSettingPageItemSerializable>();
                foreach (PerPageSettingPageItem item in temp)
                {
                    if (item.ListNumber >= 2)
                    {
                        PerPageSettingPageItemSerializable compressedRepresentation = item.ConvertToSerializable();
                        compressedToUPBPages.Add(compressedRepresentation);
                    }
                }
                UPBPagesCompressed.Add(compressedToUPBPages);
            }
            UPBPages = JsonConvert.SerializeObject(UPBPagesCompressed);
            this.UPBPages.SetCurrentValue(UPBPages);

            // Stored as "ns0000:ListN". SetSelectedItem parses this form back into a list index.
            this.ListSetting.SetCurrentValue("ns0000:List" + SelectedListItem.ListNumber.ToString());

            // Only at this point do the edits reach the current print settings.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            PerPageSettingListUtil.SetDisplayNames();
            Close();
        }

        private void showEdit(object o)
        {
            WindowViewModelStackController.Current.Push(new PerPageListItemNameWindowViewModel(SelectedListItem), true);
        }

        public ICommand ShowEditWindowCommand { get; set; }

        /// <summary>
        /// Takes a snapshot of the rows and the selected page before the tab-settings window is
        /// pushed. If the tab count differs afterwards, the rows are rebuilt with the new count and
        /// the earlier page is selected again.
        /// </summary>
        private void showTab(object o)
        {
            List<PerPageSettingPageItem> temp = new List<PerPageSettingPageItem>(this.Pages);
            //If number of tabs have been edited, then ensure the position numbers update
            PerPageSettingPageItem selected = this.SelectedPage;

            int oldTabs = Convert.ToInt32(SelectedListItem.NumberOfTabs.GetCurrentValue().ToString().Replace("ns0000:", ""));

            WindowViewModelStackController.Current.Push(new PerPageListItemWindowViewModel(SelectedListItem), true);

            int numberOfTabs = Convert.ToInt32(SelectedListItem.NumberOfTabs.GetCurrentValue().ToString().Replace("ns0000:", ""));

            if (oldTabs != numberOfTabs)
            {
                this.ReloadPagesList(temp, numberOfTabs);
                // ReloadPagesList leaves the start row selected, so the earlier selection is
                // restored here.
                this.SelectedPage = selected;
            }
        }

        public ICommand ShowTabWindowCommand { get; set; }

        private void showTabText(object o)
        {
            // The display names of the list's current paper size and tab count are passed to the
            // page window.
            var paperSize = this.SelectedListItem.PaperType as Feature;
            var numTabs = this.SelectedListItem.NumberOfTabs as Feature;

            WindowViewModelStackController.Current.Push(new PerPagePageItemWindowViewModel(this.SelectedPage, paperSize.CurrentlySelectedOption.DisplayName, numTabs.CurrentlySelectedOption.DisplayName), true);
            // The first reassignment below skips validation because of this flag. The second one
            // validates the start row, which passes at once, so neither checks the edited page's
            // number.
            bypassPageNumberValidation = true;

            //Forcing refresh by reassigning the selected item - this to avoid INotifyPropertyChanged being fired for each individual change
            PerPageSettingPageItem reassign = this.SelectedPage;
            this.SelectedPage = this.Pages[0];
            this.SelectedPage = reassign;
        }

        public ICommand ShowTabTextWindowCommand { get; set; }

        private void ShowPageNumberEmptyError()
        {
            ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("NOINPUT_ALERT") + " \n " + PageNumberString, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
        }

        private void ShowPageNumberOutOfRangeError()
        {
            ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CHAPTERS_MAX_VALUE_ERROR_MSG"), ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
        }

        private void ShowPageFormatError()
        {
            ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CHAPTERS_FORMAT_ERROR_MSG"), ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
        }

        private void ShowPageNumberDuplicateError(string pageNumber)
        {
            string errorMessage = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CHAPTERS_DUPLICATE_ERROR_MSG");
            // The localized message is used as a format string, with the duplicate page list as
            // argument {0}.
            errorMessage = string.Format(errorMessage, pageNumber);

            ServiceLocator.Default.GetService<IMessageHandler>().ShowWarningMessage(errorMessage, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
        }

        /// <summary>
        /// Returns true only after showing a warning. It passes when nothing is selected, when
        /// Pages holds only the two fixed rows, or when a fixed row is selected. On success it also
        /// sets MultiplePageNumber and rewrites the input into sorted range form.
        /// </summary>
        private bool ShowPageNumberError()
        {
            maxlengthError = false;

            if (this.SelectedPage == null || Pages.Count == 2 || this.SelectedPage.ListNumber < 2)
            {
                return false;
            }

            string input = this.SelectedPage.PageNumber.GetCurrentValue().ToString();
            if (string.IsNullOrEmpty(input))
            {
                ShowPageNumberEmptyError();
                return true;
            }

            // Accepts comma-separated numbers or dash ranges, such as "1,3-5,10". Spaces, empty
            // parts and a trailing comma fail.
            Regex rx = new Regex(@"^([0-9]+(-[0-9]+)?)(,([0-9]+(-[0-9]+)?))*$");
            Match match = rx.Match(input);
            if (!match.Success)
            {
                //Format is invalid
                ShowPageFormatError();
                return true;
            }

            var inserterPageOption = this.SelectedPage.PagePrintType.GetCurrentValue();

            // Building the list enumerates GetPageNumbers, so maxlengthError is already set when
            // it is tested. For example, "5-10000" yields nothing and sets the flag, which shows
            // the out-of-range warning.
            List<int> foundPages = new List<int>(GetPageNumbers(input));
            if (foundPages.Count() == 0 || maxlengthError)
            {
                ShowPageNumberOutOfRangeError();
                return true;
            }

            // Page 0 can only get here as a number or a range start, such as "0" or "0-3". It is
            // rejected with the format warning.
            if (foundPages.Contains(0))
            {
                ShowPageFormatError();
                return true;
            }

            // More than one page, for example "2-3", turns MultiplePageNumber on and forces tab
            // paper to DoNotUse. "1-1" counts as a single page.
            if (foundPages.Count > 1)
            {
                this.SelectedPage.MultiplePageNumber.SetCurrentValue("ns0000:On");
                this.SelectedPage.PageTabPaper.SetCurrentValue("ns0000:DoNotUse");
            }
            else
            {
                this.SelectedPage.MultiplePageNumber.SetCurrentValue("ns0000:Off");
            }

            // Duplicates inside this one input, such as "3,2-4" repeating 3. Duplicates are
            // allowed when the print type is InsertBlankSheet.
            List<int> dupsTemp = foundPages.GroupBy(x => x)
                          .Where(g => g.Count() > 1)
                          .Select(y => y.Key).ToList();

            if (dupsTemp.Count() > 0 && inserterPageOption.ToString() != "ns0000:InsertBlankSheet")
            {
                // Joins the duplicate values with commas and drops the final comma: [3,7] becomes
                // "3,7".
                string builtDuplicateDisplayString = dupsTemp.Aggregate(new StringBuilder(), (strBuild, intVal) => { strBuild.Append(intVal); strBuild.Append(","); return strBuild; }, strBuild => strBuild.ToString().Substring(0, strBuild.Length - 1));
                this.ShowPageNumberDuplicateError(builtDuplicateDisplayString);
                return true;
            }

            //get all other pages for checking
            string DuplicateCheckString = "";
            // Joins the stored numbers of every real row, including the selected one, each
            // followed by a comma. The final empty part neither parses nor forms a range, so it is
            // ignored.
            foreach (var item in this.Pages)
            {
                if (item.ListNumber >= 2)
                {
                    DuplicateCheckString += item.PageNumber.GetCurrentValue().ToString() + ",";
                }
            }
            List<int> dups = GetPageNumbers(DuplicateCheckString).GroupBy(x => x)
                          .Where(g => g.Count() > 1)
                          .Select(y => y.Key).ToList();

            if (dups.Count() > 0 && inserterPageOption.ToString() != "ns0000:InsertBlankSheet")
            {
                // Cross-row duplicates are shown in compact form. For example, [4,5,9] shows as
                // "4-5,9".
                string builtDuplicateDisplayString = CreateFormattedPageRange(dups);
                this.ShowPageNumberDuplicateError(builtDuplicateDisplayString);
                return true;
            }

            // Normalizes the input. For example, "7,3-5" is stored as "3-5,7". With
            // InsertBlankSheet duplicates, [3,3,4] becomes "3,3-4".
            string PageRange = CreateFormattedPageRange(foundPages);

            this.SelectedPage.PageNumber.SetCurrentValue(PageRange);

            return false;
        }

        /// <summary>
        /// Lazy iterator. A part that parses as an int is yielded if it is at most 9999; a larger
        /// one sets maxlengthError and yields nothing. Other parts are tried as "a-b" ranges. Parts
        /// that fit neither form are skipped.
        /// </summary>
        private IEnumerable<int> GetPageNumbers(string pageNumbers)
        {
            var splited = pageNumbers.Split(new char[] { ',' });
            foreach (var item in splited)
            {
                int singlePageNumber = 0;
                if (int.TryParse(item, out singlePageNumber))
                {
                    if (singlePageNumber <= 9999)
                    {
                        yield return singlePageNumber;
                        continue;
                    }
                    else
                    {
                        maxlengthError = true;
                    }
                }
                //parse range like 1-2
                string[] range = new string[2];
                range = item.Split(new char[] { '-' });
                int startRange, endRange;
                if (range.Length > 1 && int.TryParse(range[0], out startRange) && int.TryParse(range[1], out endRange))
                {
                    // Reversed ranges are accepted: "5-2" yields 2, 3, 4 and 5.
                    if (startRange > endRange)
                    {
                        //switch the values
                        int temp = endRange;
                        endRange = startRange;
                        startRange = temp;
                    }
                    // If the range end is over 9999, the whole range is dropped and the flag is
                    // set.
                    if (endRange <= 9999)
                    {
                        // Element count for Enumerable.Range. For example, 2-5 gives 5 - 2 + 1 = 4
                        // values, 2 to 5.
                        int rangeEndNumber = (endRange - startRange) + 1;

                        foreach (int rangeItem in Enumerable.Range(startRange, rangeEndNumber))
                        {
                            yield return rangeItem;
                        }
                    }
                    else
                    {
                        maxlengthError = true;
                    }
                }

            }
        }

        /// <summary>
        /// Sorts the caller's list in place, then merges consecutive numbers into runs. For
        /// example, [9,1,2,3,5] becomes "1-3,5,9". -1 marks that no run has started. Both callers
        /// pass a non-empty list.
        /// </summary>
        private string CreateFormattedPageRange(List<int> PageNumberList)
        {
            PageNumberList.Sort();
            string ConstructedStringRange = "";
            int CurrentStart = -1;
            int CurrentLast = -1;
            foreach (int Page in PageNumberList)
            {
                if (CurrentStart == -1)
                {
                    CurrentStart = Page;
                    CurrentLast = Page;
                }
                else
                {
                    // A gap ends the current run. The run is written out and a new one starts at
                    // Page.
                    if (Page != (CurrentLast + 1))
                    {
                        InsertPageRangeEntry(
                        ref ConstructedStringRange, ref CurrentStart,
                        ref CurrentLast, Page);
                    }
                    else
                    {
                        CurrentLast = Page;
                    }
                }
            }
            // Final flush of the last open run. The -1 argument tells InsertPageRangeEntry not to
            // start a new run.
            InsertPageRangeEntry(
            ref ConstructedStringRange, ref CurrentStart,
            ref CurrentLast, -1);

            return ConstructedStringRange;
        }

        /// <summary>
        /// Appends the run CurrentStart..CurrentLast as a single number or "a-b", with a comma
        /// before it unless it is first. Unless Page is -1, it then starts a new run at Page.
        /// </summary>
        private static void InsertPageRangeEntry(
        ref string ConstructedStringRange, ref int CurrentStart,
        ref int CurrentLast, int Page)
        {
            if (ConstructedStringRange.Length > 0)
            {
                ConstructedStringRange += ",";
            }

            if (CurrentStart == CurrentLast)
            {
                ConstructedStringRange += CurrentStart.ToString();
            }
            else
            {
                ConstructedStringRange += CurrentStart.ToString() + "-" + CurrentLast.ToString();
            }

            if (Page != -1)
            {
                CurrentStart = Page;
                CurrentLast = Page;
            }
        }

        private void DisableEnableAdd()
        {
            // 22 rows means the start row, the end row and 20 real pages.
            if (this.Pages.Count >= 22)
            {
                this._addEnable = false;
            }
            else
            {
                this._addEnable = true;
            }
            this.OnPropertyChanged("AddEnable");
        }

        /// <summary>
        /// Validates the current row, then inserts a blank page just before the end row and selects
        /// it. The constraint pass then runs on the copy, and the fixed rows are disabled again
        /// afterwards.
        /// </summary>
        private void addPage(object o)
        {
            if (this.ShowPageNumberError())
            {
                return;
            }

            // Pages.Count is at least 2 here, so the new row's number is 2 or more. With 4 rows,
            // it gets 4 and is inserted at index 3, which moves the end row to index 4.
            int idx = this.Pages.Count;
            int numberOfTabs = Convert.ToInt32(SelectedListItem.NumberOfTabs.GetCurrentValue().ToString().Replace("ns0000:", ""));

            PerPageSettingPageItem temp = new PerPageSettingPageItem(idx, numberOfTabs, copy);
            this.copy.PerPageSettingGUIDS.Add(temp.GUID);
            temp.SetParentList(this.Pages);
            this.Pages.Insert(idx - 1, temp);
            this.SelectedPage = temp;

            DisableEnableAdd();

            copy.DoConstraints(null, true);
            DisableStartAndEndPages();
        }

        public ICommand AddCommand { get; set; }

        /// <summary>
        /// Deletion is not validated, so a row with a bad page number can still be removed. The row
        /// that moves into the freed index is selected; when the deleted row is not the end row,
        /// that is at most the end row.
        /// </summary>
        private void deletedPage(object o)
        {
            int idx = this.Pages.IndexOf(this.SelectedPage);

            this.copy.PerPageSettingGUIDS.Remove(this.SelectedPage.GUID);

            // Without this flag, the setter would validate the row just removed and could block
            // the new selection.
            bypassPageNumberValidation = true;
            this.Pages.Remove(this.SelectedPage);
            this.SelectedPage = this.Pages[idx];

            DisableEnableAdd();
        }

        public ICommand DeleteCommand { get; set; }

        private void upPage(object o)
        {
            if (this.ShowPageNumberError())
            {
                return;
            }

            // The row swaps with the one above it. UpEnable is off for index 1 and below, so the
            // start row stays first. The row is then reselected through the setter to refresh the
            // button flags.
            int idx = this.Pages.IndexOf(this.SelectedPage);
            this.Pages.Move(idx, idx - 1);
            this.SelectedPage = this.Pages[idx - 1];
        }

        public ICommand UpCommand { get; set; }

        private void downPage(object o)
        {
            if (this.ShowPageNumberError())
            {
                return;
            }

            // The row swaps with the one below it. DownEnable is off for the last real row, so the
            // end row stays last. The moved row is then reselected to refresh the button flags.
            int idx = this.Pages.IndexOf(this.SelectedPage);
            this.Pages.Move(idx, idx + 1);
            this.SelectedPage = this.Pages[idx + 1];
        }

        public ICommand DownCommand { get; set; }
    }
}
