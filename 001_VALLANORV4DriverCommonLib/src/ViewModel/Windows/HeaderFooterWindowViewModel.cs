/*
 * Drives the header/footer editing window, working on a copy of the global current print settings.
 * It shows one of twenty header/footer formats, each with five print items, and previews the start
 * number. Choosing a format type reads the digits from its value to pick which format's items are
 * shown. GetDeviceSettingsExecute fetches the device's stamp definitions over the network on a
 * worker thread, rewrites the format names and item cells, and then refreshes the selection. Save
 * copies the working copy back to the global settings and caches the format list in a static
 * field, so later instances reuse the same objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class HeaderFooterWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "EDIT_HEADER_FOOTER_WINDOW";

        /// <summary>
        /// Working copy bound by the window and passed to the start-number child window; it reaches
        /// the global settings only in Save.
        /// </summary>
        public PrintSettingsCollection copy;

        /// <summary>
        /// Shared by all instances. It stays null until the first Save; after that,
        /// GetHeaderFooterFormatList hands out this same list instead of building a new one.
        /// </summary>
        private static List<HeaderFooterFormat> _headerFooterFormatList = null;

        public List<HeaderFooterFormat> HeaderFooterFormatList { get; set; }

        public List<HeaderFooterFormatItem> _selectedFormatItems;
        /// <summary>
        /// Holds the items of the format currently chosen in HeaderFooterFormatType. It is the
        /// format's own list, not a copy, so device updates to those items also show here.
        /// </summary>
        public List<HeaderFooterFormatItem> SelectedFormatItems
        {
            get
            {
                return _selectedFormatItems;
            }
            set
            {
                _selectedFormatItems = value;
                OnPropertyChanged("SelectedFormatItems");
            }
        }

        public PrinterSetting HeaderFooterFormatType { get; set; }
        public PrinterSetting HeaderFooterPrintHeader { get; set; }
        public PrinterSetting HeaderFooterPrintFooter { get; set; }
        public PrinterSetting HeaderFooterPages { get; set; }
        public PrinterSetting HeaderFooterColor { get; set; }
        public PrinterSetting HeaderPageNumber { get; set; }
        public PrinterSetting FooterPageNumber { get; set; }
        public PrinterSetting HeaderStartNumberType { get; set; }
        public string RecallHeaderFooter { get; set; }
        public string DistributionControlNumber { get; set; }
        public string StartNumber { get; set; }
        public string HeaderString { get; set; }
        public string FooterString { get; set; }
        public string PrintItemString { get; set; }
        public string EditString { get; set; }
        public string ObtainDeviceInformationString { get; set; }

        /// <summary>
        /// Settings reset by Default. The footer page number is not listed because the child
        /// window's Save keeps it equal to the header value.
        /// </summary>
        private string[] settings = new string[] {
            "ns0000:JobHeaderFooterFormat",
            "ns0000:JobHeaderFooterPrintHeader",
            "ns0000:JobHeaderFooterPrintFooter",
            "ns0000:JobHeaderFooterPages",
            "ns0000:JobHeaderFooterColor",
            "ns0000:JobHeaderPageNumber",
            "ns0000:JobHeaderStartNumberType",
         };

        public HeaderFooterWindowViewModel() :
            base(HeaderFooterWindowViewModel.WINDOW_ID)
        {
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            var setting_list = copy.SettingsList;
            // Must run before the format-type handler below, because that handler indexes into
            // HeaderFooterFormatList.
            GetHeaderFooterFormatList();
            HeaderFooterFormatType    = setting_list["ns0000:JobHeaderFooterFormatType"];
            HeaderFooterFormatType.SettingChanged += HeaderFooterFormatType_SettingChanged;
            // Called directly once so that SelectedFormatItems is filled before any change event
            // fires.
            HeaderFooterFormatType_SettingChanged("ns0000:JobHeaderFooterFormatType");
            HeaderFooterPrintHeader   = setting_list["ns0000:JobHeaderFooterPrintHeader"];
            HeaderFooterPrintFooter   = setting_list["ns0000:JobHeaderFooterPrintFooter"];
            HeaderFooterPages   = setting_list["ns0000:JobHeaderFooterPages"];
            HeaderFooterColor = setting_list["ns0000:JobHeaderFooterColor"];
            HeaderPageNumber    = setting_list["ns0000:JobHeaderPageNumber"];
            FooterPageNumber = setting_list["ns0000:JobFooterPageNumber"];
            HeaderStartNumberType = setting_list["ns0000:JobHeaderStartNumberType"];

            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobHeaderFooter_EditTitle");
            RecallHeaderFooter = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobHeaderFooter_RecallHeaderFooter");
            DistributionControlNumber = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobHeaderFooter_DistributionControlNumber");
            StartNumber = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobHeaderFooter_StartNumber");
            HeaderString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobHeaderFooter_Header");
            FooterString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobHeaderFooter_Footer");
            PrintItemString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobHeaderFooter_PrintItem");
            EditString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_EDIT_ELLIP");
            ObtainDeviceInformationString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_OBTAIN_DEVICE_INFORMATION");

            // Any constraint pass on the copy refreshes the preview. This subscription is removed
            // in Cleanup.
            copy.OnConstraintsCompleted += PrintSettingsChangedHandler;
            PrintSettingsChangedHandler(null, null);
            ShowEditStartNumberWindowCommand = new DelegateCommand(showEditStartNumber);

            SetPreviewStartNumber();
        }

        /// <summary>
        /// Strips every non-digit from the current value and uses the result as a 1-based index
        /// into the twenty formats. For a value such as "ns0000:MachineSetting3", the digits are
        /// "00003", which parses to 3 and selects index 2. A value with no digits makes Int32.Parse
        /// throw, and a number outside 1–20 fails the list lookup.
        /// </summary>
        void HeaderFooterFormatType_SettingChanged(string settingName)
        {
            if (settingName.Equals("ns0000:JobHeaderFooterFormatType"))
            {
                var number = new string(HeaderFooterFormatType.GetCurrentValue().ToString().ToCharArray().Where(c => char.IsDigit(c)).ToArray());

                int indexnumber = Int32.Parse(number);
                SelectedFormatItems = new List<HeaderFooterFormatItem>();
                SelectedFormatItems = HeaderFooterFormatList[indexnumber - 1].ItemList;
            }
        }

        /// <summary>
        /// Returns the cached list when one exists. Otherwise it builds twenty formats, each with
        /// five items in a fixed order: add character, date/time, serial number, job number and
        /// user name. GetDeviceSettingsExecute writes to these items by position 0–4, so the order
        /// must stay as built. Header and footer cells start as the localized unknown text until
        /// device data replaces them.
        /// </summary>
        public void GetHeaderFooterFormatList()
        {
            if (_headerFooterFormatList != null)
            {
                // The cached objects are shared, so edits made by a device fetch in this window
                // also change the cache, even without Save.
                HeaderFooterFormatList = _headerFooterFormatList;
                return;
            }

            HeaderFooterFormatList = new List<HeaderFooterFormat>();
            String unknown = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobHeaderFooter_Unknown");
            // Format number n takes its display name from the localized key formed from
            // "JobHeaderFooterFormatType_MachineSetting" plus n, after passing it through
            // PrintHelper.RemovePrefix.
            for (Int32 number = 1; number <= 20; number++)
            {
                List<HeaderFooterFormatItem> items = new List<HeaderFooterFormatItem>();
                HeaderFooterFormatItem addCharaterItem = new HeaderFooterFormatItem()
                {
                    PrintItem = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_HEADERFOOTER_ADDCHARACTER"), //Add character
                    Header = unknown,
                    Footer = unknown
                };
                HeaderFooterFormatItem dateTimeItem = new HeaderFooterFormatItem()
                {
                    PrintItem = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_HEADERFOOTER_DATETIME"), //Date/Time
                    Header = unknown,
                    Footer = unknown
                };
                HeaderFooterFormatItem serialNumberItem = new HeaderFooterFormatItem()
                {
                    PrintItem = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_HEADERFOOTER_SERIALNUMBER"), //Serial Number
                    Header = unknown,
                    Footer = unknown
                };
                HeaderFooterFormatItem jobNumberItem = new HeaderFooterFormatItem()
                {
                    PrintItem = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_HEADERFOOTER_JOBNUMBER"), //Job Number
                    Header = unknown,
                    Footer = unknown
                };
                HeaderFooterFormatItem userNameItem = new HeaderFooterFormatItem()
                {
                    PrintItem = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_HEADERFOOTER_USERNAME"), //User Name
                    Header = unknown,
                    Footer = unknown
                };

                items.Add(addCharaterItem);
                items.Add(dateTimeItem);
                items.Add(serialNumberItem);
                items.Add(jobNumberItem);
                items.Add(userNameItem);
                HeaderFooterFormat headerFooterFormat = new HeaderFooterFormat()
                {
                    Name = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("JobHeaderFooterFormatType_MachineSetting" + number.ToString())),
                    ItemList = items
                };
                HeaderFooterFormatList.Add(headerFooterFormat);
            }
        }

        /// <summary>
        /// Detaches from the copy's constraint event so a closed window stops receiving preview
        /// refreshes.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            copy.OnConstraintsCompleted -= PrintSettingsChangedHandler;
        }

        /// <summary>
        /// Opens the start-number editor on this window's copy, which that window's Save updates in
        /// place. It then recomputes the preview from the copy once Push returns.
        /// </summary>
        void showEditStartNumber(object o)
        {
            WindowViewModelStackController.Current.Push(new HeaderFooterStartNumberWindowViewModel(copy), true);
            SetPreviewStartNumber();
        }

        public ICommand ShowEditStartNumberWindowCommand{get;set;}

        /// <summary>
        /// Builds the preview from the header page number stored in the copy. Unlike the child
        /// window, it neither clamps the value nor strips zeros. For the "ns0000:Fixed" type it
        /// left-pads to eight characters, so "15" becomes "00000015".
        /// </summary>
        private void SetPreviewStartNumber()
        {
            string startNumberType = (HeaderStartNumberType as Feature).CurrentlySelectedOption.OptionName;
            string startNum = HeaderPageNumber.GetCurrentValue().ToString();
            if (startNum != null)
            {
                startNum = HeaderPageNumber.GetCurrentValue().ToString();
            }
            else
            {
                startNum = "1";
            }
            PreviewStartNumber = startNum;
            if (startNumberType == "ns0000:Fixed")
            {
                while (PreviewStartNumber.Length < 8)
                {
                    PreviewStartNumber = "0" + PreviewStartNumber;
                }
            }
        }

        /// <summary>
        /// Stores the digits of the chosen format type in the JobHeaderFooterFormat setting, using
        /// the same extraction as the selection handler, then copies the whole working copy into
        /// the global settings. The format list goes into the static cache so the next window
        /// reuses the names and items read from the device.
        /// </summary>
        public override void Save()
        {
            CustomValueSetting setting = (CustomValueSetting)copy.SettingsList["ns0000:JobHeaderFooterFormat"];
            var number = new string(HeaderFooterFormatType.GetCurrentValue().ToString().ToCharArray().Where(c => char.IsDigit(c)).ToArray());
            setting.SetCurrentValue(number);
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            _headerFooterFormatList = HeaderFooterFormatList;
            Close();
        }

        public string _PreviewStartNumber { get; set; }
        public string PreviewStartNumber
        {
            get
            {
                return _PreviewStartNumber;
            }
            set
            {
                _PreviewStartNumber = value;
                OnPropertyChanged("PreviewStartNumber");
            }
        }

        public void PrintSettingsChangedHandler(object sender, EventArgs eventArgs)
        {
            SetPreviewStartNumber();
        }

        public override void Default()
        {
            // Resets only the listed settings in the copy; nothing persists until Save.
            copy.LoadDefaults(settings, false);
        }


        /// <summary>
        /// Created on first access and reused afterwards. It can always execute, and it runs a
        /// fetch that reports failures to the user.
        /// </summary>
        DelegateCommand _getDeviceSettings = null;
        public ICommand GetDeviceSettings
        {
            get
            {
                if (_getDeviceSettings == null)
                {
                    _getDeviceSettings = new DelegateCommand((object o) => { return true; },
                                                        (object o) => {
                                                                        GetDeviceSettingsExecute(false);
                                                                        return;
                                                        });
                }
                return _getDeviceSettings;
            }
        }

        /// <summary>
        /// Filled by getHeaderFooter and read by GetDeviceSettingsExecute after the worker task
        /// finishes; these two fields carry the result between the methods.
        /// </summary>
        HeaderFooter _headerFooter;
        bool _bGetHeaderFooterResult;

        /// <summary>
        /// Reads the OpenAPI configuration for the printer's IP address and connects using the
        /// stored printer configuration and user credentials. It then asks the authenticator to
        /// fill _headerFooter. If the configuration is missing or the connection returns any error,
        /// the stamp list keeps arraySize 0 and the result flag is set to false.
        /// </summary>
        public async Task getHeaderFooter()
        {
            OpenAPIConfiguration openapiconfig = await ServiceProvider.Default.GetService<IOpenAPI>().GetOpenAPIConfigurationAsync(PrintHelper.GetInstance().IPAddress);
            // A fresh stamp list is assigned before the early returns, so the failure paths leave
            // an empty list rather than one from an earlier call.
            _headerFooter.headerFooterStampList = new HeaderFooterStampList();
            if (openapiconfig == null)
            {
                _headerFooter.headerFooterStampList.arraySize = 0;
                _bGetHeaderFooterResult = false;
                return;
            }
            PrinterConfiguration printerConfiguration = PrintHelper.GetInstance().getPrinterConfiguration();
            UserCredential userCred = PrintHelper.GetInstance().getUserCredentials();
            AuthenticatorOpenApi authenticator = new AuthenticatorOpenApi(printerConfiguration, openapiconfig, userCred);

            OAPIErr result = await authenticator.ConnectAsync();
            if (result != OAPIErr.kOAPINoErr)
            {
                _headerFooter.headerFooterStampList.arraySize = 0;
                _bGetHeaderFooterResult = false;
                return;
            }
            _bGetHeaderFooterResult = await authenticator.getHeaderFooter(ref _headerFooter);
            authenticator.LogoutAsync();
        }

        /// <summary>
        /// Turns a device date-format code Date1–Date5 into a fixed sample string showing that
        /// layout. Any other code is shown as received.
        /// </summary>
        private String mapDateString(String sInput)
        {
            switch(sInput)
            {
                case "Date1":
                    return "'07/1/23";
                case "Date2":
                    return "Jan 23, 2007";
                case "Date3":
                    return "1/23/'07";
                case "Date4":
                    return "23 Jan, 2007";
                case "Date5":
                    return "23/1/'07";
                default:
                    return sInput;
            }
        }

        /// <summary>
        /// Turns Time1 or Time2 into a sample string. "Off" and any unknown code give empty text,
        /// so the combined date/time cell then ends with a trailing space.
        /// </summary>
        private String mapTimeString(String sInput)
        {
            switch (sInput)
            {
                case "Time1":
                    return "1:23PM";
                case "Time2":
                    return "13:23";
                case "Off":
                    return "";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Finds the format-type option whose name is "ns0000:MachineSetting" plus the id; for
        /// example, id 3 matches "ns0000:MachineSetting3". It sets that option's display name to
        /// "*" followed by the device's name. If no option matches, nothing changes.
        /// </summary>
        private void SetHeaderFooterDisplayName(String sHeaderFooterId, String sHeaderFooterNewName)
        {
            foreach (Option opt in ((Feature)HeaderFooterFormatType).OptionList.Where(opt => opt.OptionName.CompareTo("ns0000:MachineSetting" + sHeaderFooterId) == 0))
            {
                opt.DisplayName = "*" + sHeaderFooterNewName;
            }
        }

        /// <summary>
        /// Fetches the stamp definitions from the printer and copies them into the format list, one
        /// stamp per format by position. When bDiscreet is true, a missing address or failed
        /// connection returns silently instead of showing a message. A loading window is shown
        /// during the fetch and is closed on the failure, exception and success paths.
        /// </summary>
        public void GetDeviceSettingsExecute(Boolean bDiscreet)
        {
            // Without an address there is nothing to query, so the method returns before the
            // loading window is shown.
            if (String.IsNullOrEmpty(PrintHelper.GetInstance().IPAddress))
            {
                if (!bDiscreet)
                {
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInformationMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OBTAIN_SETTINGS_ALERT1"),
                                                                                                ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_WARNING_ALERT"));
                }
                return;
            }

            BidiLoadingWindowViewModel bidiLoadingWindowViewModel = new BidiLoadingWindowViewModel();
            WindowViewModelStackController.Current.Push(bidiLoadingWindowViewModel, false);// Add loading window to stack - show processing started 

            try
            {
                // Waited for off the UI's context, whose awaits inside would otherwise wait on this thread.
                Task.Run(() => getHeaderFooter()).Wait();

                if (!_bGetHeaderFooterResult)
                {
                    if (!bDiscreet)
                    {
                        ServiceLocator.Default.GetService<IMessageHandler>().ShowInformationMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_PRINTERS_CANNOT_CONNECT"), 
                                                                                                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INFORMATION"));
                    }
                    bidiLoadingWindowViewModel.Close();
                    return;
                }

                // Stamp i updates format i. More than twenty stamps, or a null part inside a
                // stamp, throws inside the try and ends in the catch.
                HeaderFooterStamp[] stamplist = (_headerFooter.headerFooterStampList.headerFooterStamp);
                for (int i = 0; i < _headerFooter.headerFooterStampList.arraySize; i++)
                {
                    HeaderFooterStamp stamp = stamplist[i];

                    // A disabled stamp keeps its format name and shows "(No)" in all ten header
                    // and footer cells.
                    if (stamp.enable == "Off")
                    {
                        HeaderFooterFormat headerFooterFormat = HeaderFooterFormatList[i];

                        for (int j = 0; j < headerFooterFormat.ItemList.Count; j++)
                        {
                            headerFooterFormat.ItemList[j].Header = "(No)";
                            headerFooterFormat.ItemList[j].Footer = "(No)";
                        }
                    }
                    else
                    {
                        // Both the format-type options and the format list receive the device's
                        // name, so the two stay consistent.
                        SetHeaderFooterDisplayName(stamp.headerFooterID.ToString(), stamp.headerFooterName);
                        HeaderFooterFormatList[i].Name = stamp.headerFooterName;

                        HeaderFooterFormatList[i].ItemList[0].PrintItem = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_HEADERFOOTER_ADDCHARACTER"); //Add character
                        HeaderFooterFormatList[i].ItemList[0].Header = stamp.header.stringCharacter;
                        HeaderFooterFormatList[i].ItemList[0].Footer = stamp.footer.stringCharacter;

                        HeaderFooterFormatList[i].ItemList[1].PrintItem = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_HEADERFOOTER_DATETIME"); //Date/Time
                        // Header and footer turn the date/time on separately, but both read the
                        // stamp's shared dateTime codes, so they show the same text whenever both
                        // are enabled.
                        if (stamp.header.dateTime.enable == "On")
                        {
                            HeaderFooterFormatList[i].ItemList[1].Header = mapDateString(stamp.dateTime.dateType) + " " + mapTimeString(stamp.dateTime.timeType);
                        }
                        else
                        {
                            HeaderFooterFormatList[i].ItemList[1].Header = "(No)";
                        }
                        if (stamp.footer.dateTime.enable == "On")
                        {
                            HeaderFooterFormatList[i].ItemList[1].Footer = mapDateString(stamp.dateTime.dateType) + " " + mapTimeString(stamp.dateTime.timeType);
                        }
                        else
                        {
                            HeaderFooterFormatList[i].ItemList[1].Footer = "(No)";
                        }

                        HeaderFooterFormatList[i].ItemList[2].PrintItem = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_HEADERFOOTER_SERIALNUMBER"); //Serial Number
                        HeaderFooterFormatList[i].ItemList[2].Header = (stamp.header.serialNumber.enable == "On") ? "(Yes)" : "(No)";
                        HeaderFooterFormatList[i].ItemList[2].Footer = (stamp.footer.serialNumber.enable == "On") ? "(Yes)" : "(No)";

                        HeaderFooterFormatList[i].ItemList[3].PrintItem = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_HEADERFOOTER_JOBNUMBER"); //Job Number
                        HeaderFooterFormatList[i].ItemList[3].Header = (stamp.header.jobNumber.enable == "On") ? "(Yes)" : "(No)";
                        HeaderFooterFormatList[i].ItemList[3].Footer = (stamp.footer.jobNumber.enable == "On") ? "(Yes)" : "(No)";

                        HeaderFooterFormatList[i].ItemList[4].PrintItem = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_HEADERFOOTER_USERNAME"); //User Name
                        HeaderFooterFormatList[i].ItemList[4].Header = (stamp.header.userTrackName.enable == "On") ? "(Yes)" : "(No)";
                        HeaderFooterFormatList[i].ItemList[4].Footer = (stamp.footer.userTrackName.enable == "On") ? "(Yes)" : "(No)";
                    }
                }
            }
            catch
            {
                // Any failure during the fetch or the copy closes the loading window and returns
                // with no message and no selection refresh. Cells written before the failure keep
                // their new values.
                bidiLoadingWindowViewModel.Close();
                return;
            }

            // Raised so that bindings reread the format-type setting and pick up the new option
            // display names.
            OnPropertyChanged("HeaderFooterFormatType");
            // Selects the current format's items again so SelectedFormatItems raises a change for
            // the updated list.
            HeaderFooterFormatType_SettingChanged("ns0000:JobHeaderFooterFormatType");

            bidiLoadingWindowViewModel.Close();// Remove loading window from view stack -- required here as async method being used
        }
    }
}
