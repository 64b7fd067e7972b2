/*
 * Tab view model that exposes the flexi favorite-settings list and localized titles to a bound
 * view. Unlike the tabs that pass displayName through unchanged, it also sets Header by using
 * displayName as a lookup key. It copies FlexiList from the FavoriteSettingsPropertyLists object
 * supplied by PrintSettingsManager and subscribes to that object's PropertyChanged event. Each
 * later FlexiList notification reassigns FavFlexiList so that the view refreshes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
#pragma warning disable CS1591

namespace VALLANOR.V4DriverCommonLib.ViewModel.FavoriteTabs
{
    public class FavFlexiTabViewModel : V4DriverCommonLib.ViewModel.Tabs.TabViewModel
    {
        #region Member variables

        private List<FavoriteSettingsProperty> _favFlexiList;
        FavoriteSettingsPropertyLists _lists;

        /// <summary>
        /// Every assignment raises a FavFlexiList notification. The plain List does not report its
        /// own item changes, so replacing the property is how the view sees a new list.
        /// </summary>
        public List<FavoriteSettingsProperty> FavFlexiList
        {
            get
            {
                return this._favFlexiList;
            }
            set
            {
                this._favFlexiList = value;
                this.OnPropertyChanged("FavFlexiList");
            }
        }

        /// <summary>
        /// These titles are looked up once and are not re-read or announced afterwards.
        /// </summary>
        public string ControlNameTitle { get; set; }
        public string Settings1Title { get; set; }
        public string Settings2Title { get; set; }

        #endregion

        #region Constructor.

        public FavFlexiTabViewModel(string tabName, string displayName)
            : base("Fav" + tabName, displayName, false)
        {
            // Header is set to the localized string found under displayName. displayName is
            // therefore treated as a lookup key, while the base constructor receives the raw key.
            this.Header = Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(displayName);
            this.ControlNameTitle = Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsControlNameTitle");
            this.Settings1Title = Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsSettings1Title");
            this.Settings2Title = Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsSettings2Title");
            _lists = PrintSettingsManager.FavoriteSettingsPropertyListsInstance();
            // The handler keeps this view model referenced from _lists for as long as that object
            // lives.
            _lists.PropertyChanged += new PropertyChangedEventHandler(_lists_PropertyChanged);
            this.FavFlexiList = _lists.FlexiList;
        }

        private void _lists_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the FlexiList property name triggers a refresh; notifications for other names
            // are ignored.
            if (e.PropertyName == "FlexiList")
            {
                this.FavFlexiList = _lists.FlexiList;
            }
        }

        #endregion
    }
}
