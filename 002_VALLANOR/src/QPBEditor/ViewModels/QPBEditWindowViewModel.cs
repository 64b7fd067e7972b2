/*
 * Drives the editor's main window: it resolves the target printer and its port, loads the stored
 * property list, asks for a model when none is set, and then fills the configure and settings
 * tabs. The window stays hidden and disabled until that startup sequence finishes. After that, the
 * same _properties list is shared by the tabs and the model-select dialog. SaveProperties later
 * writes only the dirty entries of that list back through PowerShell.
 */
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4PrinterExtension.Utility;
using VALLANOR.V4PrinterExtension.Views.QPBEdit;
using Newtonsoft.Json;
using QPBEditor.Utility;
using QPBEditor.ViewModels.Settings;
using QPBEditor.ViewModels.Windows;
using QPBEditor.Views.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using WPFWindowWrapper = QPBEditor.Utility.WPFWindowWrapper;

namespace QPBEditor.ViewModels
{
    [Obfuscation(Exclude = true)]
    public class QPBEditWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// Passed to the base class as this window's identifier.
        /// </summary>
        public const string WINDOW_ID = "QPBEDIT_WINDOW";
        private IPrinterExtensionContext _PEContext;

        /// <summary>
        /// The single property list that startup, the tabs and saving all read and write; it is
        /// replaced when device options are saved.
        /// </summary>
        private PropertyListViewModel _properties;
		private ConfigureTabViewModel _configureTab;
        private SettingsTabViewModel _settingTab;
        public QPBEditorWindow MainWindow { get; set; }
        private bool _isEnabled;

        public QPBEditWindowViewModel(QPBEditorWindow mainWindow, IPrinterExtensionContext cx) : base(WINDOW_ID)
        {
            Title = "QPB Editor";
            MainWindow = mainWindow;
            // The window stays disabled until InitializeViewModel reaches its last step.
            IsEnabled = false;
            _PEContext = cx;

            this.InitializeViewModel();

        }

        /// <summary>
        /// Runs the whole startup in a fixed order. It registers services, finds the printer,
        /// rebuilds the print helper for it, and loads properties into that helper. Only then does
        /// it resolve the model and populate the tabs. Each step relies on the one before, so
        /// reordering breaks lookups such as the localized strings and the port address.
        /// </summary>
        public async void InitializeViewModel()
        {
            // The window is hidden while loading, so a half-filled window is never shown; it is
            // made visible again only at the end.
            MainWindow.Visibility = Visibility.Hidden;

            //setup the static service instance with the instance of the service provider
            ServiceLocator.Default = ServiceProvider.Default;

            //initialize the services we need
            ServiceProvider.Default.AddService<ILocalizedStringLookup>(new AppStringLookup());
            ServiceProvider.Default.AddService<IMessageHandler>(new WPFMessageHandler());

            string printerName = "";
            // IsValid starts true and is set false only when no printer name is found.
            IsValid = true;
            printerName = PrintHelper.GetInstance().PrinterName;

            if (string.IsNullOrEmpty(printerName))
            {
                // Show Print Not found dialog.
                ServiceLocator.Default.GetService<IMessageHandler>()
                .ShowMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DEV_SELECT_MESSAGE_PRINTER_NOT_FOUND"),
                             "",
                             MessageButtonStyle.OK,
                             MessageIconStyle.Warning,
                             null);
                IsValid = false;
                return;
            }

            // The raw PortName property may embed a host; when one can be parsed, it replaces the
            // raw string as the port passed to the helper.
            var driverPortName = await PrintHelper.GetInstance().QueryDriverProperty_async(printerName, "PortName");
            var hostName = QPBUtils.GetHostNameFromPortPropertiesString(driverPortName);
            if (!string.IsNullOrEmpty(hostName))
            {
                driverPortName = hostName;
            }

            // The helper is rebuilt for this printer and port, so every later GetInstance call
            // works on that printer.
            PrintHelper.QPBEditor_MakePrintHelper(printerName, driverPortName, _PEContext);

