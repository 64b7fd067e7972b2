/*
 * Tab view model that exposes the stamp favorite-settings list and three localized column titles
 * for binding. It takes the FavoriteSettingsPropertyLists object from PrintSettingsManager, copies
 * its StampList and subscribes to that object's PropertyChanged event. Each later StampList
 * notification reassigns FavStampList so that the bound view refreshes.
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
    public class FavStampTabViewModel : V4DriverCommonLib.ViewModel.Tabs.TabViewModel
    {
        #region Member variables

        private List<FavoriteSettingsProperty> _favStampList;
        FavoriteSettingsPropertyLists _lists;

        /// <summary>
        /// The setter raises a FavStampList notification on every assignment, even for the same
        /// list. A plain List reports no item changes, so replacing the property is how the view
        /// learns of an update.
        /// </summary>
        public List<FavoriteSettingsProperty> FavStampList
        {
            get
            {
                return this._favStampList;
            }
            set
            {
                this._favStampList = value;
                this.OnPropertyChanged("FavStampList");
            }
        }

        /// <summary>
        /// The titles are set once from the localized lookup and carry no change notification.
        /// </summary>
        public string ControlNameTitle { get; set; }
        public string Settings1Title { get; set; }
        public string Settings2Title { get; set; }

        #endregion

        #region Constructor.

        /// <summary>
        /// The base receives "Fav" plus tabName; for example, a tabName of "Stamp" becomes
        /// "FavStamp".
        /// </summary>
        public FavStampTabViewModel(string tabName, string displayName)
            : base("Fav" + tabName, displayName, false)
        {
            this.ControlNameTitle = Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsControlNameTitle");
            this.Settings1Title = Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsSettings1Title");
            this.Settings2Title = Util.ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobFavoriteSettingsDisplayName_FavoriteSettingsSettings2Title");
            _lists = PrintSettingsManager.FavoriteSettingsPropertyListsInstance();
            // Through this handler, _lists holds a reference to this view model for as long as
            // _lists lives.
            _lists.PropertyChanged += new PropertyChangedEventHandler(_lists_PropertyChanged);
            this.FavStampList = _lists.StampList;
        }
        
        private void _lists_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Notifications for any other list on _lists are ignored.
            if (e.PropertyName == "StampList")
            {
                this.FavStampList = _lists.StampList;
            }
        }

        #endregion
    }
}
