using System;
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// The view model for the Browse Device Overlay dialog.
    /// </summary>
    public class BrowseDeviceOverlayWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// The window's ID.
        /// </summary>
        public const string WINDOW_ID = "BROWSE_DEVICE_OVERLAY_WINDOW";

        /// <summary>
        /// The list of diplayable DeviceOverlays.
        /// </summary>
        public DeviceOverlayList OverlayList { get; set; }

        /// <summary>
        /// Mirrors the selected overlay's name; the setter writes through to the list's selected
        /// item.
        /// </summary>
        private string _s;
        private bool _isFront;
        /// <summary>
        /// Edit dialog that receives the choice on Save; nothing is written to it on cancel.
        /// </summary>
        private EditDeviceOverlayWindowViewModel _editDeviceOverlayWM;

        #region Translatable String Properties

        /// <summary>
        /// High level label for information.
        /// </summary>
        public string HeaderLabel
        {
            get { return ServiceLocator.Default.GetService<VALLANOR.V4DriverCommonLib.Util.ILocalizedStringLookup>().GetString("LABEL_DEVICE_OVERLAY_INFO"); }
        }

        /// <summary>
        /// Label for the overlay name.
        /// </summary>
        public string OverlayNameLabel
        {
            get { return ServiceLocator.Default.GetService<VALLANOR.V4DriverCommonLib.Util.ILocalizedStringLookup>().GetString("LABEL_DEVICE_OVERLAY_NAME"); }
        }

        /// <summary>
        /// Label for the original size of the overlay.
        /// </summary>
        public string OverlayOriginalSizeLabel
        {
            get { return ServiceLocator.Default.GetService<VALLANOR.V4DriverCommonLib.Util.ILocalizedStringLookup>().GetString("LABEL_DEVICE_OVERLAY_ORIGINAL_SIZE"); }
        }

        /// <summary>
        /// Label for the original orientation of the overlay.
        /// </summary>
        public string OverlayOriginalOrientationLabel
        {
            get { return ServiceLocator.Default.GetService<VALLANOR.V4DriverCommonLib.Util.ILocalizedStringLookup>().GetString("LABEL_DEVICE_OVERLAY_ORIGINAL_ORIENTATION"); }
        }

        /// <summary>
        /// Label for the original color of the overlay.
        /// </summary>
        public string OverlayColorLabel
        {
            get { return ServiceLocator.Default.GetService<VALLANOR.V4DriverCommonLib.Util.ILocalizedStringLookup>().GetString("LABEL_DEVICE_OVERLAY_COLOR"); }
        }

        /// <summary>
        /// Label for the original resolution of the overlay.
        /// </summary>
        public string OverlayResolutionLabel
        {
            get { return ServiceLocator.Default.GetService<VALLANOR.V4DriverCommonLib.Util.ILocalizedStringLookup>().GetString("LABEL_DEVICE_OVERLAY_RESOLUTION"); }
        }

        /// <summary>
        /// Label for the date of overlay creation.
        /// </summary>
        public string OverlayDateLabel
        {
            get { return ServiceLocator.Default.GetService<VALLANOR.V4DriverCommonLib.Util.ILocalizedStringLookup>().GetString("LABEL_DEVICE_OVERLAY_DATE"); }
        }

        /// <summary>
        /// Gets/sets the selected overlay name.
        /// </summary>
        public string S
        {
            get { return _s; }
            set
            {
                _s = value;
                // Fails if the list has no selected item when this is set.
                OverlayList.SelectedItem.Name = value;
                OnPropertyChanged("S");
            }
        }
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public BrowseDeviceOverlayWindowViewModel(int selectedOverlayID, EditDeviceOverlayWindowViewModel editDeviceOverlayWM, bool isFront, DeviceOverlayList overlayList)
            : base(WINDOW_ID)
        {
            _isFront = isFront;
            _editDeviceOverlayWM = editDeviceOverlayWM;
            this.Title = ServiceLocator.Default.GetService<VALLANOR.V4DriverCommonLib.Util.ILocalizedStringLookup>().GetString("LABEL_DEVICE_OVERLAY_BROWSE_WINDOW_TITLE");
            // Works on a copy of the passed list, so browsing does not change the caller's list
            // until Save.
            OverlayList = new DeviceOverlayList();
            OverlayList.CopyFields(overlayList);
            // The ID chosen by the caller is preselected in the copy.
            OverlayList.SetSelectedOverlay(selectedOverlayID);
        }

        /// <summary>
        /// Cleans up any data used by this viewmodel.
        /// </summary>
        public override void Cleanup()
        {
        }

        /// <summary>
        /// Default user settings.
        /// </summary>
        public override void Default()
        {
        }

        /// <summary>
        /// Save user settings.
        /// </summary>
        public override void Save()
        {
            // Result is set before the hand-off so the caller sees OK once the window closes.
            Result = WindowResult.OK;

            // The flag from the constructor picks which side of the edit dialog gets the selected
            // overlay.
            if (_isFront)
            {
                this._editDeviceOverlayWM.FrontOverlay.SetSelectedOverlay(OverlayList.GetSelectedOverlayID());
            }
            else
            {
                this._editDeviceOverlayWM.BackOverlay.SetSelectedOverlay(OverlayList.GetSelectedOverlayID());
            }

            this.Close();
        }
    }
}
