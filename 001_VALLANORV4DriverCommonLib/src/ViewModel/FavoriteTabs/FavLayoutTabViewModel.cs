/*
 * Tab view model that exposes the layout favorite-settings list and three localized column titles
 * for binding. The list comes from the FavoriteSettingsPropertyLists object returned by
 * PrintSettingsManager. The constructor copies LayoutList and subscribes to that object's
 * PropertyChanged event. Each LayoutList notification then reassigns FavLayoutList, and its setter
 * tells the view to refresh.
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
    public class FavLayoutTabViewModel : V4DriverCommonLib.ViewModel.Tabs.TabViewModel
    {
        #region Member variables

        private List<FavoriteSettingsProperty> _favLayoutList;
        FavoriteSettingsPropertyLists _lists;

        /// <summary>
        /// Assigning always raises a FavLayoutList notification, even for the same reference. Since
        /// a plain List does not report item changes, only replacing the property refreshes the
        /// view.
        /// </summary>
        public List<FavoriteSettingsProperty> FavLayoutList
        {
            get
            {
                return this._favLayoutList;
            }
            set
            {
                this._favLayoutList = value;
                this.OnPropertyChanged("FavLayoutList");
            }
        }

        /// <summary>
        /// The titles are fixed after construction because they are plain auto-properties without
        /// notification.
        /// </summary>
        public string ControlNameTitle { get; set; }
        public string Settings1Title { get; set; }
        public string Settings2Title { get; set; }

        #endregion

        #region Constructor.

        /// <summary>
        /// The base identifier is "Fav" plus tabName; for example, a tabName of "Layout" becomes
        /// "FavLayout".
        /// </summary>
        public FavLayoutTabViewModel(string tabName, string displayName)
            : base("Fav" + tabName, displayName, false)
        {
            this.ControlNameTitle = Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsControlNameTitle");
            this.Settings1Title = Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsSettings1Title");
            this.Settings2Title = Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsSettings2Title");
            _lists = PrintSettingsManager.FavoriteSettingsPropertyListsInstance();
            // Through this subscription _lists keeps a reference to this view model as long as
            // _lists lives.
            _lists.PropertyChanged += new PropertyChangedEventHandler(_lists_PropertyChanged);
            this.FavLayoutList = _lists.LayoutList;
        }

        private void _lists_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Notifications for any other list name on _lists are ignored.
            if (e.PropertyName == "LayoutList")
            {
                this.FavLayoutList = _lists.LayoutList;
            }
        }

        #endregion
    }
}