            PrintHelper.GetInstance().RegisterBidiProcessing(new PrintHelper.LoadBidiWindowDelegate(BidiLoading.LoadBidiWindow),
                                                     new PrintHelper.LoadBidiWindowDelegateQPB(BidiLoading.LoadBidiWindowQPB),
                                                     new PrintHelper.CloseBidiWindowDelegate(BidiLoading.CloseBidiWindow));
            // This is read after the rebuild, so it reflects the resolved port; it is handed to
            // the model-select dialog.
            string portaddress = PrintHelper.GetInstance().PortAddress;

            ConfigureTab = new ConfigureTabViewModel();
            SettingTab = new SettingsTabViewModel();

            _properties = QPBUtils.PopulatePropertyListViewModel();

            // Get the file properties
            Dictionary<string, string> fileProperties = new Dictionary<string, string>();
            // A duplicate PropertyName would make Add throw and abort the rest of startup.
            foreach (Property property in _properties.PropertyList)
            {
                fileProperties.Add(property.PropertyName, property.Value);
            }

            PrintHelper.GetInstance().PopulateProperties(fileProperties);

            // The saved SNMP settings and destination, as Obtain Settings applies them, so that
            // model detection and the device reads below use them.
            PrintHelper.GetInstance().SnmpSettings = PrintHelper.GetInstance().ParseSnmpSettings(_properties.GetProperty("SNMPSettings").Value);
            // The saved destination address overrides the detected one only when DestCustomize is
            // exactly "1".
            if (_properties.GetProperty("DestCustomize").Value == "1")
            {
                PrintHelper.GetInstance().IPAddress = PrintHelper.GetInstance().ParseIPAddress(_properties.GetProperty("DestAddress").Value);
            }

            // Get the model info, and perform any reference series mapping
            string qpbModel = _properties.GetProperty("Config_Model").Value.Trim();
            // Only the "NotSpecified" model needs handling here; any other model goes straight on
            // to reference-series mapping.
            switch (qpbModel)
            {
                case "NotSpecified":
                    // The dialog's view model gets the shared _properties list, so the model it
                    // picks is written there and is read back below.
                    SelectModelWindowViewModel viewModel = new SelectModelWindowViewModel(_properties, portaddress, false);
                    SelectModelWindow modelWindow = new SelectModelWindow(false);
                    viewModel.WindowView = modelWindow;
                    
                    double topMiddle = 0.0;
                    if (Double.TryParse(MainWindow.PETopMid, out topMiddle))
                    {
                        // Centres the dialog vertically on the extension's midpoint; for example,
                        // PETopMid "500" with a Height of 200 gives a Top of 400. Unparsable text
                        // leaves the default position.
                        modelWindow.Top = topMiddle - modelWindow.Height / 2;
                    }

                    double leftMiddle = 0.0;
                    if (Double.TryParse(MainWindow.PELeftMid, out leftMiddle))
                    {
                        modelWindow.Left = leftMiddle - modelWindow.Width / 2;
                    }
                                        
                    WindowViewModelStackController.Current.Push(viewModel, new WPFWindowWrapper(modelWindow));

                    // user has selected the model
                    qpbModel = _properties.GetProperty("Config_Model").Value;
                    if (qpbModel == "NotSpecified")
                    {
                        MainWindow.Close();
                        return;
                    }
                    break;
            }

            // Set any data needed for execution of scripts
            var installableOptionList = _properties.GetProperty("InstallableOptionList");
            if (installableOptionList != null)
            {
                // FirstOrDefault on a dictionary yields a default pair with a null Value when no
                // "Config_Model" key exists, which the check below catches.
                var optionItems = JsonConvert.DeserializeObject<Dictionary<string, List<OptionListItemViewModel>>>(
                    installableOptionList.Value).Where(p => p.Key == "Config_Model").FirstOrDefault();
                if (optionItems.Value != null)
                {
                    // Determine if a reference series should be used for the model instead of the model name
                    var printerDevice = optionItems.Value.Find(p => p.Name == qpbModel);
                    if (printerDevice != null)
                    {
                        // Falls back to SeriesName when no ReferenceSeries is given, so the helper
                        // always gets a series name for the model.
                        var referenceSeries = printerDevice.ReferenceSeries != null ? printerDevice.ReferenceSeries : printerDevice.SeriesName;
                        PrintHelper.GetInstance().QPBEditor_SetModel(printerDevice.Name, referenceSeries, printerDevice.OAPIVersion);
                    }
                }
            }

