using System.Collections.Generic;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4DriverCommonLib.ViewModel
{
    /// <summary>
    /// One setting control on a tab. SettingViewModelFactory makes it for a control id: a
    /// subclass for the custom controls (Invoke loads it), or this class for a standard control,
    /// which shows SettingContext.
    /// </summary>
    public class SettingViewModel : ViewModelBase
    {
        private string _displayName;
        private bool _isVisible = true;
        private bool _isEnabled = true;
        private bool _isAvailable = true;
        private bool _isMyTabItem;
        private bool _dirtyFlag;
        private int _colNumber;
        private int _order;
        private ICommand _deleteFromMyTabCommand;

        public SettingViewModel()
        {
        }

        /// <summary>
        /// Loads the view model from the current print settings; subclasses do their part and then
        /// call this.
        /// </summary>
        public virtual void Invoke()
        {
        }

        /// <summary>
        /// Restores the defaults of the settings the control shows.
        /// </summary>
        public virtual void Default()
        {
        }

        /// <summary>
        /// Takes the label and the states of SettingContext, for a standard control.
        /// </summary>
        public void SetProperties()
        {
            if (SettingContext == null)
            {
                return;
            }
            DisplayName = SettingContext.DisplayName;
            IsVisible = SettingContext.IsVisible;
            IsEnabled = SettingContext.IsEnabled;
            IsAvailable = SettingContext.IsAvailable;
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// False when the printer does not offer the setting.
        /// </summary>
        public bool IsAvailable
        {
            get { return _isAvailable; }
            set
            {
                _isAvailable = value;
                OnPropertyChanged("IsAvailable");
            }
        }

        /// <summary>
        /// The control id (the setting's keyword, for example "psk:JobDuplexAllDocumentsContiguously").
        /// </summary>
        public string ControlId { get; set; }

        /// <summary>
        /// The control type from the UI settings, for example "ZoomUIType1".
        /// </summary>
        public string DisplayType { get; set; }

        /// <summary>
        /// Dialog identifier to window type, from the UI settings.
        /// </summary>
        public Dictionary<string, string> DialogType { get; set; }

        /// <summary>
        /// The window types to try, in order, when the one in DialogType is not known: the
        /// UserControlCompatibility entry of this control; null when it has none.
        /// </summary>
        public Dictionary<string, List<string>> DialogTypeCompatibility
        {
            get
            {
                Dictionary<string, UISettingCompatibility> compatibility = PrintSettingsManager.GetInstance().UserControlCompatibility;
                UISettingCompatibility entry;
                if (compatibility == null || ControlId == null || !compatibility.TryGetValue(ControlId, out entry))
                {
                    return null;
                }
                return entry.dialogType;
            }
        }

        /// <summary>
        /// The setting a standard control shows.
        /// </summary>
        public PrinterSetting SettingContext { get; set; }

        /// <summary>
        /// Settings shown under this one; they follow it when the tab is reset to defaults.
        /// </summary>
        public List<string> SecondLayerItems { get; set; }

        #region My Tab

        /// <summary>
        /// The My Tab column (0 left, 1 right).
        /// </summary>
        public int ColNumber
        {
            get { return _colNumber; }
            set
            {
                _colNumber = value;
                OnPropertyChanged("ColNumber");
            }
        }

        /// <summary>
        /// The position in the My Tab column.
        /// </summary>
        public int Order
        {
            get { return _order; }
            set
            {
                _order = value;
                OnPropertyChanged("Order");
            }
        }

        /// <summary>
        /// Set when the control was dragged to another place on My Tab.
        /// </summary>
        public bool DirtyFlag
        {
            get { return _dirtyFlag; }
            set
            {
                _dirtyFlag = value;
                OnPropertyChanged("DirtyFlag");
            }
        }

        /// <summary>
        /// True while My Tab is edited: the control can be dragged and deleted.
        /// </summary>
        public bool IsMyTabItem
        {
            get { return _isMyTabItem; }
            set
            {
                _isMyTabItem = value;
                OnPropertyChanged("IsMyTabItem");
            }
        }

        public ICommand DeleteFromMyTabCommand
        {
            get { return _deleteFromMyTabCommand; }
            set
            {
                _deleteFromMyTabCommand = value;
                OnPropertyChanged("DeleteFromMyTabCommand");
            }
        }

        /// <summary>
        /// The tab the setting belongs to.
        /// </summary>
        public SettingTabType SettingTab { get; set; }

        #endregion
    }
}
