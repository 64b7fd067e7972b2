using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>The user's language and the direction the windows are laid out in.</summary>
    public partial class PrintHelper
    {
        /// <summary>
        /// The language the user chose (user bag "UserLanguage"), else the driver's default language,
        /// else the system's.
        /// </summary>
        public string UserLanguage
        {
            get
            {
                if (string.IsNullOrEmpty(_userLanguage))
                {
                    _userLanguage = GetUserPropertyBagString(KW.LOCALE.UPB_NAME);
                    if (string.IsNullOrEmpty(_userLanguage))
                        _userLanguage = GetDriverPropertyBagString("DefaultLanguage");
                    if (string.IsNullOrEmpty(_userLanguage))
                        _userLanguage = CultureInfo.CurrentUICulture.Name;
                }
                return _userLanguage;
            }
            set { _userLanguage = value; }
        }

        /// <summary>Hands the chosen language to the user bag.</summary>
        public void SaveUserLanguage()
        {
            SetUserPropertyBagString(KW.LOCALE.UPB_NAME, UserLanguage, false, true);
        }

        /// <summary>The languages written right to left ("RTLLanguages" of the driver data).</summary>
        public List<string> RTLLanguages
        {
            get
            {
                return GetDriverPropertyBagString("RTLLanguages").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(l => l.Trim()).ToList();
            }
        }

        /// <summary>Option pairs that swap when the layout direction changes ("RTLFeatures" of the driver data).</summary>
        public Dictionary<string, string> RTLFeatures
        {
            get
            {
                string json = GetDriverPropertyBagString("RTLFeatures");
                return string.IsNullOrEmpty(json) ? new Dictionary<string, string>() : JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            }
        }

        /// <summary>Right to left when the session says "RTL", left to right for "LTR", else as the user's language is written.</summary>
        private bool IsRightToLeft
        {
            get
            {
                string direction = GetUPBStringInCache("FlowDirection");
                if (direction == "RTL")
                    return true;
                if (direction == "LTR")
                    return false;
                return RTLLanguages.Contains(UserLanguage);
            }
        }

        public System.Windows.FlowDirection FlowDirection
        {
            get { return IsRightToLeft ? System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight; }
        }

        /// <summary>Marks text (such as a bracket) as right-to-left text while the layout is right to left.</summary>
        public string ForceRTL(string text)
        {
            const string RightToLeftMark = "\u200F";
            return IsRightToLeft ? RightToLeftMark + text + RightToLeftMark : text;
        }
    }
}
