/*
 * Manages the overlay print setting. InitViewModel reads the "ns0000:JobOverlayPrint" mode, hides
 * the whole view when the mode is unavailable, and otherwise creates the Edit command and re-runs
 * Update on every change of the mode. Update turns the mode into UI state. Host shows the enabled
 * overlay list, Device shows a text summary of the front and back device overlays, and Off shows
 * an empty text box. The Edit button is enabled for Host and Device, and opens the matching editor
 * window.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System;
using System.Collections.ObjectModel;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class OverlaySettingViewModel : SettingViewModel
    {
        /// <summary>
        /// These device overlay fields are filled lazily by Update the first time Device mode is
        /// shown with an empty OverlayList.
        /// </summary>
        private DeviceOverlayList _deviceOverlayList;
        private Feature _printOnFrontSide;
        private Feature _printOnBackSide;
        private bool _isShowListBox;
        private bool _isShowTextBox;
        private string _overlayText;
        /// <summary>
        /// Set by Update and read by canEditOverlays; the command is told to re-query after each
        /// Update.
        /// </summary>
        private bool _isEditButtonEnabled;
        private bool _isOverlayListEnabled;
        private PrinterSetting _frontSideOverlayID;
        private PrinterSetting _backSideOverlayID;

        public PrinterSetting OverlayMode
        {
            get;
            set;
        }

        public PrinterSetting SelectedOverlay
        {
            get;
            set;
        }

        public ObservableCollection<string> OverlayList
        {
            get;
            set;
        }

        public OverlaySettingViewModel()
        { }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        public string ButtonDisplayName
        {
            get;
            set;
        }

        public void InitViewModel()
        {
            var settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;

            OverlayMode = settings.SettingsList["ns0000:JobOverlayPrint"];
            IsAvailable = OverlayMode.IsAvailable;
            IsVisible = IsAvailable;
            // If the mode is unavailable, nothing else is set up: no command, no subscription and
            // no Update.
            if (!OverlayMode.IsAvailable)
                return;

            SelectedOverlay = settings.SettingsList["ns0000:JobOverlayFilename"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                .GetString(PrintHelper.RemovePrefix("ns0000:JobOverlayPrint"));
            ButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                .GetString("LABEL_EDIT_ELLIP");

            EditOverlaysCommand = new DelegateCommand(canEditOverlays, showEditOverlays);

            // Only changes to this one mode setting trigger Update; changes to the front or back
            // overlay IDs alone do not.
            OverlayMode.SettingChanged += CurrentPrintSettings_PrinterSettingChanged;

            Update();
        }

        public bool IsOverlayListEnabled
        {
            get
            {
                return _isOverlayListEnabled;
            }
            set
            {
                _isOverlayListEnabled = value;
                OnPropertyChanged("IsOverlayListEnabled");
            }
        }

        public DelegateCommand EditOverlaysCommand
        {
            get;
            set;
        }

        public bool IsShowListBox
        {
            get
            {
                return _isShowListBox;
            }
            set
            {
                _isShowListBox = value;
                OnPropertyChanged("IsShowListBox");
            }
        }

        public bool IsShowTextBox
        {
            get
            {
                return _isShowTextBox;
            }
            set
            {
                _isShowTextBox = value;
                OnPropertyChanged("IsShowTextBox");
            }
        }

        public String OverlayText
        {
            get
            {
                return _overlayText;
            }
            set
            {
                _overlayText = value;
                OnPropertyChanged("OverlayText");
            }
        }

        /// <summary>
        /// CanExecute returns the flag cached by Update rather than reading the mode itself.
        /// </summary>
        private Boolean canEditOverlays(Object o)
        {
            return _isEditButtonEnabled;
        }

        /// <summary>
        /// Host opens the factory's "OverlayPrint" window and Device opens the device overlay
        /// editor. Any other mode does nothing.
        /// </summary>
        private void showEditOverlays(Object o)
        {
            if (OverlayMode.GetCurrentValue().Equals("ns0000:Host"))
            {
                WindowViewModelStackController.Current.Push(WindowViewModelFactory.GetWindowViewModel(this, "OverlayPrint"), true);
            }
            else if (OverlayMode.GetCurrentValue().Equals("ns0000:Device"))
            {
                WindowViewModelStackController.Current.Push(new EditDeviceOverlayWindowViewModel(this), true);
            }
        }

        /// <summary>
        /// Gives the localized "no overlay" label when the side's feature has its first option
        /// unchecked. Otherwise it gives the name of the device overlay with that ID, which needs
        /// _deviceOverlayList to be loaded.
        /// </summary>
        private string getOverlayText(int id, Feature f)
        {
            if (!f.IsFirstOptionChecked)
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                    .GetString("LABEL_DEVICE_OVERLAY_NO");

            return _deviceOverlayList.GetOverlayByID(id).Name;
        }

        public void Update()
        {
            // Only these three values are recognised. Any other value leaves all three false,
            // which hides both boxes and disables Edit.
            bool isDeviceOverlaySelected = OverlayMode.GetCurrentValue().Equals("ns0000:Device");
            bool isHostOverlaySelected = OverlayMode.GetCurrentValue().Equals("ns0000:Host");
            bool isOverlayOff = OverlayMode.GetCurrentValue().Equals("ns0000:Off");

            _isEditButtonEnabled = isHostOverlaySelected | isDeviceOverlaySelected;
            IsOverlayListEnabled = isHostOverlaySelected;

            IsShowListBox = isHostOverlaySelected;
            // Off and Device both use the text box. Off ends up with empty text through the else
            // branch below.
            IsShowTextBox = isOverlayOff | isDeviceOverlaySelected;
            if (isDeviceOverlaySelected)
            {
                // The device data is loaded only when OverlayList is null or empty. If the user
                // has no saved overlays, the list stays empty and the load repeats on each Device
                // update.
                if (OverlayList == null || OverlayList.Count == 0)
                {
                    var settings = PrintSettingsManager.GetInstance().CurrentPrintSettings;

                    OverlayList = OverlayListUtil.GetOverlayList();

                    settings.DeviceOverlayList.GetMachineOverlaysDiscreet();
                    _deviceOverlayList = settings.DeviceOverlayList;

                    _backSideOverlayID = settings.SettingsList["ns0000:JobDeviceOverlayBackSideID"];
                    _frontSideOverlayID = settings.SettingsList["ns0000:JobDeviceOverlayFrontSideID"];

                    _printOnFrontSide =
                        settings.SettingsList["ns0000:JobDeviceOverlayPrintOnFrontSide"] as Feature;
                    _printOnBackSide =
                        settings.SettingsList["ns0000:JobDeviceOverlayPrintOnBackSide"] as Feature;
                }

                // Convert.ToInt16 parses the stored IDs and widens the result to int. A
                // non-numeric value throws FormatException, and a value outside the Int16 range
                // throws OverflowException.
                int frontSideOverlayID = Convert.ToInt16(_frontSideOverlayID.GetCurrentValue());
                int backSideOverlayID = Convert.ToInt16(_backSideOverlayID.GetCurrentValue());

                if (_printOnFrontSide != null)
                {
                    // This builds four lines: the front label, the indented front overlay, the
                    // back label and the indented back overlay. For example: "Front\n
                    // None\nBack\n    Logo".
                    OverlayText =
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                        .GetString("LABEL_DEVICE_OVERLAY_FRONT") + "\n" +
                    "    " + getOverlayText(frontSideOverlayID, _printOnFrontSide) + "\n" +
                    ServiceLocator.Default.GetService<ILocalizedStringLookup>()
                        .GetString("LABEL_DEVICE_OVERLAY_BACK") + "\n" +
                    "    " + getOverlayText(backSideOverlayID, _printOnBackSide);
                }
            }
            else
            {
                OverlayText = "";
            }

            // EditOverlaysCommand is assigned in InitViewModel before Update first runs. Raising
            // here makes the Edit button pick up the new _isEditButtonEnabled.
            EditOverlaysCommand.RaiseCanExecuteChanged();
        }

        private void CurrentPrintSettings_PrinterSettingChanged(string settingName)
        {
            Update();
        }
    }
}
