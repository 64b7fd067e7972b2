/*
 * Lets the user pick a printer model for a property list, either from a list or by asking the
 * device. The constructor builds ModelList from the "Config_Model" entry of the
 * InstallableOptionList JSON, tags each model with a printer type from the driver's SeriesList,
 * and preselects the model named by the Config_Model property. AutoObtainDeviceCommand runs
 * AutoObtainDevice, which queries the device at PrintHelper's IP address off the UI thread and
 * selects the model it reports. Save writes the selected name back to Config_Model and to the
 * shared device settings, or warns and keeps the window open when nothing is selected.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using Newtonsoft.Json;
using QPBEditor.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Threading.Tasks;

namespace QPBEditor.ViewModels.Windows
{
    [Obfuscation(Exclude = true)]
    internal class SelectModelWindowViewModel : VALLANOR.V4DriverCommonLib.ViewModel.WindowViewModel
    {
        public const string WINDOW_ID = "QPB_SELECT_MODEL_WINDOW";
        public List<OptionListItemViewModel> ModelList { get; set; }
        public OptionListItemViewModel SelectedModel { get; set; }
        public DeviceOption ModelSetting;
        public string PortIPAddress { get; set; }
        public bool CancelIsVisible { get; set;}
        private VALLANOR.V4DriverCommonLib.Util.DelegateCommand _autoObtainDeviceCommand;
        public VALLANOR.V4DriverCommonLib.Util.DelegateCommand AutoObtainDeviceCommand { get { return _autoObtainDeviceCommand; } }
        private PropertyListViewModel PropertyList;

        /// <summary>
        /// Maps each series name in the driver's "SeriesList" JSON to its printer type as a string.
        /// Series names must be unique, since Dictionary.Add throws on a repeated key.
        /// </summary>
        private Dictionary<string, string> parseSeries()
        {
            List<SeriesClass> series = JsonConvert.DeserializeObject<List<SeriesClass>>(PrintHelper.GetInstance().GetDriverPropertyBagString("SeriesList"));
            Dictionary<string, string> translated = new Dictionary<string, string>();
            foreach (SeriesClass s in series)
            {
                translated.Add(s.Name, s.PrinterType.ToString());
            }
            return translated;
        }

        public SelectModelWindowViewModel(PropertyListViewModel _propertyList, string _ipAddress, bool hasCancel = true) : base(WINDOW_ID)
        {
            PropertyList = _propertyList;
            PortIPAddress = _ipAddress;

            Property InstallableOptionList = PropertyList.GetProperty("InstallableOptionList");
            if (InstallableOptionList != null)
            {
                // The property value is a JSON object keyed by option name, and only the
                // "Config_Model" list is kept. When that key is absent, FirstOrDefault yields a
                // default pair whose Value is null, which the next check catches and which leaves
                // ModelList null.
                KeyValuePair<string, List<OptionListItemViewModel>> ModelProp = JsonConvert.DeserializeObject<Dictionary<string, List<OptionListItemViewModel>>>(InstallableOptionList.Value).Where(p => p.Key == "Config_Model").FirstOrDefault();

                if (ModelProp.Value != null)
                {
                    List<OptionListItemViewModel> models = ModelProp.Value;
                    // The "NotSpecified" entry is dropped so it can't be offered or saved as a
                    // model.
                    OptionListItemViewModel unspecifiedValue = models.Find(p => p.Name == "NotSpecified");
                    if (unspecifiedValue != null)
                    {
                        models.Remove(unspecifiedValue);
                    }
                    Dictionary<string, string> translatedSeries = parseSeries();
                    foreach (OptionListItemViewModel model in models)
                    { 
                        // A model's ReferenceSeries, when set, takes the place of its own
                        // SeriesName for the lookup. A series not found in the map leaves
                        // PrinterType as it was deserialized.
                        string currentSeries = (model.ReferenceSeries != null)? model.ReferenceSeries: model.SeriesName;
                        if (translatedSeries.ContainsKey(currentSeries))
                        {
                            string printerType = translatedSeries[currentSeries];
                            model.PrinterType = printerType;
                        }
                    }
                    ModelList = models;
                }
            }

            // Preselects the model already stored in the property list; a stored name that isn't
            // in ModelList leaves the selection null.
            Property model_config = PropertyList.GetProperty("Config_Model");
            if (model_config != null)
            {
                SetSelectedModel(model_config.Value);
            }
            this._autoObtainDeviceCommand = new VALLANOR.V4DriverCommonLib.Util.DelegateCommand(new Action<object>(o => this.AutoObtainDevice()));
            
            // Exposes hasCancel to the view, so passing false hides the Cancel option for a window
            // that must end with a model chosen.
            if (hasCancel)
            {
                CancelIsVisible = true;
            }
            else
            {
                CancelIsVisible = false;
            }
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("QPBEditor_ModelList_Title");
        }

        public void SetSelectedModel(string modelName)
        {
            // Matches on Name only. A name with no match sets SelectedModel to null, which Save
            // then rejects with a warning.
            SelectedModel = ModelList.Where(p => p.Name == modelName).FirstOrDefault();
            OnPropertyChanged("SelectedModel");
        }

        private Task UpdateDeviceModelAsync(Property autoConfig, Property openAPIFunctionVersion, string ipAddress)
        {
            // The device query runs on a thread-pool thread, so SetSelectedModel and its change
            // notification run there too. A null or empty model name keeps the current selection.
            return Task.Run(() =>
            {
                string modelName = ObtainDeviceUtil.UpdateDeviceModel(autoConfig, openAPIFunctionVersion, PrintHelper.GetInstance().IPAddress);
                if(!string.IsNullOrEmpty(modelName))
                {
                    SetSelectedModel(modelName);
                }
            });
        }

        public async void AutoObtainDevice()
        {
            // Without an IP address there is nothing to query, so this shows a warning and returns
            // before the progress window opens.
            if (string.IsNullOrEmpty(PrintHelper.GetInstance().IPAddress))
            {
                string setIpAddressMessage = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OBTAIN_SETTINGS_ALERT1");
                string title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_WARNING_ALERT");

                ServiceLocator.Default.GetService<IMessageHandler>().ShowInformationMessage(
                    setIpAddressMessage,
                    title);
                return;
            }

            try
            {
                // The progress window is opened before the query and closed on both the success
                // path and the failure path below.
                PrintHelper.GetInstance().LoadBidiWindow(this);
                Property autoConfig = PropertyList.GetProperty("AutoConfig");
                Property openAPIFunctionVersion = PropertyList.GetProperty("OAPIFunctionVersionMapping");
                // Exceptions thrown inside the task surface at this await and are handled by the
                // catch below.
                await UpdateDeviceModelAsync(autoConfig, openAPIFunctionVersion, PrintHelper.GetInstance().IPAddress);
                PrintHelper.GetInstance().CloseBidiWindow(this);
            }
            catch
            {
                PrintHelper.GetInstance().CloseBidiWindow(this);
                string message = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OBTAIN_SETTINGS_ALERT1");
                string title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_CONS_CONFIRM");

                ServiceLocator.Default.GetService<IMessageHandler>().ShowInformationMessage(WindowView,
                    message,
                    title);
            }
        }

        public override void Save()
        {
            if (null == SelectedModel)
            {
                //no model is selected so show error message and stay on this screen
                string message = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("QPBEditor_ModelList_Select_Message");
                string title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("QPBEditor_ModelList_Select_Title");

                ServiceLocator.Default.GetService<IMessageHandler>().ShowMessage(
                    message,
                    title,
                    MessageButtonStyle.OK,
                    MessageIconStyle.Warning,
                    null);
            }
            else
            {
                // The chosen name is written both to the Config_Model property and to the
                // Config_Model entry of the shared DeviceSettingsCollection. Either target may be
                // missing, and that write is then skipped; the ModelSetting field receives the
                // settings entry.
                Property modelConfig = PropertyList.GetProperty("Config_Model");
                if (modelConfig != null)
                {
                    modelConfig.Value = SelectedModel.Name;
                }

                if (DeviceSettingsCollection.GetInstance().SettingsList.TryGetValue("Config_Model", out ModelSetting))
                {
                    ModelSetting.SetCurrentlySelectedOption(SelectedModel.Name);
                }
                Close();
            }
        }
        public string AutoString { get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("QPBEditor_ModelList_Auto"); } }
        public string ModelString { get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("QPBEditor_ModelList_Model"); } }
        public string ColorString { get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DvSel_NS_Color"); } }
    }
}
