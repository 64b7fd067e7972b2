/*
 * Loads and saves the user's private overlay names, kept as a list under the "UserOverlays" user
 * property bag key.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public static class OverlayListUtil
    {
        private const string USER_OVERLAYS = "UserOverlays";

        /// <summary>
        /// Copies the stored names into a new ObservableCollection for binding. The result is never
        /// null: a missing list gives an empty collection.
        /// </summary>
        public static ObservableCollection<string> GetOverlayList()
        {
            var userOverlays = PrintHelper.GetInstance().GetUserPropertyBagList(USER_OVERLAYS, false, true);

            ObservableCollection<string> list = new ObservableCollection<string>();

            if (userOverlays == null)
                return list;

            foreach (var overlay in userOverlays)
            {
                list.Add(overlay);
            }
            return list;
        }

        /// <summary>
        /// Writes the given names back under the same key that GetOverlayList reads, using the same
        /// two flag arguments.
        /// </summary>
        public static void SavePrivateOverlayList(IEnumerable<string> overlays)
        {
            PrintHelper.GetInstance().SetUserPropertyBagList(USER_OVERLAYS, overlays, false, true);
        }

    }
}
