/*
 * Holds one locale's favorite-setting data: a display name, a comment and the list of setting
 * entries, each a JSONFavSettingFeature.
 */
using System.Collections.Generic;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.Model.JSON
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class JSONFavSettingLocaleSpecific
    {
        public string DisplayName { set; get; }
        public string Comment { set; get; }
        public List<JSONFavSettingFeature> Settings { set; get; }
    }
}
