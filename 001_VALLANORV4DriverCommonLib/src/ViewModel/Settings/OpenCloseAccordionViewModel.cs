/*
 * Drives the open-all, close-all, edit and undo buttons shown above the advanced settings tabs.
 * The open and close commands walk the tab list of an AdvancedSettingTabViewModel that the owner
 * assigns. Button visibility is recomputed from a nullable-bool delegate that the owner supplies.
 * The edit and undo commands and their enabled flags are also set from outside and only forwarded
 * with change notification. Invoke shows the control, runs base.Invoke, then creates the tooltip
 * helpers, so the helpers exist only after Invoke.
 */
using System;
using System.Windows;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class OpenCloseAccordionViewModel : SettingViewModel
    {
        #region Public Properties

        /// <summary>
        /// Must be assigned by the owner before the open and close commands do anything. While it
        /// is null, both commands return without effect.
        /// </summary>
        public AdvancedSettingTabViewModel AdvancedSettingTabVM { get; set; }

        #endregion

        #region Member Varibales

        private DelegateCommand _openAllAccordion;
        private DelegateCommand _closeAllAccordion;
        private bool _IsOpenButtonVisible;
        private bool _IsCloseButtonVisible;
        private DelegateCommand _UpdateButtonsVisiblityCommand;
        private bool _isEditButtonEnabled;
        /// <summary>
        /// Unlike the open and close commands, these two are never created here. They stay null
        /// until the owner sets the matching properties.
        /// </summary>
        private ICommand _openCloseEditMyTab;
        private ICommand _undoFromAllTab;
        private bool _isUndoButtonEnabled;
        private bool _isTouchPanel;
        #endregion

        #region Constructor

        public OpenCloseAccordionViewModel()
        {

        }

        #endregion

        #region Methods

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
            LoadTooltipMessages();
        }

        private void InitViewModel()
        {
            IsVisible = true;
        }

        #region Public Commands

        public ICommand OpenAllAccordionCommand
        {
            get
            {
                if (_openAllAccordion == null)
                {
                    // The command is created lazily once, so every binding shares the same
                    // instance.
                    _openAllAccordion = new DelegateCommand((o) => OpenAllAccordionExecute());
                }
                return _openAllAccordion;
            }
        }

        public ICommand CloseAllAccordionCommand
        {
            get
            {
                if (_closeAllAccordion == null)
                {
                    _closeAllAccordion = new DelegateCommand((o) => CloseAllAccordionExecute());
                }
                return _closeAllAccordion;
            }
        }

        private void OpenAllAccordionExecute()
        {
            if (AdvancedSettingTabVM == null) return;
            if (AdvancedSettingTabVM.TabViewModels == null) return;
            // The view is scrolled to the top before the tabs are expanded, so the first tab stays
            // in view.
            if (AdvancedSettingTabVM.MoveScrollTopViewAction != null)
                AdvancedSettingTabVM.MoveScrollTopViewAction();
            foreach (TabViewModel item in AdvancedSettingTabVM.TabViewModels)
            {
                // Only tabs that were collapsed are flagged as expanded by code. Tabs already open
                // keep their flag unchanged, and then every tab is set expanded.
                if (item.IsAccordionExpanded == false) item.IsAccordionExpandByCode = true;
                item.IsAccordionExpanded = true;
            }
        }

        private void CloseAllAccordionExecute()
        {
            if (AdvancedSettingTabVM == null) return;
            if (AdvancedSettingTabVM.TabViewModels == null) return;
            if (AdvancedSettingTabVM.MoveScrollTopViewAction != null)
                AdvancedSettingTabVM.MoveScrollTopViewAction();
            foreach (TabViewModel item in AdvancedSettingTabVM.TabViewModels)
            {
                // Closing does not reset IsAccordionExpandByCode. A flag set by an earlier
                // open-all stays as it was.
                item.IsAccordionExpanded = false;
            }
        }

        #endregion

        #region Public Properties

        public bool IsOpenButtonVisible
        {
            get
            {
                return _IsOpenButtonVisible;
            }
            set
            {
                _IsOpenButtonVisible = value;
                OnPropertyChanged("IsOpenButtonVisible");
            }
        }

        public bool IsCloseButtonVisible
        {
            get
            {
                return _IsCloseButtonVisible;
            }
            set
            {
                _IsCloseButtonVisible = value;
                OnPropertyChanged("IsCloseButtonVisible");
            }
        }

        public DelegateCommand UpdateButtonsVisiblityCommand
        {
            get
            {
                if (_UpdateButtonsVisiblityCommand == null)
                {
                    // Executing this command is the only trigger here that recomputes the two
                    // visibility flags.
                    _UpdateButtonsVisiblityCommand = new DelegateCommand((o) => UpdateButtonsVisiblity());
                }
                return _UpdateButtonsVisiblityCommand;
            }
        }

        /// <summary>
        /// With no delegate assigned, nothing changes. True shows Close and hides Open, false shows
        /// Open and hides Close, and null hides both. For example, if any tab is open, the delegate
        /// returns true, so only the close button is visible.
        /// </summary>
        private void UpdateButtonsVisiblity()
        {
            if (IsAnyOpenedAccordionCommand != null)
            {
                var isAnyAccordionOpened = IsAnyOpenedAccordionCommand();
                if (isAnyAccordionOpened.HasValue)
                {
                    IsCloseButtonVisible = isAnyAccordionOpened.Value;
                    IsOpenButtonVisible = !IsCloseButtonVisible;
                }
                else
                {
                    IsCloseButtonVisible = false;
                    IsOpenButtonVisible = false;
                }
            }
        }

        /// <summary>
        /// Delegate type for the owner's check. A null return is how the owner asks for both
        /// buttons to be hidden.
        /// </summary>
        public delegate Nullable<bool> IsVisibleCheckCommand();

        public IsVisibleCheckCommand IsAnyOpenedAccordionCommand
        {
            get;
            set;
        }
        public bool isEditButtonEnabled
        {
            get
            {
                return _isEditButtonEnabled;
            }
            set
            {
                _isEditButtonEnabled = value;
                OnPropertyChanged("isEditButtonEnabled");
            }
        }

        /// <summary>
        /// Set by the owner. Raising the change lets bound buttons pick up the new command after
        /// construction.
        /// </summary>
        public ICommand OpenCloseEditMyTabCommand
        {
            get
            {
                return _openCloseEditMyTab;
            }
            set
            {
                _openCloseEditMyTab = value;
                OnPropertyChanged("OpenCloseEditMyTabCommand");
            }
        }
        public ICommand UndoFromAllTabCommand
        {
            get
            {
                return _undoFromAllTab;
            }
            set
            {
                _undoFromAllTab = value;
                OnPropertyChanged("UndoFromAllTabCommand");
            }
        }

        public bool isUndoButtonEnabled
        {
            get
            {
                return _isUndoButtonEnabled;
            }
            set
            {
                _isUndoButtonEnabled = value;
                OnPropertyChanged("isUndoButtonEnabled");
            }
        }

        /// <summary>
        /// Recomputed from the device list on every read and never raised through PropertyChanged.
        /// A touch device added later is seen only when the binding reads the value again.
        /// </summary>
        public bool OpenEditMyTab
        {
            get
            {
                return HasTouchInput();
            }
        }

        /// <summary>
        /// To check if computer has touch screen device.
        /// </summary>
        private bool HasTouchInput()
        {

            // The scan returns true at the first device of type Touch. It returns false when the
            // list is empty or holds only other device types, such as pens.
            foreach (var tabletDevice in Tablet.TabletDevices)
            {

                if (((TabletDevice)tabletDevice).Type == TabletDeviceType.Touch)
                {

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Stored separately from the device scan above. This flag changes only when the owner
        /// assigns it.
        /// </summary>
        public bool IsTouchPanel
        {
            get
            {
                return this._isTouchPanel;
            }
            set
            {
                this._isTouchPanel = value;
                OnPropertyChanged("IsTouchPanel");
            }
        }



        #endregion

        #region Tooltip Message

        public ToolTipMessageHelper AddTooltipMessage { get; set; }
        public ToolTipMessageHelper UndoTooltipMessage { get; set; }
        public ToolTipMessageHelper ExpandedAllTooltipMessage { get; set; }
        public ToolTipMessageHelper ClosedAllTooltipMessage { get; set; }
        public ToolTipMessageHelper EditMyTabTooltipMessage { get; set; }

        /// <summary>
        /// Each helper is built from a string key. These auto-properties raise no PropertyChanged,
        /// so the view sees them only if it reads them after Invoke has called this method.
        /// </summary>
        public void LoadTooltipMessages()
        {
            AddTooltipMessage = new ToolTipMessageHelper("MYTAB_ADD_TOOLTIP18");
            UndoTooltipMessage = new ToolTipMessageHelper("MYTAB_UNDO_TOOLTIP19");
            ExpandedAllTooltipMessage = new ToolTipMessageHelper("ALLTAB_OPEN_TOOLTIP15");
            ClosedAllTooltipMessage = new ToolTipMessageHelper("ALLTAB_CLOSE_TOOLTIP14");
            EditMyTabTooltipMessage = new ToolTipMessageHelper("MYTAB_EDIT_TOOLTIP17");
        }

        #endregion

        #endregion
    }
}
