/*
 * Backs the Edit MyTab controls: it opens the MyTab editor window, exposes the undo, open-close
 * and show-all commands along with the edit and undo enabled flags, and supplies tooltip helpers.
 * Invoke runs InitViewModel first, which sets the localized button label, detects touch hardware
 * once and builds the tooltips. Opening the editor hooks the window's OnClosed event so
 * MainMyTabVM reloads its controls when the editor closes. MainMyTabVM must therefore be set
 * before the editor closes and before UndoEditMyTabCommand is first read.
 * OpenCloseEditMyTabCommand and ShowAllTabCommand are not built here; they are assigned from
 * outside and raise change notifications.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;
using VALLANOR.V4DriverCommonLib.Utility;
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class EditMyTabSettingViewModel : SettingViewModel
    {
        public MyTabViewModel MainMyTabVM { get; set; }
        /// <summary>
        /// Created lazily by OpenEditMyTabCommand, with a CanExecute that is always true.
        /// </summary>
        DelegateCommand _openEditMyTab = null;
        private bool _isEditButtonEnabled;
        private bool _isUndoButtonEnabled;
        private ICommand _openCloseEditMyTab;
        private ICommand _showAllTab;
        /// <summary>
        /// Constructor.
        /// </summary>
        public EditMyTabSettingViewModel()
        {
        }

        /// <summary>
        /// Init view model.
        /// </summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        /// <summary>
        /// Init view model
        /// </summary>
        private void InitViewModel()
        {
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("EditMyTab_Button");
            // Touch support is checked only here, at initialization, and is not refreshed later.
            IsTouchPanel = HasTouchInput();
            LoadTooltipMessages();
        }
        #region Edit MyTab

        public ICommand OpenEditMyTabCommand
        {
            get
            {
                if (_openEditMyTab == null)
                {
                    _openEditMyTab = new DelegateCommand(
                        o => { return true; }, o => OpenEditMyTabExecute());
                }
                return _openEditMyTab;
            }
        }

        /// <summary>
        /// When the factory returns null, nothing is pushed and no close handler is attached.
        /// </summary>
        private void OpenEditMyTabExecute()
        {
            var wvm = WindowViewModelFactory.GetWindowViewModel(this, "Edit", null);
            if (wvm != null)
            {
                // A handler is attached to each new editor window view model, so every close
                // triggers one reload.
                wvm.OnClosed += OnCloseEditMyTab;
                WindowViewModelStackController.Current.Push(wvm, true);
            }
        }

        private void OnCloseEditMyTab(WindowViewModel vm)
        {
            //reload mytab controls
            MainMyTabVM.ReloadControls();
        }
        /// <summary>
        /// Raises a notification on every set, even when the value is unchanged.
        /// </summary>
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

        public ICommand ShowAllTabCommand
        {
            get
            {
                return _showAllTab;
            }
            set
            {
                _showAllTab = value;
                OnPropertyChanged("ShowAllTabCommand");
            }
        }
        #endregion
        /// <summary>
        /// Holds one callback; AnimateEditMyTabButtons invokes it when set and does nothing
        /// otherwise.
        /// </summary>
        Action animateEditMyTabButtonsAction;
        public void SetAction(Action animation)
        {
            animateEditMyTabButtonsAction = animation;
        }

        bool _isTouchPanel;
        /// <summary>
        /// Returns True if the device supports touch input, false otherwise.
        /// </summary>
        public bool IsTouchPanel
        {
            get { return _isTouchPanel; }
            set { _isTouchPanel = value; OnPropertyChanged("IsTouchPanel"); }
        }
        ICommand _undoEditMyTabCommand;
        public ICommand UndoEditMyTabCommand
        {
            get
            {
                if (_undoEditMyTabCommand == null)
                {
                    // Cached from MainMyTabVM on the first read, so a later change to MainMyTabVM
                    // does not change the command returned.
                    _undoEditMyTabCommand = MainMyTabVM.UndoEditMyTabCommand;
                }
                return _undoEditMyTabCommand;
            }
        }

        /// <summary>
        /// Returns true at the first tablet device whose type is Touch; with no devices, or only
        /// stylus devices, it returns false.
        /// </summary>
        private bool HasTouchInput()
        {
            foreach (var x in Tablet.TabletDevices)
                if ((x as TabletDevice).Type == TabletDeviceType.Touch)
                {
                    return true;
                }

            return false;
        }
        public void AnimateEditMyTabButtons()
        {
            if (animateEditMyTabButtonsAction != null)
                animateEditMyTabButtonsAction();
        }
        /// <summary>
        /// AddTooltipMessage - the message that will be displayed when mouseover
        /// </summary>
        public ToolTipMessageHelper AddTooltipMessage { get; set; }

        /// <summary>
        /// UndoTooltipMessage - the message that will be displayed when mouseover
        /// </summary>
        public ToolTipMessageHelper UndoTooltipMessage { get; set; }
        ToolTipMessageHelper _editTooltipMessage;

        /// <summary>
        /// EditTooltipMessage - the message that will be displayed when mouseover
        /// </summary>
        public ToolTipMessageHelper EditTooltipMessage
        {
            get
            {
                return _editTooltipMessage;
            }
            set
            {
                _editTooltipMessage = value;
                OnPropertyChanged("EditTooltipMessage");
            }
        }

        /// <summary>
        /// For MyTab editor icons, load the tooltip messages
        /// </summary>
        private void LoadTooltipMessages()
        {
            //SetMessageIds
            AddTooltipMessage = new ToolTipMessageHelper("MYTAB_ADD_TOOLTIP18");
            UndoTooltipMessage = new ToolTipMessageHelper("MYTAB_UNDO_TOOLTIP19");
            EditTooltipMessage = new ToolTipMessageHelper("MYTAB_EDIT_TOOLTIP16");
        }
    }
}
