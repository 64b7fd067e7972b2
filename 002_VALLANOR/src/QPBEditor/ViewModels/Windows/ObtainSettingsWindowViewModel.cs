/*
 * Edits the obtain-device-information settings (automatic retrieval, destination by printer port
 * or IP address, SNMP settings) on cloned properties taken from a PropertyListViewModel, so
 * nothing reaches that list until Save. The constructor clones the properties and wires the SNMP
 * button command, which opens a nested SNMP window on the cloned SNMP property. Save runs
 * CheckIPValid first. Only when it passes does Save copy the clones back, push the SNMP settings
 * and IP address into the PrintHelper singleton, clear an IsCancel property when present, and
 * close the window. Default resets the clones only.
 */
using System.Windows;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel;
using QPBUtil = QPBEditor.Utility.QPBUtils;

namespace QPBEditor.ViewModels.Windows
{
    using Utility;
    using VALLANOR.V4DriverCommonLib.Util;
    using VALLANOR.V4DriverCommonLib.ViewModel;
    using VALLANOR.V4DriverCommonLib.Model.Schema;
    using QPBEditor.Views;

    [System.Reflection.Obfuscation(Exclude = true)] // LC_13_2_20 ニューアーキ対応 ObfuscarでViewModelクラスが変更され、InvalidCastExceptionが発生するので難読化対象外にします。
    class ObtainSettingsWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// Identifier passed to the WindowViewModel base constructor.
        /// </summary>
        public const string WINDOW_ID = "QPB_OBTAIN_SETTINGS_WINDOW";
        /// <summary>
        /// Source property list; the constructor reads clones from it, and only Save writes back to
        /// it.
        /// </summary>
        private PropertyListViewModel _main;

        private Property _destinationSettingsAddress;
        private Property _communityName;
        private Property _snmpSettings;

        #region Commands
        private DelegateCommand _snmpSettingsWindowCommand;

        #endregion

        public BooleanProperty AutoRetrievalSettingsFlag { get; set; }
        public BooleanProperty DestinationSettingsPortFlag { get; set; }
        public BooleanProperty DestinationSettingsAddressFlag { get; set; }

        public ObtainSettingsWindowViewModel(PropertyListViewModel main)
            : base(WINDOW_ID)
        {
            // When main is null nothing below runs, so the flags, the address, the SNMP property
            // and the command all stay null.
            this._main = main;
            if (main != null)
            {
                this.AutoRetrievalSettingsFlag = main.GetProperty("AutoAcquisition").Clone() as BooleanProperty;
                this.DestinationSettingsPortFlag = main.GetProperty("DestCustomize").Clone() as BooleanProperty;
                // Both destination flags are clones of the same DestCustomize property, each given
                // its own localized caption so the view can show them as the two destination
                // choices.
                this.DestinationSettingsPortFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DESTINATION_SETTINGS_PRINTER_PORT");
                this.DestinationSettingsAddressFlag = main.GetProperty("DestCustomize").Clone() as BooleanProperty;
                this.DestinationSettingsAddressFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DESTINATION_SETTINGS_IP_ADDRESS");
                // Both clones start with the same Checked state, so inverting one makes them a
                // pair: with DestCustomize checked the address choice is on and the port choice
                // off, and the reverse when it is unchecked.
                this.DestinationSettingsPortFlag.Checked = !this.DestinationSettingsAddressFlag.Checked;

                this.DestinationSettingsAddress = main.GetProperty("DestAddress").Clone();
                this.SnmpSettings = main.GetProperty("SNMPSettings").Clone();

                // Set the snmp settings button visibility
                var snmpType = QPBUtil.GetCustomizeSettings(main).SNMPSettings;
                // Only the three listed type strings enable the SNMP button; any other value,
                // including null, disables it.
                this.SnmpSettings.IsEnabled = snmpType == "Type1" || snmpType == "Type2" || snmpType == "Type3";
                // The lambda captures snmpType, so the SNMP window always gets the type read here
                // at construction.
                this._snmpSettingsWindowCommand = new DelegateCommand((o) =>
                {
                    // The SNMP window receives the SnmpSettings clone held by this view model, so
                    // whatever it writes to that object is what Save later parses and copies back.
                    WindowViewModelStackController.Current.Push(new SnmpSettingsWindowViewModel(SnmpSettings, snmpType), new WPFWindowWrapper(new SnmpSettingsWindow()));
                });
            }
        }

