/*
 * Groups favorite-setting entries into seven lists, one per settings category (basic, layout,
 * finish, cover mode, stamp, quality, flexi), so they can be kept and bound as one serializable
 * object. Each list property raises OnPropertyChanged only when the list reference is replaced.
 * Adding to or removing from a List<T> in place raises nothing, so a bound view sees such changes
 * only after the property is reassigned.
 */
using System;
using System.Collections.Generic;


namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    [Serializable]
    public class FavoriteSettingsPropertyLists : ViewModelBase
    {
        #region Private variables

        /// <summary>
        /// All seven fields start as null and the parameterless constructor leaves them so; readers
        /// must check for null before enumerating.
        /// </summary>
        private List<FavoriteSettingsProperty> _basicList;
        private List<FavoriteSettingsProperty> _layoutList;
        private List<FavoriteSettingsProperty> _finishList;
        private List<FavoriteSettingsProperty> _coverModeList;
        private List<FavoriteSettingsProperty> _stampList;
        private List<FavoriteSettingsProperty> _qualityList;
        private List<FavoriteSettingsProperty> _flexiList;

        #endregion Private variables
        #region Public properties
        /// <summary>
        /// The setter keeps the caller's list instance itself, so later edits through either
        /// reference change the same list.
        /// </summary>
        public List<FavoriteSettingsProperty> BasicList
        {
            get { return _basicList; }
            set
            {
                _basicList = value;
                OnPropertyChanged("BasicList");
            }
        }

        public List<FavoriteSettingsProperty> LayoutList
        {
            get { return _layoutList; }
            set
            {
                _layoutList = value;
                OnPropertyChanged("LayoutList");
            }
        }

        public List<FavoriteSettingsProperty> FinishList
        {
            get { return _finishList; }
            set
            {
                _finishList = value;
                OnPropertyChanged("FinishList");
            }
        }

        public List<FavoriteSettingsProperty> CoverModeList
        {
            get { return _coverModeList; }
            set
            {
                _coverModeList = value;
                OnPropertyChanged("CoverModeList");
            }
        }

        public List<FavoriteSettingsProperty> StampList
        {
            get { return _stampList; }
            set
            {
                _stampList = value;
                OnPropertyChanged("StampList");
            }
        }

        public List<FavoriteSettingsProperty> QualityList
        {
            get { return _qualityList; }
            set
            {
                _qualityList = value;
                OnPropertyChanged("QualityList");
            }
        }

        public List<FavoriteSettingsProperty> FlexiList
        {
            get { return _flexiList; }
            set
            {
                _flexiList = value;
                OnPropertyChanged("FlexiList");
            }
        }
        #endregion Public properties

        #region Constructors
        /// <summary>
        /// Leaves every list null; callers fill the lists one property at a time.
        /// </summary>
        public FavoriteSettingsPropertyLists() { }

        /// <summary>
        /// Parameters map in order to the seven properties. All share one type, so passing them in
        /// a different order swaps categories without any error.
        /// </summary>
        public FavoriteSettingsPropertyLists(
            List<FavoriteSettingsProperty> basic,
            List<FavoriteSettingsProperty> layout,
            List<FavoriteSettingsProperty> finish,
            List<FavoriteSettingsProperty> covermode,
            List<FavoriteSettingsProperty> stamp,
            List<FavoriteSettingsProperty> quality,
            List<FavoriteSettingsProperty> flexi
            )
        {
            // Assigning through the properties raises seven change notifications, in the order
            // listed here.
            BasicList = basic;
            LayoutList = layout;
            FinishList = finish;
            CoverModeList = covermode;
            StampList = stamp;
            QualityList = quality;
            FlexiList = flexi;
        }
        #endregion
    }
}
