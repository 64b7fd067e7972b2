/*
 * Holds one favorite-settings entry for binding in the view: a control name, a checked flag, a
 * visible flag and two free string values. The four backed properties raise OnPropertyChanged with
 * their own names on every set, even when the value does not change. ControlName is a plain
 * auto-property and raises nothing.
 */
using System;
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    /// <summary>
    /// Serializable, so instances and lists of them can be serialized; for that to succeed, the
    /// base ViewModelBase must be serializable too.
    /// </summary>
    [Serializable]
    public class FavoriteSettingsProperty: ViewModelBase
    {
        #region Private variables

        private bool _isChecked;
        private bool _isVisible;
        private string _setting1;
        private string _setting2;

        #endregion Private variables
        #region Public properties

        public string ControlName { get; set; }

        /// <summary>
        /// The notification string must match the property name exactly, including its lowercase
        /// first letter, or bindings to isChecked will not refresh.
        /// </summary>
        public bool isChecked
        {
            get { return _isChecked; }
            set 
            { 
                _isChecked = value;
                OnPropertyChanged("isChecked"); 
            }
        }

        public bool isVisible
        {
            get { return _isVisible; }
            set 
            {
                _isVisible = value;
                OnPropertyChanged("isVisible");
            }
        }

        public string Setting1
        {
            get { return _setting1; }
            set 
            { 
                _setting1 = value;
                OnPropertyChanged("Setting1");
            }
        }

        public string Setting2
        {
            get { return _setting2; }
            set 
            {
                _setting2 = value;
                OnPropertyChanged("Setting2");
            }
        }

        #endregion Public properties

        #region Constructors

        public FavoriteSettingsProperty() { }

        /// <summary>
        /// Assigns through the properties rather than the fields, so each flag and string fires a
        /// change notification during construction.
        /// </summary>
        public FavoriteSettingsProperty(
            string ControlName,
            bool isChecked,
            bool isVisible,
            string Setting1,
            string Setting2
            )
        {
            this.ControlName = ControlName;
            this.isChecked = isChecked;
            this.isVisible = isVisible;
            this.Setting1 = Setting1;
            this.Setting2 = Setting2;

        }
        #endregion
    }
}