        /// <summary>
        /// Returns false and shows an input-error message when the IP address choice is selected
        /// (port flag unchecked) and the address is null or empty; an address of only spaces
        /// passes, and with the port choice selected the address is not checked at all.
        /// </summary>
        public bool CheckIPValid()
        {
            
            if (!DestinationSettingsPortFlag.Checked && string.IsNullOrEmpty(DestinationSettingsAddress.Value))
            {
                // The message text is the no-input alert followed by the address label on a new
                // line.
                string noContant = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("NOINPUT_ALERT") + "\n" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DESTINATION_SETTINGS_IP_ADDRESS");
                ServiceLocator.Default.GetService<IMessageHandler>().ShowMessage(noContant, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
                return false;
            }
            return true;
        }

        public override void Save()
        {
            // On a failed check the window stays open and none of the clones are copied.
            if (CheckIPValid())
            {
                // Set the SNMP settings selected by user
                PrintHelper.GetInstance().SnmpSettings = PrintHelper.GetInstance().ParseSnmpSettings(SnmpSettings.Value);
                // Auto Retrieval Settings
                _main.CopyFromProperty(AutoRetrievalSettingsFlag);
                // Destination Settings Printer Port Radio Button
                _main.CopyFromProperty(DestinationSettingsPortFlag);
                // Destination Settings Address Radio Button
                _main.CopyFromProperty(DestinationSettingsAddressFlag);
                // Destination Setting Address TextBox
                _main.CopyFromProperty(DestinationSettingsAddress);
                // SNMP Settings
                _main.CopyFromProperty(SnmpSettings);
                // When the port flag's value is "0" the typed address is parsed; otherwise the
                // address is parsed from the printer port. Any exception from either parse leaves
                // IPAddress as an empty string instead of ending Save.
                try
                {
                    if (DestinationSettingsPortFlag.Value == "0")
                    {
                        PrintHelper.GetInstance().IPAddress = PrintHelper.GetInstance().ParseIPAddress(DestinationSettingsAddress.Value);
                    }
                    else
                    {
                        PrintHelper.GetInstance().IPAddress = PrintHelper.GetInstance().ParseIPAddress(PrintHelper.GetInstance().PortAddress);
                    }
                }
                catch
                {
                    PrintHelper.GetInstance().IPAddress = "";
                }

                // Setting IsCancel to "false" marks the dialog as confirmed; the editor's list
                // holds no such property, and then nothing is copied.
                Property isCancel = this._main.GetProperty("IsCancel");
                if (isCancel != null)
                {
                    isCancel.Value = "false";
                    _main.CopyFromProperty(isCancel);
                }

                Close();
            }
        }

        /// <summary>
        /// Resets only the clones: auto retrieval on, printer port chosen, address cleared. SNMP
        /// settings are left as they are, and nothing reaches the main list until Save.
        /// </summary>
        public override void Default()
        {
            AutoRetrievalSettingsFlag.Checked = true;
            DestinationSettingsPortFlag.Checked = true;
            DestinationSettingsAddressFlag.Checked = false;
            DestinationSettingsAddress.Value = string.Empty;
        }

        /// <summary>
        /// Raises PropertyChanged only when a different Property object is assigned; changing Value
        /// on the current object does not raise it here.
        /// </summary>
        public Property DestinationSettingsAddress
        {
            get { return this._destinationSettingsAddress; }
            set
            {
                if (this._destinationSettingsAddress != value)
                {
                    this._destinationSettingsAddress = value;
                    OnPropertyChanged(nameof(DestinationSettingsAddress));
                }
            }
        }

        public Property CommunityName
        {
            get { return this._communityName; }
            set
            {
                if (this._communityName != value)
                {
                    this._communityName = value;

                    OnPropertyChanged(nameof(CommunityName));
                }
            }
        }

        /// <summary>
        /// Set in the constructor; the SNMP window and Save both work on the object stored here.
        /// </summary>
        public Property SnmpSettings
        {
            get { return this._snmpSettings; }
            set
            {
                if (this._snmpSettings != value)
                {
                    this._snmpSettings = value;
                }
            }
        }

        /// <summary>
        /// Each label getter looks up its localized string again on every read.
        /// </summary>
        public string ObtainSettingsWindowTitle
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_OBTAIN_DEVICE_INFORMATION_SETTINGS_TITLE"); }
        }

        public string AutomaticSettingsLabel
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_AUTOMATIC_RETRIEVAL_SETTINGS"); }
        }

        public string DestinationSettingsLabel
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DESTINATION_SETTINGS"); }
        }

        public string PrinterPortLabel
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DESTINATION_SETTINGS_PRINTER_PORT"); }
        }

        public string IPAddressLabel
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DESTINATION_SETTINGS_IP_ADDRESS"); }
        }

        public string CommunityLabel
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_COMMUNITY_NAME"); }
        }

        public string PasswordLabel
        {
            get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PASSWORD_ACQUIRE_INFORMATION"); }
        }

        string getLocalizationString(string key)
        {
            return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_SNMP_BUTTON");
        }
        public string SnmpSettingsLabel
        {
            get { return getLocalizationString("LABEL_SNMP_BUTTON"); }
        }

        #region Properties - Commands

        // SNMP Settings button
        public DelegateCommand SnmpSettingsWindowCommand
        {
            // Created in the constructor; stays null when the view model was built without a
            // property list.
            get { return this._snmpSettingsWindowCommand; }
        }

        #endregion
    }
}
