/*
 * Edits the custom paper types stored as JSON in the "CustomPaperTypes" property, where each slot
 * has a name of up to 16 characters and a media type picked from the supported types.
 * GetCustomPapers reads the saved list, fills gaps with default names and the plain type, and
 * builds one CustomPaperTypeViewModel per available slot; the constructor then selects the first
 * one. Save refuses any blank name, after which CustomPaperJSON turns the slots back into JSON,
 * blanking names that still equal their default. Save writes that JSON to the property and closes
 * the window.
 */
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using Newtonsoft.Json;
using QPBEditor.Utility;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace QPBEditor.ViewModels.Windows
{
    [Obfuscation(Exclude = true)]
    public class SetPaperWindowViewModel : VALLANOR.V4DriverCommonLib.ViewModel.WindowViewModel
    {
        public const string WINDOW_ID = "QPB_SET_PAPER_WINDOW";        
        private PropertyListViewModel PropertyList;
        private CustomPaperTypeViewModel _selectedCustomPaper;
        private PrinterSetting _PaperTypeSetting;

        /// <summary>
        /// custom papers model
        /// </summary>
        public ObservableCollection<CustomPaperTypeViewModel> CustomPapers { get; set; }

        /// <summary>
        /// selected paper configuration
        /// </summary>
        public CustomPaperTypeViewModel SelectedCustomPaper
        {
            get { return _selectedCustomPaper; }
            set
            {
                if (_selectedCustomPaper != value)
                {
                    _selectedCustomPaper = value;
                    OnPropertyChanged("SelectedCustomPaper");//to update the view

                    // Switching papers also points PaperTypeSetting at the new paper's type
                    // feature, which raises its own change notification.
                    this.PaperTypeSetting = this.SelectedCustomPaper.PaperTypeFeature;
                }
            }
        }

        /// <summary>
        /// custom paper type settings
        /// </summary>
        public PrinterSetting PaperTypeSetting
        {
            get
            {
                // On first read this falls back to the selected paper's feature, so a paper must
                // be selected before the view reads it.
                if (null == _PaperTypeSetting)
                {
                    _PaperTypeSetting = this.SelectedCustomPaper.PaperTypeFeature;
                }

                return _PaperTypeSetting;
            }

            set
            {
                // A null value keeps the previous setting but still raises the change
                // notification.
                if (value != null)
                {
                    _PaperTypeSetting = value;
                }
                OnPropertyChanged("PaperTypeSetting");
            }
        }
        public string SetPaperTitle { get; set; }
        public string PaperInformation { get; set; }
        public string PaperName { get; set; }
        public string PaperType { get; set; }

        public SetPaperWindowViewModel(PropertyListViewModel _propertyList) : base(WINDOW_ID)
        {
            PropertyList = _propertyList;
            PopulateCustomPapers();
            ILocalizedStringLookup lookUp = ServiceLocator.Default.GetService<ILocalizedStringLookup>();
            SetPaperTitle = lookUp.GetString("LABEL_SET_PAPER_TITLE");
            PaperInformation = lookUp.GetString("LABEL_PAPER_INFORMATION");
            PaperName = lookUp.GetString("LABEL_PAPER_NAME");
            PaperType = lookUp.GetString("LABEL_PAPER_TYPE");
        }

        public void PopulateCustomPapers()
        {
            this.CustomPapers = this.GetCustomPapers();
            // With no available slots nothing is selected, and SelectedCustomPaper stays null.
            if (this.CustomPapers.Count > 0)
            {
                this.SelectedCustomPaper = this.CustomPapers[0];
            }
            OnPropertyChanged("CustomPapers");
        }

        public override void Save()
        {
            // The first paper with an empty name shows a warning and returns, so nothing is
            // written and the window stays open.
            foreach (CustomPaperTypeViewModel customPaper in CustomPapers)
            {
                if (string.IsNullOrEmpty(customPaper.CustomPaperName.GetCurrentValue().ToString()))
                {
                    string message = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("NOINPUT_ALERT") + "\n" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PAPER_NAME");
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowMessage(
                        message,
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"),
                        MessageButtonStyle.OK,
                        MessageIconStyle.Warning, null);
                    return;
                }
            }

            this.PropertyList.GetProperty("CustomPaperTypes").Value = this.CustomPaperJSON();
            Close();
        }

        /// <summary>
        /// get custom paper list from the property list
        /// </summary>
        /// <returns>custom paper list</returns>
        public ObservableCollection<CustomPaperTypeViewModel> GetCustomPapers()
        {
            var lookUp = ServiceLocator.Default.GetService<ILocalizedStringLookup>();

            var customPapers = new ObservableCollection<CustomPaperTypeViewModel>();            

            // The slot count ends up as the customize settings' SupportedCustomMediaSizeNo, which
            // replaces this first value.
            int CustomPaperNo = CustomPaperQPBUtil.QPBSupportedCustomMediaTypeNo;
            QPBEditorCustomizeSettings customizeSettings = QPBUtils.GetCustomizeSettings(this.PropertyList);
            CustomPaperNo = customizeSettings.SupportedCustomMediaSizeNo;
            List<string> SupportedCustomPaperTypes = customizeSettings.SupportedCustomPaperTypes;
            // This shared feature holds one option per supported type. Each option's display name
            // is looked up under the RemovePrefix results of "psk:PageMediaType" and of the type,
            // joined by an underscore.
            Feature csPaperTypeFeature = new Feature("QPB_CustomPaperTypeType");
            
            //create a list of all possible custom paper options
            foreach (string paperType in SupportedCustomPaperTypes)
            {
                string paperDisplayName = lookUp.GetString(VALLANOR.V4DriverCommonLib.Util.PrintHelper.RemovePrefix("psk:PageMediaType") + "_" + VALLANOR.V4DriverCommonLib.Util.PrintHelper.RemovePrefix(paperType));
                Option paper = new Option(paperType, paperDisplayName, "");//These options are custom, do not have HostReference
                csPaperTypeFeature.AddOption(paper);
            }

            //retrieve the custom paper names and types
            List<CustomPaperTypeJSON> customPaperTypes = null;
            // Missing, empty or unparsable JSON leaves customPaperTypes null. The empty catch
            // turns a parse failure into the default list below.
            try
            {
                string JSONString = this.PropertyList.GetProperty("CustomPaperTypes").Value;
                if (!string.IsNullOrEmpty(JSONString))
                {
                    customPaperTypes = JsonConvert.DeserializeObject<List<CustomPaperTypeJSON>>(JSONString);
                }
            }
            catch { }
            if (null == customPaperTypes)//not found so use the default values instead
            {
                customPaperTypes = new List<CustomPaperTypeJSON>();

                // Example: with 3 slots the defaults take their names from the "UserCustomType1"
                // to "UserCustomType3" strings, all with the plain media type.
                for (int i = 1; i <= CustomPaperNo; i++)
                {
                    customPaperTypes.Add(new CustomPaperTypeJSON()
                    {
                        DisplayName = lookUp.GetString("UserCustomType" + i.ToString()),
                        Type = KW.MEDIA_TYPE.PLAIN
                    }
                        );
                }
            }
            // A saved list shorter than the slot count is padded with empty entries. For example,
            // 1 saved entry and 3 slots leaves entries 2 and 3 blank. Entries past the slot count
            // are never read by the loop below.
            while (customPaperTypes.Count < CustomPaperNo)
            {
                customPaperTypes.Add(new CustomPaperTypeJSON());
            }
            //generate the custom paper types
            for (int i = 1; i <= CustomPaperNo; i++)
            {
                var customPaperName = new CustomValueSetting("QPB_CustomPaperTypeName" + i.ToString());
                customPaperName.MaxLength = 16;
                // A blank saved name is shown as the localized name for host reference
                // "ns0000:CustomType" plus the two-digit slot number, e.g. CustomType02 for slot
                // 2, rather than the UserCustomType default.
                if (string.IsNullOrEmpty(customPaperTypes[i - 1].DisplayName))
                {
                    string hostReference = "ns0000:CustomType" + i.ToString("D2");

                    string appliedName = lookUp.GetString(VALLANOR.V4DriverCommonLib.Util.PrintHelper.RemovePrefix("psk:PageMediaType") + "_" + VALLANOR.V4DriverCommonLib.Util.PrintHelper.RemovePrefix(hostReference));
                   customPaperName.SetCurrentValue(appliedName);
                }
                else
                {
                    customPaperName.SetCurrentValue(customPaperTypes[i-1].DisplayName);
                }                

                var paperTypeFeature = new Feature("QPB_CustomPaperTypeType" + i.ToString());
                (paperTypeFeature as Feature).OptionList = csPaperTypeFeature.OptionList;

                // An empty saved type falls back to the plain media type.
                string value = KW.MEDIA_TYPE.PLAIN;
                if (!string.IsNullOrEmpty(customPaperTypes[i - 1].Type))//get the saved value
                {
                    value = customPaperTypes[i - 1].Type;
                }

                CustomPaperTypeViewModel customPaperModel = new CustomPaperTypeViewModel(
                    customPaperName,
                    paperTypeFeature,
                    csPaperTypeFeature,
                    i,
                    value);

                //add the paper type to list only if it's both available
                if (customPaperName.IsAvailable && paperTypeFeature.IsAvailable)
                {
                    customPapers.Add(customPaperModel);
                }
            }
           
            return customPapers;
        }

        public string CustomPaperJSON()
        {
            // Entries are written in CustomPapers order, and GetCustomPapers reads them back by
            // position.
            List<CustomPaperTypeViewModel> custompaperTypes = new List<CustomPaperTypeViewModel>(this.CustomPapers);
            List<CustomPaperTypeJSON> result = new List<CustomPaperTypeJSON>();

            foreach (CustomPaperTypeViewModel vm in custompaperTypes)
            {
                /*Check if the value of the custom type name is still the default one, if so we will set it back to blank*/
                string defaultName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("UserCustomType" + vm.CustomPaperNumber);
                string value = vm.CustomPaperName.GetCurrentValue().ToString();
                if (defaultName == vm.CustomPaperName.GetCurrentValue().ToString())
                {
                    value = "";
                }

                result.Add(new CustomPaperTypeJSON()
                {
                    DisplayName = value,
                    Type = vm.PaperTypeFeature.GetCurrentValue().ToString()
                });
            }

            string resultJSONString = JsonConvert.SerializeObject(result, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeHtml }).Replace("\"", "'");//replace double quotes with single quotes

            return resultJSONString;
        }
    }
}
