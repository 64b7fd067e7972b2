/*
 * View model for one choice in a DeviceOption list. Name is the key DeviceOption matches against,
 * while dispID and PrinterType are resolved through the localized string lookup on each read.
 * IsVisible decides membership in DisplayOptionList, IsEnabled whether the choice can be picked,
 * and ErrorMessage is the lookup key for the message shown on refusal.
 */
using VALLANOR.V4DriverCommonLib.Model;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;

namespace QPBEditor.Utility
{
    public class OptionListItemViewModel : ViewModelBase
    {
        public string Name { get; set; } //INTERNAL. Get Text for device option
        public string dispID { get; set; }
        public string SeriesName { get; set; }
        public string ReferenceSeries { get; set; }
        public string OAPIVersion { get; set; }


        public string _PrinterType = null;
        public string PrinterType
        {
            get
            {
                // Only the exact text Color chooses the color key; null or any other value,
                // including different case, gives the mono key.
                var colorMono = _PrinterType == "Color" ? "DvSel_NS_ColorColor" : "DvSel_NS_ColorMono";
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(colorMono);
            }
            set
            {
                _PrinterType = value;
            }
        }
        public string DisplayName //Display on the UI.
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(dispID);
            }
        }

        public string ImageResource
        {
            get
            {
                var filePath = "pack://application:,,,/VALLANOR.V4PrinterExtension;component/Resources/png/Cst_Combo.png";
                return filePath;
            }
        }
        /// <summary>
        /// Both flags start false, so a new item is hidden and disabled until set.
        /// </summary>
        public bool _IsEnabled;
        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        public bool _IsVisible;
        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                if (_IsVisible != value)
                {
                    _IsVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }


        public string ErrorMessage { get; set; }
    }
}
