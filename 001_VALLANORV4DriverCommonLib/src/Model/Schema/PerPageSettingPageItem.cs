/*
 * Models one row of the per-page settings table. Each instance clones its own copies of the page
 * and tab setting templates from a shared PrintSettingsCollection, hides tray and staple choices
 * the queue configuration lacks, and exposes current values as prefix-stripped strings for
 * display, compression and serialization. Changes to tab paper, tab position and page number are
 * routed through handlers that recompute the IsTabRow, IsManualTabRow and IsContinueTabRow flags.
 * Once SetParentList has shared the row collection, CountTabPosition walks the numbered tab rows
 * in page order and gives each continue row its running tab position.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Xml.Serialization;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    /// <summary>
    /// Flag setters raise PropertyChanged so bound views refresh. The PrinterSetting properties
    /// themselves do not raise it when they are replaced.
    /// </summary>
    public class PerPageSettingPageItem : INotifyPropertyChanged
    {
        public PrinterSetting PageNumber { get; set; }
        public PrinterSetting MultiplePageNumber { get; set; }
        public PrinterSetting PagePrintType { get; set; }
        public PrinterSetting PageTabPaper { get; set; }
        public PrinterSetting PagePaperTray { get; set; }
        public PrinterSetting PageStaple { get; set; }
        public PrinterSetting PageTabPosition { get; set; }
        public PrinterSetting PageTextOnTab { get; set; }
        public PrinterSetting TabTextOrientation { get; set; }
        public PrinterSetting TabTextVertical { get; set; }
        public PrinterSetting TabTextHorizontal { get; set; }
        public PrinterSetting TabFontName { get; set; }
        public PrinterSetting TabFontStyle { get; set; }
        public PrinterSetting TabFontTextColor { get; set; }
        public PrinterSetting TabFontSize { get; set; }
        public int ListNumber { get; set; }
        public bool IsStartEndRow { get; set; }
        private string _DisplayTabPosition;
        private bool _IsTabRow;
        private bool _IsContinueTabRow = false;
        private bool _IsManualTabRow = false;
        public bool NotStartEndRow { get { return !IsStartEndRow; } }
        public string DisplayString { get; set; }
        public string DisplayTabPosition
        {
            get
            {
                return _DisplayTabPosition;
            }
            set
            {
                _DisplayTabPosition = value;
                OnPropertyChanged("DisplayTabPosition");

            }
        }
        public bool IsTabRow
        {
            get
            {
                return _IsTabRow;
            }
            set
            {
                _IsTabRow = value;
                OnPropertyChanged("IsTabRow");
            }
        }

        public bool IsContinueTabRow
        {
            get
            {
                return _IsContinueTabRow;
            }
            set
            {
                _IsContinueTabRow = value;
                OnPropertyChanged("IsContinueTabRow");
            }
        }

        public bool IsManualTabRow
        {
            get
            {
                return _IsManualTabRow;
            }
            set
            {
                _IsManualTabRow = value;
                OnPropertyChanged("IsManualTabRow");
            }
        }
        /// <summary>
        /// True whenever the page number text does not parse as an int, which includes an empty
        /// value. Such rows are left out of tab position counting.
        /// </summary>
        public bool IsMultiplePageNumber
        {
            get 
            {
                int i = 0;
                if (int.TryParse(this.PageNumber.GetCurrentValue().ToString(), out i))
                {
                    return false;
                }
                return true;
            }
        }

        public int NumberofTabs { get; set; }
        public ObservableCollection<PerPageSettingPageItem> Pages { get; set; }
        public string PageNumberString { get { return this.PageNumber.GetCurrentValue().ToString(); } }
        /// <summary>
        /// Returns 0 when the page number is not an integer, because TryParse sets its out value to
        /// 0 on failure.
        /// </summary>
        public int PageNumberInt {
            get 
            {
                string s = this.PageNumber.GetCurrentValue().ToString();
                int i = 0;
                int.TryParse(s, out i);
                return i;
            }
        }
        
        /// <summary>
        /// Print type and staple strip both the ns0000: and psk: prefixes. The other string views
        /// strip only ns0000:, and page number and tab text are returned unchanged.
        /// </summary>
        public string PagePrintTypeString { get { return PagePrintType.GetCurrentValue().ToString().Replace("ns0000:","").Replace("psk:",""); } }
        public string PageTabPaperString {get { return PageTabPaper.GetCurrentValue().ToString().Replace("ns0000:", ""); } }
        public string PagePaperTrayString { get { return PagePaperTray.GetCurrentValue().ToString().Replace("ns0000:", ""); } }
        public string PageStapleString { get { return PageStaple.GetCurrentValue().ToString().Replace("ns0000:", "").Replace("psk:", ""); } }
        public string PageTabPositionString { get { return PageTabPosition.GetCurrentValue().ToString().Replace("ns0000:", ""); } }
        public string PageTextOnTabString { get { return PageTextOnTab.GetCurrentValue().ToString(); } }
        public string TabTextOrientationString { get { return TabTextOrientation.GetCurrentValue().ToString().Replace("ns0000:", ""); } }
        public string TabTextVerticalString { get { return TabTextVertical.GetCurrentValue().ToString().Replace("ns0000:", ""); } }
        public string TabTextHorizontalString { get { return TabTextHorizontal.GetCurrentValue().ToString().Replace("ns0000:", ""); } }
        public string TabFontNameString { get { return TabFontName.GetCurrentValue().ToString().Replace ("ns0000:", ""); } }
        public string TabFontStyleString { get { return TabFontStyle.GetCurrentValue().ToString().Replace ("ns0000:", ""); } }
        /// <summary>
        /// On a mono printer the color is reported as Black whatever the setting holds, so
        /// compressed and serialized output never carries another color there.
        /// </summary>
        public string TabFontTextColorString {get
        {
            if (PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Mono)
            {
                return "Black";
            }
            else
            {
                return TabFontTextColor.GetCurrentValue().ToString().Replace("ns0000:", "");
            }
        }
        }
        public string TabFontSizeString { get { return TabFontSize.GetCurrentValue().ToString().Replace ("ns0000:", ""); } }
        /// <summary>
        /// Set once in the constructor and used as the suffix that makes this row's cloned setting
        /// names unique.
        /// </summary>
        private string _guid;
        public string GUID { get { return _guid; } }

        /// <summary>
        /// Argument order must match the constructor of PerPageSettingPageItemSerializable, which
        /// takes font style before font color.
        /// </summary>
        public PerPageSettingPageItemSerializable ConvertToSerializable()
        {
            return new PerPageSettingPageItemSerializable(PageNumberString
                                                        , PagePrintTypeString
                                                        , PageTabPaperString
                                                        , PagePaperTrayString
                                                        , PageStapleString
                                                        , PageTabPositionString
                                                        , PageTextOnTabString
                                                        , TabTextOrientationString
                                                        , TabTextVerticalString
                                                        , TabTextHorizontalString
                                                        , TabFontNameString
                                                        , TabFontStyleString
                                                        , TabFontTextColorString
                                                        , TabFontSizeString);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Clones a template setting and names the copy template name + "_" + guid + "_PPS". Each
        /// row therefore owns independent settings in the shared collection instead of sharing
        /// values with other rows. The copy is added only when that name is not already present,
        /// and the copy is returned either way.
        /// </summary>
        private PrinterSetting MakeSettingFromTemplate(string settingName, PrintSettingsCollection parentDict)
        {
            PrinterSetting source = parentDict.SettingsList[settingName];
            PrinterSetting copy = source.Clone();
            copy.Name = source.Name + "_" + _guid + "_PPS";

            if (!parentDict.SettingsList.ContainsKey(copy.Name))
            {
                parentDict.AddSetting(copy);
            }
            return copy;
        }
        
       /// <summary>
       /// Order matters here. The guid must exist before any template is cloned, the tab position
       /// options must be configured before the handlers run, and the handlers are wired and then
       /// invoked once so the row flags are valid as soon as the constructor returns.
       /// </summary>
       public PerPageSettingPageItem(int ListNumber, int numberOfTabs, PrintSettingsCollection dict)
        {
            // Generated first because MakeSettingFromTemplate embeds _guid in every cloned setting
            // name.
            _guid = Guid.NewGuid().ToString();
            PageNumber = MakeSettingFromTemplate("ns0000:JobPerPageSettingPagePageNumber", dict);

            MultiplePageNumber = MakeSettingFromTemplate("ns0000:JobPerPageSettingPageMultiplePageNumber", dict);

            PagePrintType = MakeSettingFromTemplate("ns0000:JobPerPageSettingPagePrintType", dict);

            PageTabPaper = MakeSettingFromTemplate("ns0000:JobPerPageSettingPageTabPaper", dict);

            PagePaperTray = MakeSettingFromTemplate("ns0000:JobPerPageSettingPagePaperTray", dict);

            PageStaple = MakeSettingFromTemplate("ns0000:JobPerPageSettingPageStaple", dict);

            PageTabPosition = MakeSettingFromTemplate("ns0000:JobPerPageSettingPageTabPosition", dict);
            (PageTabPosition as Feature).UnhideOptionsOnConstraints = false;

            PageTextOnTab = MakeSettingFromTemplate("ns0000:JobPerPageSettingPageTextOnTab", dict);

            // Display names come from the localized string service and replace the names cloned
            // from the templates.
            PagePrintType.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Printtype");
            PageTabPaper.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Tabpaper");
            PagePaperTray.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Papertray");
            PageStaple.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Staple");
            PageTabPosition.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingPageTabPosition");
            PageTextOnTab.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Tabtext");

            TabTextOrientation = MakeSettingFromTemplate("ns0000:JobPerPageSettingTabOrientation", dict);

            TabTextVertical = MakeSettingFromTemplate("ns0000:JobPerPageSettingTabVertical", dict);

            TabTextHorizontal = MakeSettingFromTemplate("ns0000:JobPerPageSettingTabHorizontal", dict);

            TabFontName = MakeSettingFromTemplate("ns0000:JobPerPageSettingTabFontName", dict);

            TabFontStyle = MakeSettingFromTemplate("ns0000:JobPerPageSettingTabFontStyle", dict);

            TabFontTextColor = MakeSettingFromTemplate("ns0000:JobPerPageSettingTabFontColor", dict);

            TabFontSize = MakeSettingFromTemplate("ns0000:JobPerPageSettingTabFontSize", dict);

            TabFontName.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingsDisplayName_Tabfontname");
            TabFontSize.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobPerPageSettingTabFontSize");
            this.ListNumber = ListNumber;

            this.IsStartEndRow = false;
            this.NumberofTabs = numberOfTabs;
            // Shows tab position options 1 to numberOfTabs and hides the rest before any flag
            // computation reads the position.
            this.SetTabPositionNumber(numberOfTabs);
            

            // Queue property bag values decide which finishing and tray choices this row offers. A
            // value of None hides the matching setting or options.
            string config_finisher = PrintHelper.GetInstance().GetQueuePropertyBagString("Config_Finisher");
            string config_PSU = PrintHelper.GetInstance().GetQueuePropertyBagString("Config_PaperSourceUnit");
            string config_PI = PrintHelper.GetInstance().GetQueuePropertyBagString("Config_PostInserter");


            // The tray options are edited through Feature.OptionList, so the cloned tray setting
            // must be a Feature.
            if (this.PagePaperTray is Feature == false)
            {
                throw new InvalidCastException();
            }
            Feature pageTrayFeature = this.PagePaperTray as Feature;
            if (config_finisher == "None") this.PageStaple.IsVisible = false;
            // The result of FirstOrDefault is dereferenced directly, so the tray list must contain
            // an option with this name whenever the paper source unit is None.
            if (config_PSU == "None") pageTrayFeature.OptionList.Where(o => (o as Option).OptionName == "ns0000:LCT").FirstOrDefault().IsVisible = false;
            if (config_PI == "None")
            {
                List<Option> options = pageTrayFeature.OptionList;
                (options.Where(o => (o as Option).OptionName == "ns0000:PITray1").FirstOrDefault() as Option).IsVisible = false;
                (options.Where(o => (o as Option).OptionName == "ns0000:PITray2").FirstOrDefault() as Option).IsVisible = false;
            }
            

            // Subscribes to the row's own cloned settings, so edits to one row do not trigger
            // another row's handlers.
            this.PageTabPosition.SettingChanged += PageTabPositionSettingChanged;
            this.PageTabPaper.SettingChanged += PageTabPaperSettingChanged;
            this.PageNumber.SettingChanged += PageNumberSettingChanged;

            // Handlers are called directly with an empty name to compute the initial state. They
            // ignore the setting name.
            this.PageTabPositionSettingChanged("");
            this.PageTabPaperSettingChanged("");
            this.PageNumberSettingChanged("");

            

            // Pages is still null at this point, so CountTabPosition does nothing until
            // SetParentList supplies the collection.
            this.SetTabRow();
            this.SetTabRowTypes();
            this.CountTabPosition();
        }

        /// <summary>
        ///  Property changed events
        /// </summary>
       
        public void PageTabPaperSettingChanged(string settingName)
        {
            // A tab paper change can switch the row in or out of tab mode, so all three steps run
            // in this order: IsTabRow first, then the row type flags that read the same setting,
            // then renumbering.
            this.SetTabRow();
            this.SetTabRowTypes();
            this.CountTabPosition();
        }

        /// <summary>
        /// Position changes cannot change IsTabRow, so only the row type and numbering are
        /// refreshed.
        /// </summary>
        public void PageTabPositionSettingChanged(string settingName)
        {
            this.SetTabRowTypes();
            this.CountTabPosition();
        }

        /// <summary>
        /// A numeric page number re-sorts the tab rows through CountTabPosition. On a tab row,
        /// non-numeric text has its last character dropped, for example 12x becomes 12, so tab rows
        /// keep integer page numbers. Non-tab rows keep non-numeric text, and an empty value is
        /// left alone.
        /// </summary>
        public void PageNumberSettingChanged(string settingName)
        {
            int i = 0;
            string s = this.PageNumber.GetCurrentValue().ToString();
            if (int.TryParse(s, out i))
            {
                this.SetTabRowTypes();
                this.CountTabPosition();
            }
            else
            {
                if (IsTabRow && PageNumber is CustomValueSetting && s.Length > 0)
                {
                    (PageNumber as CustomValueSetting).SetCurrentValue(s.Substring(0, s.Length - 1));
                }
            }
        }

        /// <summary>
        ///  Set Is Tab Row based on the Tab Paper setting
        /// </summary>

        public void SetTabRow()
        {
            // A row is a tab row only when tab paper is exactly ns0000:Use.
            if (this.PageTabPaper.GetCurrentValue().ToString() == "ns0000:Use")
            {
                this.IsTabRow = true;
            }
            else
            {
                this.IsTabRow = false;
            }
        }
        /// <summary>
        ///  Set the type of page row, to be a manual tab row, continue tab row, or a normal page row
        /// </summary>

        public void SetTabRowTypes()
        {
            // Manual and continue are exclusive. With tab paper in use, a position of
            // ns0000:Continue makes a continue row and any other position makes a manual row.
            // Without tab paper, both flags are false.
            if (this.PageTabPaper.GetCurrentValue().ToString() == "ns0000:Use" &&
                this.PageTabPosition.GetCurrentValue().ToString() != "ns0000:Continue")
            {
                    this.IsManualTabRow = true;
            }
            else
            {
                IsManualTabRow = false;
            }

            if (this.PageTabPaper.GetCurrentValue().ToString() == "ns0000:Use" &&
                this.PageTabPosition.GetCurrentValue().ToString() == "ns0000:Continue")
            {
                this.IsContinueTabRow = true;
            }
            else
            {
                this.IsContinueTabRow = false;
            }
        }

        /// <summary>
        ///  Calculate what the tab position will be, based upon the setting of the manual tab rows
        ///  and the number of tabs
        /// </summary>
        public void CountTabPosition()
        {
            // Works on the shared parent collection and writes DisplayTabPosition on other rows,
            // so a call from any row renumbers the whole list using this row's NumberofTabs.
            if (this.Pages != null)
            {
                List<PerPageSettingPageItem> sorted_tabPages = new List<PerPageSettingPageItem>();

                // Only tab rows with an integer page number take part, ordered by page number.
                sorted_tabPages = Pages.Where(p => p.IsTabRow && !p.IsMultiplePageNumber).ToList().OrderBy(p => p.PageNumberInt).ToList();

                // Starts at 0 so that a continue row before any manual row gets position 1.
                int lastManualTabPosition = 0;
                foreach (PerPageSettingPageItem s in sorted_tabPages)
                {
                    if (s.IsManualTabRow)
                    {
                        // Option names are parsed after stripping ns0000:. A name that does not
                        // parse resets the counter to 0, because TryParse writes 0 on failure.
                        int.TryParse((s.PageTabPosition as Feature).CurrentlySelectedOption.OptionName.Replace("ns0000:", ""), out lastManualTabPosition);
                    }
                    else
                    {
                        lastManualTabPosition++;
                    }

                    // Wraps past the last tab. With 5 tabs, a manual row at 3 followed by three
                    // continue rows gives 4/5, 5/5 and then 1/5.
                    if (lastManualTabPosition > this.NumberofTabs)
                    {
                        lastManualTabPosition = 1;
                    }

                    // Manual rows move the counter but get no display text here. Only continue
                    // rows are labeled.
                    if (s.IsContinueTabRow)
                    {
                        s.DisplayTabPosition = lastManualTabPosition.ToString() + "/" + this.NumberofTabs.ToString();
                    }
                }
            }
        }

        /// <summary>
        ///  Sets the Parent List Reference
        /// </summary>
        public void SetParentList(ObservableCollection<PerPageSettingPageItem> ParentPages)
        {
            // Stores a reference, not a copy, so rows added to or removed from the collection
            // later are seen by CountTabPosition.
            this.Pages = ParentPages;
        }
        /// <summary>
        ///  Sets the setting values for the Tab Position setting
        /// </summary>
        public void SetTabPositionNumber(int numberOfTabs)
        {
            // The tab option list must have at least 16 entries, because indices 1 to 15 are read,
            // and numberOfTabs must not exceed the last index. Index 0 is never changed.
            if (this.PageTabPosition is Feature == false)
            {
                throw new InvalidCastException();
            }
            Feature pageTabFeature = this.PageTabPosition as Feature;
            List<Option> _optionsList = pageTabFeature.OptionList;
            // Clears and hides positions 1 to 15 first, so a smaller tab count hides the options
            // left over from an earlier, larger one.
            for (int i = 1; i < 16; i++)
            {
                Option _option = _optionsList[i];
                _option.DisplayName = "";
                _option.IsVisible = false;
            }
            // For example, numberOfTabs 3 shows options 1 to 3 labeled 1/3, 2/3 and 3/3.
            for (int i = 1; i <= numberOfTabs; i++)
            {
                Option _option = _optionsList[i];
                _option.DisplayName = i.ToString() + "/" + numberOfTabs.ToString();
                _option.IsVisible = true;
            }
        }
        /// <summary>
        ///  Compress the page settings into a comma separated string
        /// </summary>

        public string CompressToString()
        {
            // Page number and tab text are quoted and prefixed with their length, so a page number
            // of 12 and text Intro become 2:"12" and 5:"Intro". Font color comes before font style
            // in this string, the reverse of the serializable constructor's order.
            string Output = String.Format("{14}:\"{0}\",{1},{2},{3},{4},{5},{15}:\"{6}\",{7},{8},{9},{10},{11},{12},{13}",
                PageNumberString,
                PagePrintTypeString,
                PageTabPaperString,
                PagePaperTrayString,
                PageStapleString, 
                PageTabPositionString,
                PageTextOnTabString,
                TabTextOrientationString, 
                TabTextVerticalString,
                TabTextHorizontalString, 
                TabFontNameString,
                TabFontTextColorString,
                TabFontStyleString,
                TabFontSizeString,
                PageNumberString.Length,
                PageTextOnTabString.Length);
            return Output;
        }
    }
}
