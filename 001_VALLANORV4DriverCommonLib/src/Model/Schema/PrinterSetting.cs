/*
 * Defines the abstract base for every printer setting: shared display state, lock-aware visibility
 * and enablement, tooltip handling, and two notification channels. PropertyChanged carries UI
 * property changes, and SettingChanged reports a value change by setting name. Derived classes
 * provide value access, cloning, saving and reverting through the abstract members.
 * InvalidPrinterSetting is a placeholder that is always hidden, unavailable and empty.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public abstract class PrinterSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// Copy constructor used by derived Clone implementations. IsLocked is assigned only after
        /// IsEnabled, IsVisible and LabelIsVisible, so the lock guards in those setters are still
        /// false while values are copied and true values copy over unchanged.
        /// </summary>
        public PrinterSetting(PrinterSetting copy)
        {
            SaveType = copy.SaveType;
            DisplayName = copy.DisplayName;
            Name = copy.Name;

            // A copy starts detached from any collection. ParentSetting is not copied either and
            // stays null.
            ParentCollection = null;
            IsEnabled = copy.IsEnabled;
            IsAvailable = copy.IsAvailable;
            IsVisible = copy.IsVisible;
            LabelIsVisible = copy.LabelIsVisible;
            TooltipMessage = copy.TooltipMessage;
            TooltipTitle = copy.TooltipTitle;

            IsLocked = copy.IsLocked;
            IsLabelTooltipVisible = false;
        }

        /// <summary>
        /// isEnabled, isVisible and labelIsVisible start true from their field initializers.
        /// </summary>
        public PrinterSetting()
        {
            IsLocked = false;
            IsLabelTooltipVisible = false;
        }

        public PrinterSetting ParentSetting { get; set; }
        public bool IsLocked { get; set; }
        public PrintSettingsCollection ParentCollection { get; set; }
        public bool IsAvailable { get; set; }

        public virtual bool ShowLabel { get { return this._showLabel; } set { _showLabel = value; } }
        private bool _showLabel = true;

        public SaveTypeEnum SaveType { get; set; }

        private PrinterSettingType _printerSettingType;
        public PrinterSettingType PrinterSettingType { get { return _printerSettingType; } set { _printerSettingType = value; } }

        private string displayName;
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        private string errorMessage;

        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        

        public bool IsConstrained
        {
            get
            {
                return isConstrained;
            }
            set
            {
                isConstrained = value;
                OnPropertyChanged("IsConstrained");
            }
        }
        private bool isConstrained;

        /// <summary>
        /// A locked setting cannot be switched on, but it can still be switched off. When a true
        /// value is refused, no PropertyChanged is raised.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                if (value && this.IsLocked)
                {
                    return;
                }
                else
                {
                    isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }
        private bool isEnabled = true;
        public virtual bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                // Same lock rule as IsEnabled: true is ignored while locked and false is always
                // applied.
                if (value && this.IsLocked)
                {
                }
                else
                {
                    isVisible = value;
                    OnPropertyChanged("IsVisible");
                }

            }
        }
        private bool isVisible = true;

        public virtual bool LabelIsVisible
        {
            get
            {
                return labelIsVisible;
            }
            set
            {
                if (value && this.IsLocked)
                {
                }
                else
                {
                    labelIsVisible = value;
                    OnPropertyChanged("LabelIsVisible");
                }
            }
        }
        private bool labelIsVisible = true;

        public virtual bool IsLabelTooltipVisible
        {
            get
            {
                return isLabelTooltipVisible;
            }
            set
            {
                isLabelTooltipVisible = value;
                OnPropertyChanged("IsLabelTooltipVisible");
            }
        }
        private bool isLabelTooltipVisible;
        public event PropertyChangedEventHandler PropertyChanged;
        public delegate void PrintSettingChangedHandler(string settingName);
        public event PrintSettingChangedHandler SettingChanged;
        public string Name { get; set; }

        /// <summary>
        /// Derived classes call this after changing their value. Subscribers receive this setting's
        /// Name, which is how a per-page row tells which of its cloned settings changed.
        /// </summary>
        protected void settingChanged()
        {
            if (this.SettingChanged != null)
            {
                this.SettingChanged(this.Name);
            }
        }

        /// <summary>
        /// Contract for derived settings. GetCurrentValue is read through ToString by the per-page
        /// models, and Clone must return an independent instance that per-page rows can rename.
        /// </summary>
        public abstract void CopySetting(PrinterSetting setting);
        public abstract void Save(PrintHelper helper);
        public abstract object GetCurrentValue();
        public abstract void SetCurrentValue(object value);
        public abstract void SetCurrentOldValue(object value);
        public abstract PrinterSetting Clone();
        public abstract void Revert();

        /// <summary>
        /// Read from the shared PrintHelper instance on every access, not stored per setting.
        /// </summary>
        public FlowDirection FlowDirection { get { return PrintHelper.GetInstance().FlowDirection; } }
        private string tooltipTitle;
        public string TooltipTitle
        {
            get
            {
                return this.tooltipTitle;
            }
            set
            {
                this.tooltipTitle = value;
                OnPropertyChanged("TooltipTitle");
            }
        }
        public string PrevToolTip { get; private set; }
        private string tooltipMessage;
        public string TooltipMessage
        {
            get
            {
                return this.tooltipMessage;
            }
            set
            {
                // Keeps the last non-null message in PrevToolTip before replacing it, so setting
                // null stores nothing new there.
                if (tooltipMessage != null)
                {
                    PrevToolTip = tooltipMessage;
                }
                this.tooltipMessage = value;
                // Visibility follows the new message: a null or empty message hides the tooltip
                // and raises a change for IsTooltipVisible as well.
                this.IsTooltipVisible = String.IsNullOrEmpty(tooltipMessage) ? false : true;
                OnPropertyChanged("TooltipMessage");
            }
        }
        private bool isTooltipVisible;
        public bool IsTooltipVisible
        {
            get
            {
                return this.isTooltipVisible;
            }
            set
            {
                this.isTooltipVisible = value;
                OnPropertyChanged("IsTooltipVisible");
            }
        }
    }
    /// <summary>
    /// Stands in where a setting cannot be used. It is unavailable, always hidden and has no label,
    /// its value is an empty string, and saving, copying, setting and reverting do nothing.
    /// </summary>
    public class InvalidPrinterSetting : PrinterSetting
    {
        public InvalidPrinterSetting()
        {
            IsAvailable = false;
        }
        /// <summary>
        /// The setter is empty, so nothing, including the lock logic, can make this setting
        /// visible.
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        public override bool ShowLabel
        {
            get
            {
                return false;
            }
        }
        public override void Save(PrintHelper helper)
        {
        }
        /// <summary>
        /// Returns a fresh instance, so Name and all other state are not carried into the clone.
        /// </summary>
        public override PrinterSetting Clone()
        {
            return new InvalidPrinterSetting();
        }
        public override void CopySetting(PrinterSetting setting)
        {
        }
        public override object GetCurrentValue()
        {
            return string.Empty;
        }
        public override void SetCurrentValue(object value)
        {
        }
        public override void SetCurrentOldValue(object value)
        {
        }
        public override void Revert()
        {
        }
    }
}
