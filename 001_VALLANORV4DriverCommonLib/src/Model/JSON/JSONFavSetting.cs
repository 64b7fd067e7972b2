/*
 * Models one saved favorite setting as a bindable object. Most display and restriction properties
 * write a backing field and raise PropertyChanged on every set, while the remaining
 * auto-properties raise nothing. The constructors assign through the properties, and Clone
 * produces a shallow copy with its own Settings list. CheckImageDataEffective tests whether a
 * base64 string decodes to a bitmap, and JSONFavSettingFeature holds one name and value pair from
 * the Settings list.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace VALLANOR.V4DriverCommonLib.Model.JSON
{
    [Obfuscation(Exclude = true)]
    public class JSONFavSetting : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Backing fields for the properties that raise PropertyChanged; writing them directly
        /// skips the notification.
        /// </summary>
        private string _displayName;
        private string _imageData;
        private bool _Sharing, _RSizeOrient, _RCopies, _RWatermark, _RWCommon;
        private string _comment;
        private int _order;
        private bool _isEnabled;
        private bool _dirtyFlag;
        private bool _editMode;

        public JSONFavSettingLocaleSpecific LocaleSpecific_US { get; set; }
        public string DefaultFSID { get; set; }
        /// <summary>
        /// Raises PropertyChanged even when the new value equals the old one; ToString also returns
        /// this value.
        /// </summary>
        public string DisplayName 
        { 
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }
        /// <summary>
        /// Icon and ImagePath are auto-properties, so changing them notifies no binding.
        /// </summary>
        public bool Icon { get; set; }
        public string ImagePath { get; set; }
        /// <summary>
        /// CheckImageDataEffective can test whether this string is base64 that decodes to a bitmap;
        /// the setter itself stores any string unchecked.
        /// </summary>
        public string ImageData 
        {
            get
            {
                return _imageData;
            }
            set
            {
                _imageData = value;
                OnPropertyChanged("ImageData");
            }
        }

        public bool Sharing 
        {
            get
            {
                return _Sharing;
            }
            set
            {
                _Sharing = value;
                OnPropertyChanged("Sharing");
            }
        }
        public String Comment 
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
                OnPropertyChanged("Comment");
            }
        }
        /// <summary>
        /// Clone gives the copy its own list, but both lists hold the same JSONFavSettingFeature
        /// objects, so editing an item's Value affects both.
        /// </summary>
        public System.Collections.Generic.List<JSONFavSettingFeature> Settings { get; set; }
        public bool RSizeOrient 
        {
            get
            {
                return _RSizeOrient;
            }
            set
            {
                _RSizeOrient = value;
                OnPropertyChanged("RSizeOrient");
            }
        }
        public bool RCopies 
        {
            get
            {
                return _RCopies;
            }
            set
            {
                _RCopies = value;
                OnPropertyChanged("RCopies");
            }
        }
        /// <summary>
        /// RPaperType, ROverlay and RPerPage, unlike RCopies and RWatermark, raise no
        /// PropertyChanged when set.
        /// </summary>
        public bool RPaperType { get; set; }
        public bool ROverlay { get; set; }
        public bool RPerPage { get; set; }
        public bool RWatermark 
        {
            get
            {
                return _RWatermark;
            }
            set
            {
                _RWatermark = value;
                OnPropertyChanged("RWatermark");
            }
        }
        public bool RWCommon 
        {
            get
            {
                return _RWCommon;
            }
            set
            {
                _RWCommon = value;
                OnPropertyChanged("RWCommon");
            }
        }

        /// <summary>
        /// Returns null when DisplayName has not been set.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Leaves every property at its default: null strings and Settings, false flags and Order
        /// 0.
        /// </summary>
        public JSONFavSetting()
        {
        }

        public int Order 
        {
            get
            {
                return _order;
            }
            set
            {
                _order = value;
                OnPropertyChanged("Order");
            }
        }

        public bool IsEnabled 
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }
        public bool DirtyFlag 
        {
            get
            {
                return _dirtyFlag;
            }
            set
            {
                _dirtyFlag = value;
                OnPropertyChanged("DirtyFlag");
            }
        }
        /// <summary>
        /// No constructor sets this; it stays null until assigned.
        /// </summary>
        public String ToolTipMessage { get; set; }

        public bool EditMode 
        {
            get
            {
                return _editMode;
            }
            set
            {
                _editMode = value;
                OnPropertyChanged("EditMode");
            }
        }

        /// <summary>
        /// Assigns through the setters, but no handler can be subscribed during construction, so no
        /// PropertyChanged is raised; ImageData, ToolTipMessage and LocaleSpecific_US stay null and
        /// Order stays 0.
        /// </summary>
        public JSONFavSetting(
            string defaultFSID,
            string name,
            bool icon,
            string iconName,
            bool sharing,
            String comment,
            System.Collections.Generic.List<JSONFavSettingFeature> settings,
            bool rSizeOrient,
            bool rCopies,
            bool rPaperType,
            bool rOverlay,
            bool rPerPage,
            bool rWatermark,
            bool rWCommon,
            bool isEnabled)
        {
            DefaultFSID = defaultFSID;
            DisplayName = name;
            Icon = icon;
            ImagePath = iconName;
            Sharing = sharing;
            Comment = comment;
            Settings = settings;
            RSizeOrient = rSizeOrient;
            RCopies = rCopies;
            RPaperType = rPaperType;
            ROverlay = rOverlay;
            RPerPage = rPerPage;
            RWatermark = rWatermark;
            RWCommon = rWCommon;
            IsEnabled = isEnabled;
        }

        /// <summary>
        /// Same as the previous overload plus Order. It is told apart from the next overload by the
        /// bool in the fifth position, where that overload takes an image data string.
        /// </summary>
        public JSONFavSetting(
            string defaultFSID,
            string name,
            bool icon,
            string iconName,
            bool sharing,
             String comment,
            System.Collections.Generic.List<JSONFavSettingFeature> settings,
            bool rSizeOrient,
            bool rCopies,
            bool rPaperType,
            bool rOverlay,
            bool rPerPage,
            bool rWatermark,
            bool rWCommon,
            bool isEnabled,
            int order)
        {
            DefaultFSID = defaultFSID;
            DisplayName = name;
            Icon = icon;
            ImagePath = iconName;
            Sharing = sharing;
            Comment = comment;
            Settings = settings;
            RSizeOrient = rSizeOrient;
            RCopies = rCopies;
            RPaperType = rPaperType;
            ROverlay = rOverlay;
            RPerPage = rPerPage;
            RWatermark = rWatermark;
            RWCommon = rWCommon;
            IsEnabled = isEnabled;
            Order = order;
        }

        /// <summary>
        /// Accepts image data without checking it; call CheckImageDataEffective first if a bad
        /// string must be rejected. Order defaults to 0 when omitted.
        /// </summary>
        public JSONFavSetting(
            string defaultFSID,
            string name,
            bool icon,
            string iconName,
            string imageData,
            bool sharing,
            String comment,
            System.Collections.Generic.List<JSONFavSettingFeature> settings,
            bool rSizeOrient,
            bool rCopies,
            bool rPaperType,
            bool rOverlay,
            bool rPerPage,
            bool rWatermark,
            bool rWCommon,
            bool isEnabled,
            int order = 0)
        {
            DefaultFSID = defaultFSID;
            DisplayName = name;
            Icon = icon;
            ImagePath = iconName;
            ImageData = imageData;
            Sharing = sharing;
            Comment = comment;
            Settings = settings;
            RSizeOrient = rSizeOrient;
            RCopies = rCopies;
            RPaperType = rPaperType;
            ROverlay = rOverlay;
            RPerPage = rPerPage;
            RWatermark = rWatermark;
            RWCommon = rWCommon;
            IsEnabled = isEnabled;
            Order = order;
        }

        //confirms the base64 image data can be decoded
        public static bool CheckImageDataEffective(string imageData)
        {
            // Any failure, such as null or non-base64 input or bytes no bitmap decoder accepts, is
            // caught and reported as false.
            try
            {
                byte[] byteBuffer = Convert.FromBase64String(imageData);
                BitmapImage bitmapImage = new BitmapImage();
                using (MemoryStream memoryStream = new MemoryStream(byteBuffer))
                {
                    memoryStream.Position = 0;

                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = memoryStream;
                    // OnLoad makes EndInit read and decode the whole stream at once, so decoding
                    // errors surface inside this try and the stream can be disposed right after.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.CreateOptions = BitmapCreateOptions.None;
                    bitmapImage.EndInit();
                    bitmapImage.Freeze();
                }
                // The decoded image is discarded; only whether the decode succeeded matters.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object Clone()
        {
            // Clone requires Settings to be non-null: the List constructor throws
            // ArgumentNullException otherwise.
            System.Collections.Generic.List<JSONFavSettingFeature> settings = new System.Collections.Generic.List<JSONFavSettingFeature>(this.Settings);
            // MemberwiseClone copies every field, including the PropertyChanged delegate, so the
            // copy starts with the same subscribers and shares LocaleSpecific_US.
            var clone = this.MemberwiseClone();
            (clone as JSONFavSetting).Settings = settings;
            return clone;
        }


        #region Implement INotifyPropertyChanged interface

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first keeps a handler removed on another thread
            // between the check and the call from causing NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    [Obfuscation(Exclude = true)]
    public class JSONFavSettingFeature
    {
        /// <summary>
        /// One name and value pair stored in JSONFavSetting.Settings; both are plain strings with
        /// no change notification.
        /// </summary>
        public string Name { get; set; }
        public string Value { get; set; }

        public JSONFavSettingFeature()
        {
        }

        public JSONFavSettingFeature(String name, String value)
        {
            Name = name;
            Value = value;
        }
    }
}
