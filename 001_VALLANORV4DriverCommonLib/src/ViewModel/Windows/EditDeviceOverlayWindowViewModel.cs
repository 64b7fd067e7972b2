using System;
using System.Collections.ObjectModel;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// Device overlay dialog: which of the printer's overlays is printed on the front and on the
    /// back, with their pages, overwrite, colour and density. The overlay slots are copies of the
    /// list read from the printer; the browse dialog picks a slot into FrontOverlay or BackOverlay.
    /// Save writes the chosen slot IDs and copies the settings back.
    /// </summary>
    public class EditDeviceOverlayWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "EDIT_DEVICE_OVERLAY_WINDOW";

        private PrintSettingsCollection copy;
        private OverlaySettingViewModel _overlaySetting;

        private string[] settings = new string[] {
            KW.DEVICE_OVERLAY.PRINT_ON_FRONT_SIDE,
            KW.DEVICE_OVERLAY.PRINT_ON_BACK_SIDE,
            KW.DEVICE_OVERLAY.PAGES,
            KW.DEVICE_OVERLAY.FRONT_SIDE_OVERWRITE,
            KW.DEVICE_OVERLAY.BACK_SIDE_OVERWRITE,
            KW.DEVICE_OVERLAY.FRONT_SIDE_COLOR,
            KW.DEVICE_OVERLAY.BACK_SIDE_COLOR,
            KW.DEVICE_OVERLAY.FRONT_SIDE_DENSITY,
            KW.DEVICE_OVERLAY.BACK_SIDE_DENSITY,
            KW.DEVICE_OVERLAY.FRONT_SIDE_OVERLAY_ID,
            KW.DEVICE_OVERLAY.BACK_SIDE_OVERLAY_ID,
            KW.DEVICE_OVERLAY.SAME_BACK_AND_FRONT
        };

        /// <summary>
        /// The overlay slots with the front side's choice selected.
        /// </summary>
        public DeviceOverlayList FrontOverlay { get; set; }

        /// <summary>
        /// The overlay slots with the back side's choice selected.
        /// </summary>
        public DeviceOverlayList BackOverlay { get; set; }

        /// <summary>
        /// One row per detail of the two chosen overlays: name, size, orientation, colour,
        /// resolution and date.
        /// </summary>
        public ObservableCollection<DeviceOverlayValues> OverlayValues { get; set; }

        public Feature PrintOnFrontSide { get; set; }
        public Feature PrintOnBackSide { get; set; }
        public PrinterSetting Pages { get; set; }
        public PrinterSetting FrontSideOverwrite { get; set; }
        public PrinterSetting BackSideOverwrite { get; set; }
        public PrinterSetting FrontSideColor { get; set; }
        public PrinterSetting BackSideColor { get; set; }
        public PrinterSetting FrontSideDensity { get; set; }
        public PrinterSetting BackSideDensity { get; set; }
        public PrinterSetting SameBackAndFront { get; set; }

        public DelegateCommand BrowseFrontCommand { get; set; }
        public DelegateCommand BrowseBackCommand { get; set; }

        /// <summary>
        /// Reads the overlays from the printer again.
        /// </summary>
        public DelegateCommand RefreshOverlaysCommand { get; set; }

        public EditDeviceOverlayWindowViewModel(OverlaySettingViewModel overlaySetting)
            : base(WINDOW_ID)
        {
            _overlaySetting = overlaySetting;
            copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix(KW.OVERLAY.OVERLAY_PRINT));

            PrintOnFrontSide = copy.SettingsList[KW.DEVICE_OVERLAY.PRINT_ON_FRONT_SIDE] as Feature;
            PrintOnBackSide = copy.SettingsList[KW.DEVICE_OVERLAY.PRINT_ON_BACK_SIDE] as Feature;
            Pages = copy.SettingsList[KW.DEVICE_OVERLAY.PAGES];
            FrontSideOverwrite = copy.SettingsList[KW.DEVICE_OVERLAY.FRONT_SIDE_OVERWRITE];
            BackSideOverwrite = copy.SettingsList[KW.DEVICE_OVERLAY.BACK_SIDE_OVERWRITE];
            FrontSideColor = copy.SettingsList[KW.DEVICE_OVERLAY.FRONT_SIDE_COLOR];
            BackSideColor = copy.SettingsList[KW.DEVICE_OVERLAY.BACK_SIDE_COLOR];
            FrontSideDensity = copy.SettingsList[KW.DEVICE_OVERLAY.FRONT_SIDE_DENSITY];
            BackSideDensity = copy.SettingsList[KW.DEVICE_OVERLAY.BACK_SIDE_DENSITY];
            SameBackAndFront = copy.SettingsList[KW.DEVICE_OVERLAY.SAME_BACK_AND_FRONT];

            FrontOverlay = new DeviceOverlayList();
            BackOverlay = new DeviceOverlayList();
            OverlayValues = new ObservableCollection<DeviceOverlayValues>();
            loadOverlays();

            // The details follow whichever slot the browse dialog picks.
            FrontOverlay.PropertyChanged += Overlay_PropertyChanged;
            BackOverlay.PropertyChanged += Overlay_PropertyChanged;

            BrowseFrontCommand = new DelegateCommand(o => browse(true));
            BrowseBackCommand = new DelegateCommand(o => browse(false));
            RefreshOverlaysCommand = new DelegateCommand(o => refreshOverlays());
        }

        /// <summary>
        /// Copies the printer's slots into both lists and selects the IDs of the settings.
        /// </summary>
        private void loadOverlays()
        {
            DeviceOverlayList deviceOverlays = PrintSettingsManager.GetInstance().CurrentPrintSettings.DeviceOverlayList;
            FrontOverlay.CopyFields(deviceOverlays);
            BackOverlay.CopyFields(deviceOverlays);
            FrontOverlay.SetSelectedOverlay(Convert.ToInt16(copy.SettingsList[KW.DEVICE_OVERLAY.FRONT_SIDE_OVERLAY_ID].GetCurrentValue()));
            BackOverlay.SetSelectedOverlay(Convert.ToInt16(copy.SettingsList[KW.DEVICE_OVERLAY.BACK_SIDE_OVERLAY_ID].GetCurrentValue()));
            updateOverlayValues();
        }

        private void refreshOverlays()
        {
            if (PrintSettingsManager.GetInstance().CurrentPrintSettings.DeviceOverlayList.GetMachineOverlays(false))
            {
                loadOverlays();
            }
        }

        private void browse(bool isFront)
        {
            DeviceOverlayList list = isFront ? FrontOverlay : BackOverlay;
            WindowViewModelStackController.Current.Push(new BrowseDeviceOverlayWindowViewModel(list.GetSelectedOverlayID(), this, isFront, list), true);
        }

        private void Overlay_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItem")
            {
                updateOverlayValues();
            }
        }

        /// <summary>
        /// Rebuilds the detail rows from the selected front and back slots.
        /// </summary>
        private void updateOverlayValues()
        {
            MachineOverlay front = FrontOverlay.GetOverlayByID(FrontOverlay.GetSelectedOverlayID());
            MachineOverlay back = BackOverlay.GetOverlayByID(BackOverlay.GetSelectedOverlayID());
            ILocalizedStringLookup strings = ServiceLocator.Default.GetService<ILocalizedStringLookup>();

            OverlayValues.Clear();
            OverlayValues.Add(new DeviceOverlayValues { Title = strings.GetString("LABEL_DEVICE_OVERLAY_NAME"), FrontValue = front.Name, BackValue = back.Name });
            OverlayValues.Add(new DeviceOverlayValues { Title = strings.GetString("LABEL_DEVICE_OVERLAY_ORIGINAL_SIZE"), FrontValue = front.Size, BackValue = back.Size });
            OverlayValues.Add(new DeviceOverlayValues { Title = strings.GetString("LABEL_DEVICE_OVERLAY_ORIGINAL_ORIENTATION"), FrontValue = front.Orientation, BackValue = back.Orientation });
            OverlayValues.Add(new DeviceOverlayValues { Title = strings.GetString("LABEL_DEVICE_OVERLAY_COLOR"), FrontValue = front.Color, BackValue = back.Color });
            OverlayValues.Add(new DeviceOverlayValues { Title = strings.GetString("LABEL_DEVICE_OVERLAY_RESOLUTION"), FrontValue = front.Resolution, BackValue = back.Resolution });
            OverlayValues.Add(new DeviceOverlayValues { Title = strings.GetString("LABEL_DEVICE_OVERLAY_DATE"), FrontValue = front.Date, BackValue = back.Date });
        }

        /// <summary>
        /// Writes the chosen slot IDs into the copy, copies it back and refreshes the summary of
        /// the setting that opened the dialog.
        /// </summary>
        public override void Save()
        {
            copy.SettingsList[KW.DEVICE_OVERLAY.FRONT_SIDE_OVERLAY_ID].SetCurrentValue(FrontOverlay.GetSelectedOverlayID());
            copy.SettingsList[KW.DEVICE_OVERLAY.BACK_SIDE_OVERLAY_ID].SetCurrentValue(BackOverlay.GetSelectedOverlayID());
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
            if (_overlaySetting != null)
            {
                _overlaySetting.Update();
            }
            base.Save();
        }

        public override void Default()
        {
            copy.LoadDefaults(settings);
            loadOverlays();
        }

        public override void Cleanup()
        {
            FrontOverlay.PropertyChanged -= Overlay_PropertyChanged;
            BackOverlay.PropertyChanged -= Overlay_PropertyChanged;
        }
    }
}
