/*
 * Holds a title and a front and back string for data binding. Each setter stores the new value and
 * then raises a change notification named after its property, without comparing it to the old
 * value.
 */
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows {
    public class DeviceOverlayValues : ViewModelBase {
        private string _title;
        public string Title {
            get { return _title; }
            set {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        private string _frontValue;
        public string FrontValue {
            get { return _frontValue; }
            set {
                _frontValue = value;
                OnPropertyChanged("FrontValue");
            }
        }

        private string _backValue;
        public string BackValue {
            get { return _backValue; }
            set {
                _backValue = value;
                OnPropertyChanged("BackValue");
            }
        }

        public DeviceOverlayValues() { }
    }
}
