/*
 * Backs a button that opens the quality adjustment window. Invoke sets localized labels and makes
 * the control visible and enabled. The cached OpenSettingWindow command asks
 * WindowViewModelFactory for the "QualityAdjustment" window view model and pushes it onto the
 * window stack. LabelIccProfile carries a second localized label for the view.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class QualityAdjustmentViewModel : SettingViewModel
    {
        DelegateCommand _openQualityAdjustment;

        public QualityAdjustmentViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        public ICommand OpenSettingWindow
        {
            get
            {
                // The command is created on first read and reused after that. It has no
                // can-execute predicate, so it is always executable.
                if (_openQualityAdjustment == null)
                    _openQualityAdjustment = new DelegateCommand(
                        (object o) => { OpenQualityAdjustmentExecute(); }
                    );
                return _openQualityAdjustment;
            }
        }

        private void OpenQualityAdjustmentExecute()
        {
            WindowViewModel vm = WindowViewModelFactory.GetWindowViewModel(this, "QualityAdjustment");
            WindowViewModelStackController.Current.Push(vm, true);
        }
        /// <summary>
        /// Filled from the "LABEL_ICC_PROFILE" string during InitViewModel.
        /// </summary>
        public string LabelIccProfile
        {
            get;
            set;
        }
        private void InitViewModel()
        {
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobQualityAdjustmentDisplayName_Button1");
            LabelIccProfile = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ICC_PROFILE");
            IsEnabled = true;
            IsVisible = true;
        }
    }
}
