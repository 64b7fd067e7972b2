/*
 * Presents the About entry of the settings list. On Invoke it makes itself visible with a
 * localized label. Its command asks WindowViewModelFactory for the view model registered under
 * "About" and pushes it onto the current window stack.
 */
using System.Text;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class AboutSettingViewModel : SettingViewModel
    {
        private DelegateCommand _openAboutWindow;


        public AboutSettingViewModel()
        {
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }


        private void InitViewModel()
        {
            IsVisible = true;
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ABOUT");
           
        
         }

        public ICommand OpenSettingWindow
        {
            get
            {
                // The command is created on the first read and then reused, so every binding gets
                // the same command instance.
                if (_openAboutWindow == null)
                {
                    _openAboutWindow = new DelegateCommand((o) =>
                    {
                        openAboutWindow();
                    });
                }

                return _openAboutWindow;
            }
        }

        private void openAboutWindow()
        {
            WindowViewModelStackController.Current.Push(WindowViewModelFactory.GetWindowViewModel(this, "About"), true);
        }

      

       


    }
}