            // The configure tab is awaited before the settings tab and visibility update, so the
            // window is shown only with both tabs filled.
            await ConfigureTab.PopulatePropertyList(_properties, this);
            SettingTab.PopulateSettingsTabViewModel(_properties);
            MainWindow.SetVisibility();
            IsEnabled = true;
            MainWindow.Visibility = Visibility.Visible;
        }

        public ConfigureTabViewModel ConfigureTab
        {
            get { return _configureTab; }
            set
            {
                if (_configureTab != value)
                {
                    _configureTab = value;
                    OnPropertyChanged("ConfigureTab");
                }
            }
        }

        public SettingsTabViewModel SettingTab
        {
            get { return _settingTab; }
            set
            {
                if (_settingTab != value)
                {
                    _settingTab = value;
                    OnPropertyChanged("SettingTab");
                }
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Replaces _properties with the list returned from the configure tab, so the saving loop
        /// sees the edited device options.
        /// </summary>
        public void SaveDeviceOptions()
        {
            _properties = ConfigureTab.SaveDeviceOptionList(_properties);
        }

        /// <summary>
        /// Returns false and saves nothing when the configure tab reports an invalid passphrase. On
        /// the success path it blocks closing while the save runs, then sets CanClose back to true
        /// and returns true.
        /// </summary>
        public async Task<bool> SaveProperties()
        {
            if (ConfigureTab.CheckPassphraseIsValid())
            {
                IsEnabled = false;
                CanClose = false;

                // Paper settings per tray are captured only while their grid is visible, so a
                // hidden grid leaves the stored value untouched.
                if (MainWindow.PaperTrayInformationGrid.Visibility == Visibility.Visible)
                {
                    _properties.GetProperty("PaperSettingsPerTray").Value = ConfigureTab.GetPaperSettingsJSON();
                }

                SaveDeviceOptions();

                QPBPropertySetter qpbPropertySetter = new QPBPropertySetter();
                foreach (Property property in _properties.PropertyList)
                {
                    // Only properties marked dirty are queued. JSON-valued ones are reformatted
                    // first so that PowerShell receives them in a form it accepts.
                    if (property.IsDirty)
                    {
                        if (property.IsValueTypeJsonString)
                        {
                            property.Value = PrintHelper.GetInstance().reassembleJsonStringForPowerShell(property.Value);
                        }
                        qpbPropertySetter.AddProperty(property);
                    }
                }

                // The administrator customization string is written only when the settings factory
                // reports a change.
                if (QPBSettingViewModelFactory.GetInstance().IsUpdated)
                {
                    string customizeValue = QPBSettingViewModelFactory.GetInstance().AdminCustomizeQPB;
                    PrintHelper.GetInstance().SetQueuePropertyBagString("AdministratorCustomize", customizeValue);
                }

                PrintHelper.GetInstance().SaveRenewalInfo();

                await qpbPropertySetter.SavePropertiesToPowerShellAsync(PrintHelper.GetInstance().PrinterName);

                CanClose = true;
                return true;

            }
            return false;
        }

        public override void Cancel()
        {
            // The configure tab cancels its own edits before the window closes.
            ConfigureTab.ConfigureTabCancel();
            base.Close();
        }

        /// <summary>
        /// Reloads the property list when it is null, has no PropertyList, or has zero entries;
        /// otherwise it returns the list already in use.
        /// </summary>
        public PropertyListViewModel GetPropertyList()
        {
            if (_properties == null || _properties.PropertyList == null || _properties.PropertyList.Count() == 0)
            {
                _properties = QPBUtils.PopulatePropertyListViewModel();
            }
            return _properties;
        }

        public bool IsValid { get; set; }
    }
}
