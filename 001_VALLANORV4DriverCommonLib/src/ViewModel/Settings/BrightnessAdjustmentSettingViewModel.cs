/*
 * Shows the brightness adjustment entry and opens its window. Invoke sets a fixed control id and
 * localized label, marks the entry enabled and visible, and records whether the printer uses PCL.
 * Each time the command runs, it builds a new BrightnessAdjustmentWindowViewModel and pushes it
 * onto the window stack.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class BrightnessAdjustmentSettingViewModel : SettingViewModel
    {
        private DelegateCommand _openBrightnessAdjustment;


        public BrightnessAdjustmentSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        public ICommand OpenBrightnessAdjustment
        {
            get
            {
                if (_openBrightnessAdjustment == null)
                {
                    _openBrightnessAdjustment = new DelegateCommand((o) =>
                    {
                        OpenBrightnessAdjustmentExecute();
                    });
                }

                return _openBrightnessAdjustment;
            }
        }

        private void OpenBrightnessAdjustmentExecute()
        {
            BrightnessAdjustmentWindowViewModel v = new BrightnessAdjustmentWindowViewModel();
            WindowViewModelStackController.Current.Push(v, true);
        }

        public bool IsV4PCL { get; set; }

        private void InitViewModel()
        {
            Feature setting = new Feature("BrightnessAdjustment");
            ControlId = "BrightnessAdjustment";
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("BrightnessAdjustment");
            IsEnabled = true;
            IsVisible = true;
            //Check whether PCL
            IsV4PCL = PrintHelper.GetInstance().IsPCL;
        }
    }
}
