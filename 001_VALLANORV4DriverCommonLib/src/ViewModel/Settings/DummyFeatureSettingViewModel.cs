/*
 * Provides a placeholder setting row that carries only a height for its view and becomes visible
 * when invoked; no print setting is read. SettingViewHeight raises a change notification, so a
 * bound view can resize.
 */
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class DummyFeatureSettingViewModel : SettingViewModel
    {
        #region Properties
        private double _settingViewHeight;
        public double SettingViewHeight
        {
            get { return _settingViewHeight; }
            set
            {
                _settingViewHeight = value;
                OnPropertyChanged("SettingViewHeight");
            }
        }
        #endregion

        #region ctor

        public DummyFeatureSettingViewModel()
            : base()
        {

        }
        #endregion

        #region Base class method override

        /// <summary>
        /// The row is marked visible before the base Invoke runs.
        /// </summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }
        #endregion
        #region Private methods

        private void InitViewModel()
        {
            IsVisible = true;
        }
        #endregion
    }
}
