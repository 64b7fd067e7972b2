/*
 * Plain data classes shaped like a settings document: a RootObject holds a Custom part, whose Job
 * and Page groups each list parameter inits and features, and a Psk part listing features;
 * features hold options, and options hold scored properties. QPBEditorInitSettings turns itself
 * into text through the IJSONParser registered in ServiceProvider, and QPBRenewalInfo pairs a
 * group name with its change time.
 */
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public class Paraminit
    {
        public string name { get; set; }
        public string storage { get; set; }
        public string type { get; set; }
        public int minlen { get; set; }
        /// <summary>
        /// The @ prefix lets the keyword default serve as a property name; it is typed as object,
        /// unlike the string default on FeatureJSON, so it can carry whatever value kind the
        /// parameter uses.
        /// </summary>
        public object @default { get; set; }
        public int maxlen { get; set; }
        public int dispID { get; set; }
        /// <summary>
        /// Nullable, so a missing bound stays null instead of reading as 0, unlike minlen and
        /// maxlen, which default to 0.
        /// </summary>
        public int? minval { get; set; }
        public int? maxval { get; set; }
        public string regexValue { get; set; }
    }

    public class OptionJSON
    {
        public string name { get; set; }
        public int dispID { get; set; }
        public List<ScoredProperty> scoredProperties { get; set; }
    }

    public class FeatureJSON
    {
        public string storage { get; set; }
        public int dispID { get; set; }
        public List<OptionJSON> options { get; set; }
        public string @default { get; set; }
        public string name { get; set; }
    }

    public class SettingsGroup
    {
        public List<Paraminit> paraminits { get; set; }
        public List<FeatureJSON> features { get; set; }
    }

    public class Custom
    {
        public SettingsGroup Job { get; set; }
        public SettingsGroup Page { get; set; }
    }

    public class ScoredProperty
    {
        public string value { get; set; }
        public string name { get; set; }
        public string type { get; set; }
    }

    public class Psk
    {
        public List<FeatureJSON> features { get; set; }
    }

    public class RootObject
    {
        public Custom custom { get; set; }
        public Psk psk { get; set; }
    }

    public class QPBEditorInitSettings
    {
        /// <summary>
        /// MidLeft parameter
        /// </summary>
        public string MidLeft;

        /// <summary>
        /// MidTop parameter
        /// </summary>
        public string MidTop;

        /// <summary>
        /// PresentationURL parameter
        /// </summary>
        public string PresentationURL;

        /// <summary>
        /// Constructor of the QPBEditorInitSettings class
        /// </summary>
        /// <param name="midleft">midleft parameter</param>
        /// <param name="midtop">midtop paraemter</param>
        /// <param name="presentationURL">presentationURL parameter</param>
        public QPBEditorInitSettings(string midleft, string midtop, string presentationURL)
        {
            this.MidLeft = midleft;
            this.MidTop = midtop;
            this.PresentationURL = presentationURL;
        }

        /// <summary>
        /// Serialize method
        /// </summary>
        /// <returns>Return JSON format</returns>
        public override string ToString()
        {
            // Needs an IJSONParser added to ServiceProvider.Default beforehand; GetService returns
            // null for an unregistered type, and the next call would then throw
            // NullReferenceException.
            var jsonParser = ServiceProvider.Default.GetService<IJSONParser>();
            return jsonParser.Deserialize(this);
        }
    }
    public class QPBRenewalInfo
    {
        public string GroupName { get; set; }
        public string GroupChangedTime { get; set; }
        public bool Updated { get; set; }

        public QPBRenewalInfo(string groupName, string groupChangedTime)
        {
            this.GroupName = groupName;
            this.GroupChangedTime = groupChangedTime;
            // A new record always starts as Updated; the change time is kept as the string passed
            // in, unparsed.
            this.Updated = true;
        }
    }
}
