using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QPBEditor.Utility;
using QPBEditor.ViewModels.Settings;
using QPBEditor.ViewModels.Windows;
using QPBEditor.Views.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using WPFWindowWrapper = QPBEditor.Utility.WPFWindowWrapper;

namespace QPBEditor.ViewModels
{
    /// <summary>
    /// The editor's configuration tab: the model and installable options (driven through
    /// DeviceSettingsCollection and its constraints), the encryption passphrase and the paper per
    /// tray, with the buttons that open the obtain-settings, paper tray, set-paper and
    /// administrator-customize windows.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class ConfigureTabViewModel : ViewModelBase
    {
        private PropertyListViewModel _properties;
        private WindowViewModel _mainViewModel;
        private List<PaperSettingsProperty> _paperSettings;
        private DelegateCommand _obtainSettingsCommand;
        private DelegateCommand _obtainDeviceOptionsCommand;
        private DelegateCommand _paperTraySettingsCommand;
        private DelegateCommand _setPaperCommand;
        private DelegateCommand _adminCustomizeCommand;

        /// <summary>
        /// The commands read the property list when they run, so they open their windows only
        /// after PopulatePropertyList.
        /// </summary>
        public ConfigureTabViewModel()
        {
            _paperSettings = new List<PaperSettingsProperty>();

            _obtainSettingsCommand = new DelegateCommand(obj =>
            {
                WindowViewModelStackController.Current.Push(new ObtainSettingsWindowViewModel(_properties), new WPFWindowWrapper(new ObtainSettingsWindow()));
            });

            _obtainDeviceOptionsCommand = new DelegateCommand(obj =>
            {
                ObtainDeviceOptions();
            });

            _paperTraySettingsCommand = new DelegateCommand(obj =>
            {
                WindowViewModelStackController.Current.Push(new PaperTraySettingsWindowViewModel(_properties, _paperSettings), new WPFWindowWrapper(new PaperTraySettingsWindow()));
                OnPropertyChanged("PaperSettings");
            });

            _setPaperCommand = new DelegateCommand(obj =>
            {
                WindowViewModelStackController.Current.Push(new SetPaperWindowViewModel(_properties), new WPFWindowWrapper(new SetPaperWindow()));
            });

            _adminCustomizeCommand = new DelegateCommand(obj =>
            {
                WindowViewModelStackController.Current.Push(new AdminCustomizeWindowViewModel(_properties), new WPFWindowWrapper(new AdminCustomizeWindow()));
            });
        }

        /// <summary>
        /// Builds the installable options from the InstallableOptionList JSON (setting name to its
        /// options), each set to the value the queue bag holds, or to its first option. The
        /// series' AvailableOptionList filters them and the InstallableOptionCst constraints run
        /// over them without asking the user. With automatic retrieval on, the settings last
        /// obtained from the device for this model are put back. The paper per tray is read from
        /// the queue bag.
        /// </summary>
        public Task PopulatePropertyList(PropertyListViewModel properties, QPBEditWindowViewModel mainViewModel)
        {
            _properties = properties;
            _mainViewModel = mainViewModel;

            DeviceSettingsCollection collection = DeviceSettingsCollection.GetInstance();
            collection.InstallableDeviceSettings.Clear();

            Property installableOptionList = properties.GetProperty(QPBUtils.CONSTANTS.INSTALLABLE_OPTION_LIST);
            if (installableOptionList != null && !string.IsNullOrEmpty(installableOptionList.Value))
            {
                var optionLists = JsonConvert.DeserializeObject<Dictionary<string, List<OptionListItemViewModel>>>(installableOptionList.Value);
                foreach (var optionList in optionLists)
                {
                    foreach (OptionListItemViewModel item in optionList.Value)
                    {
                        item.IsEnabled = true;
                        item.IsVisible = true;
                    }
                    DeviceOption option = new DeviceOption();
                    option.PropertyName = optionList.Key;
                    option.OptionList = optionList.Value;

                    Property current = properties.GetProperty(optionList.Key);
                    option.SetCurrentlySelectedOption(current != null ? current.Value : null);
                    option.ParentCollection = collection;
                    collection.InstallableDeviceSettings.Add(optionList.Key, option);
                }
            }

            Property availableOptionList = properties.GetProperty(QPBUtils.CONSTANTS.AVAILABLE_OPTION_LIST);
            if (availableOptionList != null)
            {
                collection.LoadAvailableOptionList(availableOptionList.Value);
            }
            collection.ResetSettingsList(PrintHelper.GetInstance().CurrentSeries);

            Property installableOptionCst = properties.GetProperty(QPBUtils.CONSTANTS.INSTALLABLE_OPTION_CST);
            if (installableOptionCst != null && !string.IsNullOrEmpty(installableOptionCst.Value))
            {
                collection.LoadHideConstraints(installableOptionCst.Value);
            }
            collection.DoConstraints(null, true, false);

            BooleanProperty autoRetrieval = properties.GetProperty(QPBUtils.CONSTANTS.AUTO_RETRIEVAL_SETTINGS_FLAG) as BooleanProperty;
            if (autoRetrieval != null && autoRetrieval.Checked)
            {
                collection.ResetSettingsListWithAutoSettings();
            }

            EncryptionPassphrase = properties.GetProperty(QPBUtils.CONSTANTS.ENCRYPTION_PASSPHRASE);
            EncryptionPassphraseFlag = properties.GetProperty(QPBUtils.CONSTANTS.ENCRYPTION_PASSPHRASE_FLAG) as BooleanProperty;

            Property paperSettingsPerTray = properties.GetProperty(QPBUtils.CONSTANTS.PAPER_SETTINGS_PER_TRAY);
            if (paperSettingsPerTray != null)
            {
                paperSettingsPerTray.IsValueTypeJsonString = true;
            }
            _paperSettings = new DevicePaperSettingsCollection().GetPaperSettingsPerTrayFromQPB();

            OnPropertyChanged("DeviceOptions");
            OnPropertyChanged("EncryptionPassphrase");
            OnPropertyChanged("EncryptionPassphraseFlag");
            OnPropertyChanged("PaperSettings");
            return Task.FromResult(true);
        }

        /// <summary>
        /// The options shown: those of the model's series, in the order of the option list.
        /// </summary>
        public ObservableCollection<DeviceOption> DeviceOptions
        {
            get { return new ObservableCollection<DeviceOption>(DeviceSettingsCollection.GetInstance().SettingsList.Values); }
        }

        public Property EncryptionPassphrase { get; private set; }

        public BooleanProperty EncryptionPassphraseFlag { get; private set; }

        public List<PaperSettingsProperty> PaperSettings
        {
            get { return _paperSettings; }
        }

        /// <summary>
        /// With the passphrase switched on it must not be empty; otherwise the user is told and
        /// nothing may be saved. Its length and characters are kept in range by the property
        /// itself (20 ASCII characters).
        /// </summary>
        public bool CheckPassphraseIsValid()
        {
            if (EncryptionPassphraseFlag == null || !EncryptionPassphraseFlag.Checked)
            {
                return true;
            }

            if (EncryptionPassphrase == null || string.IsNullOrEmpty(EncryptionPassphrase.Value))
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(QPBUtils.CONSTANTS.ENCRYPTION_PASSPHRASE));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Puts the selected installable options into the property list (each Config_* property
        /// that the list holds) and stores the settings last obtained from the device.
        /// </summary>
        public PropertyListViewModel SaveDeviceOptionList(PropertyListViewModel properties)
        {
            foreach (DeviceOption option in DeviceSettingsCollection.GetInstance().SettingsList.Values)
            {
                Property property = properties.GetProperty(option.PropertyName);
                if (property != null && option.SelectedOption != null)
                {
                    property.Value = option.SelectedOption.Name;
                }
            }
            DeviceSettingsCollection.GetInstance().SaveAutoSettingsListInQPB();
            return properties;
        }

        /// <summary>
        /// The paper per tray as the queue bag keeps it: the current series' trays by name, each
        /// with its size, direction, type and index; other series already stored are kept.
        /// </summary>
        public string GetPaperSettingsJSON()
        {
            JObject all = new JObject();
            Property stored = _properties == null ? null : _properties.GetProperty(QPBUtils.CONSTANTS.PAPER_SETTINGS_PER_TRAY);
            if (stored != null && !string.IsNullOrWhiteSpace(stored.Value))
            {
                try
                {
                    all = JObject.Parse(stored.Value.Replace("'", "\""));
                }
                catch (Exception)
                {
                    all = new JObject();
                }
            }

            JObject trays = new JObject();
            foreach (PaperSettingsProperty tray in _paperSettings)
            {
                trays[tray.InputTrayName] = new JObject(
                    new JProperty("size", tray.selectedPaperSize),
                    new JProperty("direction", tray.selectedInputDirection),
                    new JProperty("type", tray.selectedPaperType),
                    new JProperty("selectedSize", tray.selectedPaperSize),
                    new JProperty("selectedDirection", tray.selectedInputDirection),
                    new JProperty("selectedType", tray.selectedPaperType),
                    new JProperty("trayIndex", tray.InputTrayIndex));
            }
            all[PrintHelper.GetInstance().CurrentSeries ?? string.Empty] = trays;
            return all.ToString(Formatting.None);
        }

        /// <summary>
        /// Drops what the tab keeps for saving: the administrator customization made in this
        /// session is not written.
        /// </summary>
        public void ConfigureTabCancel()
        {
            QPBSettingViewModelFactory.GetInstance().AdminCustomizeQPB = string.Empty;
        }

        /// <summary>
        /// Reads the installed options from the device (SNMP, with the loading window shown) and
        /// keeps them as the settings last obtained; a device that does not answer leaves the
        /// options as they were and the user is told.
        /// </summary>
        public async void ObtainDeviceOptions()
        {
            if (string.IsNullOrEmpty(PrintHelper.GetInstance().IPAddress))
            {
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInformationMessage(
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("OBTAIN_SETTINGS_ALERT1"),
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_WARNING_ALERT"));
                return;
            }

            Property autoConfig = _properties.GetProperty(QPBUtils.CONSTANTS.AUTOCONFIG);
            Property oapiFunctionVersion = _properties.GetProperty(QPBUtils.CONSTANTS.OAPI_FUNCTION_VERSION_MAPPING);
            try
            {
                PrintHelper.GetInstance().LoadBidiWindow(_mainViewModel);
                await Task.Run(() => ObtainDeviceUtil.UpdateDeviceOptions(autoConfig, oapiFunctionVersion));
                DeviceSettingsCollection.GetInstance().SetAutoSettingsList();
                PrintHelper.GetInstance().CloseBidiWindow(_mainViewModel);
            }
            catch
            {
                PrintHelper.GetInstance().CloseBidiWindow(_mainViewModel);
                ServiceLocator.Default.GetService<IMessageHandler>().ShowInformationMessage(
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_PRINTERS_CANNOT_CONNECT"),
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_CONS_CONFIRM"));
            }
            OnPropertyChanged("DeviceOptions");
        }

        public DelegateCommand ObtainSettingsCommand { get { return _obtainSettingsCommand; } }
        public DelegateCommand ObtainDeviceOptionsCommand { get { return _obtainDeviceOptionsCommand; } }
        public DelegateCommand PaperTraySettingsCommand { get { return _paperTraySettingsCommand; } }
        public DelegateCommand SetPaperCommand { get { return _setPaperCommand; } }
        public DelegateCommand AdminCustomizeCommand { get { return _adminCustomizeCommand; } }

        public string ObtainSettingsLabel
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_OBTAIN_DEVICE_INFORMATION_SETTINGS_TITLE"); }
        }

        public string PaperTrayInformationLabel
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PAPER_TRAY_INFORMATION"); }
        }

        public string PaperTraySettingsLabel
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PAPER_TRAY_SETTINGS"); }
        }

        public string SetPaperLabel
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_SET_PAPER_TITLE"); }
        }

        public string AdminCustomizeLabel
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("Dlg_AdminCustomize"); }
        }
    }
}
